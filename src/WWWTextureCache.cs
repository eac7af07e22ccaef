using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads pictures by URL once and keeps them for the rest of the run.
/// </summary>
public class WWWTextureCache : MonoBehaviour
{
	private Dictionary<string, Texture2D> m_textures = new Dictionary<string, Texture2D>();

	/// <summary>
	/// The cache on the object of that name, made and kept across scene loads on first use.
	/// </summary>
	public static WWWTextureCache InstantiateGlobal(string name)
	{
		GameObject cacheObject = GameObject.Find(name);
		if (cacheObject == null)
		{
			cacheObject = new GameObject(name);
			DontDestroyOnLoad(cacheObject);
		}
		WWWTextureCache cache = cacheObject.GetComponent<WWWTextureCache>();
		return cache != null ? cache : cacheObject.AddComponent<WWWTextureCache>();
	}

	/// <summary>
	/// Calls back with the picture, or with null when the download fails.
	/// </summary>
	public IEnumerator GetTexture(string url, Action<Texture2D> onLoaded)
	{
		Texture2D texture;
		if (!m_textures.TryGetValue(url, out texture))
		{
			WWW www = new WWW(url);
			yield return www;
			if (string.IsNullOrEmpty(www.error))
			{
				texture = www.texture;
				m_textures[url] = texture;
			}
		}
		onLoaded(texture);
	}
}
