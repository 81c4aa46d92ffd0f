/*
 * Runs a boss enemy whose decisions are made only on the server, while every peer shows its hits,
 * sounds and death. On the server, Start chooses a starting waypoint, begins the Patrol coroutine
 * and schedules findPlayer every six seconds to refresh the target and regenerate health. Patrol
 * walks between waypoints and hands control to AttackPlayer once the boss has been damaged;
 * AttackPlayer chases and attacks, and falls back to SearchPlayer when sight is lost. Trigger
 * contacts become damage through ApplyDamage, and a killing blow starts Defeated locally and on
 * the other peers through RPCs. Animation messages are limited to one per second by canSend and
 * waitSend.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class BossController2 : MonoBehaviour
{
	/// <summary>
	/// Cleared while inside the boss blocker so AttackPlayer only turns in place; the next
	/// findPlayer scan sets it again.
	/// </summary>
	private bool canAttack;
	public float speed;
	public float speed2;
	private float rotationSpeed;
	/// <summary>
	/// Hard limit of a chase when the boss has not been hit since the last scan; the blocker sets
	/// it to 0 and findPlayer restores it from defaultGiveupRange.
	/// </summary>
	private float giveupRange;
	public float attackRange;
	public float attackAt;
	public float dontComeCloserRange;
	public float pickNextWaypointDistance;
	public float pickNextWaypointDistanceMax;
	public NetworkSyncAnimationBoss networkSyncAnimationBoss;
	public Material whiteSkin;
	public Material redSkin;
	public GameObject bodyForSkin;
	public Transform target;
	public Transform eye;
	private bool isServer;
	private float maximumHitPoints;
	public int hitPoints;
	private int regenAmount;
	private int regenTotal;
	public GameObject hitExplosion;
	public GameObject deathExplosion;
	public GameObject parent;
	public GameObject hitSound;
	public GUITexture healthGUI;
	/// <summary>
	/// Full bar width in pixels, saved in Start so FixedUpdate can scale it by the health fraction.
	/// </summary>
	private float healthGUIWidth;
	/// <summary>
	/// Set to 1 by the buffered DiedBufferI RPC; Start destroys the boss if it already holds 1 when
	/// it runs.
	/// </summary>
	private int isDead;
	private bool disableControls;
	/// <summary>
	/// Cooldown flags: antiSSS spaces aggro sounds 8 s apart (antiSSSW), antiSSA spaces attack
	/// sounds 3 s apart (antiSSAW).
	/// </summary>
	private bool antiSSS;
	private bool antiSSA;
	public GameObject[] destroyThese;
	public GameObject soundDeath;
	public GameObject soundAttack;
	public GameObject soundAgro;
	private bool canBufferKill;
	/// <summary>
	/// Animation sync gate: cleared after each SyncAnimation and set again by waitSend one second
	/// later.
	/// </summary>
	private bool canSend;
	/// <summary>
	/// aggro makes CanSeeTarget report true until the next findPlayer call clears it; aggroed lets
	/// Patrol enter AttackPlayer, and nothing here clears it.
	/// </summary>
	private bool aggroed;
	private OptionsMenu optionsMenu;
	public GameObject splatterSound;
	private bool damageTimeout;
	private float heightScale;
	private float defaultGiveupRange;
	public float attackHeight;
	private bool aggro;
	private bool searchOnly;	// set while CanSeeTarget searches between scans: no regeneration then
	public GameObject[] waypoints;
	private GameObject wp;
	public int targeti;
	private int attackVariant;
	private bool doneWait;

	public virtual void Awake()
	{
		// Clients hide the health bar and keep isServer false, so Start skips AI setup and
		// ApplyDamage only plays effects.
		if (!Network.isServer)
		{
			healthGUI.enabled = false;
			isServer = false;
		}
	}

	public virtual void Start()
	{
		// Layout is scaled from a 320-pixel-high screen; at 640 px the factor is 2, giving an
		// inset of x 100, y -26, width 376, height 4.
		heightScale = Screen.height / 320f;
		if (isDead == 1 && canBufferKill)
		{
			isDead = 0;
			UnityEngine.Object.Destroy(parent.gameObject);
		}
		canBufferKill = false;
		// Random.Range with int bounds excludes the upper bound, so skin is 1 or 2.
		int skin = UnityEngine.Random.Range(1, 3);
		if (skin == 1)
		{
			bodyForSkin.GetComponent<Renderer>().material = whiteSkin;
		}
		else
		{
			bodyForSkin.GetComponent<Renderer>().material = redSkin;
		}
		if (isServer)
		{
			defaultGiveupRange = giveupRange;
			healthGUI.enabled = true;
			Rect pixelInset = healthGUI.pixelInset;
			pixelInset.x = 50 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.y = -13 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.width = 188 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.height = 2 * heightScale;
			healthGUI.pixelInset = pixelInset;
			healthGUIWidth = healthGUI.pixelInset.width;
			InvokeRepeating("findPlayer", 6f, 6f);
			waypoints = GameObject.FindGameObjectsWithTag("WayPoint");
			float bestDistance = float.PositiveInfinity;
			int bestIndex = targeti;
			// Chooses the nearest waypoint other than the inspector's targeti; the strict
			// comparison keeps the earlier index on ties.
			for (int index = 0; index < waypoints.Length; index++)
			{
				if (index != targeti)
				{
					float distance = Vector3.Distance(waypoints[index].transform.position, base.transform.position);
					if (!(distance >= bestDistance))
					{
						bestIndex = index;
						bestDistance = distance;
					}
				}
			}
			targeti = bestIndex;
			StartCoroutine(Patrol());
		}
		optionsMenu = (OptionsMenu)GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu));
	}

	/// <summary>
	/// Picks the nearest player no higher than attackHeight above the boss, compared by squared
	/// distance. Clears aggro on every call, including calls from CanSeeTarget when there is no
	/// target, and adds regeneration on the six-second scan only.
	/// </summary>
	public virtual Transform findPlayer()
	{
		aggro = false;
		if (!disableControls)
		{
			giveupRange = defaultGiveupRange;
			canAttack = true;
			GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
			// Regeneration grows with the player count and is clamped to 1..90: 1 player gives
			// 10*0.67=6, 3 players give 20, none gives 0 which becomes 1, and 14 players give 93
			// which becomes 90.
			regenTotal = (int)(regenAmount * (GameObject.FindGameObjectsWithTag("Player").Length / 1.5f));
			if (regenTotal > 90)
			{
				regenTotal = 90;
			}
			else if (regenTotal < 1)
			{
				regenTotal = 1;
			}
			// Scans started by CanSeeTarget only look for a target; health is added only on the
			// repeating scan, and FixedUpdate later caps it at maximumHitPoints.
			if (!searchOnly)
			{
				hitPoints += regenTotal;
			}
			Transform closest = null;
			float closestDistance = float.PositiveInfinity;
			Vector3 position = base.transform.position;
			for (int index = 0; index < players.Length; index++)
			{
				Vector3 offset = players[index].transform.position - position;
				float sqrDistance = offset.sqrMagnitude;
				// Squared distance is enough for ordering. target is overwritten only when a
				// player qualifies, so if none does, the old target stays while null is returned.
				if (!(sqrDistance >= closestDistance))
				{
					if (players[index].transform.position.y < base.transform.position.y + attackHeight)
					{
						closest = players[index].transform;
						closestDistance = sqrDistance;
						target = players[index].transform;
					}
				}
			}
			return closest;
		}
		return null;
	}

	public virtual IEnumerator Patrol()
	{
		if (!disableControls)
		{
			while (true)
			{
				// If the boss has been pulled more than pickNextWaypointDistanceMax away from its
				// waypoint, it retargets to the nearest waypoint, which may be the current one.
				if (Vector3.Distance(base.transform.position, waypoints[targeti].transform.position) > pickNextWaypointDistanceMax)
				{
					float bestDistance = float.PositiveInfinity;
					int bestIndex = targeti;
					for (int index = 0; index < waypoints.Length; index++)
					{
						float distance = Vector3.Distance(waypoints[index].transform.position, base.transform.position);
						if (!(distance >= bestDistance))
						{
							bestIndex = index;
							bestDistance = distance;
						}
					}
					targeti = bestIndex;
				}
				// On arrival, the next nearest other waypoint is chosen and idleWait clears
				// doneWait for 7 s, so no new waypoint is picked again until then.
				if (Vector3.Distance(base.transform.position, waypoints[targeti].transform.position) < pickNextWaypointDistance && doneWait)
				{
					float bestDistance = float.PositiveInfinity;
					int bestIndex = targeti;
					for (int index = 0; index < waypoints.Length; index++)
					{
						if (index != targeti)
						{
							float distance = Vector3.Distance(waypoints[index].transform.position, base.transform.position);
							if (!(distance >= bestDistance))
							{
								bestIndex = index;
								bestDistance = distance;
							}
						}
					}
					targeti = bestIndex;
					StartCoroutine(idleWait());
				}
				if (CanSeeTarget())
				{
					// The aggro sound plays at most once every 8 s, locally unless staticV.isDev
					// is set and on other peers through agroSoundz.
					if (!antiSSS && !disableControls)
					{
						antiSSS = true;
						if (!staticV.isDev)
						{
							UnityEngine.Object.Instantiate(soundAgro, base.transform.position, base.transform.rotation);
						}
						base.GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
						StartCoroutine(antiSSSW());
					}
					if (aggroed)
					{
						// Patrol is suspended until AttackPlayer finishes, then resumes walking to
						// its waypoint.
						yield return StartCoroutine("AttackPlayer");
					}
				}
				MoveTowards(waypoints[targeti].transform.position);
				yield return null;
			}
		}
	}

	public virtual IEnumerator antiSSSW()
	{
		yield return new WaitForSeconds(8f);
		antiSSS = false;
	}

	public virtual IEnumerator antiSSAW()
	{
		yield return new WaitForSeconds(3f);
		antiSSA = false;
	}

	public virtual bool CanSeeTarget()
	{
		if (!disableControls)
		{
			// Without a target, this runs a search scan and still reports false for this frame;
			// that scan also clears aggro.
			if (target == null)
			{
				searchOnly = true;
				findPlayer();
				searchOnly = false;
			}
			else
			{
				// A boss that was hit keeps seeing its target regardless of range, height or walls
				// until the next findPlayer scan.
				if (aggro)
				{
					return true;
				}
				if (Vector3.Distance(eye.transform.position, target.position) > attackRange)
				{
					return false;
				}
				if (target.position.y > base.transform.position.y + attackHeight)
				{
					return false;
				}
				RaycastHit hitInfo = new RaycastHit();
				// Sight needs the first collider on the line from the eye to be on the target's
				// own transform; a miss or any other collider counts as unseen.
				if (Physics.Linecast(eye.transform.position, target.position, out hitInfo))
				{
					if (hitInfo.transform == target)
					{
						return true;
					}
					return false;
				}
			}
		}
		return false;
	}

	public virtual IEnumerator waitSend()
	{
		yield return new WaitForSeconds(1f);
		canSend = true;
	}

	public virtual IEnumerator AttackPlayer()
	{
		if (!disableControls)
		{
			// speed2 applies for the whole chase; after the boss stands within attack range speed
			// stays 2 until AttackPlayer is entered again.
			speed = speed2;
			if (target == null)
			{
				findPlayer();
			}
			else
			{
				Vector3 position = target.position;
				while (true)
				{
					if (target != null && Vector3.Distance(base.transform.position, target.position) < attackAt)
					{
						// attackVariant flips every frame the boss is in range, whether or not a
						// message was sent, so the animation sent when canSend reopens depends on
						// that frame.
						if (attackVariant == 1 && canSend && !(hitPoints <= 0))
						{
							networkSyncAnimationBoss.SyncAnimation("attack");
							canSend = false;
							StartCoroutine(waitSend());
						}
						else if (attackVariant == 2 && canSend && !(hitPoints <= 0))
						{
							networkSyncAnimationBoss.SyncAnimation("attack2");
							canSend = false;
							StartCoroutine(waitSend());
						}
						if (attackVariant == 1)
						{
							attackVariant = 2;
						}
						else
						{
							attackVariant = 1;
						}
						speed = 2f;
						if (!antiSSA)
						{
							antiSSA = true;
							if (!staticV.isDev)
							{
								UnityEngine.Object.Instantiate(soundAttack, base.transform.position, base.transform.rotation);
							}
							base.GetComponent<NetworkView>().RPC("attackSoundz", RPCMode.Others);
							StartCoroutine(antiSSAW());
						}
					}
					if (CanSeeTarget())
					{
						if (target == null)
						{
							yield break;
						}
						float distance = Vector3.Distance(base.transform.position, target.position);
						// The chase ends once the target is beyond giveupRange, unless aggro is
						// set; with giveupRange at 0 from the blocker, any distance ends it.
						if (!(distance <= giveupRange) && !aggro)
						{
							yield break;
						}
						position = target.position;
						// Beyond dontComeCloserRange (5.5) the boss closes in; nearer, or while
						// blocked, it only turns to face the target.
						if (distance > dontComeCloserRange && canAttack)
						{
							MoveTowards(position);
						}
						else
						{
							RotateTowards(position);
						}
					}
					else
					{
						// Sight was lost: the boss walks to the last seen position for up to 3 s,
						// and if it still sees nothing it plays the aggro cue and gives up the
						// chase.
						yield return StartCoroutine("SearchPlayer", position);
						if (!CanSeeTarget())
						{
							if (!antiSSS && !disableControls)
							{
								antiSSS = true;
								if (!staticV.isDev)
								{
									UnityEngine.Object.Instantiate(soundAgro, base.transform.position, base.transform.rotation);
								}
								base.GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
								StartCoroutine(antiSSSW());
							}
							yield break;
						}
					}
					yield return null;
				}
			}
		}
	}

	public virtual IEnumerator SearchPlayer(Vector3 position)
	{
		if (!disableControls)
		{
			// Counts down by frame time, so the search lasts about 3 s whatever the frame rate,
			// and ends early on sight.
			float timeout = 3f;
			while (timeout > 0f)
			{
				MoveTowards(position);
				if (CanSeeTarget())
				{
					break;
				}
				timeout -= Time.deltaTime;
				yield return null;
			}
		}
	}

	public virtual void RotateTowards(Vector3 position)
	{
		if (!disableControls)
		{
			// Zero speed requests the idle animation, but only while the target is farther than
			// attackAt.
			SetSpeed(0f);
			Vector3 direction = position - base.transform.position;
			direction.y = 0f;
			// The height difference is ignored, and turning is skipped under 0.1 units to avoid
			// LookRotation on a near-zero vector. Slerp by 8*deltaTime turns about 13% of the
			// remaining angle per frame at 60 fps.
			if (!(direction.magnitude < 0.1f))
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
				base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
			}
		}
	}

	public virtual void MoveTowards(Vector3 position)
	{
		if (!disableControls)
		{
			Vector3 direction = position - base.transform.position;
			direction.y = 0f;
			// Within 0.5 units on the ground plane the boss counts as arrived and switches to
			// idle.
			if (direction.magnitude < 0.5f)
			{
				SetSpeed(0f);
				return;
			}
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			base.transform.eulerAngles = new Vector3(0f, base.transform.eulerAngles.y, 0f);
			Vector3 forward = base.transform.TransformDirection(Vector3.forward);
			// Forward speed is scaled by how much the boss already faces the goal: 60° off gives
			// 0.5, so a speed of 7 becomes 3.5 (walk), and facing away gives 0, so it turns
			// without moving.
			float dot = Vector3.Dot(forward, direction.normalized);
			dot = Mathf.Clamp01(dot);
			Vector3 move = forward * speed * dot;
			base.GetComponent<CharacterController>().SimpleMove(move);
			SetSpeed(speed * dot);
		}
	}

	public virtual void SetSpeed(float speed)
	{
		// The parameter shadows the speed field. Below 0.2 the idle animation is sent, 0.2 up to 4
		// sends walk, and 4 or more sends run; at the defaults, full speed runs and the attack
		// speed of 2 walks.
		if (!(speed < 0.2f))
		{
			if (!(speed > 0f) || !(speed < 4f))
			{
				if (speed >= 4f && canSend && !(hitPoints <= 0))
				{
					networkSyncAnimationBoss.SyncAnimation("run");
					canSend = false;
					StartCoroutine(waitSend());
				}
			}
			else if (canSend && !(hitPoints <= 0))
			{
				networkSyncAnimationBoss.SyncAnimation("walk");
				canSend = false;
				StartCoroutine(waitSend());
			}
		}
		else if (target != null && Vector3.Distance(base.transform.position, target.position) > attackAt && canSend)
		{
			if (!(hitPoints <= 0))
			{
				networkSyncAnimationBoss.SyncAnimation("idle");
			}
			canSend = false;
			StartCoroutine(waitSend());
		}
	}

	public virtual void ApplyDamage(float Damage, Vector3 Position)
	{
		// Blood and hit sound play on every peer; only the server changes health.
		if (staticV.blood == "On")
		{
			UnityEngine.Object.Instantiate(hitExplosion, Position, base.transform.rotation);
		}
		hitSound.GetComponent<AudioSource>().Play();
		if (isServer && !disableControls)
		{
			// Damage is truncated toward zero with the result: 300 - 12.7 leaves 287.
			hitPoints = (int)(hitPoints - Damage);
			aggro = true;
			aggroed = true;
			// At zero or below, disableControls makes the guarded AI methods do nothing. The
			// buffered DiedBufferI reaches peers that join later, and Defeated runs here and on
			// the other peers.
			if (!(hitPoints > 0f))
			{
				speed = 0f;
				rotationSpeed = 0f;
				disableControls = true;
				networkSyncAnimationBoss.SyncAnimation("die");
				base.GetComponent<NetworkView>().RPC("DiedBufferI", RPCMode.OthersBuffered, 1);
				Rect pixelInset = healthGUI.pixelInset;
				pixelInset.width = 0;
				healthGUI.pixelInset = pixelInset;
				base.GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others);
				StartCoroutine(Defeated());
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// The electric tag is checked first, then object names, and only the first match deals
		// damage; explosion names include the "(Clone)" suffix of spawned copies.
		if (other.gameObject.tag == "electric")
		{
			ApplyDamage(40f, other.transform.position);
			return;
		}
		if (other.gameObject.name == "pistol")
		{
			ApplyDamage(staticC.pistolDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "colt")
		{
			ApplyDamage(staticC.coltDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "kunai")
		{
			ApplyDamage(staticC.kunaiDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "paintball")
		{
			ApplyDamage(staticC.paintballGunDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "crossbow")
		{
			ApplyDamage(staticC.crossbowDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "ak")
		{
			ApplyDamage(staticC.ak47Damage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "spud")
		{
			ApplyDamage(staticC.potatoDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "shotgun")
		{
			ApplyDamage(staticC.shotgunDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "tommy")
		{
			ApplyDamage(staticC.tommyGunDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "m16")
		{
			ApplyDamage(staticC.m16Damage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "sa80")
		{
			ApplyDamage(staticC.sa80Damage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "laser")
		{
			ApplyDamage(staticC.laserDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "ashotgun")
		{
			ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "hmg")
		{
			ApplyDamage(staticC.hmgDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "gatling")
		{
			ApplyDamage(staticC.gatlingDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "sniper")
		{
			ApplyDamage(staticC.sniperDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "Explosion 18 GL(Clone)")
		{
			ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "Explosion 19 RPG(Clone)")
		{
			ApplyDamage(staticC.rpgDamage, other.transform.position);
			return;
		}
		if (other.gameObject.name == "Explosion 20 RL(Clone)")
		{
			ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);
		}
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// Electric and taser contact share one 0.4 s timeout, so standing in an electric trigger
		// deals 8 damage about 2.5 times a second, 20 per second.
		if (other.gameObject.tag == "electric" && !damageTimeout)
		{
			StartCoroutine(DamageTimeout());
			ApplyDamage(8f, other.transform.position);
		}
		if (other.gameObject.name == "TaserCube" && !damageTimeout)
		{
			StartCoroutine(DamageTimeout());
			ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
		}
		// The blocker ends non-aggro chases and sends the boss back toward its waypoint until the
		// next findPlayer scan restores canAttack and giveupRange.
		if (isServer && other.gameObject.name == "bossBlockerCollider")
		{
			canAttack = false;
			giveupRange = 0f;
			MoveTowards(waypoints[targeti].transform.position);
		}
	}

	public virtual IEnumerator DamageTimeout()
	{
		damageTimeout = true;
		yield return new WaitForSeconds(0.4f);
		damageTimeout = false;
	}

	public virtual void FixedUpdate()
	{
		if (isServer && hitPoints > 0)
		{
			// maximumHitPoints is a float, so this is real division: 400 of 800 gives 0.5 and a
			// bar half of healthGUIWidth long.
			float healthFraction = Mathf.Clamp01(hitPoints / maximumHitPoints);
			float xMax = healthGUI.pixelInset.xMin + healthGUIWidth * healthFraction;
			Rect pixelInset = healthGUI.pixelInset;
			pixelInset.xMax = xMax;
			healthGUI.pixelInset = pixelInset;
			// Regeneration can push health past the maximum for a step; it is cut back after
			// drawing, and Clamp01 already keeps the bar full.
			if (hitPoints >= maximumHitPoints)
			{
				hitPoints = (int)maximumHitPoints;
			}
		}
	}

	[RPC]
	public virtual void DiedBufferI(int isDeadzI)
	{
		isDead = isDeadzI;
	}

	[RPC]
	public virtual IEnumerator Defeated()
	{
		// Runs on every peer: hides the listed objects and disables the collider so no further
		// triggers hit the dead boss.
		for (int index = 0; index < destroyThese.Length; index++)
		{
			destroyThese[index].gameObject.SetActive(false);
		}
		base.GetComponent<Collider>().enabled = false;
		UnityEngine.Object.Instantiate(soundDeath, base.transform.position, base.transform.rotation);
		// Experience and the boss count are awarded only while staticV.defeated is false, capped
		// at 9999999 and 9999, and saved to PlayerPrefs.
		if (!staticV.defeated)
		{
			staticV.exp += 10;
			if (staticV.exp >= 9999999)
			{
				staticV.exp = 9999999;
			}
			staticV.BossesKilledAnk++;
			if (staticV.BossesKilledAnk >= 9999)
			{
				staticV.BossesKilledAnk = 9999;
			}
			PlayerPrefs.SetInt("BOSSESKILLEDANK", staticV.BossesKilledAnk);
			if (optionsMenu != null)
			{
				StartCoroutine(optionsMenu.adventuretext("Ankylo defeated +10 xp"));
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
		yield return new WaitForSeconds(0.3f);
		if (staticV.blood == "On")
		{
			UnityEngine.Object.Instantiate(deathExplosion, base.transform.position, base.transform.rotation);
		}
		if (!staticV.isDev)
		{
			UnityEngine.Object.Instantiate(splatterSound, base.transform.position, base.transform.rotation);
		}
		// The parent is destroyed about 18.3 s after death, removing the body.
		yield return new WaitForSeconds(18f);
		UnityEngine.Object.Destroy(parent.gameObject);
	}

	[RPC]
	public virtual void attackSoundz()
	{
		UnityEngine.Object.Instantiate(soundAttack, base.transform.position, base.transform.rotation);
	}

	[RPC]
	public virtual void agroSoundz()
	{
		UnityEngine.Object.Instantiate(soundAgro, base.transform.position, base.transform.rotation);
	}

	public virtual IEnumerator idleWait()
	{
		doneWait = false;
		yield return new WaitForSeconds(7f);
		doneWait = true;
	}

	public BossController2()
	{
		// The private fields keep these values because Unity does not serialize them; values saved
		// on the component can replace the public ones. The boss starts at 300 of 800 hit points
		// and regenerates toward the maximum.
		canAttack = true;
		speed = 7f;
		speed2 = 7.5f;
		rotationSpeed = 8f;
		giveupRange = 21f;
		attackRange = 17.9f;
		attackAt = 7.5f;
		dontComeCloserRange = 5.5f;
		pickNextWaypointDistance = 5f;
		pickNextWaypointDistanceMax = 25f;
		isServer = true;
		maximumHitPoints = 800f;
		hitPoints = 300;
		regenAmount = 10;
		canBufferKill = true;
		canSend = true;
		attackHeight = 3.5f;
		attackVariant = 1;
		doneWait = true;
	}
}
