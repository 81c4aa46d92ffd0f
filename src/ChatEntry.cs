/*
 * Plain data holder for one chat line: its text, an integer named mine and a colour string.
 */
using UnityEngine;

[System.Serializable]
public class ChatEntry {
	public string text = "";
	public int mine = 1;
	public string colour = "";
}
