/*
 * Drives a pet picker. `state` is the chosen index, and `setup` hides every model in `pets`, shows
 * the chosen one, fills `Name`, `Info` and `unlockedAt`, and passes the index to `petFollow` for
 * preview. The choice is stored in `staticV.petNumber` and PlayerPrefs "PETNUMBER" only when
 * `staticV.rank` reaches `unlockedAt`; otherwise `showlocked` is raised. `Start` and `setupRemote`
 * restore the saved pet into `state` before calling `setup`.
 */
using System;
using UnityEngine;

[Serializable]
public class PetsSelection : MonoBehaviour
{
    /// <summary>
    /// 0 means no pet and 1 to 9 are the named pets. Any other value keeps the previous `Name`,
    /// `Info` and `unlockedAt`.
    /// </summary>
    public int state;
    public bool showlocked;
    /// <summary>
    /// The rank needed before the current choice is saved.
    /// </summary>
    public int unlockedAt = 1;
    public tabPages PageTabs;
    public GameObject[] pets;
    public GUISkin customSkin;
    public PetFollow petFollow;
    public string Name = "None";
    public string Info = "You can gain a special perk bonus from each pet.\nThey follow you in-game and can not be killed.";
    
    public virtual void Start()
    {
        if (staticV.petNumber != 0)
        {
            // Activating here is undone by the loop in `setup`, which then re-activates the same
            // entry.
            pets[staticV.petNumber].SetActive(true);
            state = staticV.petNumber;
        }
        setup();
    }
    
    public virtual void setupRemote()
    {
        if (staticV.petNumber != 0)
        {
            pets[staticV.petNumber].SetActive(true);
            state = staticV.petNumber;
        }
        else
        {
            // Unlike `Start`, this drops a leftover selection when nothing is saved.
            state = 0;
        }
        setup();
    }
    
    public virtual void setup()
    {
        
        GameObject petObject;
        int i = 0;
        GameObject[] allPets = pets;
        int length = allPets.Length;
        while (i < length)
        {
            petObject = allPets[i];
            petObject.SetActive(false);
            i++;
        }
        if (state == 0)
        {
            Name = "None";
            Info = "You can gain a special perk bonus from each pet.\nThey follow you in-game and can not be killed.";
            // A threshold of 0 means any rank passes, so choosing no pet is always saved.
            unlockedAt = 0;
            showlocked = false;
        }
        else if (state == 1)
        {
            Name = "Glamorous";
            Info = "Bonus:\nMagical sparkles surround and follow you.";
            // Thresholds rise with the index, for example state 3 needs rank 91.
            unlockedAt = 70;
        }
        else if (state == 2)
        {
            Name = "Storm Cloud";
            Info = "Bonus:\nEmotional Storms, emotional storms everywhere.\nIt rains where ever you go.";
            unlockedAt = 77;
        }
        else if (state == 3)
        {
            Name = "Spy";
            Info = "Bonus:\n Use technology to hide.\nYour name and rank from other players in-game";
            unlockedAt = 91;
        }
        else if (state == 4)
        {
            Name = "Zero Gravity";
            Info = "Bonus:\n Invade games with your slightly higher jumping, and more in-air control powers.";
            unlockedAt = 101;
        }
        else if (state == 5)
        {
            Name = "Time and Space";
            Info = "Bonus:\nHarness time machine abilities.\nInvisible portals in maps can be seen.";
            unlockedAt = 111;
        }
        else if (state == 6)
        {
            Name = "Pterosaur";
            Info = "Bonus:\nYou have a jurrasic like metabilism.\nFood restores more hunger and health.";
            unlockedAt = 127;
        }
        else if (state == 7)
        {
            Name = "Dash";
            Info = "Bonus:\nBecome awesome!\nLook rotation and movement speed slightly increased.";
            unlockedAt = 133;
        }
        else if (state == 8)
        {
            Name = "Patriot";
            Info = "Bonus:\nYou carry the Strength of a Patriot, giving you higher health than normal.";
            unlockedAt = 150;
        }
        else if (state == 9)
        {
            Name = "Dragon Heart";
            Info = "Bonus:\nLegendary dragon blood runs through your veins.\nHealth regeneration increased.";
            unlockedAt = 155;
        }
        if (state != 0)
        {
            pets[state].gameObject.SetActive(true);
        }
        // The preview gets the index even when the pet is still locked.
        petFollow.petNo = state;
        // For example, at rank 80 state 2 (77) is saved, while state 3 (91) is locked and the
        // earlier saved pet stays in `staticV.petNumber`.
        if (staticV.rank < unlockedAt)
        {
            showlocked = true;
        }
        else
        {
            showlocked = false;
            staticV.petNumber = state;
            PlayerPrefs.SetInt("PETNUMBER", staticV.petNumber);
        }
    }
}
