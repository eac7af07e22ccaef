using UnityEngine;

/// <summary>
/// Has no behaviour yet; adding it to a scene has no effect.
/// </summary>
public class EnableAdDialogue : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
}
