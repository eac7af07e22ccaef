/*
 * Shows a picture identified by photoID in an NGUI texture widget that it adds to its own game
 * object. Becoming visible calls FetchImage, which builds a Graph API picture URL and runs the
 * GetTexture coroutine of a WWWTextureCache obtained by InstantiateGlobal, with LoadImage as the
 * callback. The hasStartedFetchingTexture flag keeps repeated calls from starting a second
 * download, and OnBecameInvisible stops the coroutine and clears the flag. CreateTextureIfNot
 * reads the stored sizes only when it first builds the widget, so SetTexureDimension must be
 * called before Start or the first LoadImage.
 */
using UnityEngine;
using System.Collections;

public class PhotoTexture : MonoBehaviour {
	
	UITexture m_uiTexture;
	bool m_hasStartedFetchingTexture = false;
	string m_photoID = string.Empty;
	int m_texWidth = 90;
	int m_texHeight = 90;
	int m_texDepth = 6;
	
	public bool hasStartedFetchingTexture{
		get{ return m_hasStartedFetchingTexture;}
		set{ m_hasStartedFetchingTexture = value;}
	}
	public string photoID{
		get{ return m_photoID;}
		set{ m_photoID = value;}
	}
	
	void Start () {
		CreateTextureIfNot();
	}
	
	void CreateTextureIfNot(){
		if(m_uiTexture == null){
			m_uiTexture = NGUITools.AddWidget<UITexture>(transform.gameObject);	
			// Each instance gets its own material, which OnDestroy destroys along with the
			// component.
			m_uiTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			m_uiTexture.width = m_texWidth;
			m_uiTexture.height = m_texHeight;
			m_uiTexture.depth = m_texDepth;				
		}
	}
	
	public void SetTexureDimension(int inWidth, int inHeight, int inDepth){
		m_texWidth = inWidth;
		m_texHeight = inHeight;
		m_texDepth = inDepth;
	}
	
	void OnBecameVisible(){
			FetchImage();
	}
	
	public void FetchImage(){
		
		DebugUtility.Log("FetchImage "+m_hasStartedFetchingTexture +" "+photoID);
						
		// An empty or null ID never starts a download, and neither does a call while a download is
		// already flagged.
		if(!m_hasStartedFetchingTexture && !string.IsNullOrEmpty(photoID)){
			string fbPicurl = "http://graph.facebook.com/" + photoID + "/picture?type=small";
			Debug.Log("FetchImage url "+fbPicurl);
			
			StartCoroutine(WWWTextureCache.InstantiateGlobal("WebTextureCache").GetTexture(fbPicurl, LoadImage));			
						
			m_hasStartedFetchingTexture = true;
		}
	}
	IEnumerator FetchImageForiOS(){
		if(!m_hasStartedFetchingTexture && !string.IsNullOrEmpty(photoID)){
			string fbPicurl = "http://graph.facebook.com/" + photoID + "/picture?type=small";
			DebugUtility.Log("FetchImage url " + fbPicurl);
			
	     	WWW www = new WWW(fbPicurl);
			yield return www;

			LoadImage(www.texture);
			m_hasStartedFetchingTexture = true;
		}
	}
	
	void OnBecameInvisible(){
		if(!string.IsNullOrEmpty(photoID)){
			StopAllCoroutines();
			// The download is dropped, so the next time the widget shows it is fetched again.
			m_hasStartedFetchingTexture = false;
		}
	}

    public void LoadImage(Texture2D texture){
		// A null texture is ignored and leaves the widget unchanged.
		if(texture != null){
			// Builds the widget here if the callback arrives before Start has run.
			CreateTextureIfNot();
			m_uiTexture.material.mainTexture = texture;
			m_uiTexture.mainTexture = texture;

		    // Both the material and the widget get the texture, and MarkAsChanged makes NGUI
		    // rebuild the widget.
		    m_uiTexture.MarkAsChanged();
		}
	}
	
	void OnDestroy(){
		StopAllCoroutines();
		if(m_uiTexture != null){
			Destroy(m_uiTexture.material);
		}
	}
	
	public void Refresh(){
		
	}
}
