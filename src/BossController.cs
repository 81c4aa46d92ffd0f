/*
 * Runs a networked boss enemy. On the server it walks between objects tagged "WayPoint" and
 * rescans for the nearest player every six seconds, healing on each scan. It chases and attacks a
 * player it can see, searches the last seen spot, and takes damage from trigger contacts until it
 * dies. Patrol runs every frame and waits on AttackPlayer, which in turn waits on SearchPlayer;
 * these coroutines share flags such as disableControls, aggro, canAttack and canSend. Animation
 * changes go through SetSpeed and a 0.2 s send throttle. On death a buffered RPC sets isDead, so
 * an instance that receives it before its Start destroys its parent.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
[UnityEngine.RequireComponent (typeof(CharacterController))]
public class BossController : MonoBehaviour
{
	/// <summary>
	/// Cleared while inside the blocker collider, so AttackPlayer only turns in place; each
	/// findPlayer scan sets it true again.
	/// </summary>
	private bool canAttack = true;
	/// <summary>
	/// Overwritten at runtime: 1.5 on every Patrol pass, speed2 when AttackPlayer starts, and 0 on
	/// death.
	/// </summary>
	public float speed = 7f;
	public float speed2 = 7.5f;
	private float rotationSpeed = 8f;
	/// <summary>
	/// Past this distance a chase ends unless aggro is set; the blocker collider sets it to 0 and
	/// findPlayer restores defaultGiveupRange.
	/// </summary>
	public float giveupRange = 18f;
	/// <summary>
	/// Largest eye-to-target distance at which CanSeeTarget can report a sighting.
	/// </summary>
	public float attackRange = 17.5f;
	/// <summary>
	/// Within this distance AttackPlayer sends the attack animation and sound.
	/// </summary>
	private float attackAt = 7.5f;
	/// <summary>
	/// Within this distance, or when canAttack is false, the boss only rotates toward the target.
	/// </summary>
	private float dontComeCloserRange = 5;
	
	/// <summary>
	/// When the boss is closer than this to its current waypoint and doneWait is true, it picks the
	/// next waypoint.
	/// </summary>
	public float pickNextWaypointDistance = 5f;
	/// <summary>
	/// When the boss is farther than this from its current waypoint, it jumps to the nearest
	/// waypoint of all.
	/// </summary>
	public float pickNextWaypointDistanceMax = 25f;
	

	public Transform target;
	
	public Transform eye;
	
	public NetworkSyncAnimationBoss networkSyncAnimationBoss;
	private bool isServer = true;
	
	/// <summary>
	/// Caps hitPoints in FixedUpdate and divides the health bar; for example 300 / 1200 draws the
	/// bar at a quarter of its width.
	/// </summary>
	private float maximumHitPoints = 1200f;
	public int hitPoints = 300;
	private int regenAmount = 9;
	/// <summary>
	/// Heal per findPlayer scan, clamped to 1..80.
	/// </summary>
	private int regenTotal;
	public GameObject hitExplosion;
	public GameObject deathExplosion;
	public GameObject parent;
	public GameObject hitSound;
	private float defaultGiveupRange;
	public GUITexture healthGUI;
	private float healthGUIWidth;
	/// <summary>
	/// Holds 1 once the buffered DiedBufferX RPC has arrived; Start reads it.
	/// </summary>
	private int isDead;
	private bool disableControls;
	
	/// <summary>
	/// Blocks the aggro sound for 8 s after it plays (antiSSSW); antiSSA blocks the attack sound
	/// for 3 s (antiSSAW).
	/// </summary>
	private bool antiSSS;
	private bool antiSSA;
	
	public GameObject[] destroyThese;
	
	public GameObject soundDeath;
	public GameObject soundAttack;
	public GameObject soundAgro;
	
	public GameObject soundPatrolWalk;
	public GameObject soundPatrolRun;
	
	/// <summary>
	/// Lets Start act on a buffered death only once.
	/// </summary>
	private bool canBufferKill = true;
	/// <summary>
	/// Allows one animation sync per 0.2 s, shared by the attack branch and SetSpeed, so a SetSpeed
	/// send delays the next attack send.
	/// </summary>
	private bool canSend = true;
	
	private OptionsMenu optionsMenu;
	
	public GameObject splatterSound;
	
	/// <summary>
	/// True for 0.4 s after OnTriggerStay applies damage, limiting damage over time to one hit per
	/// window.
	/// </summary>
	private bool damageTimeout;
	
	/// <summary>
	/// Screen height divided by 320; at 640 px it is 2, so the bar is placed 100 px in and drawn
	/// 376 px wide.
	/// </summary>
	private float heightScale;
	
	/// <summary>
	/// Players more than this far above the boss are ignored by both findPlayer and CanSeeTarget.
	/// </summary>
	public float attackHeight = 3.5f;
	
	/// <summary>
	/// Set by damage; it makes CanSeeTarget return true and stops the give-up check until the next
	/// findPlayer clears it.
	/// </summary>
	private bool aggro;
	private bool searchOnly;	// set while CanSeeTarget searches between scans: no regeneration then
	
	public GameObject[] waypoints;
	private GameObject wp;
	/// <summary>
	/// Index into waypoints of the waypoint currently being approached.
	/// </summary>
	public int targeti;
	
	public IEnumerator waitSend()
	{
		yield return new WaitForSeconds(0.2f);
		canSend = true;
	}
	
	public void Awake()
	{
		// Only the server moves the boss and tracks its health; other peers hide the bar and react
		// only to triggers and RPCs.
		if(!Network.isServer)
		{
			healthGUI.enabled = false;
			isServer = false;
		}
	}
	
	public void Start()
	{
		heightScale = Screen.height / 320f;
		GameObject floorCollider = GameObject.FindGameObjectWithTag("floorCollider");
		// A death RPC that arrived before Start destroys this boss's parent at once.
		if(isDead==1 && canBufferKill)
		{
			isDead = 0;
			Destroy(parent.gameObject);
		}
		canBufferKill=false;
		if(isServer)
		{
			defaultGiveupRange = giveupRange;
			healthGUI.enabled = true;
			
			// pixelInset is a Rect struct, so each change is made on a copy and then written back.
			float x = 50 * heightScale;
			
			Rect guiMaxRect = healthGUI.pixelInset;
			guiMaxRect.x = x;
			healthGUI.pixelInset = guiMaxRect;
			
			float y = -11 * heightScale;
			Rect guiMaxRecty = healthGUI.pixelInset;
			guiMaxRecty.y = y;
			healthGUI.pixelInset = guiMaxRecty;
			
			float width = 188f * heightScale;
			Rect guiMaxRectw = healthGUI.pixelInset;
			guiMaxRectw.width = width;
			healthGUI.pixelInset = guiMaxRectw;
			
			float height = 2f * heightScale;
			Rect guiMaxRecth = healthGUI.pixelInset;
			guiMaxRecth.height = height;
			healthGUI.pixelInset = guiMaxRecth;
			
			
			// Full bar width, which FixedUpdate scales by the health fraction.
			healthGUIWidth = healthGUI.pixelInset.width;
			
			// Rescans for the nearest player every 6 s, starting 6 s after Start.
			InvokeRepeating("findPlayer", 6, 6);
			
			
			waypoints = GameObject.FindGameObjectsWithTag("WayPoint");

			// Starts at the nearest waypoint other than targeti; if no other waypoint exists,
			// targeti is left unchanged.
			float closestDistance = Mathf.Infinity;
			
			var nextWaypointi = targeti;			
			for (int i = 0; i < waypoints.Length; i++)	
			{
				if (i == targeti) continue;//skip the current waypoint

				float currentWaypointDistance = Vector3.Distance(waypoints[i].transform.position, transform.position);
				
				if (currentWaypointDistance < closestDistance)
				{
					nextWaypointi = i;
					closestDistance = currentWaypointDistance;
				}
			}

			targeti = nextWaypointi;
			
			StartCoroutine(Patrol());
		}
		if(floorCollider!=null)
		    Physics.IgnoreCollision (floorCollider.GetComponent<Collider>(), this.GetComponent<Collider>());
	  	optionsMenu = (OptionsMenu)GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu));
	}
	
	public virtual Transform findPlayer()
	{
		// Each scan drops aggro, so taking damage keeps the boss chasing only until the next scan.
		aggro=false;
		if(!disableControls)
		{
			giveupRange = defaultGiveupRange;
			canAttack=true;
			
			GameObject[] gos = null;
			
			gos = GameObject.FindGameObjectsWithTag("Player");
			
			// Length is an int divided by a float: 3 players give 9 * 2 = 18, 1 player gives
			// (int)6.0 = 6, and 0 players give 0, which is raised to 1.
			regenTotal = (int)(regenAmount * ((GameObject.FindGameObjectsWithTag("Player")).Length/1.5f)); 
			if(regenTotal > 80)
				regenTotal = 80;
			else if(regenTotal < 1)
				regenTotal = 1;
			
			// The heal is applied once a scan, even when no player is targeted. FixedUpdate later
			// caps hitPoints at maximumHitPoints, so for up to one physics step the value can exceed
			// 1200.
			if(!searchOnly)
				hitPoints+=regenTotal;
				
			Transform _target = null;
			float closestDistanceSqr = Mathf.Infinity;
			Vector3 currentPosition = transform.position;

			// Keeps the closest player within the height limit. target is updated on each closer
			// candidate, so it ends on the nearest; if no player qualifies, target keeps its old
			// value.
			foreach (var go in gos)
			{
				Vector3 directionToTarget = go.transform.position - currentPosition;
				float dSqrToTarget = directionToTarget.sqrMagnitude;
				if (dSqrToTarget < closestDistanceSqr && go.transform.position.y<this.transform.position.y+attackHeight)
				{
					_target = go.transform;
					closestDistanceSqr = dSqrToTarget;

					target = go.transform;
				}
			}
			return _target;
		}
		else
			return null;
	}
	
	public virtual IEnumerator Patrol()
	{
		while(!disableControls)
		{
			// Each pass first handles waypoint selection, then either attacks or steps toward the
			// waypoint, and yields one frame.
			float targetWayDistance = Mathf.Infinity;
			var nextWaypointi = targeti;
			
			if(Vector3.Distance(transform.position,waypoints[targeti].transform.position)> pickNextWaypointDistanceMax)//if we are very far away from the current waypoint.
			{	
				for (int i = 0; i < waypoints.Length; i++)	//cycle through all the waypoints and pick the nearest.
				{
					float currentWaypointDistance = Vector3.Distance(waypoints[i].transform.position, transform.position);
					if (currentWaypointDistance < targetWayDistance)	
					{
						nextWaypointi = i;
						targetWayDistance = currentWaypointDistance;
					}
				}
				targeti = nextWaypointi;
			}
			
			//switches waypointtarget when nearet
			if(Vector3.Distance(transform.position,waypoints[targeti].transform.position)< pickNextWaypointDistance && doneWait)
			{
				// When the boss arrives, it picks the nearest other waypoint. idleWait then keeps
				// doneWait false for 7 s, so it does not switch again in that time.
				targetWayDistance = Mathf.Infinity;

				for (int i = 0; i < waypoints.Length; i++)	//cycle through all the other waypoints and pick the nearest.
				{
					RaycastHit hit = new RaycastHit();
					
					if(i!=targeti)
					{
						float currentWaypointDistance = Vector3.Distance(waypoints[i].transform.position, transform.position);
						
						if (currentWaypointDistance < targetWayDistance)	
						{
							nextWaypointi = i;
							targetWayDistance = currentWaypointDistance;
						}
					}
				}
				targeti = nextWaypointi;
				StartCoroutine(idleWait());
			}
			// Speed 1.5 is below 4, so SetSpeed sends "walk" while the boss patrols.
			speed = 1.5f;
			
			if (CanSeeTarget()==true)
			{
				// The aggro sound plays locally (except in dev mode) and by RPC on the others, at
				// most once per 8 s.
				if(antiSSS==false && !disableControls)
				{
					antiSSS=true;
					if(!staticV.isDev)
					    Instantiate(soundAgro, transform.position, transform.rotation);
					GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others, new object[]{});
					StartCoroutine(antiSSSW());
				}
				// Patrol waits here until AttackPlayer finishes, then goes back to waypoint
				// selection.
				yield return StartCoroutine("AttackPlayer");
			}
			else
				MoveTowards(waypoints[targeti].transform.position);
			
			yield return null;
		}
	}
	
	public virtual IEnumerator antiSSSW()
	{
		yield return new WaitForSeconds(8f);
		antiSSS=false;
	}
	public virtual IEnumerator antiSSAW()
	{
		yield return new WaitForSeconds(3f);
		antiSSA=false;
	}	
	
	public virtual bool CanSeeTarget()
	{
		if(!disableControls)
		{
			// With no target, the check runs a scan with searchOnly set, so no heal is applied,
			// and reports false for this frame.
			if(target == null)
			{
				searchOnly = true;
				findPlayer();
				searchOnly = false;
			}
			else
			{
				if(aggro==true)
					return true;
			
				// Beyond range, too high, or with the first linecast hit not on the target, the
				// result is false. A linecast that hits nothing is also false.
				if(Vector3.Distance(eye.transform.position, target.position) > attackRange)
					return false;
				
			    if(target.transform.position.y > this.transform.position.y+attackHeight)
					return false;
				
				RaycastHit hit = new RaycastHit();
			
				if (Physics.Linecast(eye.transform.position, target.position, out hit))
					return (hit.transform == target);
			}
		}
		return false;
	}
	
	public virtual IEnumerator AttackPlayer()
	{
		if(!disableControls)
		{
		// speed2 (7.5) is at least 4, so SetSpeed sends "run" during the chase.
		speed  = speed2;
		
		// With no target, it only rescans and ends, and Patrol takes over on its next pass.
		if(target == null)
		{
			findPlayer();
		}
		else
		{
		var lastVisiblePlayerPosition = target.position;
		
		// Runs once per frame until the target is lost, is out of range without aggro, or cannot
		// be found again by SearchPlayer.
		while (true)
		{
			if(target && Vector3.Distance(transform.position, target.position) < attackAt)
			{
				if(canSend && hitPoints>0)
				{
					networkSyncAnimationBoss.SyncAnimation("attack");
					canSend=false;
					StartCoroutine(waitSend());
				}
				if(antiSSA==false)
				{
					antiSSA=true;
					if(!staticV.isDev)
					    Instantiate(soundAttack, transform.position, transform.rotation);
					GetComponent<NetworkView>().RPC("attackSoundz", RPCMode.Others, new object[]{});
					StartCoroutine(antiSSAW());
				}
			}
			if (CanSeeTarget()==true)
			{
				if(target == null)
					yield break;
			    var distance = Vector3.Distance(transform.position, target.position);
				
				// Aggro from recent damage overrides the give-up distance.
				if(distance > giveupRange && aggro==false)
					yield break;
		
			    lastVisiblePlayerPosition = target.position;

				if(distance > dontComeCloserRange && canAttack==true)
					MoveTowards(lastVisiblePlayerPosition);
				else
					RotateTowards(lastVisiblePlayerPosition);
				
				var forward = transform.TransformDirection(Vector3.forward);
 				var targetDirection = lastVisiblePlayerPosition - transform.position;
 				targetDirection.y = 0;
 				var angle = Vector3.Angle(targetDirection, forward);
			}
			else
			{
			    // Walks toward the last seen position for up to 3 s; if the target is still not
			    // visible afterward, the chase ends.
			    yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
				
				if(CanSeeTarget()==false)
				{
					if(antiSSS==false && !disableControls)
					{
						antiSSS=true;
						if(!staticV.isDev)
						    Instantiate(soundAgro, transform.position, transform.rotation);
						GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others, new object[]{});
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
		if(!disableControls)
  		{
			// Counts down by the frame time, so the search lasts about 3 s whatever the frame
			// rate.
			float timeout = 3f;
			
  			while(timeout > 0f)
  			{
  				MoveTowards(position);
			
  			    if(CanSeeTarget() == true)
  			        yield break;
			
  			    timeout -= Time.deltaTime;
			
  				yield return null;
  			}
		}
  	}
	
	public virtual void RotateTowards(Vector3 position)
	{
		if(!disableControls)
        {
			// Turning in place reports zero speed, so the idle animation is sent.
			SetSpeed(0f);
			
            var direction = position - transform.position;
            direction.y = 0;
		
		// Horizontal distances under 0.1 skip turning, because LookRotation would face an
		// unreliable direction.
		if(direction.magnitude < 0.1f)
			return;
		
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
        // Pitch and roll are forced to zero so that only yaw changes.
        transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0);
		}
	}
	
	public virtual void MoveTowards(Vector3 position)
    {
		if(!disableControls)
        {
			var direction = position - transform.position;
			direction.y = 0;
			
			// Within 0.5 horizontally the boss stops and reports idle.
			if (direction.magnitude < 0.5f)
			{
				SetSpeed(0);
				return;
			}
			
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
			transform.eulerAngles = new Vector3(0,transform.eulerAngles.y, 0);

			var controller = (CharacterController) GetComponent(typeof(CharacterController));
			var forward = transform.TransformDirection(Vector3.forward);

			// Forward speed scales with how well the boss already faces the goal. Facing it
			// directly gives 1, 60° off gives 0.5 (7.5 * 0.5 = 3.75, a walk), and 90° or more
			// gives 0, so the boss turns in place.
			var curSpeed = Vector3.Dot(forward, direction.normalized);
			curSpeed = Mathf.Clamp01(curSpeed);
		
			forward = forward * speed * curSpeed;
			// SimpleMove takes a velocity in units per second and applies gravity itself.
			controller.SimpleMove(forward);

			SetSpeed(speed * curSpeed);
		}
	}
	
	/// <summary>
	/// The parameter hides the field. Below 0.2 sends "idle", from 0.2 up to 4 sends "walk", and 4
	/// or more sends "run", each only when canSend allows and the boss is still alive.
	/// </summary>
	public virtual void SetSpeed(float speed)
    {
        if(speed < 0.2f)
		{
			if(canSend && hitPoints>0)
				{
					networkSyncAnimationBoss.SyncAnimation("idle");
					canSend=false;
					StartCoroutine(waitSend());
				}
		}
		else if(speed > 0f && speed < 4f)
		{
			if(canSend && hitPoints>0)
				{
					networkSyncAnimationBoss.SyncAnimation("walk");
					canSend=false;
					StartCoroutine(waitSend());
				}
		}
		else if(speed >= 4f)
		{
			if(canSend && hitPoints>0)
				{
					networkSyncAnimationBoss.SyncAnimation("run");
					canSend=false;
					StartCoroutine(waitSend());
				}
		}
    }
	
	public virtual void ApplyDamage(float Damage, Vector3 Position)
    {
		// The blood effect and hit sound play on every peer, but only the server lowers hitPoints.
		if(staticV.blood=="On")
			Instantiate(hitExplosion, Position, transform.rotation);
		
		hitSound.GetComponent<AudioSource>().Play(); // play damage sound
		
		if(isServer && !disableControls)
		{
			// The result is truncated toward zero: 300 - 12.7 = 287.3 becomes 287.
			hitPoints = (int)(hitPoints - Damage);
			
			aggro=true;
			
			if(hitPoints <= 0)
			{
				speed = 0;
				rotationSpeed=0;
				disableControls = true;
				
				
	   			networkSyncAnimationBoss.SyncAnimation("die");
				
				// Buffered for all, so peers that connect later also receive the death flag.
				GetComponent<NetworkView>().RPC("DiedBufferX", RPCMode.AllBuffered, new object[]{1});
				var healthGUIpixelInsetCopy=healthGUI.pixelInset;
				healthGUIpixelInsetCopy.width=0;
				healthGUI.pixelInset=healthGUIpixelInsetCopy;
				   
				// Peers run the death sequence by RPC, and the server starts it locally just
				// below.
				GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others, new object[]{});   
				
				StartCoroutine(Defeated());
			}	
		}
    }
	
	[RPC]
	public virtual void DiedBufferX(int isDeadzX)
	{
		isDead=isDeadzX;
	}
	
	[RPC]
	public virtual IEnumerator Defeated()
	{
		// Hides the listed objects and the collider right away, then plays the death effects after
		// 0.3 s and removes the parent after another 18 s.
		for(int i=0; i<destroyThese.Length; i++)
			destroyThese[i].gameObject.SetActive(false);
		   
		GetComponent<Collider>().enabled=false;
		if(!staticV.isDev)
		    Instantiate(soundDeath, transform.position, transform.rotation);
		// Adds the experience and kill count, capped at 9999999 and 9999, unless staticV.defeated
		// is set, and saves both to PlayerPrefs.
		if(!staticV.defeated)
		{
			staticV.exp+=20;
			if(staticV.exp>9999999)
				staticV.exp=9999999;
			staticV.BossesKilledSpino++;
			if(staticV.BossesKilledSpino>9999)
				staticV.BossesKilledSpino=9999;
			PlayerPrefs.SetInt("BOSSESKILLEDSPINO", staticV.BossesKilledSpino);
			if (optionsMenu)
			    StartCoroutine(optionsMenu.adventuretext("Spino defeated +20 xp"));
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
		yield return new WaitForSeconds(0.3f);
		
		if(staticV.blood=="On")
			Instantiate(deathExplosion, transform.position, transform.rotation);
		if(!staticV.isDev)
		    Instantiate(splatterSound, transform.position, transform.rotation);
		
		yield return new WaitForSeconds(18f);
		
		Destroy(parent.gameObject);
		
	}
	
	/// <summary>
	/// One-shot damage is chosen by the tag "electric" or by the colliding object's name, with
	/// amounts read from staticC.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
    {
		//collider for electric tiles doing constant damage
		if(other.gameObject.tag=="electric")
		{
			ApplyDamage(40f, other.transform.position);
		}
		
		else if(other.gameObject.name=="pistol")
		{
			ApplyDamage(staticC.pistolDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="colt")
		{
			ApplyDamage(staticC.coltDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="kunai")
		{
			ApplyDamage(staticC.kunaiDamage, other.transform.position);
		}	
		
		else if(other.gameObject.name=="paintball")
		{
			ApplyDamage(staticC.paintballGunDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="crossbow")
		{
			ApplyDamage(staticC.crossbowDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="ak")
		{
			ApplyDamage(staticC.ak47Damage, other.transform.position);
		}
		
		else if(other.gameObject.name=="spud")
		{
			ApplyDamage(staticC.potatoDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="shotgun")
		{
			ApplyDamage(staticC.shotgunDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="tommy")
		{
			ApplyDamage(staticC.tommyGunDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="m16")
		{
			ApplyDamage(staticC.m16Damage, other.transform.position);
		}
		
		else if(other.gameObject.name=="sa80")
		{
			ApplyDamage(staticC.sa80Damage, other.transform.position);
		}
		
		else if(other.gameObject.name=="laser")
		{
			ApplyDamage(staticC.laserDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="ashotgun")
		{
			ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="hmg")
		{
			ApplyDamage(staticC.hmgDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="gatling")
		{
			ApplyDamage(staticC.gatlingDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="sniper")
		{
			ApplyDamage(staticC.sniperDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="Explosion 18 GL(Clone)")
		{
			ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="Explosion 19 RPG(Clone)")
		{
			ApplyDamage(staticC.rpgDamage, other.transform.position);
		}
		
		else if(other.gameObject.name=="Explosion 20 RL(Clone)")
		{
			ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);
		}		
    }
	
	public virtual void OnTriggerStay(Collider other)
    {
		//collider for electric tiles doing constant damage
		if(other.gameObject.tag=="electric" && !damageTimeout)
		{
			StartCoroutine(DamageTimeout());
			ApplyDamage(8f, other.transform.position);
		}
		
		if(other.gameObject.name=="TaserCube" && !damageTimeout)
		{
			StartCoroutine(DamageTimeout());
			ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
		}
		
		// Inside the door the server disables attacks and the chase distance and walks back toward
		// the current waypoint.
		if(isServer && other.gameObject.name=="bossBlockerCollider")//inside the door
		{
			canAttack=false;
			giveupRange = 0;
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
		if(isServer && hitPoints>0)
		{
		// The bar is drawn from the left edge at a width equal to the health fraction; at 0 HP it
		// is no longer updated here, and ApplyDamage sets it to zero.
		var healthFraction = Mathf.Clamp01(hitPoints / maximumHitPoints);
		
		Rect guiMaxRect = healthGUI.pixelInset;
		guiMaxRect.xMax = guiMaxRect.xMin + healthGUIWidth * healthFraction;
		healthGUI.pixelInset = guiMaxRect;
		
		if(hitPoints>=maximumHitPoints)
	        hitPoints = (int)maximumHitPoints;
		}
	}
 	
	[RPC]
	public virtual void attackSoundz()
	{
		Instantiate(soundAttack, transform.position, transform.rotation);
	}
	
	[RPC]
	public virtual void agroSoundz()
	{
		Instantiate(soundAgro, transform.position, transform.rotation);
	}

	/// <summary>
	/// True when no 7 s idle wait is running; while it is false, Patrol will not switch waypoints
	/// on arrival.
	/// </summary>
	private bool doneWait=true;
	public virtual IEnumerator idleWait()
	{	
		doneWait=false;
		yield return new WaitForSeconds(7f);
		doneWait=true;
	}

}
