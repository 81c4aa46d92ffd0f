/*
 * When the object starts, fades a GUI texture's alpha between 0 and 0.5 over fadeSpeed seconds: up
 * if fadeOut is false, otherwise down and then disabled.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fadeInOut : MonoBehaviour
{
	public float fadeSpeed = 1;

	public GUITexture myGui;

	private float t;

	public bool fadeOut = true;

	public virtual IEnumerator Start()
	{
		if (!fadeOut)
		{
			t = 0;
			while (t < fadeSpeed)
			{
				Color color = myGui.color;
				color.a = Mathf.Lerp(0, 0.5f, t / fadeSpeed);
				myGui.color = color;
				// Time is added after yielding, so the loop can exit before the end alpha is
				// written.
				yield return null;
				t += Time.deltaTime;
			}
		}
		else
		{
			t = 0;
			while (t < fadeSpeed)
			{
				Color color = myGui.color;
				color.a = Mathf.Lerp(0.5f, 0, t / fadeSpeed);
				myGui.color = color;
				yield return null;
				t += Time.deltaTime;
			}
			myGui.enabled = false;
		}
	}
}
