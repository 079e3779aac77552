/*
 * Fetches pictures by url with Unity's WWW and keeps each texture in memory, so a later request
 * with the same cache key and url sets the UITexture at once instead of downloading again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads pictures from the web into textures, each url once per cache key.
/// </summary>
public class ImageLoader : Singleton<ImageLoader>
{
	private Dictionary<string, Texture> _cacheDic = new Dictionary<string, Texture>();

	void Awake()
	{
		// The cache survives scene loads.
		DontDestroyOnLoad(this);
	}

	public void AddProfileImageFromURL(UITexture texture, string url, string cacheKey)
	{
		Texture cached;
		if (_cacheDic.TryGetValue(cacheKey + url, out cached))
		{
			texture.mainTexture = cached;
		}
		else
		{
			StartCoroutine(LoadImage(texture, url, cacheKey + url));
		}
	}

	private IEnumerator LoadImage(UITexture texture, string url, string key)
	{
		WWW www = new WWW(url);
		yield return www;

		_cacheDic[key] = www.texture;
		// If the UITexture was destroyed during the download, the texture is still cached but not
		// applied.
		if (texture != null)
		{
			texture.mainTexture = www.texture;
		}
	}
}
