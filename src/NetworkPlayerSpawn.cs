/*
 * Spawns the local player two seconds after the scene starts, at a random one of the first four
 * spawn points, through Network.Instantiate; the server uses group 2 and clients group 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NetworkPlayerSpawn : MonoBehaviour
{
    public Transform playerPrefab;
    public Transform[] spawnLocations;

    public virtual System.Collections.IEnumerator Start()
    {
        if (Network.isServer) GetComponent<NetworkView>().group = 2;
        yield return new WaitForSeconds(2f);
        spawnPlayer();
    }

    public virtual void spawnPlayer()
    {
        // The integer Range excludes 4, giving 0 to 3, so spawnLocations needs at least four
        // entries.
        var index = UnityEngine.Random.Range(0, 4);
        if (Network.isServer)
        {
            if (staticV.isDev)
            {
                // A dev host spawns high above the origin, keeping only the random point's
                // rotation.
                Network.Instantiate(playerPrefab, new Vector3(0f, 60f, 0f), spawnLocations[index].rotation, 2);
            }
            else
            {
                Network.Instantiate(playerPrefab, spawnLocations[index].position, spawnLocations[index].rotation, 2);
            }
        }
        else
        {
            Network.Instantiate(playerPrefab, spawnLocations[index].position, spawnLocations[index].rotation, 1);
        }
    }

    public virtual void Main()
    {
    }
}
