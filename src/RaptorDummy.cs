/*
 * Keeps hit points for an object hit by hazards and weapons. Trigger contacts with tagged or named
 * objects call `ApplyDamage` with fixed amounts or `staticC` values. A repeating timer adds 25
 * points every three seconds after a five-second start. Blood effects spawn only when
 * `staticV.blood` is "On", and reaching zero spawns `deathExplosion` without stopping further
 * damage or regeneration.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
[RequireComponent(typeof(CharacterController))]
public class RaptorDummy : MonoBehaviour
{
    private Transform thisTransform;
    private CharacterController character;
    public GameObject hitSound;
    public GameObject ParentRaptor;
    public GameObject deathExplosion;
    public GameObject hitExplosion;
    /// <summary>
    /// Stored as an int but compared against the float maximum.
    /// </summary>
    public int hitPoints = 100;
    public float maximumHitPoints = 100f;
    private bool damageTimeout;
    
    public virtual void Start()
    {
        thisTransform = (Transform)GetComponent(typeof(Transform));
        character = (CharacterController)GetComponent(typeof(CharacterController));
        InvokeRepeating("playerRegen", 5f, 3f);
    }
    
    public virtual void playerRegen()
    {
        if (hitPoints < maximumHitPoints)
        {
            // A single step can overshoot the maximum: 90 becomes 115.
            hitPoints += 25;
        }
    }
    
    public virtual void OnTriggerStay(Collider other)
    {
        // Damage while staying inside is limited to once per 0.4 seconds, about 8 per 0.4 s in an
        // electric area. The coroutine sets the shared flag before returning, so if both checks
        // match in one call, only the first applies.
        if ((other.gameObject.tag == "electric" && !damageTimeout))
        {
            StartCoroutine(DamageTimeout());
            ApplyDamage(8);
        }
        if ((other.gameObject.name == "TaserCube" && !damageTimeout))
        {
            StartCoroutine(DamageTimeout());
            ApplyDamage(staticC.iphoneTaserDamage);
        }
    }
    
    public virtual IEnumerator DamageTimeout()
    {
        damageTimeout = true;
        yield return new WaitForSeconds(0.4f);
        damageTimeout = false;
    }
    
    public virtual void ApplyDamage(float Damage)
    {
        if (staticV.blood == "On")
        {
            Instantiate(hitExplosion, transform.position, transform.rotation);
        }
        GetComponent<AudioSource>().Play();
        // The cast truncates the result: 100 - 8.5 gives 91.
        hitPoints = (int)(hitPoints - Damage);
        // This fires on every hit at or below zero, not only the first.
        if (((hitPoints <= 0 && staticV.blood == "On")))
        {
            Instantiate(deathExplosion, transform.position, transform.rotation);
        }
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        // "death" is not part of the else chain below, so a "death"-tagged object with a weapon
        // name is counted twice.
        if ((other.gameObject.tag == "death"))
        {
            ApplyDamage(999);
        }
        if ((other.gameObject.tag == "electric"))
        {
            // Entering electric costs 40 at once, on top of the repeated 8 from the stay check.
            ApplyDamage(40);
        }
        else if ((other.gameObject.tag == "damage5"))
        {
            ApplyDamage(5);
        }
        else if ((other.gameObject.tag == "damage10"))
        {
            ApplyDamage(10);
        }
        else if ((other.gameObject.name == "pistol"))
        {
            ApplyDamage(staticC.pistolDamage);
        }
        else if ((other.gameObject.name == "colt"))
        {
            ApplyDamage(staticC.coltDamage);
        }
        else if ((other.gameObject.name == "kunai"))
        {
            ApplyDamage(staticC.kunaiDamage);
        }
        else if ((other.gameObject.name == "paintball"))
        {
            ApplyDamage(staticC.paintballGunDamage);
        }
        else if ((other.gameObject.name == "crossbow"))
        {
            ApplyDamage(staticC.crossbowDamage);
        }
        else if ((other.gameObject.name == "ak"))
        {
            ApplyDamage(staticC.ak47Damage);
        }
        else if ((other.gameObject.name == "spud"))
        {
            ApplyDamage(staticC.potatoDamage);
        }
        else if ((other.gameObject.name == "shotgun"))
        {
            ApplyDamage(staticC.shotgunDamage);
        }
        else if ((other.gameObject.name == "tommy"))
        {
            ApplyDamage(staticC.tommyGunDamage);
        }
        else if ((other.gameObject.name == "m16"))
        {
            ApplyDamage(staticC.m16Damage);
        }
        else if ((other.gameObject.name == "sa80"))
        {
            ApplyDamage(staticC.sa80Damage);
        }
        else if ((other.gameObject.name == "laser"))
        {
            ApplyDamage(staticC.laserDamage);
        }
        else if ((other.gameObject.name == "ashotgun"))
        {
            ApplyDamage(staticC.apocalypticShotgunDamage);
        }
        else if ((other.gameObject.name == "hmg"))
        {
            ApplyDamage(staticC.hmgDamage);
        }
        else if ((other.gameObject.name == "gatling"))
        {
            ApplyDamage(staticC.gatlingDamage);
        }
        else if ((other.gameObject.name == "sniper"))
        {
            ApplyDamage(staticC.sniperDamage);
        }
        else if ((other.gameObject.name == "Explosion 18 GL(Clone)"))
        {
            ApplyDamage(staticC.grenadeLauncherDamage);
        }
        else if ((other.gameObject.name == "Explosion 19 RPG(Clone)"))
        {
            ApplyDamage(staticC.rpgDamage);
        }
        else if ((other.gameObject.name == "Explosion 20 RL(Clone)"))
        {
            ApplyDamage(staticC.rocketLauncherDamage);
        }
    }
}
