/*
 * Runs a networked boss enemy. On the server it patrols between objects tagged "WayPoint", chases
 * and attacks the nearest visible player, regains health and draws a health bar, while other peers
 * mirror its sounds, head loss and death through RPCs. Start begins a five-second repeating
 * findPlayer call and the Patrol coroutine; Patrol waits inside AttackPlayer, which waits inside
 * SearchPlayer. Small coroutines set a bool, wait and clear it, and these bools serve as
 * cooldowns. bufferDestroy is the shared death flag: once it is 1, every loop stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class BossAISufferer : MonoBehaviour
{
	/// <summary>
	/// Slots the code uses: 0 and 1 are instantiated on hit and on death when staticV.blood is
	/// "On", 6 is instantiated on death, 3 is the hit sound, 5 the death sound, and 2 and 4 are the
	/// sounds checkForRage plays and sends through PlaySound.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// Defeated disables every collider in this array so nothing can hit the dying boss.
	/// </summary>
	public Collider[] colliders;
	private GameObject[] waypointArray;
	public GameObject headOBJ;
	public Transform headOBJTransform;
	public GameObject headOBJRagdoll;
	/// <summary>
	/// Makes sure the head is dropped at most once, even though health stays under the threshold on
	/// later hits.
	/// </summary>
	private bool hasHadHeadLoss;
	/// <summary>
	/// Held true for 0.4 s by DamageTimeout to limit OnTriggerStay damage.
	/// </summary>
	private bool damageTimeout;
	/// <summary>
	/// Set by checkForRage when the waypoint choice has stalled; findPlayer reads it in its stuck
	/// test.
	/// </summary>
	private bool idling;
	/// <summary>
	/// Cached in Awake. Only the server runs the AI, changes health and updates the bar.
	/// </summary>
	private bool isServer;
	private CharacterController character;
	public float healthAmount;
	private float healthAmountMax;
	private int regenAmount;
	private int regenTotal;
	private bool waitPoint;
	private bool waitAttack;
	private bool waitSound;
	/// <summary>
	/// Index into waypointArray of the current goal. previousWaypointNumber and closestWaypoint are
	/// excluded along with it when the next goal is picked.
	/// </summary>
	private int waypointNumber;
	private int previousWaypointNumber;
	private int closestWaypoint;
	/// <summary>
	/// Players found on the previous findPlayer call, so retargeting works from a list up to five
	/// seconds old.
	/// </summary>
	private GameObject[] gos;
	/// <summary>
	/// Position sample from findPlayer, used to notice when the boss has not moved.
	/// </summary>
	private float lastX;
	private float lastZ;
	private Vector3 lastPosition;
	public Transform eye;
	private float rotationSpeed;
	private float patrolSpeed;
	private float rageSpeed;
	private float currentSpeed;
	private Transform target;
	private float dontComeCloserRange;
	private float attackAt;
	private float attackRange;
	private float pickNextWaypointDistance;
	private Vector3 lastVisiblePlayerPosition;
	private OptionsMenu optionsMenu;
	/// <summary>
	/// 0 while alive and 1 once dead, whether set here or by the NetworkDefeated RPC.
	/// </summary>
	private int bufferDestroy;
	public NetworkSyncAnimationBoss networkSyncAnimationBoss;
	public GUITexture healthGUI;
	private float healthGUIWidth;
	/// <summary>
	/// Screen.height / 320. At a height of 640 it is 2, so the bar is 376 px wide and 4 px tall.
	/// </summary>
	private float heightScale;
	public float attackHeight;
	private bool aggro;
	
	
	/// <summary>
	/// Defaults. The public fields healthAmount and attackHeight can be replaced by serialized
	/// values after construction.
	/// </summary>
	public BossAISufferer()
	{
		healthAmount = 400f;
		healthAmountMax = 400f;
		regenAmount = 6;
		rotationSpeed = 4f;
		patrolSpeed = 1.2f;
		rageSpeed = 7.8f;
		// Starting speed only; checkForRage replaces it with patrolSpeed, rageSpeed or 0.
		currentSpeed = 0.035f;
		dontComeCloserRange = 1.6f;
		attackAt = 3.5f;
		attackRange = 30f;
		pickNextWaypointDistance = 2f;
		attackHeight = 3.5f;
	}
	
	public virtual void Awake()
	{
		if (Network.isServer)
		{
			isServer = true;
		}
	}
	
	public virtual void Start()
	{
		heightScale = (Screen.height / 320f);
		// A buffered NetworkDefeated call that arrived first means the boss is already dead, so
		// its whole hierarchy is removed.
		if (bufferDestroy == 1)
		{
			UnityEngine.Object.Destroy(transform.root.gameObject);
		}
		if (isServer)
		{
			character = (GetComponent(typeof(CharacterController)) as CharacterController);
			waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
			healthGUI.enabled = true;
			// Rect is a struct, so each change is made on a copy and written back.
			Rect pixelInset = healthGUI.pixelInset;
			pixelInset.x = 50 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.y = -7 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.width = 188 * heightScale;
			healthGUI.pixelInset = pixelInset;
			pixelInset = healthGUI.pixelInset;
			pixelInset.height = 2 * heightScale;
			healthGUI.pixelInset = pixelInset;
			// The full width is kept so FixedUpdate can scale the bar from it.
			healthGUIWidth = healthGUI.pixelInset.width;
			findClosestWaypoint();
			// The first call only fills the player list; healing and retargeting start on the
			// second call, ten seconds in.
			InvokeRepeating("findPlayer", 5f, 5f);
			StartCoroutine_Auto(Patrol());
			// All three speeds move by the same random amount in [-0.01, 0.01].
			float speedOffset = UnityEngine.Random.Range(-0.01f, 0.01f);
			patrolSpeed += speedOffset;
			currentSpeed += speedOffset;
			rageSpeed += speedOffset;
		}
		optionsMenu = (GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu)) as OptionsMenu);
	}

	/// <summary>
	/// Every five seconds: heals, points target at the nearest living player, and picks a random
	/// waypoint if the boss seems stuck. Returns that player's transform, or null.
	/// </summary>
	public virtual Transform findPlayer()
	{
		Transform closest = default(Transform);
		if (!(gos == null) && bufferDestroy == 0)
		{
			if (gos.Length > 0)
			{
				// With 3 players: 6 × (3 / 1.5) = 12. With 1 player: 6 × 0.67, cast to 4. The
				// result is kept between 1 and 50.
				regenTotal = (int)(regenAmount * (gos.Length / 1.5f));
				if (regenTotal > 50)
				{
					regenTotal = 50;
				}
				else
				{
					if (regenTotal < 1)
					{
						regenTotal = 1;
					}
				}
				healthAmount = healthAmount + regenTotal;
			}
			else
			{
				// With no players the heal is the flat regenAmount of 6.
				healthAmount = healthAmount + regenAmount;
			}
			if (!(healthAmount <= healthAmountMax))
			{
				healthAmount = healthAmountMax;
			}
			closest = null;
			float nearestSqrDistance = float.PositiveInfinity;
			Vector3 position = transform.position;
			int i = 0;
			GameObject[] players = gos;
			int count = players.Length;
			while (i < count)
			{
				GameObject player = players[i];
				// Players destroyed since the last scan test false and are skipped.
				if (player)
				{
					Vector3 offset = player.transform.position - position;
					float sqrDistance = offset.sqrMagnitude;
					// Closest wins by strict comparison, so on a tie the earlier player stays. If
					// none is alive, target keeps its old value.
					if (!(sqrDistance >= nearestSqrDistance))
					{
						closest = player.transform;
						nearestSqrDistance = sqrDistance;
						target = closest;
					}
				}
				i++;
			}
			// True when X is within ±0.01 of the last sample, or Z is, or both match exactly while
			// not idling. The random index is drawn from 1 up to Length − 1, so index 0 is never
			// chosen. The sample is refreshed only on the else branch.
			if ((!(lastX < transform.localPosition.x - 0.01f) && lastX <= transform.localPosition.x + 0.01f) || (!(lastZ < transform.localPosition.z - 0.01f) && lastZ <= transform.localPosition.z + 0.01f) || (lastX == transform.localPosition.x && lastZ == transform.localPosition.z && !idling))
			{
				int randomWaypoint = UnityEngine.Random.Range(1, waypointArray.Length);
				waypointNumber = randomWaypoint;
				closestWaypoint = randomWaypoint;
			}
			else
			{
				lastX = transform.localPosition.x;
				lastZ = transform.localPosition.z;
			}
			lastPosition = transform.position;
			// Refreshes the list for the next call.
			gos = GameObject.FindGameObjectsWithTag("Player");
		}
		else
		{
			gos = GameObject.FindGameObjectsWithTag("Player");
		}
		return closest;
	}
	
	public virtual void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawRay(eye.transform.position, transform.forward * attackRange);
	}

	/// <summary>
	/// Turns part of the way toward the point, by a slerp fraction of rotationSpeed × deltaTime,
	/// then moves along the new forward. The path curves instead of going straight to the point.
	/// </summary>
	public virtual void MoveTowards(Vector3 position)
	{
		Vector3 direction = position - transform.position;
		transform.rotation = Quaternion.Slerp(transform.localRotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		character.Move(forward * currentSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Walks toward the point one step per frame for up to 2.5 s, stopping early once the target is
	/// visible.
	/// </summary>
	public virtual IEnumerator SearchPlayer(Vector3 position)
	{
		float timeout = 2.5f;
		while (!(timeout <= 0.01f) && bufferDestroy == 0)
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
	
	/// <summary>
	/// The target is visible only if it is within attackRange of the eye and the first collider the
	/// eye-to-target linecast hits belongs to the target. Returns false when the linecast hits
	/// nothing.
	/// </summary>
	public virtual bool CanSeeTarget()
	{
		if (target != null)
		{
			if (!(Vector3.Distance(eye.transform.position, target.position) <= attackRange))
			{
				return false;
			}
			RaycastHit raycastHit = default(RaycastHit);
			if (Physics.Linecast(eye.transform.position, target.position, out raycastHit))
			{
				return raycastHit.transform == target;
			}
		}
		return false;
	}

	/// <summary>
	/// Does not start again within 1 s of the last start (waitAttack). Runs once per frame while
	/// the boss is alive.
	/// </summary>
	public virtual IEnumerator AttackPlayer()
	{
		if (target != null && !waitAttack)
		{
			StartCoroutine_Auto(WaitAttack());
			while (bufferDestroy == 0)
			{
				if (CanSeeTarget())
				{
					// The target may have been destroyed since the last check.
					if (target == null)
					{
						break;
					}
					checkForRage();
					float distance = Vector3.Distance(transform.position, target.position);
					if (!(distance <= attackRange))
					{
						findClosestWaypoint();
						break;
					}
					lastVisiblePlayerPosition = target.position;
					// Stops closing in at 1.6 units but can still attack.
					if (!(distance <= dontComeCloserRange))
					{
						// Keeps the waypoint choice near the chase; findClosestWaypoint itself
						// runs at most once every 2 s.
						findClosestWaypoint();
						MoveTowards(lastVisiblePlayerPosition);
					}
					// Starts the attack animation on every frame the target is closer than 3.5 and
					// the boss is alive.
					if (!(distance >= attackAt) && !(healthAmount <= 0f))
					{
						networkSyncAnimationBoss.SyncAnimation("attack");
					}
				}
				else
				{
					// Waits for the whole search, then gives up the attack if the target is still
					// out of sight.
					yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
					findClosestWaypoint();
					if (!CanSeeTarget())
					{
						break;
					}
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// WaitPoint, WaitAttack and WaitSound hold their flags for 2 s, 1 s and 8 s.
	/// </summary>
	public virtual IEnumerator WaitPoint()
	{
		waitPoint = true;
		yield return new WaitForSeconds(2f);
		waitPoint = false;
	}

	public virtual IEnumerator WaitAttack()
	{
		waitAttack = true;
		yield return new WaitForSeconds(1f);
		waitAttack = false;
	}

	public virtual IEnumerator WaitSound()
	{
		waitSound = true;
		yield return new WaitForSeconds(8f);
		waitSound = false;
	}
	
	/// <summary>
	/// Picks the nearest waypoint with a clear line from the eye, skipping the current, closest and
	/// previous indices. If none qualifies, closestWaypoint stays the same. For example, with
	/// current 3 and closest 3, both stay 3 and previous becomes 3, which checkForRage then treats
	/// as idle.
	/// </summary>
	public virtual void findClosestWaypoint()
	{
		if (!waitPoint)
		{
			StartCoroutine_Auto(WaitPoint());
			float nearestDistance = float.PositiveInfinity;
			for (int i = 0; i < waypointArray.Length; i += 1)
			{
				RaycastHit raycastHit = default(RaycastHit);
				if (i != waypointNumber && i != closestWaypoint && i != previousWaypointNumber && !Physics.Linecast(eye.transform.position, waypointArray[i].transform.position, out raycastHit))
				{
					float distance = Vector3.Distance(waypointArray[i].transform.position, transform.position);
					if (!(distance >= nearestDistance))
					{
						closestWaypoint = i;
						nearestDistance = distance;
					}
				}
			}
			previousWaypointNumber = waypointNumber;
			waypointNumber = closestWaypoint;
		}
	}
	
	/// <summary>
	/// Bar width = full width × health fraction. At 100 of 400 health that is 0.25 × 188 ×
	/// heightScale.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (isServer && bufferDestroy == 0)
		{
			float healthFraction = Mathf.Clamp01(healthAmount / healthAmountMax);
			float barEnd = healthGUI.pixelInset.xMin + healthGUIWidth * healthFraction;
			Rect pixelInset = healthGUI.pixelInset;
			pixelInset.xMax = barEnd;
			healthGUI.pixelInset = pixelInset;
		}
	}
	
	/// <summary>
	/// Each frame, once within 2 units of the current waypoint with no target visible, plays idle
	/// and picks the next one. Patrol is paused while AttackPlayer runs.
	/// </summary>
	public virtual IEnumerator Patrol()
	{
		while (bufferDestroy == 0)
		{
			// The bounds checks protect the array index, which findPlayer can also change at
			// random.
			if (waypointNumber < waypointArray.Length && waypointNumber >= 0 && !CanSeeTarget() && !(Vector3.Distance(transform.position, waypointArray[waypointNumber].transform.position) >= pickNextWaypointDistance))
			{
				if (!(healthAmount <= 0f))
				{
					networkSyncAnimationBoss.SyncAnimation("idle");
				}
				findClosestWaypoint();
			}
			if (waypointNumber < waypointArray.Length && waypointNumber >= 0)
			{
				checkForRage();
				if (CanSeeTarget())
				{
					yield return StartCoroutine("AttackPlayer");
				}
				else
				{
					MoveTowards(waypointArray[waypointNumber].transform.position);
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// At or below a quarter of max health (100 of 400) the boss rages at rageSpeed. Otherwise it
	/// idles at speed 0 when all three waypoint indices match, returning before any sound, or
	/// patrols. Each sound plays at most once every 8 s and is sent to other peers.
	/// </summary>
	public virtual void checkForRage()
	{
		if (!(healthAmount > healthAmountMax / 4f))
		{
			idling = false;
			if (!(healthAmount <= 0f))
			{
				networkSyncAnimationBoss.SyncAnimation("rage");
			}
			if (!waitSound)
			{
				effects[4].GetComponent<AudioSource>().Play();
				StartCoroutine_Auto(WaitSound());
				GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 4);
			}
			currentSpeed = rageSpeed;
		}
		else
		{
			if (previousWaypointNumber == waypointNumber && previousWaypointNumber == closestWaypoint && closestWaypoint == waypointNumber)
			{
				idling = true;
				currentSpeed = 0;
				return;
			}
			idling = false;
			if (!(healthAmount <= 0f))
			{
				networkSyncAnimationBoss.SyncAnimation("idle");
			}
			if (!waitSound)
			{
				effects[2].GetComponent<AudioSource>().Play();
				StartCoroutine_Auto(WaitSound());
				GetComponent<NetworkView>().RPC("PlaySound", RPCMode.Others, 2);
			}
			currentSpeed = patrolSpeed;
		}
	}

	[RPC]
	public virtual void PlaySound(int SoundNo)
	{
		effects[SoundNo].GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Every peer plays the hit effects, but only the server lowers health.
	/// </summary>
	public virtual void ApplyDamage(float Damage)
	{
		if (staticV.blood == "On")
		{
			UnityEngine.Object.Instantiate(effects[0], transform.position, transform.rotation);
		}
		effects[3].GetComponent<AudioSource>().Play();
		if (isServer && bufferDestroy == 0)
		{
			healthAmount -= Damage;
			// The head check runs before the death check, so a single lethal hit from above a
			// quarter health also drops the head.
			if (!(healthAmount > healthAmountMax / 4f) && !hasHadHeadLoss)
			{
				hasHadHeadLoss = true;
				GetComponent<NetworkView>().RPC("loseHead", RPCMode.Others);
				UnityEngine.Object.Instantiate(headOBJRagdoll, headOBJTransform.transform.position, headOBJTransform.transform.rotation);
				headOBJ.SetActive(false);
			}
			if (!(healthAmount > 0f))
			{
				Rect pixelInset = healthGUI.pixelInset;
				pixelInset.width = 0;
				healthGUI.pixelInset = pixelInset;
				// Stops all loops. The buffered call marks the boss dead on peers that join later.
				bufferDestroy = 1;
				networkSyncAnimationBoss.SyncAnimation("die");
				GetComponent<NetworkView>().RPC("NetworkDefeated", RPCMode.OthersBuffered, 1);
				GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others);
				StartCoroutine_Auto(Defeated());
			}
		}
	}

	[RPC]
	public virtual void loseHead()
	{
		UnityEngine.Object.Instantiate(headOBJRagdoll, headOBJTransform.transform.position, headOBJTransform.transform.rotation);
		headOBJ.SetActive(false);
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		// Objects tagged "electric" deal a flat 40. Other objects deal damage by exact name match,
		// including the "(Clone)" suffix on instantiated explosions. Names that do not match deal
		// nothing.
		if (other.gameObject.tag == "electric")
		{
			ApplyDamage(40f);
		}
		else
		{
			if (other.gameObject.name == "pistol")
			{
				ApplyDamage(staticC.pistolDamage);
			}
			else
			{
				if (other.gameObject.name == "colt")
				{
					ApplyDamage(staticC.coltDamage);
				}
				else
				{
					if (other.gameObject.name == "kunai")
					{
						ApplyDamage(staticC.kunaiDamage);
					}
					else
					{
						if (other.gameObject.name == "paintball")
						{
							ApplyDamage(staticC.paintballGunDamage);
						}
						else
						{
							if (other.gameObject.name == "crossbow")
							{
								ApplyDamage(staticC.crossbowDamage);
							}
							else
							{
								if (other.gameObject.name == "ak")
								{
									ApplyDamage(staticC.ak47Damage);
								}
								else
								{
									if (other.gameObject.name == "spud")
									{
										ApplyDamage(staticC.potatoDamage);
									}
									else
									{
										if (other.gameObject.name == "shotgun")
										{
											ApplyDamage(staticC.shotgunDamage);
										}
										else
										{
											if (other.gameObject.name == "tommy")
											{
												ApplyDamage(staticC.tommyGunDamage);
											}
											else
											{
												if (other.gameObject.name == "m16")
												{
													ApplyDamage(staticC.m16Damage);
												}
												else
												{
													if (other.gameObject.name == "sa80")
													{
														ApplyDamage(staticC.sa80Damage);
													}
													else
													{
														if (other.gameObject.name == "laser")
														{
															ApplyDamage(staticC.laserDamage);
														}
														else
														{
															if (other.gameObject.name == "ashotgun")
															{
																ApplyDamage(staticC.apocalypticShotgunDamage);
															}
															else
															{
																if (other.gameObject.name == "hmg")
																{
																	ApplyDamage(staticC.hmgDamage);
																}
																else
																{
																	if (other.gameObject.name == "gatling")
																	{
																		ApplyDamage(staticC.gatlingDamage);
																	}
																	else
																	{
																		if (other.gameObject.name == "sniper")
																		{
																			ApplyDamage(staticC.sniperDamage);
																		}
																		else
																		{
																			if (other.gameObject.name == "Explosion 18 GL(Clone)")
																			{
																				ApplyDamage(staticC.grenadeLauncherDamage);
																			}
																			else
																			{
																				if (other.gameObject.name == "Explosion 19 RPG(Clone)")
																				{
																					ApplyDamage(staticC.rpgDamage);
																				}
																				else
																				{
																					if (other.gameObject.name == "Explosion 20 RL(Clone)")
																					{
																						ApplyDamage(staticC.rocketLauncherDamage);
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

	/// <summary>
	/// Both checks share damageTimeout. The coroutine sets the flag before returning, so in one
	/// call only the first matching check deals damage.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "electric" && !damageTimeout)
		{
			StartCoroutine_Auto(DamageTimeout());
			ApplyDamage(8f);
		}
		if (other.gameObject.name == "TaserCube" && !damageTimeout)
		{
			StartCoroutine_Auto(DamageTimeout());
			ApplyDamage(staticC.iphoneTaserDamage);
		}
	}

	public virtual IEnumerator DamageTimeout()
	{
		damageTimeout = true;
		yield return new WaitForSeconds(0.4f);
		damageTimeout = false;
	}

	[RPC]
	public virtual void NetworkDefeated(int BufferDestroy)
	{
		// The argument is ignored; any call marks the boss dead.
		bufferDestroy = 1;
	}

	[RPC]
	public virtual IEnumerator Defeated()
	{
		int i = 0;
		Collider[] bossColliders = colliders;
		int count = bossColliders.Length;
		while (i < count)
		{
			bossColliders[i].enabled = false;
			i++;
		}
		effects[5].GetComponent<AudioSource>().Play();
		if (!staticV.defeated)
		{
			staticV.exp += 15;
			// Exp is capped at 9999999 and the kill count at 9999 before both are saved to
			// PlayerPrefs.
			if (staticV.exp >= 9999999)
			{
				staticV.exp = 9999999;
			}
			staticV.BossesKilledSuff++;
			if (staticV.BossesKilledSuff >= 9999)
			{
				staticV.BossesKilledSuff = 9999;
			}
			PlayerPrefs.SetInt("BOSSESKILLEDSUFF", staticV.BossesKilledSuff);
			PlayerPrefs.SetInt("EXP", staticV.exp);
			if (optionsMenu)
			{
				StartCoroutine_Auto(optionsMenu.adventuretext("Sufferer defeated +15 xp"));
			}
		}
		yield return new WaitForSeconds(6f);
		if (staticV.blood == "On")
		{
			UnityEngine.Object.Instantiate(effects[1], transform.position, transform.rotation);
		}
		UnityEngine.Object.Instantiate(effects[6], transform.position, transform.rotation);
		UnityEngine.Object.Destroy(transform.root.gameObject);
	}
	
	public virtual void Main()
	{
	}
}
