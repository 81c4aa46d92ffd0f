/*
 * Each physics step, scrolls a material's main texture by advancing one offset and wrapping it to
 * zero once it reaches one, which takes about 5000 steps.
 */
using System;
using UnityEngine;

[Serializable]
public class animateMyLiquid : MonoBehaviour
{
	public Material mat;

	private float offset;

	public virtual void FixedUpdate()
	{
		offset += 0.0002f;
		if (offset >= 1f || offset <= -1f)
		{
			offset = 0;
		}
		Vector2 textureOffset = mat.mainTextureOffset;
		textureOffset.x = offset;
		mat.mainTextureOffset = textureOffset;
		textureOffset = mat.mainTextureOffset;
		textureOffset.y = offset;
		mat.mainTextureOffset = textureOffset;
		// Replaces the offset set above for _MainTex: x moves four times as fast, and y eight
		// times as fast in reverse, e.g. offset 0.1 gives (0.4, -0.8).
		mat.SetTextureOffset("_MainTex", new Vector2(offset * 4, (0 - offset) * 8));
	}
}
