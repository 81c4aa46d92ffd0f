/*
 * Shows a player's chosen weapon, skin, hat, pet and name tag on their avatar and mirrors those
 * choices to the other peers. The owning instance copies its selections from staticV and applies
 * them locally through setup. Two seconds later it sends them as a buffered networkSetup RPC, so
 * peers that join afterwards receive them too. Remote copies store the same values in
 * networkSetup, which also ends in setup. checkColour limits the tag colour to a fixed set before
 * any material is matched by name.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class NetworkCustomisation : MonoBehaviour
{
    /// <summary>
    /// wepNumber, skinNumber, hatNumber and petNumber are indexes into the matching arrays, and
    /// setup skips any index that is out of range.
    /// </summary>
    int wepNumber = 1;
    int skinNumber = 1;
    int hatNumber;
    public string text3d = "Loading...";
    private string colourRPC = "green";
    public string text3dPN = "...";
    public int petNumber;

    public TextMesh textMesh;
    public TextMesh textMeshPN;
    public GameObject meshBody;
    public GameObject[] weapons;
    public Material[] skins;
    public GameObject[] hats;
    public GameObject[] pets;
    public Material[] colour3D;
    public GameObject devRosette;
    public PetFollow petFollow;

    public virtual IEnumerator Start()
    {
        // Only the owner publishes its selections; every other copy waits for networkSetup.
        if (GetComponent<NetworkView>().isMine)
        {
            if (Network.isServer)
                GetComponent<NetworkView>().group = 2;

            //send this info to everyone else
            wepNumber = staticV.wepNumber;
            skinNumber = staticV.RaptorSkin;
            hatNumber = staticV.hairNumber;
            // Pet number 3 hides the name, and it is tested before the developer and admin checks,
            // so it overrides them.
            if (staticV.petNumber == 3)
                text3d = "Hidden";
            else if (staticV.isDev)
                text3d = "<- - developer - - >";
            else if (staticV.isAdmin && staticV.RaptorName.Contains("developer"))
                text3d = "<- - developer - - >";
            else
                text3d = staticV.RaptorName + " - Rank: " + staticV.rank;
            text3dPN = Network.player.ToString();
            petNumber = staticV.petNumber;
            colourRPC = staticV.colour;
            setup();

            // OthersBuffered stores the call, so players who connect later also get this avatar's
            // look.
            yield return new WaitForSeconds(2);
            GetComponent<NetworkView>().RPC(
                "networkSetup", 
                RPCMode.OthersBuffered,
                staticV.wepNumber, 
                staticV.RaptorSkin, 
                staticV.hairNumber,
                text3d, 
                staticV.petNumber, 
                text3dPN, 
                staticV.colour);
        }
    }

    [RPC]
    public virtual void colourSetup(string colourremote)
    {
        // Unknown colour names fall back to green through checkColour, and if no material in
        // colour3D has the name, the current material stays.
        colourRPC = colourremote;
        checkColour();
        foreach (var material in colour3D)
        {
            if (material.name == colourRPC)
            {
                textMesh.GetComponent<Renderer>().material = material;
                textMeshPN.GetComponent<Renderer>().material = material;
            }
        }
    }

    [RPC]
    public virtual void networkSetup(int Weapons, int Skins, int Hats, string text3D, int Pets, string text3DPN, string colourremote)
    {
        wepNumber = Weapons;
        skinNumber = Skins;
        hatNumber = Hats;
        text3d = text3D;
        text3dPN = text3DPN;
        petNumber = Pets;
        colourRPC = colourremote;
        setup();
    }

    public virtual void checkColour()
    {
        // Any value outside these ten names, including null, becomes green, so the material lookup
        // always searches for a known name.
        if (colourRPC != "green" && colourRPC != "white" && colourRPC != "blue" && colourRPC != "yellow" && colourRPC != "orange" && colourRPC != "purple" && colourRPC != "red" && colourRPC != "aqua" && colourRPC != "Dev" && colourRPC != "pink")

        {
            colourRPC = "green";
        }
    }

    public virtual void setup()
    {
        if (weapons.Length > wepNumber)
            weapons[wepNumber].gameObject.SetActive(true);

        if (skins.Length > skinNumber)
            meshBody.GetComponent<Renderer>().material = skins[skinNumber];

        // Hats and pets are skipped whenever the local player is a developer, whatever the owner
        // chose; index 0 means none.
        if (hatNumber > 0 && !staticV.isDev && hats.Length > hatNumber)
            hats[hatNumber].gameObject.SetActive(true);

        if (petNumber > 0 && !staticV.isDev && petNumber < pets.Length)
        {
            pets[petNumber].gameObject.SetActive(true);
        }
        else
        {
            // With no valid pet, the follower's collider, script and object are all turned off.
            petFollow.GetComponent<Collider>().enabled = false;
            petFollow.enabled = false;
            petFollow.gameObject.SetActive(false);
        }

        textMesh.text = text3d;
        textMeshPN.text = text3dPN;

        checkColour();

        foreach (var material in colour3D)
        {
            if (material.name == colourRPC)
            {
                textMesh.GetComponent<Renderer>().material = material;
                textMeshPN.GetComponent<Renderer>().material = material;
            }
        }

        // The player-number tag stays visible only on the host, and never on the host's own
        // avatar.
        if (!Network.isServer)
            textMeshPN.gameObject.SetActive(false);
        if (GetComponent<NetworkView>().isMine)
            textMeshPN.gameObject.SetActive(false);

        // Only the Dev colour shows the rosette.
        if (colourRPC == "Dev")
            devRosette.SetActive(true);
    }
}
