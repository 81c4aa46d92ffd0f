using UnityEngine;
using System.Collections;

public partial class NetworkPlayers
{
	/// <summary>
	/// Finishes a raptor once it is made. The owner's raptor takes the map's HUD pads, camera,
	/// health bar and food icons, its weapon and pet perks, and starts its timers; a copy owned by
	/// another player reads no input but still takes triggers and RPCs.
	/// </summary>
	public IEnumerator networkSecondarySetup()
	{
		// One frame passes so the map's own objects have started.
		yield return null;

		thisTransform = transform;
		character = GetComponent<CharacterController>();
		isMine = GetComponent<NetworkView>().isMine;
		// OptionsMenu matches this against Network.connections.
		PlayerName = GetComponent<NetworkView>().owner + "";
		optionsMenu = (OptionsMenu)GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu));
		startingPos = transform.position;

		if(isMine == true)
		{
			// Each pad holds a GUITexture and a Joystick.
			rawrGameObject = GameObject.Find("rawrButton");
			rawrTouchPad = rawrGameObject.GetComponent<Joystick>();
			actionGameObject = GameObject.Find("actionButton");
			actionTouchPad = actionGameObject.GetComponent<Joystick>();
			shootGameObject = GameObject.Find("shootButton");
			shootTouchPad = shootGameObject.GetComponent<Joystick>();
			cameraJoystickGameObject = GameObject.Find("cameraJoystick");
			cameraJoystick = cameraJoystickGameObject.GetComponent<Joystick>();
			moveJoystickGameObject = GameObject.Find("moveJoystick");
			moveJoystick = moveJoystickGameObject.GetComponent<Joystick>();

			cameraOBJ = GameObject.Find("Main Camera");
			cameraPivot = GameObject.Find("cameraPivot");
			camWepTarget = GameObject.Find("camWepTarget").transform;

			healthGUI = GameObject.Find("healthBar").GetComponent<GUITexture>();
			healthGUIWidth = healthGUI.pixelInset.width;

			eatTextures1 = GameObject.Find("food1").GetComponent<GUITexture>();
			eatTextures2 = GameObject.Find("food2").GetComponent<GUITexture>();
			eatTextures3 = GameObject.Find("food3").GetComponent<GUITexture>();

			// The egg info starts hidden, so it is found through the HUD.
			easterEggInfo = GameObject.Find("HUD").transform.Find("easterEggInfo").gameObject;

			currentWeapon = staticV.wepNumber;
			setupWeapons();

			// Pet perks; partialUpdate's hunger bands give pets 4, 7 and 9 their speed and regen.
			if(staticV.petNumber == 6)
			{
				foodRestoreHunger = 40;
				foodRestoreHealth = 10;
			}
			else if(staticV.petNumber == 7)
			{
				rotationSpeed = new Vector2(110, 75);
			}
			else if(staticV.petNumber == 8)
			{
				maximumHitPoints = 150;
				hitPoints = maximumHitPoints;
			}

			InvokeRepeating("partialUpdate", 0.1f, 0.1f);
			InvokeRepeating("playerRegen", 3, 3);

			// OptionsMenu, TriggerTeleport and FollowTransformSte look for this name.
			gameObject.name = "raptorboned" + "Mine";
		}
		else
		{
			// No Update for a copy; triggers and RPCs still reach it.
			enabled = false;
		}

		StartCoroutine(spawnProtection());
		setupFinished = true;
	}
}
