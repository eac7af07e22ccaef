using UnityEngine;

/// <summary>
/// Adds an 80×80 photo frame texture widget at depth 5 when the object starts.
/// </summary>
public class LoadTexture : MonoBehaviour
{
	// Use this for initialization
	
	Texture2D m_friendImage;
	void Start () 
	{
	m_friendImage = Resources.Load("Textures/photo_frame", typeof(Texture2D)) as Texture2D;
		
		// Add a background texture widget
        UITexture background = NGUITools.AddWidget<UITexture>(gameObject);
		// Shader.Find only finds shaders included in the build. A new material is created on every
		// Start.
		background.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		background.material.mainTexture = m_friendImage; 
		background.mainTexture = m_friendImage;

        
        background.width = 80;
        background.height = 80;
        background.depth = 5;
        background.MarkAsChanged();
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
