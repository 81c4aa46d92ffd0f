using UnityEngine;

// On the raptor (and, through NetworkSyncAnimationBoss, a boss): the clip picked here is played
// by the other players' copies too.
[System.Serializable]
public class NetworkSyncAnimationRaptor : MonoBehaviour
{
	private string lastClip = "";

	public virtual void SyncAnimation(string clip)
	{
		// Only a change of clip is played and sent, so a clip asked for every frame goes out once.
		if(clip != lastClip)
		{
			lastClip = clip;
			GetComponent<Animation>().CrossFade(clip);
			GetComponent<NetworkView>().RPC("AnimationSync", RPCMode.Others, clip);
		}
	}

	[RPC]
	public virtual void AnimationSync(string clip)
	{
		lastClip = clip;
		GetComponent<Animation>().CrossFade(clip);
	}
}
