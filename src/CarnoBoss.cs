/*
 * Drives a networked boss enemy: on the server it patrols between tagged waypoints, rescans for
 * the nearest player every 6 seconds, chases and attacks a visible one and regenerates health,
 * while each peer plays hit, sound and death effects. Patrol is the outer coroutine loop; when
 * CanSeeTarget succeeds it yields to AttackPlayer, which yields to SearchPlayer after losing sight
 * and returns to patrol once the player escapes. MoveTowards and RotateTowards steer the
 * CharacterController and pass the speed to SetSpeed, which picks the idle, walk or run animation
 * and throttles syncs through canSend. Damage lowers hitPoints only on the server; at zero it sets
 * disableControls, which turns movement, sight and attack into no-ops, and runs Defeated on every
 * peer.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class CarnoBoss : MonoBehaviour
{
    /// <summary>
    /// Cleared while the boss stands in bossBlockerCollider, so AttackPlayer only rotates toward
    /// the player; each findPlayer scan sets it back to true.
    /// </summary>
    private bool canAttack = true;
    /// <summary>
    /// Current movement speed passed to MoveTowards: Patrol sets it to 1.5 each pass and
    /// AttackPlayer raises it to speed2.
    /// </summary>
    private float speed = 1;
    private float speed2 = 7.5f;
    private float rotationSpeed = 5;
    /// <summary>
    /// Chase distance: AttackPlayer stops chasing a visible player farther than this unless aggro
    /// is set; bossBlockerCollider drops it to 0 until the next scan restores defaultGiveupRange.
    /// </summary>
    private float giveupRange = 20;
    /// <summary>
    /// Maximum eye-to-target distance at which CanSeeTarget can report the player as visible.
    /// </summary>
    private float attackRange = 30;
    /// <summary>
    /// Within this distance AttackPlayer plays the attack animation and sound.
    /// </summary>
    private float attackAt = 6.5f;
    /// <summary>
    /// Inside this distance the boss turns in place instead of walking closer.
    /// </summary>
    private float dontComeCloserRange = 5;
    public float pickNextWaypointDistance = 5;
    public float pickNextWaypointDistanceMax = 25;
    public Transform target;
    public Transform eye;
    public NetworkSyncAnimationBoss networkSyncAnimationBoss;
    /// <summary>
    /// Cleared in Awake on clients, so only the server runs the AI, health bar and hit point
    /// changes.
    /// </summary>
    private bool isServer = true;
    private float maximumHitPoints = 1100;
    public int hitPoints = 300;
    private int regenAmount = 8;
    private int regenTotal;
    public GameObject hitExplosion;
    public GameObject deathExplosion;
    public GameObject parent;
    public GameObject hitSound;
    public GUITexture healthGUI;
    private float healthGUIWidth;
    /// <summary>
    /// Set to 1 through the buffered DiedBufferX RPC; Start uses it to remove a boss that died
    /// before this peer joined.
    /// </summary>
    private int isDead;
    private bool disableControls;
    private bool antiSSS;
    private bool antiSSA;
    public GameObject[] destroyThese;
    public GameObject soundDeath;
    public GameObject soundAttack;
    public GameObject soundAgro;
    public GameObject soundPatrolWalk;
    public GameObject soundPatrolRun;
    private float defaultGiveupRange;
    /// <summary>
    /// Lets only the first Start act on isDead; it is cleared right after that check.
    /// </summary>
    private bool canBufferKill = true;
    /// <summary>
    /// Animation sync gate: each SyncAnimation call clears it and waitSend restores it 0.2 seconds
    /// later, so at most one animation change is sent per 0.2 seconds.
    /// </summary>
    private bool canSend = true;
    private OptionsMenu optionsMenu;
    public GameObject splatterSound;
    private bool damageTimeout;
    private float heightScale;
    public float attackHeight = 3.5f;
    /// <summary>
    /// Set by any server-side damage, which makes CanSeeTarget report the target visible and
    /// AttackPlayer ignore giveupRange; each 6-second findPlayer scan clears it.
    /// </summary>
    private bool aggro;
    private bool searchOnly;	// set while CanSeeTarget searches between scans: no regeneration then
    public GameObject[] way;
    private GameObject wp;
    /// <summary>
    /// Index into way of the waypoint currently walked toward; Start treats the value set in the
    /// Inspector as the one to move away from.
    /// </summary>
    public int targeti;
    /// <summary>
    /// False during the 7-second idleWait, which keeps Patrol from picking yet another waypoint
    /// while still near the one just reached.
    /// </summary>
    private bool doneWait = true;
    public IEnumerator waitSend()
    {
        yield return new WaitForSeconds(0.2f);
        canSend = true;
    }
    public virtual void Awake()
    {
        // On clients the health bar is hidden and isServer is cleared before Start runs, so Start
        // skips the AI setup there.
        if (!Network.isServer)
        {
            healthGUI.enabled = false;
            isServer = false;
        }
    }
    public virtual void Start()
    {
        // The health bar layout is designed for a 320-pixel-high screen; on a 640-pixel screen the
        // scale is 2 and the inset becomes 100, -30, 376, 4.
        heightScale = Screen.height / 320f;
        // A peer that joined after the boss died receives the buffered DiedBufferX(1) and removes
        // the whole boss object here.
        if (isDead == 1 && canBufferKill)
        {
            isDead = 0;
            Destroy(parent.gameObject);
        }
        canBufferKill = false;
        if (isServer)
        {
            float closestDistance;
            int nextWaypoint;
            int i;
            float distance;
            defaultGiveupRange = giveupRange;
            healthGUI.enabled = true;
            healthGUI.pixelInset = new Rect(50 * heightScale, -15 * heightScale, 188 * heightScale, 2 * heightScale);
            // Full bar width, kept so FixedUpdate can shrink the bar in proportion to health.
            healthGUIWidth = healthGUI.pixelInset.width;
            // Starts the player scan after 6 seconds and repeats it every 6 seconds; each scan
            // also clears aggro and applies regeneration.
            InvokeRepeating("findPlayer", 6, 6);
            way = GameObject.FindGameObjectsWithTag("WayPoint");
            closestDistance = Mathf.Infinity;
            // Picks the nearest waypoint other than the one already indexed by targeti; with a
            // single waypoint the loop finds nothing and targeti stays as it was.
            nextWaypoint = targeti;
            for (i = 0; i < way.GetLength(0); i++)
            {
                if (i != targeti)
                {
                    distance = Vector3.Distance(way[i].transform.position, transform.position);
                    if (distance < closestDistance)
                    {
                        nextWaypoint = i;
                        closestDistance = distance;
                    }
                }
            }
            targeti = nextWaypoint;
            StartCoroutine(Patrol());
        }
        optionsMenu = (OptionsMenu)GameObject.Find("OptionsMenu").GetComponent(typeof(OptionsMenu));
    }
    public virtual Transform findPlayer()
    {
        // Clearing aggro here means damage keeps the boss locked on only until the next scan,
        // unless it is hit again.
        aggro = false;
        GameObject[] players;
        if (!disableControls)
        {
            // Undoes the bossBlockerCollider limits set in OnTriggerStay.
            giveupRange = defaultGiveupRange;
            canAttack = true;
            players = null;
            players = GameObject.FindGameObjectsWithTag("Player");
            // Regeneration grows with player count: 8 * players / 1.5, truncated. With 3 players
            // that is 16. The result is clamped to 1..70, so an empty server still heals 1.
            // FixedUpdate caps the total at maximumHitPoints. Only the 6-second scan heals.
            regenTotal = (int)(regenAmount * (GameObject.FindGameObjectsWithTag("Player").Length / 1.5f));
            if (regenTotal > 70) regenTotal = 70; else if (regenTotal < 1) regenTotal = 1;
            if (!searchOnly) hitPoints += regenTotal;
            Transform closestPlayer = null;
            float closestDistance = Mathf.Infinity;
            Vector3 position = transform.position;
            // Chooses the nearest player by squared distance, skipping any player standing more
            // than attackHeight above the boss; if none qualifies, target keeps its previous value
            // and null is returned.
            foreach (GameObject go in players)
            {
                Vector3 diff = (go.transform.position - position);
                float curDistance = diff.sqrMagnitude;
                if (curDistance < closestDistance) if ((go.transform.position.y < transform.position.y + attackHeight))
                        {
                            closestPlayer = go.transform;
                            closestDistance = curDistance;
                            target = go.transform;
                        }
            }
            return closestPlayer;
        }
        return null;
    }
    public virtual IEnumerator Patrol()
    {
        float closestDistance;
        int nextWaypoint;
        int i;
        RaycastHit hit = new RaycastHit();
        float distance;
        if (!disableControls)
        {
            while (true)
            {
                // When the boss has drifted more than pickNextWaypointDistanceMax from its
                // waypoint, for example after a chase, it switches to whichever waypoint is now
                // nearest, the current one included.
                if (Vector3.Distance(transform.position, way[targeti].transform.position) > pickNextWaypointDistanceMax)
                {
                    closestDistance = Mathf.Infinity;
                    nextWaypoint = targeti;
                    for (i = 0; i < way.Length; i++)
                    {
                        distance = Vector3.Distance(way[i].transform.position, transform.position);
                        if (distance < closestDistance)
                        {
                            nextWaypoint = i;
                            closestDistance = distance;
                        }
                    }
                    targeti = nextWaypoint;
                }
                // On reaching the waypoint it moves on to the nearest other waypoint and starts
                // idleWait, so for 7 seconds reaching the new one does not trigger another switch.
                if (Vector3.Distance(transform.position, way[targeti].transform.position) < pickNextWaypointDistance)
                {
                    if (doneWait)
                    {
                        closestDistance = Mathf.Infinity;
                        nextWaypoint = targeti;
                        for (i = 0; i < way.Length; i++)
                        {
                            if (i != targeti)
                            {
                                distance = Vector3.Distance(way[i].transform.position, transform.position);
                                if (distance < closestDistance)
                                {
                                    nextWaypoint = i;
                                    closestDistance = distance;
                                }
                            }
                        }
                        targeti = nextWaypoint;
                        StartCoroutine(idleWait());
                    }
                }
                speed = 1.5f;
                if (CanSeeTarget())
                {
                    // antiSSS limits the aggro sound to once per 8 seconds; the local copy is
                    // skipped in dev mode, while the RPC still plays it on other peers.
                    if (!antiSSS & !disableControls)
                    {
                        antiSSS = true;
                        if (!staticV.isDev) Instantiate(soundAgro, transform.position, transform.rotation);
                        GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
                        StartCoroutine(antiSSSW());
                    }
                    // Patrol pauses here until AttackPlayer ends, then resumes walking toward the
                    // current waypoint.
                    yield return StartCoroutine("AttackPlayer");
                }
                MoveTowards(way[targeti].transform.position);
                yield return 0;
            }
        }
    }
    public virtual IEnumerator antiSSSW()
    {
        yield return new WaitForSeconds(8);
        antiSSS = false;
    }
    public virtual IEnumerator antiSSAW()
    {
        yield return new WaitForSeconds(3);
        antiSSA = false;
    }
    public virtual bool CanSeeTarget()
    {
        // With no target, a scan is run with searchOnly set so that this extra scan does not heal
        // the boss; the call still returns false this time.
        if (!disableControls) if ((target == null)) { searchOnly = true; findPlayer(); searchOnly = false; } else {
                if (aggro) return true;
                // Sight needs all three checks: within attackRange of the eye, no higher than
                // attackHeight above the boss, and a linecast from the eye whose first hit is the
                // target itself, so any wall in between blocks it.
                if (Vector3.Distance(eye.transform.position, target.position) > attackRange) return false;
                if ((target.transform.position.y > transform.position.y + attackHeight)) return false;
                RaycastHit hit = new RaycastHit();
                if (Physics.Linecast(eye.transform.position, target.position, out hit)) return hit.transform == target;
            }
        return false;
    }
    public virtual IEnumerator AttackPlayer()
    {
        Vector3 lastVisiblePlayerPosition;
        float distance;
        Vector3 forward;
        Vector3 targetDirection;
        float angle;
        if (!disableControls)
        {
            speed = speed2;
            // With no target the scan runs and the coroutine ends at once, returning control to
            // Patrol.
            if ((target == null)) findPlayer(); else {
                    lastVisiblePlayerPosition = target.position;
                    while (true)
                    {
                        // Example: a player 5 units away is within attackAt of 6.5, so the attack
                        // animation is sent at most every 0.2 seconds and the attack sound at most
                        // every 3 seconds.
                        if (target && !(Vector3.Distance(transform.position, target.position) >= attackAt))
                        {
                            //attack
                            if (canSend && !(hitPoints <= 0))
                            {
                                networkSyncAnimationBoss.SyncAnimation("attack");
                                canSend = false;
                                StartCoroutine(waitSend());
                            }
                            if (!antiSSA)
                            {
                                antiSSA = true;
                                if (!staticV.isDev) Instantiate(soundAttack, transform.position, transform.rotation);
                                GetComponent<NetworkView>().RPC("attackSoundz", RPCMode.Others);
                                StartCoroutine(antiSSAW());
                            }
                        }
                        if (CanSeeTarget())
                        {
                            if ((target == null)) break;
                            distance = Vector3.Distance(transform.position, target.position);
                            // Example: a visible player 15 units away is within giveupRange of 20
                            // and beyond dontComeCloserRange of 5, so the boss runs toward it at
                            // speed2; at 25 units it gives up unless aggro is set.
                            if (!(distance <= giveupRange || aggro)) break;
                            lastVisiblePlayerPosition = target.position;
                            if (!(distance <= dontComeCloserRange) && canAttack) MoveTowards(lastVisiblePlayerPosition); else RotateTowards(lastVisiblePlayerPosition);
                            forward = transform.TransformDirection(Vector3.forward);
                            targetDirection = lastVisiblePlayerPosition - transform.position;
                            targetDirection.y = 0;
                            angle = Vector3.Angle(targetDirection, forward);
                        }
                        else
                        {
                            // After losing sight, the boss heads to the last seen position for up
                            // to 3 seconds; if the player is still hidden, it plays the aggro
                            // sound and returns to patrol.
                            yield return StartCoroutine("SearchPlayer", lastVisiblePlayerPosition);
                            if (!CanSeeTarget())
                            {
                                if (!antiSSS & !disableControls)
                                {
                                    antiSSS = true;
                                    if (!staticV.isDev) Instantiate(soundAgro, transform.position, transform.rotation);
                                    GetComponent<NetworkView>().RPC("agroSoundz", RPCMode.Others);
                                    StartCoroutine(antiSSSW());
                                }
                                break;
                            }
                        }
                        yield return null;
                    }
                }
        }
    }
    public virtual IEnumerator SearchPlayer(Vector3 position)
    {
        var timeout = 3.0f;
        if (!disableControls)
        {
            while (timeout > 0.0f)
            {
                MoveTowards(position);
                // Ends the search early as soon as the player becomes visible again.
                if (CanSeeTarget()) yield break;
                timeout -= Time.deltaTime;
                yield return null;
            }
        }
    }
    public virtual void RotateTowards(Vector3 position)
    {
        if (!disableControls)
        {
            // Turning in place counts as standing still, so the idle animation is requested.
            SetSpeed(0);
            Vector3 direction = position - transform.position;
            direction.y = 0;
            // Below 0.1 units of horizontal distance LookRotation has no usable direction, so the
            // rotation is left unchanged.
            if (!(direction.magnitude >= 0.1f)) return;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
            // Keeps only the yaw, so the boss never tilts toward a target above or below it.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
        }
    }
    public virtual void MoveTowards(Vector3 position)
    {
        float dotProduct;
        if (!disableControls)
        {
            Vector3 direction = position - transform.position;
            direction.y = 0;
            // Within 0.5 units of the goal the boss stops and idles.
            if (direction.magnitude < 0.5f) SetSpeed(0);
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
                Vector3 forward = transform.TransformDirection(Vector3.forward);
                dotProduct = Vector3.Dot(forward, direction.normalized);
                // Scales the step by how closely the boss faces the goal: facing it gives full
                // speed, 60 degrees off gives half, and 90 degrees or more gives zero, so it turns
                // before walking away sideways or backward.
                dotProduct = Mathf.Clamp01(dotProduct);
                ((CharacterController)GetComponent(typeof(CharacterController))).SimpleMove(forward * speed * dotProduct);
                SetSpeed(speed * dotProduct);
            }
        }
    }
    public virtual void SetSpeed(float speed)
    {
        // Picks the animation from the speed: below 0.2 idle, from 0.2 up to 7 walk, and 7.1 or
        // more run; patrol at 1.5 walks and a chase at 7.5 facing the goal runs.
        if (speed < 0.2f)
        {
            //idle
            if (canSend && !(hitPoints <= 0))
            {
                networkSyncAnimationBoss.SyncAnimation("idle");
                canSend = false;
                StartCoroutine(waitSend());
            }
        }
        else if (!(speed <= 0) && !(speed >= 7))
        {
            if (canSend && !(hitPoints <= 0))
            {
                networkSyncAnimationBoss.SyncAnimation("walk");
                canSend = false;
                StartCoroutine(waitSend());
            }
        }
        else if (!(speed < 7.1f) && canSend && !(hitPoints <= 0))
        {
            networkSyncAnimationBoss.SyncAnimation("run");
            canSend = false;
            StartCoroutine(waitSend());
        }
    }
    public virtual void ApplyDamage(float Damage, Vector3 Position)
    {
        // Hit effect and sound play on every peer that receives the trigger, while hit points
        // change only on the server.
        if (staticV.blood == "On") Instantiate(hitExplosion, Position, transform.rotation);
        hitSound.GetComponent<AudioSource>().Play();
        if (isServer && !disableControls)
        {
            // Damage is truncated to an integer after subtracting: 300 hit points minus 12.7 gives
            // 287.
            hitPoints = (int)(hitPoints - Damage);
            aggro = true;
            if (hitPoints <= 0)
            {
                speed = 0;
                rotationSpeed = 0;
                // From here every AI method returns without acting, and further damage is ignored.
                disableControls = true;
                networkSyncAnimationBoss.SyncAnimation("die");
                // Buffered, so peers that join later receive it and remove the dead boss in Start.
                GetComponent<NetworkView>().RPC("DiedBufferX", RPCMode.OthersBuffered, 1);
                Rect inset = healthGUI.pixelInset;
                inset.width = 0;
                healthGUI.pixelInset = inset;
                GetComponent<NetworkView>().RPC("Defeated", RPCMode.Others);
                // Defeated runs on the server here and on the other peers through the RPC above.
                StartCoroutine(Defeated());
            }
        }
    }
    public virtual void OnTriggerEnter(Collider other)
    {
        // Weapon hits are matched by tag for electric objects and by exact object name for each
        // weapon, with the damage read from staticC.
        if (other.gameObject.tag == "electric") ApplyDamage(40, other.transform.position);
        else if (other.gameObject.name == "pistol") ApplyDamage(staticC.pistolDamage, other.transform.position);
        else if (other.gameObject.name == "colt") ApplyDamage(staticC.coltDamage, other.transform.position);
        else if (other.gameObject.name == "kunai") ApplyDamage(staticC.kunaiDamage, other.transform.position);
        else if (other.gameObject.name == "paintball") ApplyDamage(staticC.paintballGunDamage, other.transform.position);
        else if (other.gameObject.name == "crossbow") ApplyDamage(staticC.crossbowDamage, other.transform.position);
        else if (other.gameObject.name == "ak") ApplyDamage(staticC.ak47Damage, other.transform.position);
        else if (other.gameObject.name == "spud") ApplyDamage(staticC.potatoDamage, other.transform.position);
        else if (other.gameObject.name == "shotgun") ApplyDamage(staticC.shotgunDamage, other.transform.position);
        else if (other.gameObject.name == "tommy") ApplyDamage(staticC.tommyGunDamage, other.transform.position);
        else if (other.gameObject.name == "m16") ApplyDamage(staticC.m16Damage, other.transform.position);
        else if (other.gameObject.name == "sa80") ApplyDamage(staticC.sa80Damage, other.transform.position);
        else if (other.gameObject.name == "laser") ApplyDamage(staticC.laserDamage, other.transform.position);
        else if (other.gameObject.name == "ashotgun") ApplyDamage(staticC.apocalypticShotgunDamage, other.transform.position);
        else if (other.gameObject.name == "hmg") ApplyDamage(staticC.hmgDamage, other.transform.position);
        else if (other.gameObject.name == "gatling") ApplyDamage(staticC.gatlingDamage, other.transform.position);
        else if (other.gameObject.name == "sniper") ApplyDamage(staticC.sniperDamage, other.transform.position);
        else if (other.gameObject.name == "Explosion 18 GL(Clone)") ApplyDamage(staticC.grenadeLauncherDamage, other.transform.position);
        else if (other.gameObject.name == "Explosion 19 RPG(Clone)") ApplyDamage(staticC.rpgDamage, other.transform.position);
        else if (other.gameObject.name == "Explosion 20 RL(Clone)") ApplyDamage(staticC.rocketLauncherDamage, other.transform.position);
    }
    public virtual void OnTriggerStay(Collider other)
    {
        // Standing in electric or taser fields deals damage at most once per 0.4 seconds through
        // damageTimeout; for electric that is 8 per tick, about 20 per second.
        if (other.gameObject.tag == "electric" && !damageTimeout)
        {
            StartCoroutine(DamageTimeout());
            ApplyDamage(8, other.transform.position);
        }
        if (other.gameObject.name == "TaserCube" && !damageTimeout)
        {
            StartCoroutine(DamageTimeout());
            ApplyDamage(staticC.iphoneTaserDamage, other.transform.position);
        }
        // The blocker keeps the boss in its area: attacks only rotate, giveupRange 0 ends a chase
        // unless aggro is set, and the boss is steered back to its waypoint until the next
        // findPlayer scan.
        if (isServer && other.gameObject.name == "bossBlockerCollider")
        {
            canAttack = false;
            giveupRange = 0;
            MoveTowards(way[targeti].transform.position);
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
        float healthScale;
        if (isServer && hitPoints > 0)
        {
            // maximumHitPoints is a float, so this divides as floats: 550 of 1100 hit points gives
            // 0.5 and a bar half of the full width.
            healthScale = Mathf.Clamp01(hitPoints / maximumHitPoints);
            Rect inset = healthGUI.pixelInset;
            inset.xMax = healthGUI.pixelInset.xMin + healthGUIWidth * healthScale;
            healthGUI.pixelInset = inset;
            // Clamps regenerated health to the maximum after the bar has been drawn.
            if (hitPoints >= maximumHitPoints) hitPoints = (int)maximumHitPoints;
        }
    }
    [RPC]
    public virtual void DiedBufferX(int isDeadzX)
    {
        isDead = isDeadzX;
    }
    [RPC]
    public virtual IEnumerator Defeated()
    {
        int i;
        // Hides the listed parts and disables the collider, so the corpse takes no further hits.
        for (i = 0; i < destroyThese.GetLength(0); i++) destroyThese[i].gameObject.SetActive(false);
        GetComponent<Collider>().enabled = false;
        if (!staticV.isDev) Instantiate(soundDeath, transform.position, transform.rotation);
        // Experience and the kill count are capped, saved to PlayerPrefs on each peer where this
        // runs, and skipped while staticV.defeated is set.
        if (!staticV.defeated)
        {
            staticV.exp += 15;
            if (staticV.exp >= 9999999) staticV.exp = 9999999;
            staticV.BossesKilledCar++;
            if (staticV.BossesKilledCar >= 9999) staticV.BossesKilledCar = 9999;
            PlayerPrefs.SetInt("BOSSESKILLEDCAR", staticV.BossesKilledCar);
            if (optionsMenu) StartCoroutine(optionsMenu.adventuretext("Carno defeated +15 xp"));
            PlayerPrefs.SetInt("EXP", staticV.exp);
        }
        yield return new WaitForSeconds(0.3f);
        if (staticV.blood == "On") Instantiate(deathExplosion, transform.position, transform.rotation);
        if (!staticV.isDev) Instantiate(splatterSound, transform.position, transform.rotation);
        // Leaves the body in place for 18 seconds before removing the whole boss object.
        yield return new WaitForSeconds(18);
        Destroy(parent.gameObject);
    }
    [RPC]
    public virtual void attackSoundz()
    {
        if (!staticV.isDev) Instantiate(soundAttack, transform.position, transform.rotation);
    }
    [RPC]
    public virtual void agroSoundz()
    {
        if (!staticV.isDev) Instantiate(soundAgro, transform.position, transform.rotation);
    }
    public virtual IEnumerator idleWait()
    {
        doneWait = false;
        yield return new WaitForSeconds(7);
        doneWait = true;
    }
    public virtual void Main()
    {
    }
}
