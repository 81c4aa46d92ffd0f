using UnityEngine;

// On the raptor (and, through NetworkSyncAnimationBoss, a boss): the clip picked here is played
// by the other players' copies too.
[System.Serializable]
public class NetworkSyncAnimationRaptor : MonoBehaviour
{
	private string lastClip = "";
	private string sentClip = "";

	public virtual void SyncAnimation(string clip)
	{
		// Only a change of clip is played, so a clip asked for every frame starts once.
		if(clip != lastClip)
		{
			lastClip = clip;
			GetComponent<Animation>().CrossFade(clip);
		}
	}

	public virtual void LateUpdate()
	{
		// The others get the clip standing at the end of the frame, once.
		if(lastClip != sentClip)
		{
			sentClip = lastClip;
			GetComponent<NetworkView>().RPC("AnimationSync", RPCMode.Others, lastClip);
		}
	}

	[RPC]
	public virtual void AnimationSync(string clip)
	{
		lastClip = clip;
		sentClip = clip;
		GetComponent<Animation>().CrossFade(clip);
	}
}
