/*
 * Shows one randomly chosen extra object for the current event. The event is stored in staticV, so
 * the next Start restores it.
 */
using UnityEngine;

[System.Serializable]
public class Extras : MonoBehaviour {
	public GameObject[] objs;
	private int randNo;

	public virtual void Start() {
		if (staticV.@event != 0) setEvent(staticV.@event);
	}

	public virtual void setEvent(int @event) {
		staticV.@event = @event;

		// Everything is hidden first, so at most one object is active afterwards.
		foreach (GameObject obj in objs) obj.SetActive(false);

		if (@event == 1) {
			// The upper bound is exclusive: event 2 picks index 0 or 1, event 3 picks 2 or 3,
			// event 4 picks 4 to 6, and event 1 picks from 8 up to the last index.
			randNo = Random.Range(8, objs.Length);
			objs[randNo].SetActive(true);
		} else if (@event == 2) {
			randNo = Random.Range(0, 2);
			objs[randNo].SetActive(true);
		} else if (@event == 3) {
			randNo = Random.Range(2, 4);
			objs[randNo].SetActive(true);
		} else if (@event == 4) {
			randNo = Random.Range(4, 7);
			objs[randNo].SetActive(true);
		} else if (@event == 5) {
			objs[7].SetActive(true);
		} else if (@event == 6) {
			if (objs.Length > 21) objs[21].SetActive(true);
		}
	}

	public virtual void Main() {
	}

}
