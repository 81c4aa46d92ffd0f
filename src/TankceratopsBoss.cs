/*
 * Runs a networked boss enemy that patrols between waypoints, hunts the nearest reachable player,
 * attacks at close range and dies when its hit points run out. Only the server moves it: Start
 * sets up the health bar and waypoint list, starts findPlayer every 6 seconds and runs the Patrol
 * coroutine. Patrol hands control to AttackPlayer when CanSeeTarget succeeds, and AttackPlayer
 * hands it to SearchPlayer when sight is lost. Animation changes go out as SyncAnimation messages,
 * which share the canSend flag, so at most one is sent every 0.2 seconds. Hits arrive through
 * triggers and reach ApplyDamage; on the server a kill sends the death RPCs and runs Defeated
 * locally.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
public class TankceratopsBoss : MonoBehaviour
{	private bool canAttack = true;
    public NetworkSyncAnimationBoss networkSyncAnimationBoss;
	public float speed = 3.0f;	
	public float rotationSpeed = 5.0f;
	public float giveupRange = 15.0f; 	
	public float attackRange = 30.0f;	
	public float attackAt = 3.0f;	
	public float dontComeCloserRange = 5.0f;	
	public float pickNextWaypointDistance = 3.0f;	
	public Transform target;
	public Transform eye;
	public GameObject hitCollider1;	
	public GameObject hitCollider2;	
	/// <summary>
	/// Base regeneration per findPlayer call, scaled by player count: 3 players give 6 * (3 / 1.5)
	/// = 12 points, 1 player gives (int)4.0 = 4, and the result is clamped to 1..50.
	/// </summary>
	private int regenAmount = 6;
	private int regenTotal;
	/// <summary>
	/// FixedUpdate caps hitPoints at this value, and it is the full-bar value for the health bar.
	/// </summary>
	private float maximumHitPoints = 1000;
	private	int closestWaypoint;	
	public int hitPoints = 100;	
	public GameObject hitExplosion;	
	private int waypointNumber;
	public GameObject deathExplosion;	
	public GameObject deathGolem;	
	public GameObject parent;	
	public GameObject hitSound;	
	/// <summary>
	/// 0 while alive and 1 once dead, set by ApplyDamage or by the DiedBufferK RPC; if it is
	/// already 1 when Start runs, the boss is destroyed.
	/// </summary>
	private int isDead;	
	/// <summary>
	/// Flips between 1 and 2 on each findPlayer and AttackPlayer call and picks between the
	/// "attack" and "attack2" animations.
	/// </summary>
	private int attackVariant = 1;
	/// <summary>
	/// True for 4 seconds after each waypoint pick, so findClosestWaypoint does nothing again
	/// inside that window.
	/// </summary>
	private bool waitPoint;
	private	bool isServer;
	public GUITexture healthGUI;	
	private float healthGUIWidth;	
	private bool canBufferKill = true;	
	private int previousWaypointNumber;
	private float lastShot = -10.0f;	
	private OptionsMenu optionsMenu;
	/// <summary>
	/// Gate for OnTriggerStay damage; while DamageTimeout holds it true, no stay damage is applied.
	/// </summary>
	private bool damageTimeout;
	/// <summary>
	/// Scale factor for the health bar layout, taken from the screen height as the component
	/// starts. A 640-pixel-high screen gives 2, so the bar is 376 pixels wide.
	/// </summary>
	private float heightScale;
	private float defaultGiveupRange;
	public GameObject[] waypointArray;
	private GameObject wp;	
	public float attackHeight = 3.5f;
	/// <summary>
	/// Set by any damage and cleared by findPlayer; while set, CanSeeTarget succeeds for any
	/// non-null target and AttackPlayer ignores giveupRange.
	/// </summary>
	private bool aggro;
	private bool searchOnly;	// set while CanSeeTarget searches between scans: no regeneration then
	/// <summary>
	/// Shared throttle for every SyncAnimation message; waitSend sets it again after 0.2 seconds.
	/// </summary>
	private bool canSend = true;
	public IEnumerator waitSend() 
	{		yield return new WaitForSeconds(0.2f);
		this.canSend = true; }
	public void  Awake(){
		// Read once here; Start and other methods check the stored flag to decide whether to run
		// the AI.
		if(Network.isServer)
			this.isServer = true;}
	public void  Start(){
		this.heightScale = Screen.height/320.0f;
		if(this.isDead == 1 && this.canBufferKill)
		{
			this.isDead = 0;
			Destroy(this.parent.gameObject);
		}
		this.canBufferKill = false;
		// Set before giveupRange is copied into defaultGiveupRange below, so findPlayer restores these level
		// values rather than the defaults.
		if(Application.loadedLevelName == "Aftiki Beach")
		{
			this.giveupRange = 8;
			this.attackRange = 9;
		}
		if(this.isServer)
		{
			// Kept so that findPlayer can undo the zero that bossBlockerCollider writes into
			// giveupRange.
			this.defaultGiveupRange = this.giveupRange;
			this.healthGUI.enabled = true;
			// With heightScale 2 the bar sits at x 100 and is 376 by 4 pixels; that full width is
			// kept in healthGUIWidth and later scaled by the health fraction.
			Rect inset = this.healthGUI.pixelInset;
			inset.x = 50 * this.heightScale;
			inset.y = -17 * this.heightScale;
			inset.width = 188 * this.heightScale;
			inset.height = 2 * this.heightScale;
			this.healthGUI.pixelInset = inset;
			this.healthGUIWidth = this.healthGUI.pixelInset.width;
			// waypointNumber, closestWaypoint and previousWaypointNumber are indices into this
			// array.
			this.waypointArray = GameObject.FindGameObjectsWithTag("WayPoint");
			// The first call comes after 6 seconds, then once every 6 seconds.
			this.InvokeRepeating("findPlayer", 6, 6);
			this.StartCoroutine(this.Patrol());
		}
		this.optionsMenu = GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu)) as OptionsMenu;}
	/// <summary>
	/// Resets aggro, giveupRange and canAttack, heals, then finds the nearest player whose height
	/// is below the boss's y plus attackHeight. target changes only when such a player exists, so
	/// the old target is kept otherwise; the return value is null in that case.
	/// </summary>
	public Transform  findPlayer(){
		this.aggro = false;
		if(this.attackVariant == 1)
			this.attackVariant = 2;
		else
			this.attackVariant = 1;
		this.giveupRange = this.defaultGiveupRange;
		this.canAttack = true;
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		this.regenTotal = (int)(this.regenAmount * (GameObject.FindGameObjectsWithTag("Player").Length/1.5f));
		if(this.regenTotal > 50)
			this.regenTotal = 50;
		else
			if(this.regenTotal < 1)
				this.regenTotal = 1;
		if(!this.searchOnly)
			this.hitPoints = this.hitPoints + this.regenTotal;
		Transform closest = null;
		float distance = float.PositiveInfinity;
		Vector3 currentPosition = this.transform.position;
		foreach (GameObject go in players)
		{
			Vector3 diff = go.transform.position - currentPosition;
			// Squared distance ranks players the same as true distance without a square root.
			float curDistance = diff.sqrMagnitude;
			if(curDistance < distance)
				if(go.transform.position.y < this.transform.position.y + this.attackHeight)
				{
					closest = go.transform;
					distance = curDistance;
					this.target = go.transform;
				}
		}
		return closest;}
	/// <summary>
	/// Picks the nearest waypoint visible from the eye, skipping the current, last picked and
	/// previous ones so the boss does not bounce between two points. If none qualifies,
	/// closestWaypoint keeps its old value and becomes the target again.
	/// </summary>
	public void  findClosestWaypoint(){
		if(!this.waitPoint)
		{
			this.StartCoroutine(this.WaitPoint());
			float distance = float.PositiveInfinity;
			for (int i = 0; i < this.waypointArray.Length; i += 1)
			{
				RaycastHit hit = new RaycastHit();
				Vector3 fwd = this.transform.TransformDirection(Vector3.forward);
				if(i != this.waypointNumber && i != this.closestWaypoint && i != this.previousWaypointNumber && !Physics.Linecast(this.eye.transform.position, this.waypointArray[i].transform.position, out hit))
				{
					float curDistance = Vector3.Distance(this.waypointArray[i].transform.position, this.transform.position);
					if(curDistance < distance)
					{
						this.closestWaypoint = i;
						distance = curDistance;
					}
				}
			}
			// The shift records where the boss came from, so the next pick also excludes it.
			this.previousWaypointNumber = this.waypointNumber;
			this.waypointNumber = this.closestWaypoint;
		}}
	public IEnumerator WaitPoint() 
	{		this.waitPoint = true;
		yield return new WaitForSeconds(4);
		this.waitPoint = false; }
	/// <summary>
	/// Runs every frame on the server: it advances to a new waypoint on arrival and steps toward
	/// the current one. While a player is visible it suspends until the whole AttackPlayer
	/// coroutine ends.
	/// </summary>
	public IEnumerator Patrol() 
	{		while(true)
		{
			if(this.waypointNumber <= this.waypointArray.Length && this.waypointNumber >= 0 && Vector3.Distance(this.transform.position, this.waypointArray[this.waypointNumber].transform.position) < this.pickNextWaypointDistance)
				this.findClosestWaypoint();
			if(this.CanSeeTarget())
				yield return this.StartCoroutine("AttackPlayer");
			this.MoveTowards(this.waypointArray[this.waypointNumber].transform.position);
			yield return null;
		}
	}
	/// <summary>
	/// With no target it runs findPlayer under searchOnly, so no healing, and returns false for
	/// that frame. Otherwise the target must be within attackRange of the eye, not above the height
	/// limit, and the first collider on the line must belong to the target itself.
	/// </summary>
	public bool  CanSeeTarget()
	{
		if(this.target == null)
		{
			this.searchOnly = true;
			this.findPlayer();
			this.searchOnly = false;
		}
		else
		{
			if(this.aggro)
				return true;
			if(Vector3.Distance(this.eye.transform.position, this.target.position) > this.attackRange)
				return false;
			if(this.target.transform.position.y > this.transform.position.y + this.attackHeight)
				return false;
			RaycastHit hit = new RaycastHit();
			if(Physics.Linecast(this.eye.transform.position, this.target.position, out hit))
				return hit.transform == this.target;
		}
		return false;}
	/// <summary>
	/// With no target it calls findPlayer, which also heals because searchOnly is false, and ends
	/// at once so Patrol resumes.
	/// </summary>
	public IEnumerator AttackPlayer() 
	{		if(this.attackVariant == 1)
			this.attackVariant = 2;
		else
			this.attackVariant = 1;
		if(this.target == null)
		{
			this.findPlayer();
			yield break; 
		}
		Vector3 lastVisiblePlayerPosition = this.target.position;
		while(true)
		{
			// Within attackAt the chosen attack animation is sent, subject to the canSend throttle
			// and only while alive.
			if(this.target && Vector3.Distance(this.transform.position, this.target.position) < this.attackAt)
			{
				if(this.attackVariant == 1 && canSend && !(this.hitPoints <= 0))
				{
					this.SendMessage("SyncAnimation", "attack");
					this.canSend = false;
					this.StartCoroutine(this.waitSend());
				}
				if(this.attackVariant == 2 && canSend && !(this.hitPoints <= 0))
				{
					this.SendMessage("SyncAnimation", "attack2");
					this.canSend = false;
					this.StartCoroutine(this.waitSend());
				}
			}
			if(this.CanSeeTarget())
			{
				if(this.target == null)
					break;
				float distance = Vector3.Distance(this.transform.position, this.target.position);
				// The chase ends when the player is farther than giveupRange, unless the boss was
				// hit since the last findPlayer.
				if(distance > this.giveupRange && !this.aggro)
					break;
				lastVisiblePlayerPosition = this.target.position;
				// Closer than dontComeCloserRange, or when blocked, the boss stops and turns in
				// place instead of walking into the player.
				if(distance > this.dontComeCloserRange && this.canAttack)
					this.MoveTowards(lastVisiblePlayerPosition);
				else
					this.RotateTowards(lastVisiblePlayerPosition);
				Vector3 forward = this.transform.TransformDirection(Vector3.forward);
				Vector3 targetDirection = lastVisiblePlayerPosition - this.transform.position;
				targetDirection.y = 0;
				float angle = Vector3.Angle(targetDirection, forward);
			}
			else
			{
				// After losing sight it walks toward the last seen position for up to 3 seconds;
				// if the player is still not visible after that, the attack ends.
				yield return this.StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
				if(!this.CanSeeTarget())
					break;
			}
			yield return null;
		}
	}
	/// <summary>
	/// timeout counts down by frame time, so the search lasts about 3 seconds whatever the frame
	/// rate.
	/// </summary>
	public IEnumerator SearchPlayer(Vector3 position)
	{		float timeout = 3.0f;
		while(timeout > 0)
		{
			this.MoveTowards(position);
			if(this.CanSeeTarget())
				yield break;
			timeout -= Time.deltaTime;
			yield return null;
		}
	}
	/// <summary>
	/// Sends SetSpeed 0, which asks for the idle animation, then turns only about the vertical
	/// axis; targets within 0.1 units are ignored to avoid an undefined look direction.
	/// </summary>
	public void  RotateTowards(Vector3 position){
		this.SendMessage("SetSpeed", 0.0f);
		Vector3 direction = position - this.transform.position;
		direction.y = 0;
		if(direction.magnitude < 0.1f)
			return;
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), this.rotationSpeed * Time.deltaTime);
		this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);}
	/// <summary>
	/// Forward speed is scaled by how closely the boss faces the target: 60 degrees off gives a dot
	/// of 0.5, so speed 3 moves at 1.5 units per second, and facing away gives 0. Within 0.5 units
	/// it stops instead.
	/// </summary>
	public void  MoveTowards(Vector3 position){
		Vector3 direction = position - this.transform.position;
		direction.y = 0;
		if(direction.magnitude < 0.5f)
			this.SendMessage("SetSpeed", 0.0f);
		else
		{
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.LookRotation(direction), this.rotationSpeed * Time.deltaTime);
			this.transform.eulerAngles = new Vector3(0, this.transform.eulerAngles.y, 0);
			Vector3 forward = this.transform.TransformDirection(Vector3.forward);
			float curSpeed = Vector3.Dot(forward, direction.normalized);
			curSpeed = Mathf.Clamp01(curSpeed);
			direction = forward * this.speed * curSpeed;
			((CharacterController)this.GetComponent(typeof(CharacterController))).SimpleMove(direction);
			this.SendMessage("SetSpeed", this.speed * curSpeed, SendMessageOptions.DontRequireReceiver);
		}}
	/// <summary>
	/// Above 0.5 the walk animation is requested, otherwise idle; these share the canSend throttle
	/// with the attack animations.
	/// </summary>
	public void  SetSpeed(float speed){
		if(speed > 0.5f)
		{
			if(canSend && !(this.hitPoints <= 0))
			{
				this.SendMessage("SyncAnimation", "walk");
				this.canSend = false;
				this.StartCoroutine(this.waitSend());
			}
		}
		else
		{
			if(canSend && !(this.hitPoints <= 0))
			{
				this.SendMessage("SyncAnimation", "idle");
				this.canSend = false;
				this.StartCoroutine(this.waitSend());
			}
		}}
	/// <summary>
	/// Stretches the bar's right edge by the health fraction: 500 of 1000 points gives 0.5, so xMax
	/// becomes xMin plus half of healthGUIWidth.
	/// </summary>
	public void  UpdateGUI(){
		float healthRate = Mathf.Clamp01(this.hitPoints / this.maximumHitPoints);
		float xValue = this.healthGUI.pixelInset.xMin + (this.healthGUIWidth * healthRate);
		Rect inset = this.healthGUI.pixelInset;
		inset.xMax = xValue;
		this.healthGUI.pixelInset = inset;}
	/// <summary>
	/// Hit effect and sound play on every peer, but hit points change only on the server and only
	/// while isDead is 0.
	/// </summary>
	public void  ApplyDamage(float Damage, Vector3 Position){
		if(staticV.blood == "On")
			Instantiate(this.hitExplosion, Position, this.transform.rotation);
		this.hitSound.GetComponent<AudioSource>().Play();
		if(this.isServer)
		{
			if(this.isDead == 0)
			{
				// The new total is truncated, so 100 - 12.7 leaves 87.
				this.hitPoints = (int)(this.hitPoints - Damage);
				this.aggro = true;
				if(this.hitPoints <= 0)
				{
					this.speed = 0;
					this.rotationSpeed = 0;
					this.isDead = 1;
					// Buffered so that peers joining later also get isDead = 1.
					this.GetComponent<NetworkView>().RPC("DiedBufferK", RPCMode.OthersBuffered, new object[]{1});
					Rect inset = this.healthGUI.pixelInset;
					inset.width = 0;
					this.healthGUI.pixelInset = inset;
					this.GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others);
					this.StartCoroutine(Defeated());
				}
			}
		}}
	/// <summary>
	/// The electric tag deals a flat 40; otherwise the exact object name selects a weapon damage
	/// value from staticC, the first match wins, and names not listed deal nothing.
	/// </summary>
	public void  OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "electric")
			this.ApplyDamage(40, other.transform.position);
		else
			if(other.gameObject.name == "pistol")
				this.ApplyDamage(staticC.pistolDamage, other.transform.position);
			else
				if(other.gameObject.name == "colt")
					this.ApplyDamage(staticC.coltDamage, other.transform.position);
				else
					if(other.gameObject.name == "kunai")
						this.ApplyDamage(staticC.kunaiDamage, other.transform.position);
					else
						if(other.gameObject.name == "paintball")
							this.ApplyDamage(staticC.paintballGunDamage, other.transform.position);
						else
							if(other.gameObject.name == "crossbow")
								this.ApplyDamage(staticC.crossbowDamage, other.transform.position);
							else
								if(other.gameObject.name == "ak")
									this.ApplyDamage(staticC.ak47Damage, other.transform.position);
								else
									if(other.gameObject.name == "spud")
										this.ApplyDamage(staticC.potatoDamage, other.transform.position);
									else
										if(other.gameObject.name == "shotgun")
											this.ApplyDamage(staticC.shotgunDamage, other.transform.position);
										else
											if(other.gameObject.name == "tommy")
												this.ApplyDamage(staticC.tommyGunDamage, other.transform.position);
											else
												if(other.gameObject.name == "m16")
													this.ApplyDamage(staticC.m16Damage, other.transform.position);
												else
													if(other.gameObject.name == "sa80")
														this.ApplyDamage(staticC.sa80Damage, other.transform.position);
													else
														if(other.gameObject.name == "laser")
															this.ApplyDamage(staticC.laserDamage, other.transform.position);
														else
															if(other.gameObject.name == "ashotgun")
																this.ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
															else
																if(other.gameObject.name == "hmg")
																	this.ApplyDamage(staticC.hmgDamage, other.transform.position);
																else
																	if(other.gameObject.name == "gatling")
																		this.ApplyDamage(staticC.gatlingDamage, other.transform.position);
																	else
																		if(other.gameObject.name == "sniper")
																			this.ApplyDamage(staticC.sniperDamage, other.transform.position);
																		else
																			if(other.gameObject.name == "Explosion 18 GL(Clone)")
																				this.ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
																			else
																				if(other.gameObject.name == "Explosion 19 RPG(Clone)")
																					this.ApplyDamage(staticC.rpgDamage, other.transform.position);
																				else
																					if(other.gameObject.name == "Explosion 20 RL(Clone)")
																						this.ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);}
	/// <summary>
	/// Electric and TaserCube share one damageTimeout, so contact damage of either kind lands at
	/// most once per 0.4 seconds.
	/// </summary>
	public void  OnTriggerStay(Collider other){
		if(other.gameObject.tag == "electric")
			if(!this.damageTimeout)
			{
				this.StartCoroutine(this.DamageTimeout());
				this.ApplyDamage(8, other.transform.position);
			}
		if(other.gameObject.name == "TaserCube")
			if(!this.damageTimeout)
			{
				this.StartCoroutine(this.DamageTimeout());
				this.ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
			}
		// Touching the blocker stops the attack approach and sends the boss back toward its
		// waypoint until the next findPlayer restores canAttack and giveupRange.
		if(this.isServer && other.gameObject.name == "bossBlockerCollider")
		{
			this.canAttack = false;
			this.giveupRange = 0;
			this.MoveTowards(this.waypointArray[this.waypointNumber].transform.position);
		}}
	public IEnumerator DamageTimeout() 
	{		this.damageTimeout = true;
		yield return new WaitForSeconds(0.4f);
		this.damageTimeout = false; }
	/// <summary>
	/// The server redraws the bar and caps regeneration at maximumHitPoints while alive; at zero,
	/// ApplyDamage has already set the bar width to 0.
	/// </summary>
	public void  FixedUpdate(){
		if(this.isServer)
		{
			if(this.hitPoints > 0)
			{
				float healthRate = Mathf.Clamp01(this.hitPoints / this.maximumHitPoints);
				float xValue = this.healthGUI.pixelInset.xMin + (this.healthGUIWidth * healthRate);
				Rect inset = this.healthGUI.pixelInset;
				inset.xMax = xValue;
				this.healthGUI.pixelInset = inset;
				if(this.hitPoints >= this.maximumHitPoints)
					this.hitPoints = (int)this.maximumHitPoints;
			}
		}}
	[RPC]
	public void  DiedBufferK(int isDeadzK){
		this.isDead = isDeadzK;}
	/// <summary>
	/// Disables the collider so no further triggers land. Rewards are skipped when staticV.defeated
	/// is set, capped, and saved to PlayerPrefs. After 0.3 seconds the death objects spawn and the
	/// whole parent object is destroyed.
	/// </summary>
	[RPC]
	public IEnumerator Defeated() 
	{		this.GetComponent<Collider>().enabled = false;
		if(!staticV.defeated)
		{
			staticV.exp += 15;
			if(staticV.exp >= 9999999)
				staticV.exp = 9999999;
			staticV.BossesKilledTank++;
			if(staticV.BossesKilledTank >= 9999)
				staticV.BossesKilledTank = 9999;
			PlayerPrefs.SetInt("BOSSESKILLED", staticV.BossesKilledTank);
			if(this.optionsMenu)
				StartCoroutine(this.optionsMenu.adventuretext("Tankceratops defeated +15 xp"));
			PlayerPrefs.SetInt("EXP", staticV.exp);
		}
		yield return new WaitForSeconds(0.3f);
		if(staticV.blood == "On")
			Instantiate(this.deathExplosion, this.transform.position, this.transform.rotation);
		Instantiate(this.deathGolem, this.transform.position, this.transform.rotation);
		Destroy(this.parent.gameObject); }
}
