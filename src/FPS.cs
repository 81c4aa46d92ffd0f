/*
 * Shows a smoothed frame rate. Update appends each frame's estimate, and the Start coroutine
 * averages them every 0.3 seconds, then empties the list.
 */
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class FPS : MonoBehaviour {
	public float fps;

	public Array fpses;

	public virtual void Update() {
		fps = 1 / Time.smoothDeltaTime;
		fpses.Add(fps);
	}

	public virtual System.Collections.IEnumerator Start() {
		while (true) {
			float meanFps = 0;
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(fpses);
			while (enumerator.MoveNext()) {
				float f = RuntimeServices.UnboxSingle(enumerator.Current);
				// Dividing each sample by the count sums to the mean: samples 30 and 60 give 15 +
				// 30 = 45.
				meanFps += f / fpses.length;
				UnityRuntimeServices.Update(enumerator, f);
			}
			GetComponent<GUIText>().text = RuntimeServices.op_Addition("FPS: ", Mathf.Round(meanFps));
			// Clearing after display makes each shown value cover only the last interval.
			fpses.length = 0;
			yield return new WaitForSeconds(0.3f);

		}
	}

	public virtual void Main() {
	}

	public FPS() {
		this.fpses = new Array();
	}
}
