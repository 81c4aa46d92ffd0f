/*
 * Outside dev mode, downloads an image from a fixed address once at start and loads it into the
 * texture of this object's GUITexture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class urlRender : MonoBehaviour 
{
	private string url = "http://news.example/news/newsRO.jpg";
	public Texture2D texture;
	
	void Start () 
	{
		if(staticV.isDev == false)
		StartCoroutine(checkConnection());
	}
	IEnumerator checkConnection()
	{
		WWW www = new WWW(url);
		yield return www;
		// Only a request without an error loads the image; a failed request leaves the GUITexture
		// as it was.
		if(www.error == null)
		{
			texture = new Texture2D(128, 128, TextureFormat.RGB24, false);
			yield return www;
			www.LoadImageIntoTexture(GetComponent<GUITexture>().texture as Texture2D);
		}
	}
}
