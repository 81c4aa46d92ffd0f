/*
 * Drives the locally controlled raptor in a networked Unity game and mirrors its effects on the
 * other peers. Update turns touch pads, keys and gamepad buttons into roars, actions, shots,
 * camera turns and CharacterController movement. partialUpdate redraws the health bar, the shoot
 * button and the aim line, and sets movement stats from the hunger tier, the pet number and the
 * jetpack. Trigger callbacks apply damage, swap weapons and arm the eat, dance or reach action.
 * RPC methods replay sounds, projectiles and defeat on other peers, and coroutines gate each
 * action with a timer flag. Nearly everything waits on setupFinished, and play stops once
 * staticV.defeated is set.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public partial class NetworkPlayers : MonoBehaviour
{
	/// <summary>
	/// Player name field; the code shown never reads or writes it.
	/// </summary>
	public string PlayerName = "";

	public NetworkCustomisation Customisation;
	/// <summary>
	/// Holds the roar touch pad. Update reads its Joystick each frame, and waitRawr hides and shows
	/// its GUITexture.
	/// </summary>
	private GameObject rawrGameObject;
	private Joystick rawrTouchPad;

	private GameObject actionGameObject;
	private Joystick actionTouchPad;

	/// <summary>
	/// Roar cooldown flag. Update clears it when a roar fires, and waitRawr sets it again four
	/// seconds later.
	/// </summary>
	private bool canRawr = true;
	/// <summary>
	/// Gates the stat changes, easter eggs and action triggers so they only run on the copy this
	/// peer controls.
	/// </summary>
	private bool isMine;
	private Transform thisTransform;
	private CharacterController character;

	private GUITexture healthGUI;
	private GUITexture healthGUIOverlay;
	private float healthGUIWidth;
	/// <summary>
	/// Current health. ApplyDamage lowers it, eat and playerRegen raise it, and partialUpdate draws
	/// it as a fraction of maximumHitPoints.
	/// </summary>
	public float hitPoints = 100;
	private float maximumHitPoints = 100;
	/// <summary>
	/// Hunger from 0 to 100. It falls with each roar, jump, shot, dance, reach and regen tick, and
	/// rises by foodRestoreHunger when eating. partialUpdate picks movement stats from its 25-point
	/// tier.
	/// </summary>
	public float hungerPoints = 50;
	private float regenAmount = 2;
	private float maximumHungerPoints = 100;
	private float foodRestoreHunger = 30;
	private float foodRestoreHealth = 6;

	private GUITexture eatTextures1;
	private GUITexture eatTextures2;
	private GUITexture eatTextures3;

	private bool canEat;
	/// <summary>
	/// Eat animation picked in OnTriggerStay from the food's height: 1 low, 2 medium, 3 high.
	/// </summary>
	private int eatAnimation = 1;
	public bool canDance;
	private bool canReach;

	/// <summary>
	/// Shared cooldown for eat, dance and reach. waitAction clears it for one or two seconds.
	/// </summary>
	private bool canAction = true;

	private float widthScale;
	private float heightScale;

	/// <summary>
	/// Spawn protection. While it is true, OnTriggerEnter ignores hazard and weapon hits, though
	/// the death tag and the OnTriggerStay damage still apply. spawnProtection clears it after
	/// three seconds.
	/// </summary>
	private bool protection = true;

	/// <summary>
	/// Update, partialUpdate's main block and both trigger handlers do nothing until this is true.
	/// </summary>
	private bool setupFinished;

	/// <summary>
	/// True from jetpack pickup until JetpackClose ends. While it is set, partialUpdate uses
	/// jetpack stats in place of the hunger tiers.
	/// </summary>
	private bool jetpackActive;

	public NetworkSyncAnimationRaptor networkSyncAnimationRaptor;

	private GameObject cameraJoystickGameObject;
	private GameObject moveJoystickGameObject;

	private bool canJump = true;

	public GameObject[] jetPacks;

	/// <summary>
	/// Set by DamageTimeout for 0.4 seconds so that OnTriggerStay damage lands at most once per
	/// window.
	/// </summary>
	private bool damageTimeout;

	public GameObject[] effects;
	public Transform[] bulletLines;
	public GameObject[] bullet;
	public GameObject[] weapons;

	private Transform firePosition;
	private GameObject bulletType;
	/// <summary>
	/// Index into weapons, bullet and bulletLines. 0 and 2 fire no projectile, and setupWeapons
	/// wraps any index past the weapons array back to 1.
	/// </summary>
	private int currentWeapon;

	private GameObject shootGameObject;
	private Joystick shootTouchPad;
	private bool canShoot = true;
	/// <summary>
	/// Starts at -10 so that Time.time &gt; reloadTime + lastShot holds from the first frame and
	/// the first shot is never blocked.
	/// </summary>
	private float lastShot = -10;
	private float reloadTime = .5f;

	public Transform weaponRotateAt;
	private Transform camWepTarget;
	private Vector3 newWeaponDir;
	private Vector3 targetWeaponDir;
	private LineRenderer lineRenderer;
	/// <summary>
	/// Direction of the aim ray, recomputed in world space from the current weapon's bullet line.
	/// </summary>
	private Vector3 fwd = Vector3.forward;

	private GameObject easterEggInfo;

	public PetFollow petFollow;

	private GameObject cameraOBJ;
	private GameObject cameraPivot;

	private float x;
	private float y;

	/// <summary>
	/// Degrees per second at full camera stick deflection: 95 for yaw and 65 for pitch.
	/// </summary>
	private Vector2 rotationSpeed = new Vector2(95,65);
	private Joystick cameraJoystick;

	private float speed = 10;
	private float jumpSpeed = 16;
	private float inAirMultiplier = 0.2f;
	/// <summary>
	/// Per-frame move vector. It is built from input, has velocity and gravity added, and is scaled
	/// by deltaTime before CharacterController.Move.
	/// </summary>
	private Vector3 movement;
	/// <summary>
	/// Jump and fall velocity kept between frames. It is set on jump, gains gravity in the air, and
	/// is zeroed once the controller reports grounded.
	/// </summary>
	private Vector3 velocity;
	/// <summary>
	/// Velocity sampled while grounded. It sets facing at the start of the next frame, so the body
	/// keeps its last ground heading while airborne.
	/// </summary>
	private Vector3 horizontalVelocity;

	private Joystick moveJoystick;

	private GameObject reachTarget;

	private OptionsMenu optionsMenu;
	/// <summary>
	/// 1 while an eat, reach or dance animation should play. While it is 0, a grounded, still
	/// raptor is switched to the default idle animation.
	/// </summary>
	private int animationState = 0;

	/// <summary>
	/// Point playerRegen teleports the player back to after a fall below the level's height limit.
	/// </summary>
	private Vector3 startingPos;

	public IEnumerator Start ()
	{
		// Start waits for networkSecondarySetup to finish before Start itself completes.
		yield return StartCoroutine(networkSecondarySetup());
	}

	public IEnumerator aniWait(float time)
	{
		// Holds animationState at 1 for the given seconds so the idle switch in Update does not
		// cut the action animation short.
		animationState = 1;
		yield return new WaitForSeconds(time);
		animationState = 0;
	}

	public void Update()
	{
		// Ratios of the screen size to 480x320. They are refreshed each frame, but nothing shown
		// reads them.
		widthScale = Screen.width/480.0f;
		heightScale = Screen.height/320.0f;

		if((staticV.defeated == false) && (setupFinished == true))
		{
			// Roar: the pad, R or gamepad button 4 fires one roar only while the cooldown is clear
			// and no menu or chat is open.
			rawrTouchPad = rawrGameObject.GetComponent<Joystick>();
			if(canRawr == true){
				if (rawrTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.JoystickButton4))
				{
					if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
					{
						canRawr = false;
						StartCoroutine(waitRawr());
						// Integer Random.Range excludes its upper bound, so rawrNo is 6 to 11. The
						// same index goes to the others by RPC and plays locally, so every peer
						// hears the same clip.
						int rawrNo = UnityEngine.Random.Range(6,12);
						GetComponent<NetworkView>().RPC("NetworkRawr", RPCMode.Others, rawrNo);
						NetworkRawr(rawrNo);
						hungerPoints = hungerPoints - 1;
					}
				}
			}

			// Action button: when more than one is possible, eating wins over dancing and dancing
			// over reaching. The flags come from OnTriggerStay this frame.
			actionTouchPad = actionGameObject.GetComponent<Joystick>();
			if(canAction == true){
				if (actionTouchPad.IsFingerDown() || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton3))
				{
					if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
					{
						if(canEat == true)
						{
							StartCoroutine(waitAction(2));
							eat();
						}
						else if(canDance == true)
						{
							StartCoroutine(waitAction(2));
							dance();
						}
						else if(canReach == true)
						{
							StartCoroutine(waitAction(1));
							reach();
						}
					}
				}
			}

			// Shooting uses GetKey, not GetKeyDown, so holding the input fires again each time
			// reloadTime has passed since lastShot. With reloadTime 0.5 that is two shots a
			// second.
			if (Time.time > reloadTime + lastShot)
			{
				if(canShoot == true){
					shootTouchPad = shootGameObject.GetComponent<Joystick>();

					if (shootTouchPad.IsFingerDown() || Input.GetKey(KeyCode.X) || Input.GetKey(KeyCode.JoystickButton5))
					{
						if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
						{
							shootGameObject.GetComponent<GUITexture>().enabled = true;
							fireProjectile();
							lastShot = Time.time;
							// Each shot costs 0.1 hunger, so ten shots cost the same as one roar.
							hungerPoints = hungerPoints - .1f;
						}
					}
				}
			}

			// Keyboard camera: B and Y pitch the pivot, G and H yaw it, 5 degrees per frame, so
			// the turn speed depends on frame rate.
			if (Input.GetKey("b")) cameraPivot.transform.Rotate(5, 0, 0);
			if (Input.GetKey("y")) cameraPivot.transform.Rotate(-5, 0, 0);
			if (Input.GetKey("g")) cameraPivot.transform.Rotate(0, -5, 0);
			if (Input.GetKey("h")) cameraPivot.transform.Rotate(0, 5, 0);

			if(cameraJoystick.tapCount > 0)
			{
				// Stick deflection times rotationSpeed times deltaTime gives degrees this frame.
				// At x = 0.5 and 60 fps, the yaw step is 0.5 * 95 / 60, about 0.79 degrees.
				Vector2 delta = this.cameraJoystick.position;

				delta.x = delta.x*rotationSpeed.x;
				delta.y = delta.y*rotationSpeed.y;

				delta=delta*Time.deltaTime;

				// Yaw turns about world up so the horizon stays level. Pitch turns in the pivot's
				// local space. The invert settings flip the sign when they read "Yes".
				if(staticV.invertx == "Yes") cameraPivot.transform.Rotate(0, -delta.x, 0, Space.World); else cameraPivot.transform.Rotate(0, delta.x, 0, Space.World);
				if(staticV.inverty == "Yes") cameraPivot.transform.Rotate(-delta.y, 0, 0); else cameraPivot.transform.Rotate(delta.y, 0, 0);
			}

			if(moveJoystick.tapCount > 0)
			{
				// The stick is turned into camera space and flattened to the ground plane. Speed
				// then scales by the larger axis deflection, so stick (0.3, 0.5) with speed 10
				// moves at 5 units per second.
				movement = cameraOBJ.transform.TransformDirection(new Vector3(moveJoystick.position.x,0,moveJoystick.position.y));
				movement.y = 0;
				movement.Normalize();

				Vector2 size = new Vector2(Mathf.Abs(moveJoystick.position.x), Mathf.Abs(moveJoystick.position.y));
				movement *= speed * (size.x<=size.y?size.y:size.x);
			}

			if(moveJoystick.tapCount == 0)
			{
				// With no touch on the move stick, the Horizontal and Vertical axes drive movement
				// instead, with no flattening or normalising.
				movement = cameraOBJ.transform.TransformDirection(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));
				movement *= speed;
			}

			// Facing follows the last grounded velocity, with pitch removed. The 0.1 threshold
			// keeps a near-still body from snapping to a noisy direction.
			horizontalVelocity.y = 0;
			if(horizontalVelocity.magnitude > 0.1f)
				thisTransform.forward = horizontalVelocity.normalized;

			if (character.isGrounded)
			{
				horizontalVelocity = character.velocity;
				if(horizontalVelocity.magnitude > 0.1f)
				{
					networkSyncAnimationRaptor.SyncAnimation("walk");
					animationState = 0;
				}
				else if((horizontalVelocity.magnitude < 0.1f) && (animationState == 0))
				{
					networkSyncAnimationRaptor.SyncAnimation("defaultRap");
				}

				if(canJump == true){
					// A double tap on the camera stick, Space or gamepad button 0 jumps. It keeps
					// the current ground velocity, sets the vertical speed to jumpSpeed, and costs
					// 1 hunger.
					if(cameraJoystick.tapCount==2 || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.JoystickButton0))
					{
						networkSyncAnimationRaptor.SyncAnimation("jump");
						velocity = character.velocity;
						velocity.y = jumpSpeed;
						hungerPoints = hungerPoints - 1;
						animationState = 0;
					}
				}
			}
			else
			{
				// In the air, gravity builds up in velocity.y and steering falls to
				// inAirMultiplier of normal. At 0.2, a speed of 10 steers at 2 units per second.
				velocity.y += Physics.gravity.y*Time.deltaTime;

				movement.x*=inAirMultiplier;
				movement.z*=inAirMultiplier;
				movement.y*=inAirMultiplier;
			}
			movement += velocity;
			// The full gravity vector is also added every frame, on top of velocity, which presses
			// the controller down so isGrounded keeps reading true on slopes and steps.
			movement += Physics.gravity;
			movement *= Time.deltaTime;

			character.Move(movement);

			// Landing clears the stored velocity so a finished jump does not carry into the next
			// frame.
			if(character.isGrounded) velocity = Vector3.zero;

			if(staticV.basicAim == "Off")
			{
				// With basic aim off, the weapon pivot turns toward camWepTarget at up to 3.5
				// radians per second rather than snapping to it.
				targetWeaponDir = camWepTarget.position - weaponRotateAt.transform.position;
				newWeaponDir = Vector3.RotateTowards(weaponRotateAt.transform.forward, targetWeaponDir, 3.5f * Time.deltaTime, 0.0F);
				weaponRotateAt.transform.rotation = Quaternion.LookRotation(newWeaponDir);
			}
		}
	}

	public void partialUpdate()
	{
	    if((staticV.defeated == false) && (setupFinished == true))
	    {
			// The health bar width is the health fraction clamped to 0..1. With 40 of 100 hit
			// points and a 200-pixel bar, xMax becomes xMin + 80.
			float hitPointFraction = Mathf.Clamp01(hitPoints / maximumHitPoints);

			Rect healthInset = healthGUI.pixelInset;
			healthInset.xMax = healthInset.xMin + healthGUIWidth * hitPointFraction;
			healthGUI.pixelInset = healthInset;

			// While the shot is cooling down, the shoot button is hidden. Afterwards it is shown
			// again, unless the options menu or chat is open.
			if (Time.time < reloadTime + lastShot)
			{
				if(canShoot == true){
					shootGameObject.GetComponent<GUITexture>().enabled = false;
				}
			}
			else if( (Time.time > reloadTime + lastShot) && (canShoot == true) )
			{
				if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
				{
					shootGameObject.GetComponent<GUITexture>().enabled = true;
				}
			}

	    	// With nothing to act on and no cooldown running, the action button is hidden. The
	    	// flags it tests come from OnTriggerStay.
	    	if((canEat == false) && (canDance == false) && (canReach == false) && (canAction == true))
	    	{
	    		actionGameObject.GetComponent<GUITexture>().enabled = false;
	    	}

		  	// Aim line, skipped on Low quality: a ray from the weapon's bullet line that hits a
		  	// Player or enemy draws the LineRenderer out to the hit distance.
		  	if(staticV.quality != "Low"){
				if(canShoot == true){
					fwd = bulletLines[currentWeapon].transform.TransformDirection(Vector3.forward);
						RaycastHit hit;
						if (Physics.Raycast (bulletLines[currentWeapon].transform.position, fwd, out hit)) {
						if(hit.collider.gameObject.tag == "Player" || hit.collider.gameObject.tag == "enemy") {

						        lineRenderer.enabled = true;

						        lineRenderer.SetPosition(0, new Vector3(0, 0, hit.distance));

						} else {
					        lineRenderer.SetPosition(0, new Vector3(0, 0, 0));
					        lineRenderer.enabled = false;
					        }
					}
				}
			}

			// Hunger tiers at 75, 50 and 25 show three, two, one or no eat icons: alpha 1 shows an
			// icon and 0.1 dims it. Each tier sets speed, jump, air control and regen, with
			// separate values for pet numbers 4, 7 and 9.
			if(!jetpackActive)
			{
				Color eatColor;
				if(hungerPoints >= 75)
				{
					eatColor = eatTextures3.color; eatColor.a = 1.0f; eatTextures3.color = eatColor;
					eatColor = eatTextures2.color; eatColor.a = 1.0f; eatTextures2.color = eatColor;
					eatColor = eatTextures1.color; eatColor.a = 1.0f; eatTextures1.color = eatColor;

					if((staticV.petNumber == 4) || (staticV.petNumber == 7) || (staticV.petNumber == 9))
					{
						if(staticV.petNumber == 4)
						{
							inAirMultiplier = 0.3f;
							jumpSpeed = 17.5f;
							speed = 11;
							regenAmount = 3;
						}
						else if(staticV.petNumber == 7)
						{
							speed = 12;
							jumpSpeed = 17;
							inAirMultiplier = 0.2f;
							regenAmount = 3;
						}
						else if(staticV.petNumber == 9)
						{
							regenAmount = 5;
							speed = 11;
							jumpSpeed = 17;
							inAirMultiplier = 0.2f;
						}
					}
					else
					{
						speed = 11;
						jumpSpeed = 17;
						inAirMultiplier = 0.2f;
						regenAmount = 3;
					}
				}
				else if((hungerPoints >= 50) && (hungerPoints < 75))
				{
					eatColor = eatTextures3.color; eatColor.a = 0.1f; eatTextures3.color = eatColor;
					eatColor = eatTextures2.color; eatColor.a = 1.0f; eatTextures2.color = eatColor;
					eatColor = eatTextures1.color; eatColor.a = 1.0f; eatTextures1.color = eatColor;

					if((staticV.petNumber == 4) || (staticV.petNumber == 7) || (staticV.petNumber == 9))
					{
						if(staticV.petNumber == 4)
						{
							inAirMultiplier = 0.28f;
							jumpSpeed = 17.5f;
							speed = 10.2f;
							regenAmount = 2.2f;
						}
						else if(staticV.petNumber == 7)
						{
							speed = 11.5f;
							jumpSpeed = 16.2f;
							inAirMultiplier = 0.2f;
							regenAmount = 2.2f;
						}
						else if(staticV.petNumber == 9)
						{
							regenAmount = 4.5f;
							speed = 10.2f;
							jumpSpeed = 16.2f;
							inAirMultiplier = 0.2f;
						}
					}
					else
					{
						speed = 10.2f;
						jumpSpeed = 16.2f;
						inAirMultiplier = 0.2f;
						regenAmount = 2.2f;
					}
				}
				else if((hungerPoints >= 25) && (hungerPoints < 50))
				{
					eatColor = eatTextures3.color; eatColor.a = 0.1f; eatTextures3.color = eatColor;
					eatColor = eatTextures2.color; eatColor.a = 0.1f; eatTextures2.color = eatColor;
					eatColor = eatTextures1.color; eatColor.a = 1.0f; eatTextures1.color = eatColor;

					if((staticV.petNumber == 4) || (staticV.petNumber == 7) || (staticV.petNumber == 9))
					{
						if(staticV.petNumber == 4)
						{
							inAirMultiplier = 0.3f;
							jumpSpeed = 17;
							speed = 10;
							regenAmount = 2;
						}
						else if(staticV.petNumber == 7)
						{
							speed = 11;
							jumpSpeed = 16;
							inAirMultiplier = 0.2f;
							regenAmount = 2;
						}
						else if(staticV.petNumber == 9)
						{
							regenAmount = 4;
							speed = 10;
							jumpSpeed = 16;
							inAirMultiplier = 0.2f;
						}
					}
					else
					{
						speed = 10;
						jumpSpeed = 16;
						inAirMultiplier = 0.2f;
						regenAmount = 2;
					}
				}
				else if(hungerPoints < 25)
				{
					eatColor = eatTextures3.color; eatColor.a = 0.1f; eatTextures3.color = eatColor;
					eatColor = eatTextures2.color; eatColor.a = 0.1f; eatTextures2.color = eatColor;
					eatColor = eatTextures1.color; eatColor.a = 0.1f; eatTextures1.color = eatColor;

					if((staticV.petNumber == 4) || (staticV.petNumber == 7) || (staticV.petNumber == 9))
					{
						if(staticV.petNumber == 4)
						{
							inAirMultiplier = 0.25f;
							jumpSpeed = 16;
							speed = 8;
							regenAmount = 1;
						}
						else if(staticV.petNumber == 7)
						{
							speed = 10;
							jumpSpeed = 14;
							inAirMultiplier = 0.1f;
							regenAmount = 1;
						}
						else if(staticV.petNumber == 9)
						{
							regenAmount = 3;
							speed = 8;
							jumpSpeed = 14;
							inAirMultiplier = 0.1f;
						}
					}
					else
					{
						speed = 8;
						jumpSpeed = 14;
						inAirMultiplier = 0.1f;
						regenAmount = 1;
					}
				}
			}
			else
			{
				// The jetpack overrides the hunger tiers with low ground speed, high jump and more
				// than full air control, matching the values set on pickup.
				inAirMultiplier = 1.3f;
				jumpSpeed = 26;
				speed = 6;
				if(staticV.petNumber == 4)
				{
					inAirMultiplier = 1.4f;
					jumpSpeed = 27;
				}
				else if(staticV.petNumber == 7)
				{
					speed = 7;
				}
			}
	    }

	    // These flags are cleared on every call, even before setup or after defeat. An action
	    // stays possible only while OnTriggerStay keeps setting its flag.
	    canEat = false;
	    canDance = false;
	    canReach = false;

	    // Dev players are kept at 99 hunger and regen 12, and get 99 health while a menu or chat
	    // is open once hunger is above 98. Admins are lifted to 61 health while a menu is open.
	    if(staticV.isDev)
	    {
	    	if(hungerPoints <= 98)
	    	{
	    		hungerPoints = 99;
	    	}
	    	else if((optionsMenu.chat.showChat == true) || (optionsMenu.showOptionsMenu == true))
	    	{
	    		hitPoints = 99;
	    	}
	    	regenAmount = 12;
	    }
	    else if(staticV.isAdmin)
	    {
	    	if((optionsMenu.chat.showChat == true) || (optionsMenu.showOptionsMenu == true))
	    	{
	    		if(hitPoints <= 60)
	    		{
	    			hitPoints = 61;
	    		}
	    	}
	    }
	}

	public void resetAim()
	{
		Quaternion localRotation;
		// Quaternion is a struct, so each part is changed on a copy and written back. The three
		// steps zero x, y and z of the local rotation.
		localRotation = weaponRotateAt.transform.localRotation; localRotation.x = 0; weaponRotateAt.transform.localRotation = localRotation;
		localRotation = weaponRotateAt.transform.localRotation; localRotation.y = 0; weaponRotateAt.transform.localRotation = localRotation;
		localRotation = weaponRotateAt.transform.localRotation; localRotation.z = 0; weaponRotateAt.transform.localRotation = localRotation;
	}

	public void OnTriggerEnter (Collider other)
	{
		if(setupFinished == true)
		{
			// Jetpack pickup: the sound, model and opening animation play on every copy, but only
			// the owner gets the flight stats. A pickup while one is already active is ignored.
			if(other.gameObject.tag == "Jetpack")
			{
				if(jetpackActive == false)
				{
					jetPacks[4].GetComponent<AudioSource>().Play();
					jetPacks[3].gameObject.SetActive(true);
					jetPacks[4].GetComponent<Animation>()["JetpackStart"].speed = 1;
					jetPacks[4].GetComponent<Animation>().Play();
					if(isMine == true)
					{
						inAirMultiplier = 1.3f;
						jumpSpeed = 26;
						speed = 6;
						if(staticV.petNumber == 4)
						{
							inAirMultiplier = 1.4f;
							jumpSpeed = 27;
						}
						else if(staticV.petNumber == 7)
						{
							speed = 7;
						}
					}
					jetpackActive = true;
					StartCoroutine(JetpackClose());
				}
			}
			else if(other.gameObject.name == "EggHeadTrigger")
			{
				// Easter egg triggers run only for the owner. The collider is disabled so it fires
				// once, and the find is saved to PlayerPrefs.
				if(isMine == true)
				{
					other.gameObject.GetComponent<Collider>().enabled = false;
					staticV.easterEggFound = 1;
					PlayerPrefs.SetInt("EASTEREGG", staticV.easterEggFound);
					easterEggInfo.gameObject.SetActiveRecursively(true);
				}
			}
			else if(other.gameObject.name == "EggCamoTrigger")
			{
				if(isMine == true)
				{
					other.gameObject.GetComponent<Collider>().enabled = false;
					staticV.easterEggCamoFound = 1;
					PlayerPrefs.SetInt("EASTEREGGCAMO6", staticV.easterEggCamoFound);
					easterEggInfo.gameObject.SetActiveRecursively(true);
				}
			}

			// The death tag applies 999 damage even during spawn protection.
			if(other.gameObject.tag == "death")
			{
				ApplyDamage(999);
			}

			// Hazard tags give fixed damage. Weapon hits are matched by the exact GameObject name,
			// including the "(Clone)" suffix of spawned explosions, and take their damage from
			// staticC.
			if(protection == false)
			{
				if(other.gameObject.tag == "electric")
				{
					ApplyDamage(40);
				}
				else if(other.gameObject.tag == "damage5")
				{
					ApplyDamage(4);
				}
				else if(other.gameObject.tag == "damage10")
				{
					ApplyDamage(8);
				}
				else if(other.gameObject.name == "pistol")
				{
					ApplyDamage(staticC.pistolDamage);
				}
				else if(other.gameObject.name == "colt")
				{
					ApplyDamage(staticC.coltDamage);
				}
				else if(other.gameObject.name == "kunai")
				{
					ApplyDamage(staticC.kunaiDamage);
				}
				else if(other.gameObject.name == "paintball")
				{
					ApplyDamage(staticC.paintballGunDamage);
				}
				else if(other.gameObject.name == "crossbow")
				{
					ApplyDamage(staticC.crossbowDamage);
				}
				else if(other.gameObject.name == "ak")
				{
					ApplyDamage(staticC.ak47Damage);
				}
				else if(other.gameObject.name == "spud")
				{
					ApplyDamage(staticC.potatoDamage);
				}
				else if(other.gameObject.name == "shotgun")
				{
					ApplyDamage(staticC.shotgunDamage);
				}
				else if(other.gameObject.name == "tommy")
				{
					ApplyDamage(staticC.tommyGunDamage);
				}
				else if(other.gameObject.name == "m16")
				{
					ApplyDamage(staticC.m16Damage);
				}
				else if(other.gameObject.name == "sa80")
				{
					ApplyDamage(staticC.sa80Damage);
				}
				else if(other.gameObject.name == "laser")
				{
					ApplyDamage(staticC.laserDamage);
				}
				else if(other.gameObject.name == "ashotgun")
				{
					ApplyDamage(staticC.apocalypticShotgunDamage);
				}
				else if(other.gameObject.name == "hmg")
				{
					ApplyDamage(staticC.hmgDamage);
				}
				else if(other.gameObject.name == "gatling")
				{
					ApplyDamage(staticC.gatlingDamage);
				}
				else if(other.gameObject.name == "sniper")
				{
					ApplyDamage(staticC.sniperDamage);
				}
				else if(other.gameObject.name == "Explosion 18 GL(Clone)")
				{
					ApplyDamage(staticC.grenadeLauncherDamage);
				}
				else if(other.gameObject.name == "Explosion 19 RPG(Clone)")
				{
					ApplyDamage(staticC.rpgDamage);
				}
				else if(other.gameObject.name == "Explosion 20 RL(Clone)")
				{
					ApplyDamage(staticC.rocketLauncherDamage);
				}
			}

			// Each pickup's name maps to the weapon index in its label, then setupWeapons swaps
			// the model, projectile and fire rate. This runs even during spawn protection.
			if(other.gameObject.name == "Pickup 1 pistol")
			{
				currentWeapon = 1;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 2 iPhone")
			{
				currentWeapon = 2;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 3 colt")
			{
				currentWeapon = 3;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 4 Kunai")
			{
				currentWeapon = 4;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 5 PaintballGun")
			{
				currentWeapon = 5;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 6 CrossBow")
			{
				currentWeapon = 6;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 7 ak47")
			{
				currentWeapon = 7;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 8 potato")
			{
				currentWeapon = 8;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 9 shotgun")
			{
				currentWeapon = 9;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 10 tommy")
			{
				currentWeapon = 10;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 11 m16")
			{
				currentWeapon = 11;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 12 sa80")
			{
				currentWeapon = 12;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 13 laser")
			{
				currentWeapon = 13;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 14 A shotgun")
			{
				currentWeapon = 14;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 15 hmg")
			{
				currentWeapon = 15;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 16 gatling")
			{
				currentWeapon = 16;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 17 sniper")
			{
				currentWeapon = 17;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 18 grenade L")
			{
				currentWeapon = 18;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 19 rpg")
			{
				currentWeapon = 19;
				setupWeapons();
			}
			else if(other.gameObject.name == "Pickup 20 rocket L")
			{
				currentWeapon = 20;
				setupWeapons();
			}
		}
	}

	public void OnTriggerStay (Collider other)
	{
		if(setupFinished == true)
		{
			// Standing in an electric zone or a TaserCube deals damage at most once per 0.4
			// seconds, so 8 damage per window is about 20 per second. Protection is not checked
			// here.
			if(other.gameObject.tag == "electric")
			{
				if(damageTimeout == false)
				{
					StartCoroutine(DamageTimeout());
					ApplyDamage(8);
				}
			}
			if(other.gameObject.name == "TaserCube")
			{
				if(damageTimeout == false)
				{
					StartCoroutine(DamageTimeout());
					ApplyDamage(staticC.iphoneTaserDamage);
				}
			}
			else if(other.gameObject.name == "TriggerEat")
			{
				if(isMine == true)
				{
					if(canAction == true){
						// Eating needs the food within 75 degrees of the raptor's facing. The
						// food's height relative to the raptor, 0.3 above or below, picks the
						// animation.
						Vector3 direction = other.transform.position-transform.position;
						float angle = Vector3.Angle(transform.forward, direction);

						if(Mathf.Abs(angle)<75){
							actionGameObject.GetComponent<GUITexture>().enabled = true;
							canEat = true;

							if(other.gameObject.transform.position.y < transform.position.y-0.3f)
							{
								eatAnimation = 1; //low
							}
							else if(other.gameObject.transform.position.y > transform.position.y+0.3f)
							{
								eatAnimation = 3; //high
							}
							else
							{
								eatAnimation = 2; //medium
							}
						}
					}
				}
			}
			else if(other.gameObject.name == "TriggerDance")
			{
				if(isMine == true)
				{
					if(canAction == true){
						actionGameObject.GetComponent<GUITexture>().enabled = true;
						canDance = true;
					}
				}
			}
			else if(other.gameObject.name == "TriggerReach")
			{
				if(isMine == true)
				{
					if(canAction == true){
						// Keeps the reach trigger so that reach can send it the Action message.
						reachTarget = other.gameObject;
						actionGameObject.GetComponent<GUITexture>().enabled = true;
						canReach = true;
					}
				}
			}
		}
	}

	public void eat()
	{
		if(canEat == true)
		{
			if(eatAnimation == 1)
			{
				networkSyncAnimationRaptor.SyncAnimation("RaptorEatLow");
			}
			else if(eatAnimation == 2)
			{
				networkSyncAnimationRaptor.SyncAnimation("RaptorEatMedium");
			}
			else if(eatAnimation == 3)
			{
				networkSyncAnimationRaptor.SyncAnimation("RaptorEatHigh");
			}
			// A meal adds 30 hunger and 6 health with no cap here. playerRegen clamps hunger to
			// 100 and brings overflowing health back to the maximum.
			hungerPoints = hungerPoints + foodRestoreHunger;
			hitPoints = hitPoints + foodRestoreHealth;
			// Random.Range(2,6) gives 2 to 5. The index goes to the others by RPC and plays
			// locally, matching the roar pattern.
			int eatNo = UnityEngine.Random.Range(2,6);
			GetComponent<NetworkView>().RPC("chooseEatSound", RPCMode.Others, eatNo);
			chooseEatSound(eatNo);
			StartCoroutine(aniWait(1.8f));
		}
	}

	[RPC]
	public void chooseEatSound(int eatNo)
	{
		// The index arrives from the network, so it is range-checked before effects is indexed.
		if(eatNo < 0 || eatNo >= effects.Length)
		{
			return;
		}
		effects[eatNo].GetComponent<AudioSource>().Play();
	}

	public void dance()
	{
		if(canDance == true)
		{
			networkSyncAnimationRaptor.SyncAnimation("RaptorDance");
			// Dancing costs 10 hunger. animationState stays at 1 until walking or jumping sets it
			// back to 0, so the dance plays until the raptor moves.
			hungerPoints = hungerPoints - 10;
			animationState = 1;
		}
	}

	public void reach()
	{
		if(canReach == true)
		{
			if(reachTarget)
			{
				// DontRequireReceiver lets the target lack an Action method without an error.
				reachTarget.SendMessage("Action",SendMessageOptions.DontRequireReceiver);
			}
			networkSyncAnimationRaptor.SyncAnimation("RaptorReach");
			hungerPoints = hungerPoints - 2;
			StartCoroutine(aniWait(1));
		}
	}

	public IEnumerator waitAction(float Seconds)
	{
		// Hides the action button and blocks all actions for the given seconds, then shows the
		// button again only if no menu or chat is open.
		actionGameObject.GetComponent<GUITexture>().enabled = false;
		canAction = false;
		yield return new WaitForSeconds(Seconds);
		canAction = true;
		if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
		{
			actionGameObject.GetComponent<GUITexture>().enabled = true;
		}
	}

	[RPC]
	public void NetworkRawr(int rawrNo)
	{
		// Range-checks the network index before playing a roar clip, as chooseEatSound does.
		if(rawrNo < 0 || rawrNo >= effects.Length)
		{
			return;
		}
		effects[rawrNo].GetComponent<AudioSource>().Play();
	}

	public IEnumerator waitRawr()
	{
		// Four-second roar cooldown. The button comes back hidden if a menu or chat is open when
		// it ends.
		canRawr = false;
		rawrGameObject.GetComponent<GUITexture>().enabled = false;
		yield return new WaitForSeconds(4);
		canRawr = true;
		if((optionsMenu.showOptionsMenu == false) && (optionsMenu.chat.showChat == false))
		{
			rawrGameObject.GetComponent<GUITexture>().enabled = true;
		}
	}

	public void hideGUI()
	{
		actionGameObject.GetComponent<GUITexture>().enabled = false;
		rawrGameObject.GetComponent<GUITexture>().enabled = false;
		shootGameObject.GetComponent<GUITexture>().enabled = false;
		cameraJoystickGameObject.GetComponent<GUITexture>().enabled = false;
		moveJoystickGameObject.GetComponent<GUITexture>().enabled = false;
	}

	public void showGUI()
	{
		rawrGameObject.GetComponent<GUITexture>().enabled = true;
		actionGameObject.GetComponent<GUITexture>().enabled = true;
		// The shoot button stays hidden here. partialUpdate shows it again once the weapon is off
		// cooldown.
		shootGameObject.GetComponent<GUITexture>().enabled = false;
		cameraJoystickGameObject.GetComponent<GUITexture>().enabled = true;
		moveJoystickGameObject.GetComponent<GUITexture>().enabled = true;
	}

	public void ApplyDamage(float Damage)
	{
		// Blood and the hurt sound play on every copy that gets the hit. Only the owner loses hit
		// points, and its open options menu is closed.
		if(staticV.blood == "On")
		{
			Instantiate(effects[0],transform.position,transform.rotation);
		}

		GetComponent<AudioSource>().Play();

		if(isMine == true)
		{
			if(optionsMenu)
			{
				if(optionsMenu.showOptionsMenu == true)
				{
					optionsMenu.closeOptions();
				}
			}

			hitPoints -= Damage;

			// The defeated check makes Detonate run once, even if several hits arrive after health
			// reaches zero.
			if((hitPoints <= 0) && (staticV.defeated == false))
			{
				Detonate();
			}
		}
	}

	/// <summary>
	/// Death of the local player: marks the session defeated, hides controls, empties the health
	/// bar, frees the pet, and tells the other peers through defeatedEvent. It then counts the
	/// death, capped at 99999, announces the XP reward, and saves the count. Buffered RPCs are
	/// removed, group 2 on the server and this player's own on a client, before the whole root
	/// object is destroyed.
	/// </summary>
	public void Detonate()
	{
		staticV.joinedSpawned = 1;
		staticV.defeated = true;
		hideGUI();
		Rect healthInset = healthGUI.pixelInset;
		healthInset.width = 0;
		healthGUI.pixelInset = healthInset;
		petFollow.petOwnerDefeated();
		GetComponent<NetworkView>().RPC("defeatedEvent", RPCMode.Others);
		if(staticV.blood == "On")
		{
			Instantiate(effects[1],transform.position,transform.rotation);
		}
		staticV.TimesDied += 1;
		if(staticV.TimesDied >= 99999)
		{
			staticV.TimesDied = 99999;
		}
		// The listed levels give 2 XP per defeat and all others 5. defeatedEvent uses the same
		// list, so the announced value matches what the peers award.
		if((Application.loadedLevelName == "Boss Arena") || (Application.loadedLevelName == "T-Rex City") || (Application.loadedLevelName == "Spino Storm") || (Application.loadedLevelName == "Chill out Spa") || (Application.loadedLevelName == "Snow where to Hide") || (Application.loadedLevelName == "Lava Pit") || (Application.loadedLevelName == "Spaced Out"))
		{
			optionsMenu.GetComponent<NetworkView>().RPC("networkAT", RPCMode.Others, staticV.RaptorName + " was defeated +2 xp");
		}
		else
		{
			optionsMenu.GetComponent<NetworkView>().RPC("networkAT", RPCMode.Others, staticV.RaptorName + " was defeated +5 xp");
		}
		PlayerPrefs.SetInt("TIMESDIED", staticV.TimesDied);

		if(Network.isServer)
		{
			Network.RemoveRPCsInGroup(2);
		}
		else
		{
			Network.RemoveRPCs(Network.player);
		}

		Destroy(transform.root.gameObject);
	}


	[RPC]
	public void defeatedEvent()
	{
		// Runs on the other peers when this player dies. The pet is freed and the object destroyed
		// in all cases. Effects and XP are granted only if the local player is not itself
		// defeated.
		petFollow.petOwnerDefeated();
		if(staticV.defeated == false)
		{
			if(staticV.blood == "On")
			{
				Instantiate(effects[1],transform.position,transform.rotation);
			}
			if((Application.loadedLevelName == "Boss Arena") || (Application.loadedLevelName == "T-Rex City") || (Application.loadedLevelName == "Spino Storm") || (Application.loadedLevelName == "Chill out Spa") || (Application.loadedLevelName == "Snow where to Hide") || (Application.loadedLevelName == "Lava Pit") || (Application.loadedLevelName == "Spaced Out"))
			{
				staticV.exp = staticV.exp + 2;
			}
			else
			{
				staticV.exp = staticV.exp + 5;
			}
			// XP is capped at 9999999 before it is saved to PlayerPrefs.
			if(staticV.exp >= 9999999)
			{
				staticV.exp = 9999999;
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
		Destroy(transform.root.gameObject);
	}

	public IEnumerator DamageTimeout()
	{
		damageTimeout = true;
		yield return new WaitForSeconds(0.4f);
		damageTimeout = false;
	}

	public IEnumerator spawnProtection()
	{
		// Protection lasts three seconds from when this coroutine is started.
		yield return new WaitForSeconds(3);
		protection = false;
	}

	/// <summary>
	/// One regen tick. Health below the maximum rises by regenAmount and can overshoot; 99 + 3
	/// gives 102, which the next tick sets back to 100. Hunger drops by 1 and is clamped to 0..100.
	/// </summary>
	public void playerRegen()
	{
		if(hitPoints < maximumHitPoints)
		{
			hitPoints += regenAmount;
		}
		else if(hitPoints > maximumHitPoints)
		{
			hitPoints = maximumHitPoints;
		}
		if(hungerPoints <= maximumHungerPoints)
		{
			hungerPoints -= 1;
		}
		if(hungerPoints > maximumHungerPoints)
		{
			hungerPoints = maximumHungerPoints;
		}
		else if(hungerPoints <= 0)
		{
			hungerPoints = 0;
		}

		// A fall below y = -40 on Lava Pit and Spaced Out, or below -20 elsewhere, returns the
		// player to startingPos.
		if((Application.loadedLevelName == "Lava Pit") || (Application.loadedLevelName == "Spaced Out"))
		{
			if(transform.position.y < -40)
			{
				transform.position = startingPos;
			}
		}
		else
		{
			if(transform.position.y < -20)
			{
				transform.position = startingPos;
			}
		}
	}

	public IEnumerator JetpackClose()
	{
		yield return new WaitForSeconds(10.0f);
		// Negative speed with time set to the clip length plays the opening animation backwards to
		// close the jetpack.
		jetPacks[4].GetComponent<Animation>()["JetpackStart"].speed = -1;
		jetPacks[4].GetComponent<Animation>()["JetpackStart"].time = jetPacks[4].GetComponent<Animation>()["JetpackStart"].length;
		jetPacks[4].GetComponent<Animation>().Play();
		if(isMine == true)
		{
			// The owner goes back to base stats after ten seconds. partialUpdate keeps applying
			// jetpack values until jetpackActive clears 1.5 seconds later, then the hunger tiers
			// take over.
			inAirMultiplier = 0.2f;
			jumpSpeed = 16;
			speed = 10;
			if(staticV.petNumber == 4)
			{
				inAirMultiplier = 0.3f;
				jumpSpeed = 17;
			}
			else if(staticV.petNumber == 7)
			{
				speed = 11;
			}
		}
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(1.0f);
		jetPacks[3].gameObject.SetActive(false);
		jetpackActive = false;
	}

	public void fireProjectile()
	{
		// Weapons 0 and 2 fire nothing here, since weapon 2 does damage through the TaserCube
		// trigger instead. Others send the weapon index and muzzle pose so peers spawn the same
		// bullet.
		if((currentWeapon != 0) && (currentWeapon != 2) && (currentWeapon <= 20))
		{
			firePosition = bulletLines[currentWeapon];

			GetComponent<NetworkView>().RPC("networkFireProjectile", RPCMode.Others, currentWeapon, firePosition.transform.position, firePosition.transform.rotation);

			// The local copy spawns bulletType, which setupWeapons cached from
			// bullet[currentWeapon].
			Instantiate(bulletType, firePosition.transform.position, firePosition.transform.rotation);
		}
	}

	[RPC]
	public void networkFireProjectile(int bulletNo, Vector3 fireLocation, Quaternion fireRotation)
	{
		// The bullet index comes from the network, so it is range-checked before the prefab is
		// spawned.
		if(bulletNo < 0 || bulletNo >= bullet.Length)
		{
			return;
		}
		Instantiate(bullet[bulletNo], fireLocation, fireRotation);
	}

	public void setupWeapons()
	{
		// All weapon models are turned off first so only the selected one shows. An index past the
		// weapons array falls back to 1.
		foreach(GameObject weaponInit in weapons)
		{
			weaponInit.SetActive(false);
		}
		if(currentWeapon >= weapons.Length)
		{
			currentWeapon = 1;
		}

		weapons[currentWeapon].SetActive(true);

		// The line renderer and bullet prefab are cached for partialUpdate's aim line and for
		// fireProjectile. The fire rate sets reloadTime, the gap Update waits between shots.
		lineRenderer = bulletLines[currentWeapon].GetComponent<LineRenderer>();
		bulletType = bullet[currentWeapon];

		if( (currentWeapon <= 1) || (currentWeapon > 20) )
		{
			reloadTime = staticC.pistolRof;
		}
		else if(currentWeapon == 2)
		{
			// The weapon 2 rate is multiplied by 999, which makes the shoot cooldown very long for
			// a weapon that fires no projectile.
			reloadTime = staticC.iphoneTaserRof*999;
		}
		else if(currentWeapon == 3)
		{
			reloadTime = staticC.coltRof;
		}
		else if(currentWeapon == 4)
		{
			reloadTime = staticC.kunaiRof;
		}
		else if(currentWeapon == 5)
		{
			reloadTime = staticC.paintballGunRof;
		}
		else if(currentWeapon == 6)
		{
			reloadTime = staticC.crossbowRof;
		}
		else if(currentWeapon == 7)
		{
			reloadTime = staticC.ak47Rof;
		}
		else if(currentWeapon == 8)
		{
			reloadTime = staticC.potatoRof;
		}
		else if(currentWeapon == 9)
		{
			reloadTime = staticC.shotgunRof;
		}
		else if(currentWeapon == 10)
		{
			reloadTime = staticC.tommyGunRof;
		}
		else if(currentWeapon == 11)
		{
			reloadTime = staticC.m16Rof;
		}
		else if(currentWeapon == 12)
		{
			reloadTime = staticC.sa80Rof;
		}
		else if(currentWeapon == 13)
		{
			reloadTime = staticC.laserRof;
		}
		else if(currentWeapon == 14)
		{
			reloadTime = staticC.apocalypticShotgunRof;
		}
		else if(currentWeapon == 15)
		{
			reloadTime = staticC.hmgRof;
		}
		else if(currentWeapon == 16)
		{
			reloadTime = staticC.gatlingRof;
		}
		else if(currentWeapon == 17)
		{
			reloadTime = staticC.sniperRof;
		}
		else if(currentWeapon == 18)
		{
			reloadTime = staticC.grenadeLauncherRof;
		}
		else if(currentWeapon == 19)
		{
			reloadTime = staticC.rpgRof;
		}
		else if(currentWeapon == 20)
		{
			reloadTime = staticC.rocketLauncherRof;
		}
	}
}
