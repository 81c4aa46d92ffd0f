/*
 * Runs a networked boss enemy on the server. It patrols tagged waypoints, targets the nearest
 * player below a height limit, chases and attacks that player, and takes damage from triggers
 * until it dies. Start picks a first waypoint and launches Patrol, which loops forever and hands
 * control to AttackPlayer whenever CanSeeTarget succeeds; AttackPlayer in turn yields to
 * SearchPlayer when sight is lost. MoveTowards and RotateTowards steer the CharacterController and
 * call SetSpeed, which picks an animation to sync, throttled by canSend. Hit points and death are
 * changed only on the server, which then tells the other peers over RPC so they also run Defeated.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
[RequireComponent(typeof(CharacterController))]

public class BossController3 : MonoBehaviour {
/// <summary>
/// Cleared by the blocker collider so AttackPlayer stops moving toward the target; findPlayer sets
/// it back to true.
/// </summary>
private bool canAttack = true;
public float speed = 7.0f;
public float speed2 = 7.5f;
private float rotationSpeed = 8.0f;
/// <summary>
/// A chase ends when the target is farther than this, unless aggro is set. The blocker collider
/// sets it to zero, and findPlayer restores it from defaultGiveupRange.
/// </summary>
public float giveupRange = 18.0f;
public float attackRange = 17.9f;
/// <summary>
/// Within this distance the boss plays the attack animation and slows to speed 2.
/// </summary>
public float attackAt = 7.5f;
public float dontComeCloserRange = 5.5f;
public float pickNextWaypointDistance = 5;
public float pickNextWaypointDistanceMax = 25;
public NetworkSyncAnimationBoss networkSyncAnimationBoss;
public GameObject body;
public Transform target;
public Transform eye;
/// <summary>
/// Set in Awake, so Start already knows it. Clients skip the setup in Start, so Patrol never runs
/// on them.
/// </summary>
private bool isServer = true;
private float defaultGiveupRange;
/// <summary>
/// Both the hit point cap and the value that fills the health bar, so the starting 300 hit points
/// draw one third of the bar.
/// </summary>
private float maximumHitPoints = 900.0f;
public int hitPoints = 300;
private int regenAmount = 11;
private int regenTotal;
public GameObject hitExplosion;
public GameObject deathExplosion;
public GameObject parent;
public GameObject hitSound;
public GUITexture healthGUI;
private float healthGUIWidth;
/// <summary>
/// Set to 1 by the buffered DiedBufferI RPC once the boss has died.
/// </summary>
private int isDead;
private bool disableControls = false;
/// <summary>
/// True during the 8-second wait in antiSSSW, so the aggro sound plays at most once in that time.
/// </summary>
private bool antiSSS = false;
/// <summary>
/// True during the 3-second wait in antiSSAW, which limits the attack sound the same way.
/// </summary>
private bool antiSSA = false;
public GameObject[] destroyThese;
public GameObject soundDeath;
public GameObject soundAttack;
public GameObject soundAgro;
private bool canBufferKill = true;
/// <summary>
/// Cleared after each animation sync and set again 0.2 seconds later by waitSend, so at most one
/// sync is sent per 0.2 seconds.
/// </summary>
private bool canSend = true;
private OptionsMenu optionsMenu;
public GameObject splatterSound;
private bool damageTimeout;
private float heightScale;
/// <summary>
/// Players higher than the boss's y plus this value are neither chosen as a target nor treated as
/// visible.
/// </summary>
public float attackHeight = 3.5f;
private bool aggro;
private bool searchOnly;	// set while CanSeeTarget searches between scans: no regeneration then
public GameObject[] waypoints;
/// <summary>
/// Index into waypoints of the waypoint the boss is walking to.
/// </summary>
public int targeti;
public void Awake () {
	if(!Network.isServer)
		isServer = false;
}

public void Start () {
	// Scales the health bar to the screen height, for example a 640-pixel screen gives 2 and a bar
	// 376 pixels wide.
	heightScale = Screen.height/320.0f;
	// If a buffered DiedBufferI arrived before Start, this boss has already died, so its whole
	// parent object is removed.
	if (isDead == 1 && canBufferKill == true)
	{
		isDead = 0;
		Destroy(parent.gameObject);
	}
	canBufferKill = false;
	if(isServer == true)
	{
		defaultGiveupRange = giveupRange;
		healthGUI.enabled = true;
		Rect inset = healthGUI.pixelInset;
		inset.x = 50 * heightScale;
		inset.y = -9 * heightScale;
		inset.width = 188 * heightScale;
		inset.height = 2 * heightScale;
		healthGUI.pixelInset = inset;
		healthGUIWidth = healthGUI.pixelInset.width;
		// Starts searching for a target after 5 seconds; until then target is null, and
		// CanSeeTarget searches on its own.
		InvokeRepeating("findPlayer",5,5);
		waypoints = GameObject.FindGameObjectsWithTag("WayPoint");
        float distance = Mathf.Infinity;
        // Chooses the nearest waypoint other than the index set in the inspector. With a single
        // waypoint, targeti stays unchanged.
        int nearestIndex = targeti;
        for (int j = 0; j<waypoints.Length; j++)
        {
        	if(j != targeti)
        	{
				float diff = (Vector3.Distance((waypoints[j].transform.position), transform.position));
				if(diff < distance)
				{              	
					nearestIndex = j;
					distance = diff;
				}
			}
        }
        targeti = nearestIndex;
		StartCoroutine_Auto (Patrol()); 
	}
	// Runs on every peer, because Defeated uses it to show the defeat text.
	optionsMenu = GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu)) as OptionsMenu;
}

public Transform findPlayer()
{
	// Runs every 5 seconds and also whenever the target is missing; it clears aggro and restores
	// the give-up range that the blocker collider sets to zero. Only the 5-second run regenerates.
	aggro = false;
	Transform closest = null;
	if(disableControls == false)
	{
		giveupRange = defaultGiveupRange;
		canAttack = true;
		GameObject[] players;
		players = GameObject.FindGameObjectsWithTag("Player");
		// Regeneration grows with the player count: 3 players give (int)(11 * 2) = 22, and 1
		// player gives (int)(7.33) = 7. The result is then clamped to the range 1 to 100, and
		// FixedUpdate caps hit points at the maximum.
		regenTotal = (int)(regenAmount * (GameObject.FindGameObjectsWithTag("Player").Length/1.5f));
		if(regenTotal > 100)
			regenTotal = 100;
		else if(regenTotal < 1)
			regenTotal = 1;
		if(!searchOnly)
			hitPoints = hitPoints + regenTotal;
		float distance = Mathf.Infinity;
		Vector3 position = transform.position;
		Vector3 diff;
		float curDistance;
		for (int i = 0 ; i<players.Length ; i ++)
		{
			diff = (players[i].transform.position - position);
			// Compares squared distances, which avoids a square root and keeps the same order.
			curDistance = diff.sqrMagnitude;
			if(curDistance < distance)
			{
				// Skips players above the height limit. If every player is skipped, target keeps
				// its earlier value and the method returns null.
				if(players[i].transform.position.y < (transform.position.y + attackHeight))
				{
					closest = players[i].transform;
					distance = curDistance;
					target = players[i].transform;
				}
			}
		}
	}
	return closest;
}

public IEnumerator Patrol()
{
	while(true)
	{
		if(disableControls == false)
		{
			// When the boss is farther than pickNextWaypointDistanceMax from its waypoint, it
			// switches to the nearest waypoint, which may be the current one.
			if(Vector3.Distance((transform.position), waypoints[targeti].transform.position) > pickNextWaypointDistanceMax )
			{
		        float distance = Mathf.Infinity;
		        int nearestIndex = targeti;
		        for (int j = 0; j<waypoints.Length; j++)
		        {
					float diff = (Vector3.Distance((waypoints[j].transform.position), transform.position));
					if(diff < distance)
					{              	
						nearestIndex = j;
						distance = diff;
					}
		        }
		        targeti = nearestIndex;
		    }
			// Near the waypoint, it moves on to the nearest other waypoint. idleWait then stops
			// another switch for 7 seconds, while the boss keeps walking.
			if((Vector3.Distance((transform.position), waypoints[targeti].transform.position) < pickNextWaypointDistance) && (doneWait == true))
			{
		        float distance = Mathf.Infinity;
		        int nearestIndex = targeti;
		        for (int j = 0; j<waypoints.Length; j++)
		        {
					if(j != targeti)
					{
						float diff = Vector3.Distance((waypoints[j].transform.position), transform.position);
						if(diff < distance)
						{              	
							nearestIndex = j;
							distance = diff;
						}
					}
		        }
		        targeti = nearestIndex;
				StartCoroutine_Auto (idleWait());
			}
			if(CanSeeTarget())
			{
				if(antiSSS == false && disableControls == false)
				{
					antiSSS = true;
					if(!staticV.isDev)
					Instantiate(soundAgro, transform.position, transform.rotation);
					this.GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
					StartCoroutine_Auto (antiSSSW());
				}
				// Patrol is suspended until AttackPlayer ends, then goes back to walking toward
				// its waypoint.
				yield return StartCoroutine("AttackPlayer");
			}
			else
			{
				MoveTowards(waypoints[targeti].transform.position);
				yield return null;
			}
		}
		else
		{
			yield return null;
		}
	}
}

public IEnumerator antiSSSW()
{
	yield return new WaitForSeconds(8);
	antiSSS = false;
}

public IEnumerator antiSSAW()
{
	yield return new WaitForSeconds(3);
	antiSSA = false;
}

/// <summary>
/// Once aggro is set, the target counts as visible with no range or line-of-sight check. Otherwise
/// the first collider hit on the line from the eye must belong to the target's transform.
/// </summary>
public bool CanSeeTarget()
{
	if(disableControls == false)
	{
		if(target == null)
		{
			// Raises searchOnly during this search so findPlayer adds no regeneration.
			searchOnly = true;
			findPlayer();
			searchOnly = false;
			return false;
		}
		if(aggro == true)
			return true;
		if(Vector3.Distance(eye.transform.position, target.position) <= attackRange)
		{
			if(target.transform.position.y > (transform.position.y + attackHeight))
			{
				return false;
			}
			RaycastHit hit;	
			if (Physics.Linecast (eye.transform.position, target.position, out hit))
				return (hit.transform == target);
		}
	}
	return false;
}
public IEnumerator waitSend()
{
	yield return new WaitForSeconds(0.2f);
	canSend = true;
}

public IEnumerator AttackPlayer()
{
	if(disableControls == false)
	{
		// Switches to chase speed. The speed value set here and the slower value near the target
		// stay in the field after the chase ends.
		speed = speed2;
		if(target == null)
		{
			findPlayer();
			yield break;
		}
		Vector3 lastVisiblePlayerPosition = target.position;
		while(true)
		{
			if(target)
			{
				if(Vector3.Distance((transform.position), target.position) < attackAt)
				{
					if(canSend == true && hitPoints > 0)
					{
						networkSyncAnimationBoss.SyncAnimation("attack");
						canSend = false;
						StartCoroutine_Auto (waitSend());
					}
					speed = 2;
					if(antiSSA == false)
					{
						antiSSA = true;
						if(!staticV.isDev)
						Instantiate(soundAttack, transform.position, transform.rotation);
						this.GetComponent<NetworkView>().RPC("attackSoundz", RPCMode.Others);
						StartCoroutine_Auto (antiSSAW());
					}
				}				
			}
			if(CanSeeTarget())
			{
				if(target == null)
					yield break;
				float distance = Vector3.Distance(transform.position, target.position);
				// Aggro overrides the give-up distance. Without aggro, a zero give-up range from
				// the blocker ends the chase at once.
				if(distance <= giveupRange || aggro == true)
				{
					lastVisiblePlayerPosition = target.position;
					// Farther than dontComeCloserRange it walks forward; closer, it only turns to
					// face the target, and turning passes speed 0 to SetSpeed.
					if(distance > dontComeCloserRange)
					{
						if(canAttack == true)
							MoveTowards(lastVisiblePlayerPosition);
					}
					else
					{
						RotateTowards(lastVisiblePlayerPosition);
					}
				}
				else
				{
					yield break;
				}
			}
			else
			{
				// Walks toward the last place the target was seen, for up to 3 seconds.
				yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
				if(!CanSeeTarget())
				{
					if(antiSSS == false && disableControls == false)
					{
						antiSSS = true;
						if(!staticV.isDev)
						Instantiate(soundAgro, transform.position, transform.rotation);
						this.GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
						StartCoroutine_Auto (antiSSSW());
					}
					// Leaves the chase loop, which ends this coroutine and hands control back to
					// Patrol.
					break;
				}
			}
			yield return null;
		}
	}
}

public IEnumerator SearchPlayer(Vector3 position)
{
	if(disableControls == false)
	{
		// Counts down by frame time, so the search lasts about 3 seconds of play time unless the
		// target is seen sooner.
		float timeout = 3.0f;
		while(timeout > 0)
		{	
			MoveTowards(position);
			if(CanSeeTarget())
				break;
			timeout -= Time.deltaTime;
			yield return null;
		}
	}
}

public void RotateTowards(Vector3 position)
{
	if(disableControls == false)
	{
		SetSpeed(0);
		Vector3 direction = position - transform.position;
		// Flattening the direction keeps the boss upright. Below 0.1 units there is no usable
		// direction, so it does not turn.
		direction.y = 0;
		if (direction.magnitude < 0.1f)
		{
			return;
		}
		// Each frame turns a fraction rotationSpeed * deltaTime of the way, for example 8 * 0.02 =
		// 0.16.
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
	}
}

public void MoveTowards(Vector3 position)
{
	if(disableControls == false)
	{
		Vector3 direction = position - transform.position;
		direction.y = 0;
		// Within 0.5 horizontal units of the goal, the boss stops and reports speed 0.
		if (direction.magnitude < 0.5f)
		{
			SetSpeed(0);
			return;
		}
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		// Scales by how well the boss faces the goal, so it turns before moving. With speed 7, a
		// dot of 0.1 gives 0.7, and any dot of 1/7 or more clamps to 1, which gives full speed.
		float curSpeed = speed * Vector3.Dot(forward, direction.normalized);
		curSpeed = Mathf.Clamp01 (curSpeed);
		direction = forward * speed  * curSpeed;
		// SimpleMove takes a velocity in units per second, ignores its y part and applies gravity.
		GetComponent<CharacterController>().SimpleMove(direction);
		SetSpeed(speed * curSpeed);
	}
}

/// <summary>
/// The parameter hides the speed field. Below 0.2 the idle animation is sent only when a target is
/// beyond attackAt, so the attack animation is not replaced; from 0.2 up to 4 the boss walks, and
/// at 4 or more it runs.
/// </summary>
public void SetSpeed(float speed)
{

	if(speed < 0.2f)
	{
		if(target)
		{
			if(Vector3.Distance((transform.position), target.position) > attackAt)
			{
				if(canSend == true && hitPoints > 0)
				{
					networkSyncAnimationBoss.SyncAnimation("idle");
					canSend = false;
					StartCoroutine_Auto (waitSend());
				}
			}
		}
	}
	else if(speed > 0 && speed < 4)
	{
		if(canSend == true && hitPoints > 0)
		{
			networkSyncAnimationBoss.SyncAnimation("walk");
			canSend = false;
			StartCoroutine_Auto (waitSend());
		}
	}
	else if(speed >= 4)
	{
		if(canSend == true && hitPoints > 0)
		{
			networkSyncAnimationBoss.SyncAnimation("run");
			canSend = false;
			StartCoroutine_Auto (waitSend());
		}
	}
}


/// <summary>
/// Runs on the server from ApplyDamage and on the other peers through RPC. The reward is granted
/// only when staticV.defeated is false.
/// </summary>
[RPC]
public IEnumerator Defeated()
{
	int i;
	for(i = 0; i < destroyThese.Length; i++)
		destroyThese[i].gameObject.SetActive(false);
	GetComponent<Collider>().enabled = false;
	if(!staticV.isDev)
	Instantiate(soundDeath, transform.position, transform.rotation);
	if(!staticV.defeated)
	{
		staticV.exp += 15;
		if (staticV.exp >= 9999999)
			staticV.exp = 9999999;
		staticV.BossesKilledTri += 1;
		if (staticV.BossesKilledTri >= 9999)
			staticV.BossesKilledTri = 9999;
		// Saves the running totals with PlayerPrefs so they persist between sessions.
		PlayerPrefs.SetInt("BOSSESKILLEDTRI", staticV.BossesKilledTri);
		if(optionsMenu)
		StartCoroutine_Auto (optionsMenu.adventuretext("Triceratops defeated +15 xp"));
		PlayerPrefs.SetInt("EXP", staticV.exp);
	}	
	yield return new WaitForSeconds(0.3f);
	if(staticV.blood == "On")
		Instantiate(deathExplosion, transform.position, transform.rotation);
	if(!staticV.isDev)
	Instantiate(splatterSound, transform.position, transform.rotation);
	// Leaves the body in place for 18 seconds before removing the parent.
	yield return new WaitForSeconds(18);
	Destroy(parent.gameObject);
}

/// <summary>
/// Matches the tag or the exact object name to a damage value. Names ending in "(Clone)" match
/// instantiated prefabs. A "death" tag deals 999, which is more than the 900 cap, so it kills from
/// any health.
/// </summary>
public void OnTriggerEnter (Collider other) {
if (other.gameObject.tag == "death")
{
	ApplyDamage(999, other.transform.position);
}
if (other.gameObject.tag == "electric")
{
	ApplyDamage(40, other.transform.position);
}
else if(other.gameObject.name == "pistol")
{
	ApplyDamage(staticC.pistolDamage, other.transform.position);
}
else if(other.gameObject.name == "colt")
{
	ApplyDamage(staticC.coltDamage, other.transform.position);
}
else if(other.gameObject.name == "kunai")
{
	ApplyDamage(staticC.kunaiDamage, other.transform.position);
}
else if(other.gameObject.name == "paintball")
{
	ApplyDamage(staticC.paintballGunDamage, other.transform.position);
}
else if(other.gameObject.name == "crossbow")
{
	ApplyDamage(staticC.crossbowDamage, other.transform.position);
}
else if(other.gameObject.name == "ak")
{
	ApplyDamage(staticC.ak47Damage, other.transform.position);
}
else if(other.gameObject.name == "spud")
{
	ApplyDamage(staticC.potatoDamage, other.transform.position);
}
else if(other.gameObject.name == "shotgun")
{
	ApplyDamage(staticC.shotgunDamage, other.transform.position);
}
else if(other.gameObject.name == "tommy")
{
	ApplyDamage(staticC.tommyGunDamage, other.transform.position);
}
else if(other.gameObject.name == "m16")
{
	ApplyDamage(staticC.m16Damage, other.transform.position);
}
else if(other.gameObject.name == "sa80")
{
	ApplyDamage(staticC.sa80Damage, other.transform.position);
}
else if(other.gameObject.name == "laser")
{
	ApplyDamage(staticC.laserDamage, other.transform.position);
}
else if(other.gameObject.name == "ashotgun")
{
	ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
}
else if(other.gameObject.name == "hmg")
{
	ApplyDamage(staticC.hmgDamage, other.transform.position);
}
else if(other.gameObject.name == "gatling")
{
	ApplyDamage(staticC.gatlingDamage, other.transform.position);
}
else if(other.gameObject.name == "sniper")
{
	ApplyDamage(staticC.sniperDamage, other.transform.position);
}
else if(other.gameObject.name == "Explosion 18 GL(Clone)")
{
	ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
}
else if(other.gameObject.name == "Explosion 19 RPG(Clone)")
{
	ApplyDamage(staticC.rpgDamage, other.transform.position);
}
else if(other.gameObject.name == "Explosion 20 RL(Clone)")
{
	ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);
}
}
/// <summary>
/// Electric objects and TaserCube share one 0.4-second timeout. After a hit the other is blocked
/// too, so at most one tick lands per 0.4 seconds; electric ticks of 8 give 20 damage a second.
/// </summary>
public void OnTriggerStay (Collider other) {
if (other.gameObject.tag == "electric")
{
	if(damageTimeout == false)
	{
		StartCoroutine_Auto (DamageTimeout());
		ApplyDamage(8, other.transform.position);
	}	
}
if(other.gameObject.name == "TaserCube")
{
	if(damageTimeout == false)
	{
		StartCoroutine_Auto (DamageTimeout());
		ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
	}	
}
// On the server, the blocker stops the chase and sends the boss back toward its waypoint until
// findPlayer resets these values.
if(other.gameObject.name == "bossBlockerCollider")
{
	if(isServer == true)	
	{
		canAttack = false;
		giveupRange = 0;
		MoveTowards(waypoints[targeti].transform.position);
	}
}
}
public IEnumerator DamageTimeout()
{
	damageTimeout = true;
	yield return new WaitForSeconds(0.4f);
	damageTimeout = false;
}

/// <summary>
/// Effects play on every peer. Hit points change only on the server while the boss is alive, and
/// the result is truncated, so 300 - 12.7 gives 287.
/// </summary>
public void ApplyDamage (float Damage, Vector3 Position) {
if(staticV.blood == "On")
	Instantiate (hitExplosion, Position, transform.rotation);
hitSound.GetComponent<AudioSource>().Play();
if(isServer == true && disableControls == false)
{
	hitPoints = (int)(hitPoints - Damage);
	aggro = true;
	if (hitPoints <= 0)
	{
		speed = 0;
		rotationSpeed = 0;
		disableControls = true;
		networkSyncAnimationBoss.SyncAnimation("die");
		// A buffered RPC also reaches players who join later, so their Start removes the dead
		// boss.
		this.GetComponent<NetworkView>().RPC("DiedBufferI", RPCMode.AllBuffered,1);
		Rect inset = healthGUI.pixelInset;
		inset.width = 0;
		healthGUI.pixelInset = inset;
		this.GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others);
		StartCoroutine_Auto (Defeated());
	}
}
}
public void FixedUpdate()
{
	if(isServer == true && hitPoints > 0)
	{
		Rect inset = healthGUI.pixelInset;
		// Bar width follows health, for example 450 of 900 draws half the width. Hit points above
		// the maximum are clamped only after the bar is drawn.
		inset.xMax = healthGUI.pixelInset.xMin + (healthGUIWidth * Mathf.Clamp01(hitPoints / maximumHitPoints));
		healthGUI.pixelInset = inset;
		if(hitPoints >= maximumHitPoints)
			hitPoints = (int)maximumHitPoints;	
	}
}

[RPC] public void DiedBufferI(int isDeadzI)
{
	isDead = isDeadzI;
}

[RPC] public void attackSoundz()
{
	Instantiate (soundAttack, transform.position, transform.rotation);
}

[RPC] public void agroSoundz()
{
	Instantiate (soundAgro, transform.position, transform.rotation);
}

/// <summary>
/// False during the 7-second idleWait, which blocks Patrol from choosing a new waypoint.
/// </summary>
private bool doneWait = true;
public IEnumerator idleWait()
{
	doneWait = false;
	yield return new WaitForSeconds(7);
	doneWait = true;
}
}
