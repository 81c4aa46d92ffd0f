/*
 * On each scene load, applies staticV.volume globally, then stops the music for level index 7 and
 * above or restarts menuMusic when returning below 7.
 */
using UnityEngine;

[System.Serializable]
public class MusicManager : MonoBehaviour {
	
	public AudioClip menuMusic;
	/// <summary>
	/// 0 means the menu track counts as playing and 1 means stopped. It starts at 0, so a load
	/// below 7 restarts the clip only after a level of 7 or above has set it to 1.
	/// </summary>
	private int playingNo;
	
	public virtual void OnLevelWasLoaded (int level) {
		AudioListener.volume = staticV.volume;
		if (level>=7) {
			playingNo=1;
			GetComponent<AudioSource>().volume = 0f;
			GetComponent<AudioSource>().Stop();
		} else if(playingNo!=0){
			playingNo=0;
			GetComponent<AudioSource>().volume = 0.5f;
			GetComponent<AudioSource>().clip = menuMusic;
			GetComponent<AudioSource>().Play();
		}
	}
}
