using UnityEngine;

// On the boss: the server's AI picks the clip, and it is played and sent as the raptor's is.
[System.Serializable]
public class NetworkSyncAnimationBoss : NetworkSyncAnimationRaptor
{
}
