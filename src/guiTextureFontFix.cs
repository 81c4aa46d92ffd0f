/*
 * Once at start, rescales a GUI texture's inset or a GUI text's font size from a 480 by 320 layout
 * to the current screen.
 */
using System;
using UnityEngine;

[Serializable]
public class guiTextureFontFix : MonoBehaviour
{
	private float widthScale;

	private float heightScale;

	/// <summary>
	/// 0 scales inset size by width and height, 1 by height only, 2 font size by height, 3 inset
	/// size and position by height; other values change nothing.
	/// </summary>
	public int justHeight;

	public virtual void Start()
	{
		// Read here, as the engine allows no Screen call in a constructor.
		widthScale = Screen.width / 480f;
		heightScale = Screen.height / 320f;
		if (justHeight == 1)
		{
			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.width = inset.width * heightScale;
			inset.height = inset.height * heightScale;
			GetComponent<GUITexture>().pixelInset = inset;
		}
		else if (justHeight == 0)
		{
			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.width = inset.width * widthScale;
			inset.height = inset.height * heightScale;
			GetComponent<GUITexture>().pixelInset = inset;
		}
		else if (justHeight == 2)
		{
			// The cast truncates, e.g. size 15 on a 480-high screen gives 22.5, stored as 22.
			GetComponent<GUIText>().fontSize = (int)(GetComponent<GUIText>().fontSize * heightScale);
		}
		else if (justHeight == 3)
		{
			Rect inset = GetComponent<GUITexture>().pixelInset;
			inset.width = inset.width * heightScale;
			inset.height = inset.height * heightScale;
			inset.x = inset.x * heightScale;
			inset.y = inset.y * heightScale;
			GetComponent<GUITexture>().pixelInset = inset;
		}
	}
}
