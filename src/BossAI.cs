/*
 * Drives a networked boss enemy. On the server, Start collects the waypoints, lays out the health
 * bar, starts Patrol and calls findPlayer every 5 seconds. Patrol walks between waypoints the boss
 * can see and hands control to AttackPlayer whenever CanSeeTarget succeeds; AttackPlayer chases
 * and falls back to SearchPlayer when sight is lost. Trigger hits go through ApplyDamage, and at
 * zero health it sets bufferDestroy, which every loop checks as its stop signal, and runs Defeated
 * locally and by RPC. Animations, sounds and shots reach the other peers through NetworkView RPCs,
 * and boss 2 also runs a laser and twin cannons from FixedUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BossAI : MonoBehaviour {
	/// <summary>
	/// Set back to true by every findPlayer call and set to false inside the blocker trigger, where
	/// it keeps AttackPlayer from walking toward the player.
	/// </summary>
	private bool canAttack = true;
	public GameObject[] effects;
	public Collider[] colliders;
	private GameObject[] waypointArray;
	/// <summary>
	/// True for 0.4 s after trigger-stay damage, which limits OnTriggerStay damage to one hit per
	/// window.
	/// </summary>
	private bool damageTimeout;
	private bool idling;
	private bool moving = true;
	/// <summary>
	/// Set by ApplyDamage so that CanSeeTarget passes with no range or line-of-sight test;
	/// findPlayer clears it every 5 s.
	/// </summary>
	private bool aggro;
	private bool isServer;
	private CharacterController character;
	public float healthAmount = 1500f;
	public float healthAmountMax = 1500f;
	public int regenAmount = 9;
	/// <summary>
	/// Per-tick regeneration for the current player count, held between 1 and 70.
	/// </summary>
	private int regenTotal;
	public GUITexture healthGUI;
	/// <summary>
	/// Full bar width recorded in Start; FixedUpdate scales the bar from it.
	/// </summary>
	private float healthGUIWidth;
	/// <summary>
	/// Cooldown flags, each held true by its matching Wait coroutine.
	/// </summary>
	private bool waitPoint;
	private bool waitAttack;
	private bool waitSound;
	private bool waitFire;
	private bool waitFireC;
	private bool waitSound2;
	/// <summary>
	/// Indices into waypointArray: the current goal, the one before it, and the last search result.
	/// findClosestWaypoint skips all three.
	/// </summary>
	private int waypointNumber;
	private int previousWaypointNumber;
	private int closestWaypoint;
	/// <summary>
	/// Player list from the previous findPlayer call, so targeting always uses a list up to 5 s
	/// old.
	/// </summary>
	private GameObject[] gos;
	private float lastX;
	private float lastZ;
	private Vector3 lastPosition;
	public NetworkSyncAnimationBoss networkSyncAnimationBoss;
	public Transform eye;
	public float rotationSpeed = 4f;
	public float patrolSpeed = 0.03f;
	public float rageSpeed = 0.08f;
	public float currentSpeed = 0.03f;
	private Transform target;
	public float dontComeCloserRange = 1.5f;
	public float attackAt = 3.5f;
	private float attackRange = 30f;
	public float pickNextWaypointDistance = 3f;
	private Vector3 lastVisiblePlayerPosition;
	private OptionsMenu optionsMenu;
	/// <summary>
	/// 0 while alive and 1 once defeated; every loop and repeating call stops acting when it
	/// becomes 1.
	/// </summary>
	private int bufferDestroy;
	/// <summary>
	/// 1 or 2. It selects the defeat reward, and 2 turns on the turret, laser and cannons.
	/// </summary>
	public int boss;
	public Transform firePosition;
	public GameObject bulletLaser;
	public GameObject bulletTurret;
	public GameObject turretOBJ;
	private Vector3 fwd = Vector3.forward;
	public LineRenderer lineRenderer;
	public LineRenderer lineRendererC1;
	public LineRenderer lineRendererC2;
	private Vector3 targetRotation;
	private float heightScale;
	private float defaultAttackRange;
	public float attackHeight = 3.5f;

	public virtual void Awake() {
		if (Network.isServer) {
			isServer = true;
		}
	}

	public virtual void Start() {
		// Scales GUI sizes against a 320-pixel-high screen; at 640 pixels the factor is 2, so the
		// bar becomes 376 by 4.
		heightScale = (Screen.height / 320f);
		// If NetworkDefeated has already set the flag, the whole object tree is removed at once.
		if ((bufferDestroy == 1)) {
			UnityEngine.Object.Destroy(transform.root.gameObject);
		}
		if (isServer) {
			defaultAttackRange = attackRange;
			character = ((CharacterController)(GetComponent(typeof(CharacterController))));
			waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
			healthGUI.enabled = true;
			// Rect is a struct and pixelInset returns a copy, so each field is changed on a local
			// copy and then assigned back.
			Rect insetX = healthGUI.pixelInset;
			insetX.x = (50 * heightScale);
			healthGUI.pixelInset = insetX;
			Rect insetY = healthGUI.pixelInset;
			insetY.y = (-5 * heightScale);
			healthGUI.pixelInset = insetY;
			Rect insetWidth = healthGUI.pixelInset;
			insetWidth.width = (188 * heightScale);
			healthGUI.pixelInset = insetWidth;
			Rect insetHeight = healthGUI.pixelInset;
			insetHeight.height = (2 * heightScale);
			healthGUI.pixelInset = insetHeight;
			healthGUIWidth = healthGUI.pixelInset.width;
			findClosestWaypoint();
			// First call after 5 s and then every 5 s, so for the first 5 s no target exists and
			// the boss only patrols.
			InvokeRepeating("findPlayer", 5, 5);
			StartCoroutine(Patrol());
		}
		// Runs on every peer, because Defeated uses the menu for its message on clients too.
		optionsMenu = ((OptionsMenu)(GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu))));
		InvokeRepeating("stomping", 1, 1);
	}

	/// <summary>
	/// Once a second, sets footstep audio to match the running animation: normal pitch for walk,
	/// 1.7 for run, and muted for idle, attack or die. Any other animation leaves the audio as it
	/// was. After defeat the sound is stopped.
	/// </summary>
	public virtual void stomping() {
		if ((bufferDestroy == 0)) {
			if (GetComponent<Animation>().IsPlaying("walk")) {
				effects[4].GetComponent<AudioSource>().volume = 0.9f;
				effects[4].GetComponent<AudioSource>().pitch = 0.95f;
			}
			else if (GetComponent<Animation>().IsPlaying("run")) {
				effects[4].GetComponent<AudioSource>().volume = 0.9f;
				effects[4].GetComponent<AudioSource>().pitch = 1.7f;
			}
			else if ((GetComponent<Animation>().IsPlaying("idle") || (GetComponent<Animation>().IsPlaying("attack") || GetComponent<Animation>().IsPlaying("die")))) {
				effects[4].GetComponent<AudioSource>().volume = 0;
			}
		}
		else {
			effects[4].GetComponent<AudioSource>().Stop();
		}
	}

	/// <summary>
	/// Server tick. It resets aggro, range and canAttack, regenerates health, retargets and checks
	/// whether the boss is stuck. InvokeRepeating discards the returned transform, so other code
	/// sees the result only through the target field.
	/// </summary>
	public virtual Transform findPlayer() {
		Transform closest = default(Transform);
		aggro = false;
		attackRange = defaultAttackRange;
		canAttack = true;
		// The first call finds gos null and only fills it; regeneration and targeting begin on the
		// second call.
		if (!(gos == null)) {
			if ((bufferDestroy == 0)) {
				if (gos.Length > 0) {
					// With regenAmount 9 and 3 players this adds 9 × (3 / 1.5) = 18 health; with 1
					// player it adds 6, and the result is kept between 1 and 70.
					regenTotal = ((int)(regenAmount * (gos.Length / 1.5f)));
					if (regenTotal > 70) {
						regenTotal = 70;
					}
					else if (regenTotal < 1) {
						regenTotal = 1;
					}
					healthAmount += regenTotal;
				}
				else {
					healthAmount += regenAmount;
				}
				if (!(healthAmount <= healthAmountMax)) {
					healthAmount = healthAmountMax;
				}
				closest = null;
				float distance = Mathf.Infinity;
				Vector3 position = transform.position;
				GameObject[] players = gos;
				GameObject player = null;
				// Compares squared distances, which gives the same ordering without a square root.
				for (int i = 0; i < players.Length; i++) {
					player = players[i];
					// The bool conversion skips players destroyed since the list was taken.
					if (((bool)player)) {
						Vector3 diff = (player.transform.position - position);
						float curDistance = diff.sqrMagnitude;
						if (!(curDistance >= distance)) {
							// Players at or above attackHeight over the boss are never chosen. If
							// no player qualifies, target keeps its previous value.
							if (!(player.transform.position.y >= (transform.position.y + attackHeight))) {
								closest = player.transform;
								distance = curDistance;
								target = closest;
							}
						}
					}
				}
				// The boss counts as stuck when its X or its Z is within 0.01 of the last sample,
				// or both are equal to it, and it is not idling.
				if ((((!(lastX < (transform.localPosition.x - 0.01f)) && lastX <= (transform.localPosition.x + 0.01f)) || (!(lastZ < (transform.localPosition.z - 0.01f)) && lastZ <= (transform.localPosition.z + 0.01f)) || (lastX == transform.localPosition.x && lastZ == transform.localPosition.z)) && !idling)) {
					// Random.Range with ints excludes the upper bound, so this picks an index from
					// 1 to Length-1 and never 0. Clearing moving makes AttackPlayer head for this
					// waypoint instead of the player.
					closestWaypoint = ( waypointNumber = UnityEngine.Random.Range(1, waypointArray.Length) );
					moving = false;
				}
				else {
					lastX = transform.localPosition.x;
					lastZ = transform.localPosition.z;
					moving = true;
				}
				lastPosition = transform.position;
				// Refreshed after use, so the next tick compares against this list.
				gos = GameObject.FindGameObjectsWithTag("Player");
			}
			else {
				gos = GameObject.FindGameObjectsWithTag("Player");
			}
		}
		else {
			gos = GameObject.FindGameObjectsWithTag("Player");
		}
		return closest;
	}

	public virtual void OnDrawGizmosSelected() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawRay(eye.transform.position, transform.forward * attackRange);
	}

	/// <summary>
	/// Turns only around the vertical axis toward position, by rotationSpeed × deltaTime per call,
	/// then moves forward. The CharacterController handles collisions.
	/// </summary>
	public virtual void MoveTowards(Vector3 position) {
		Vector3 direction = (position - transform.position);
		direction.y = 0;
		transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), (rotationSpeed * Time.deltaTime));
		// Removes any pitch or roll left by Slerp so the boss stays upright.
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// currentSpeed is in units per second; patrolSpeed 0.03 advances 0.03 units per second.
		Vector3 movement = (forward * (currentSpeed * Time.deltaTime));
		// Adds a fixed downward step of g × deltaTime each call rather than building up fall
		// speed.
		movement.y += UnityEngine.Physics.gravity.y * Time.deltaTime;
		character.Move(movement);
	}

	/// <summary>
	/// Walks toward the last seen position for at most 2.5 s, one step per frame. It stops early
	/// when the target is seen again, the target is gone, or the boss is defeated.
	/// </summary>
	public virtual IEnumerator SearchPlayer(Vector3 position) {
		float timeout = 2.5f;
		while (((!(timeout <= 0.01f) && (bufferDestroy == 0)) && target)) {
			MoveTowards(position);
			if (CanSeeTarget()) {
				yield break;
			}
			timeout -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Once damage has set aggro, any non-null target counts as seen. Otherwise the target must be
	/// within attackRange of the eye and below head height, and the first collider on the line from
	/// the eye must be on the target's own transform; if the line hits nothing, the result is
	/// false.
	/// </summary>
	public virtual bool CanSeeTarget() {
		if ((target != null)) {
			if (aggro) {
				return true;
			}
			if ((Vector3.Distance(eye.transform.position, target.position) <= attackRange)) {
				if ((target.transform.position.y <= (transform.position.y + attackHeight))) {
					RaycastHit hit = default(RaycastHit);
					if (UnityEngine.Physics.Linecast(eye.transform.position, target.position, out hit)) {
						return (hit.transform == target);
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Runs every frame until defeat. A new start within 1 s of the last one does nothing because
	/// of waitAttack. The loop ends only by yield break, when the target is gone or is still unseen
	/// after a search.
	/// </summary>
	public virtual IEnumerator AttackPlayer() {
		if ((!(target == null) && !waitAttack)) {
			StartCoroutine(WaitAttack());
			while ((bufferDestroy == 0)) {
				if (CanSeeTarget()) {
					if ((target == null)) {
						yield break;
					}
					float distance = Vector3.Distance(transform.position, target.position);
					currentSpeed = rageSpeed;
					if (!(healthAmount <= 0)) {
						networkSyncAnimationBoss.SyncAnimation("run");
					}
					lastVisiblePlayerPosition = target.position;
					if ((!(distance <= dontComeCloserRange) && target)) {
						// Limited by waitPoint to one search every 2 s, however often this runs.
						findClosestWaypoint();
						// When findPlayer marked the boss stuck, it walks to a waypoint instead of
						// straight at the player.
						if (!moving) {
							MoveTowards(waypointArray[waypointNumber].transform.position);
							if (!waitSound2) {
								// Roar effect 7 plays at most once every 10 s, locally and on the
								// other peers.
								effects[7].GetComponent<AudioSource>().Play();
								StartCoroutine(WaitSound2());
								GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 7);
							}
						}
						else {
							if (canAttack) {
								// When canAttack is false the boss stands still but keeps facing
								// and roaring.
								MoveTowards(lastVisiblePlayerPosition);
							}
							if (!waitSound2) {
								effects[7].GetComponent<AudioSource>().Play();
								StartCoroutine(WaitSound2());
								GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 7);
							}
						}
					}
					// Inside attackAt (3.5 by default) it plays the attack animation and turns
					// toward the player without moving.
					if ((!(distance >= attackAt) && target)) {
						if (!waitSound) {
							effects[2].GetComponent<AudioSource>().Play();
							StartCoroutine(WaitSound());
							GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 2);
						}
						if (!(healthAmount <= 0)) {
							networkSyncAnimationBoss.SyncAnimation("attack");
						}
						Vector3 direction = (lastVisiblePlayerPosition - transform.position);
						direction.y = 0;
						// Skips the turn when the player is almost directly above or below,
						// because LookRotation of a near-zero vector gives no usable direction.
						if (!(direction.magnitude <= 0.1f)) {
							transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), (rotationSpeed * Time.deltaTime));
							transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
						}
					}
					else {
						// Reached when distance is attackAt or more; at exactly attackAt no sound
						// plays.
						if ((!(distance <= attackAt) && !waitSound2)) {
							effects[7].GetComponent<AudioSource>().Play();
							StartCoroutine(WaitSound2());
							GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 7);
						}
					}
				}
				else {
					// Starting the coroutine by name with an argument, then yielding on it, waits
					// until the search finishes.
					yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
					findClosestWaypoint();
					// Still unseen after the search, so the attack ends and Patrol takes over
					// again.
					if (!CanSeeTarget()) {
						yield break;
					}
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// Each Wait coroutine holds its flag true for a fixed time (2, 1, 4, 10, 1 and 1 s in order),
	/// and callers check the flag before acting. This one limits waypoint searches.
	/// </summary>
	public virtual IEnumerator WaitPoint() {
		waitPoint = true;
		yield return new WaitForSeconds(2);
		waitPoint = false;
	}

	public virtual IEnumerator WaitAttack() {
		waitAttack = true;
		yield return new WaitForSeconds(1);
		waitAttack = false;
	}

	public virtual IEnumerator WaitSound() {
		waitSound = true;
		yield return new WaitForSeconds(4);
		waitSound = false;
	}

	public virtual IEnumerator WaitSound2() {
		waitSound2 = true;
		yield return new WaitForSeconds(10);
		waitSound2 = false;
	}

	public virtual IEnumerator WaitFire() {
		waitFire = true;
		yield return new WaitForSeconds(1);
		waitFire = false;
	}

	public virtual IEnumerator WaitFireC() {
		waitFireC = true;
		yield return new WaitForSeconds(1);
		waitFireC = false;
	}

	/// <summary>
	/// Picks the nearest waypoint with a clear line from the eye, skipping the current, last-found
	/// and previous indices so the boss does not turn straight back. If nothing qualifies,
	/// closestWaypoint keeps its old value and becomes the goal again.
	/// </summary>
	public virtual void findClosestWaypoint() {
		if (!waitPoint) {
			if ((bufferDestroy == 0)) {
				StartCoroutine(WaitPoint());
				float distance = Mathf.Infinity;
				for (int i = 0; i < waypointArray.Length; i++) {
					RaycastHit raycastHit = default(RaycastHit);
					if (((i != waypointNumber && (i != closestWaypoint && i != previousWaypointNumber)) && !UnityEngine.Physics.Linecast(eye.transform.position, waypointArray[i].transform.position, out raycastHit))) {
						float curDistance = Vector3.Distance(waypointArray[i].transform.position, transform.position);
						if (!(curDistance >= distance)) {
							closestWaypoint = i;
							distance = curDistance;
						}
					}
				}
				// Shifts the history. When no new waypoint is found, all three indices end up
				// equal, and Patrol treats that as idle.
				previousWaypointNumber = waypointNumber;
				waypointNumber = closestWaypoint;
			}
		}
	}

	/// <summary>
	/// Runs one step per frame on the server until defeat.
	/// </summary>
	public virtual IEnumerator Patrol() {
		while ((bufferDestroy == 0)) {
			// Close to the current waypoint (under pickNextWaypointDistance) with no target in
			// view, so the next one is chosen.
			if (((waypointNumber < waypointArray.Length) && (waypointNumber >= 0) && (!CanSeeTarget() && !(Vector3.Distance(transform.position, waypointArray[waypointNumber].transform.position) >= pickNextWaypointDistance)))) {
				findClosestWaypoint();
			}
			if (((waypointNumber < waypointArray.Length) && (waypointNumber >= 0))) {
				if (CanSeeTarget()) {
					idling = false;
					// Waits for the whole attack to finish before patrolling again.
					yield return StartCoroutine("AttackPlayer");
				}
				else {
					// All three indices equal means no fresh visible waypoint was found, so the
					// boss stands idle and keeps searching.
					if (((waypointNumber == previousWaypointNumber) && (waypointNumber == closestWaypoint && closestWaypoint == previousWaypointNumber))) {
						if (!(healthAmount <= 0)) {
							networkSyncAnimationBoss.SyncAnimation("idle");
						}
						currentSpeed = 0;
						idling = true;
						findClosestWaypoint();
					}
					else {
						currentSpeed = patrolSpeed;
						if (!(healthAmount <= 0)) {
							networkSyncAnimationBoss.SyncAnimation("walk");
						}
						idling = false;
						MoveTowards(waypointArray[waypointNumber].transform.position);
					}
				}
			}
			yield return null;
		}
	}

	public virtual void FixedUpdate() {
		if ((boss == 2)) {
			// The turret tracks the target only beyond attackAt + 2 (5.5 by default), and only the
			// server aims it.
			if ((isServer && (target && (bufferDestroy == 0)))) {
				float distance = Vector3.Distance(transform.position, target.position);
				if (!(distance <= (attackAt + 2))) {
					turretOBJ.transform.LookAt(target);
				}
			}
			// Runs on every peer so the beams show everywhere; firing itself is limited to the
			// server.
			laser();
			cannons();
		}
		// At 750 of 1500 health the fraction is 0.5, so the bar's right edge sits halfway across
		// healthGUIWidth.
		float healthFraction = Mathf.Clamp01((healthAmount / healthAmountMax));
		float barEnd = (healthGUI.pixelInset.xMin + (healthGUIWidth * healthFraction));
		Rect inset = healthGUI.pixelInset;
		inset.xMax = barEnd;
		healthGUI.pixelInset = inset;
	}

	/// <summary>
	/// Blood and the hit sound appear on whichever peer registers the hit; only the server changes
	/// health.
	/// </summary>
	public virtual void ApplyDamage(float Damage, Vector3 Position) {
		if ((staticV.blood == "On")) {
			UnityEngine.Object.Instantiate(effects[0], Position, transform.rotation);
		}
		effects[3].GetComponent<AudioSource>().Play();
		if ((isServer && (bufferDestroy == 0))) {
			aggro = true;
			idling = false;
			healthAmount -= Damage;
			if ((!(healthAmount > 0))) {
				Rect inset = healthGUI.pixelInset;
				inset.width = 0;
				healthGUI.pixelInset = inset;
				// Setting bufferDestroy halts Patrol, AttackPlayer, findPlayer and the waypoint
				// search. The buffered NetworkDefeated call also reaches peers that join later.
				bufferDestroy = 1;
				networkSyncAnimationBoss.SyncAnimation("die");
				GetComponent<NetworkView>().RPC("NetworkDefeated", RPCMode.OthersBuffered, 1);
				GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others, boss);
				StartCoroutine(Defeated(boss));
			}
		}
	}

	[RPC]
	public virtual IEnumerator Defeated(int bossNo) {
		int i = 0;
		Collider[] bossColliders = colliders;
		for (int count = bossColliders.Length; i < count; i++) {
			bossColliders[i].enabled = false;
		}
		effects[5].GetComponent<AudioSource>().Play();
		if (!(staticV.defeated)) {
			if ((bossNo == 1)) {
				staticV.exp += 15;
				staticV.BossesKilledTrex += 1;
				// The saved counters are capped, at 9999 kills and 9999999 experience.
				if ((staticV.BossesKilledTrex >= 9999)) {
					staticV.BossesKilledTrex = 9999;
				}
				PlayerPrefs.SetInt("BOSSESKILLEDTREX", staticV.BossesKilledTrex);
				if (optionsMenu) {
					StartCoroutine(optionsMenu.adventuretext("T-Rex defeated +15 xp"));
				}
			}
			else {
				if ((bossNo == 2)) {
					staticV.exp += 30;
					staticV.BossesKilledTrex += 1;
					if ((staticV.BossesKilledTrex >= 9999)) {
						staticV.BossesKilledTrex = 9999;
					}
					PlayerPrefs.SetInt("BOSSESKILLEDTREX", staticV.BossesKilledTrex);
					if (optionsMenu) {
						StartCoroutine(optionsMenu.adventuretext("Mecha T-Rex defeated +30 xp"));
					}
				}
			}
			if ((staticV.exp >= 9999999)) {
				staticV.exp = 9999999;
			}
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
		yield return new WaitForSeconds(1);
		if ((staticV.blood == "On")) {
			UnityEngine.Object.Instantiate(effects[1], transform.position, transform.rotation);
		}
		UnityEngine.Object.Instantiate(effects[6], transform.position, transform.rotation);
		yield return new WaitForSeconds(18);
		UnityEngine.Object.Destroy(transform.root.gameObject);
	}

	[RPC]
	public virtual void NetworkDefeated(int BufferDestroy) {
		bufferDestroy = 1;
	}

	/// <summary>
	/// Matches the colliding object's tag first and then its exact name, including spawned
	/// explosion clone names, against damage values in staticC. Names with no match cause no
	/// damage.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other) {
		if ((other.gameObject.tag == "electric")) {
			ApplyDamage(201, other.transform.position);
		}
		else {
			if ((other.gameObject.name == "pistol")) {
				ApplyDamage(staticC.pistolDamage, other.transform.position);
			}
			else {
				if ((other.gameObject.name == "colt")) {
					ApplyDamage(staticC.coltDamage, other.transform.position);
				}
				else {
					if ((other.gameObject.name == "kunai")) {
						ApplyDamage(staticC.kunaiDamage, other.transform.position);
					}
					else {
						if ((other.gameObject.name == "paintball")) {
							ApplyDamage(staticC.paintballGunDamage, other.transform.position);
						}
						else {
							if ((other.gameObject.name == "crossbow")) {
								ApplyDamage(staticC.crossbowDamage, other.transform.position);
							}
							else {
								if ((other.gameObject.name == "ak")) {
									ApplyDamage(staticC.ak47Damage, other.transform.position);
								}
								else {
									if ((other.gameObject.name == "spud")) {
										ApplyDamage(staticC.potatoDamage, other.transform.position);
									}
									else {
										if ((other.gameObject.name == "shotgun")) {
											ApplyDamage(staticC.shotgunDamage, other.transform.position);
										}
										else {
											if ((other.gameObject.name == "tommy")) {
												ApplyDamage(staticC.tommyGunDamage, other.transform.position);
											}
											else {
												if ((other.gameObject.name == "m16")) {
													ApplyDamage(staticC.m16Damage, other.transform.position);
												}
												else {
													if ((other.gameObject.name == "sa80")) {
														ApplyDamage(staticC.sa80Damage, other.transform.position);
													}
													else {
														if ((other.gameObject.name == "laser")) {
															ApplyDamage(staticC.laserDamage, other.transform.position);
														}
														else {
															if ((other.gameObject.name == "ashotgun")) {
																ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
															}
															else {
																if ((other.gameObject.name == "hmg")) {
																	ApplyDamage(staticC.hmgDamage, other.transform.position);
																}
																else {
																	if ((other.gameObject.name == "gatling")) {
																		ApplyDamage(staticC.gatlingDamage, other.transform.position);
																	}
																	else {
																		if ((other.gameObject.name == "sniper")) {
																			ApplyDamage(staticC.sniperDamage, other.transform.position);
																		}
																		else {
																			if ((other.gameObject.name == "Explosion 18 GL(Clone)")) {
																				ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
																			}
																			else {
																				if ((other.gameObject.name == "Explosion 19 RPG(Clone)")) {
																					ApplyDamage(staticC.rpgDamage, other.transform.position);
																				}
																				else {
																					if ((other.gameObject.name == "Explosion 20 RL(Clone)")) {
																						ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	public virtual void OnTriggerStay(Collider other) {
		// StartCoroutine runs DamageTimeout up to its first yield at once, so a second source in
		// the same frame sees damageTimeout already true and is skipped.
		if ((other.gameObject.tag == "electric" && !damageTimeout)) {
			StartCoroutine(DamageTimeout());
			ApplyDamage(50, other.transform.position);
		}
		if ((other.gameObject.name == "TaserCube" && !damageTimeout)) {
			StartCoroutine(DamageTimeout());
			ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
		}
		// The blocker clears the target and sets the range to 0, so CanSeeTarget fails unless
		// aggro is set. The boss walks back toward its waypoint, and findPlayer restores the range
		// within 5 s.
		if ((isServer && (other.gameObject.name == "bossBlockerCollider"))) {
			target = null;
			attackRange = 0;
			canAttack = false;
			MoveTowards(waypointArray[waypointNumber].transform.position);
		}
	}

	public virtual IEnumerator DamageTimeout() {
		damageTimeout = true;
		yield return new WaitForSeconds(0.4f);
		damageTimeout = false;
	}

	[RPC]
	public virtual void PlaySound(int SoundNo) {
		effects[SoundNo].GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Casts forward from firePosition. On a Player, enemy or Pet hit it stretches the beam along
	/// its local z to the hit distance and, on the server, fires at most once a second. On any
	/// other hit or no hit, the beam is hidden.
	/// </summary>
	public virtual void laser() {
		fwd = firePosition.transform.TransformDirection(Vector3.forward);
		RaycastHit raycastHit = default(RaycastHit);
		if (UnityEngine.Physics.Raycast(firePosition.transform.position, fwd, out raycastHit)) {
			if ((((raycastHit.collider.gameObject.tag == "Player" || raycastHit.collider.gameObject.tag == "enemy")) || raycastHit.collider.gameObject.tag == "Pet")) {
				lineRenderer.enabled = true;
				lineRenderer.SetPosition(0, new Vector3(0, 0, raycastHit.distance));
				if ((!waitFire && isServer)) {
					StartCoroutine(WaitFire());
					fireProjectile();
				}
			}
			else {
				lineRenderer.SetPosition(0, new Vector3(0, 0, 0));
				lineRenderer.enabled = false;
			}
		}
		else {
			lineRenderer.SetPosition(0, new Vector3(0, 0, 0));
			lineRenderer.enabled = false;
		}
	}

	[RPC]
	public virtual void networkFireProjectileBoss(Vector3 fireLocation, Quaternion fireRotation) {
		UnityEngine.Object.Instantiate(bulletLaser, fireLocation, fireRotation);
	}

	/// <summary>
	/// Same scheme as laser, using the turret direction and two beams; the turret animation replays
	/// on every frame that a valid target is hit.
	/// </summary>
	public virtual void cannons() {
		fwd = turretOBJ.transform.TransformDirection(Vector3.forward);
		RaycastHit raycastHit = default(RaycastHit);
		if (UnityEngine.Physics.Raycast(turretOBJ.transform.position, fwd, out raycastHit)) {
			if ((((raycastHit.collider.gameObject.tag == "Player" || raycastHit.collider.gameObject.tag == "enemy")) || raycastHit.collider.gameObject.tag == "Pet")) {
				lineRendererC1.enabled = true;
				lineRendererC2.enabled = true;
				lineRendererC1.SetPosition(0, new Vector3(0, 0, raycastHit.distance));
				lineRendererC2.SetPosition(0, new Vector3(0, 0, raycastHit.distance));
				if ((!waitFireC && isServer)) {
					StartCoroutine(WaitFireC());
					StartCoroutine(fireProjectileCannons());
				}
				turretOBJ.GetComponent<Animation>().Play();
			}
			else {
				lineRendererC1.SetPosition(0, new Vector3(0, 0, 0));
				lineRendererC2.SetPosition(0, new Vector3(0, 0, 0));
				lineRendererC1.enabled = false;
				lineRendererC2.enabled = false;
			}
		}
		else {
			lineRendererC1.SetPosition(0, new Vector3(0, 0, 0));
			lineRendererC2.SetPosition(0, new Vector3(0, 0, 0));
			lineRendererC1.enabled = false;
			lineRendererC2.enabled = false;
		}
	}

	public virtual void fireProjectile() {
		if ((boss == 2)) {
			// Sends the shot to the other peers first and then spawns it locally, so every peer
			// creates its own projectile.
			GetComponent<NetworkView>().RPC("networkFireProjectileBoss", RPCMode.Others, new object[]{firePosition.transform.position, firePosition.transform.rotation});
			UnityEngine.Object.Instantiate(bulletLaser, firePosition.transform.position, firePosition.transform.rotation);
		}
	}

	public virtual IEnumerator fireProjectileCannons() {
		if ((boss == 2)) {
			GetComponent<NetworkView>().RPC("networkFireProjectileCannonsBoss", RPCMode.Others, new object[]{lineRendererC1.transform.position, lineRendererC1.transform.rotation, lineRendererC2.transform.position, lineRendererC2.transform.rotation});
			UnityEngine.Object.Instantiate(bulletTurret, lineRendererC1.transform.position, lineRendererC1.transform.rotation);
			// The second barrel fires 0.2 s after the first, and the RPC version below uses the
			// same delay.
			yield return new WaitForSeconds(0.2f);
			UnityEngine.Object.Instantiate(bulletTurret, lineRendererC2.transform.position, lineRendererC2.transform.rotation);
		}
	}

	[RPC]
	public virtual IEnumerator networkFireProjectileCannonsBoss(Vector3 fireLocation, Quaternion fireRotation, Vector3 fireLocation2, Quaternion fireRotation2) {
		UnityEngine.Object.Instantiate(bulletTurret, fireLocation, fireRotation);
		yield return new WaitForSeconds(0.2f);
		UnityEngine.Object.Instantiate(bulletTurret, fireLocation2, fireRotation2);
	}

}
