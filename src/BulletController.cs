/*
 * Pools bullet objects by kind and hands them out by weapon type. Init must run first: it creates
 * a hidden parent for simple bullets and one for shotgun bullets, and fills each pool with a batch
 * from its prefab. GetBullet maps the weapon to a bullet class and takes the first pooled
 * instance, making another batch if the pool is empty. It reparents that instance under the
 * caller's transform and records it as active. Rockets are instantiated fresh instead. When a
 * pooled bullet's flight ends, ShootEnd drops it from the active list and BulletEndFlyHandler puts
 * it back in its pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : MonoBehaviour
{
    List<BaseBullet> SimpleBullets;
    List<BaseBullet> ShotgunBullets;

    GameObject simpleBulletParent;
    GameObject shotgunBulletParent;

    public GameObject SimpleBulletPrefab;
    public int SimpleBulletCount;

    public GameObject ShotgunBulletPrefab;
    public int ShotgunBulletCount;

    public GameObject RocketBulletPrefab;
    public int RocketBulletCount;

    /// <summary>
    /// Bullets handed out whose flight hasn't ended; WeaponChanged ends them all at once.
    /// </summary>
    List<BaseBullet> activeBullets;
    public void Init()
    {
        SimpleBullets = new List<BaseBullet>();
        ShotgunBullets = new List<BaseBullet>();

        // Each parent is created before its Generate call, because that call parents every new
        // bullet under it.
        simpleBulletParent = new GameObject("SimpleBulletParent");
        simpleBulletParent.transform.SetParent(transform);
        GenerateSimpleBullet();

        shotgunBulletParent = new GameObject("ShotgunBulletParent");
        shotgunBulletParent.transform.SetParent(transform);
        GenerateShotgunBullet();
        activeBullets = new List<BaseBullet>();
    }
    /// <summary>
    /// Когда пуля закончила полет, она должна переместиться в области своего типа
    /// </summary>
    /// <param name="bullet"></param>
    public void BulletEndFlyHandler(BaseBullet bullet)
    {
        // Returned bullets are appended while GetBullet takes index 0, so the longest-idle bullet
        // is reused first. A rocket bullet reaching this handler is destroyed instead of pooled.
        if (bullet is SimpleBullet)
        {
            SimpleBullets.Add(bullet);
            bullet.gameObject.SetActive(false);
            bullet.transform.SetParent(simpleBulletParent.transform);
        }
        else if (bullet is ShotgunBullet)
        {
            ShotgunBullets.Add(bullet);
            bullet.gameObject.SetActive(false);
            bullet.transform.SetParent(shotgunBulletParent.transform);
        }
        else if (bullet is RocketBullet)
        {
            bullet.gameObject.SetActive(false);
            Destroy(bullet.gameObject);
        }
    }
    public BaseBullet GetBullet(TypeWeapon tp, Transform newparent)
    {
        System.Type bullettype = GetClassBullet(tp);
        BaseBullet bullet = null;
        if(Equals(bullettype,typeof(SimpleBullet)))
        {
            // An empty pool grows by a whole batch of SimpleBulletCount new bullets, not by one.
            if(SimpleBullets.Count==0)
            {
                GenerateSimpleBullet();
            }
            bullet = SimpleBullets[0];
            SimpleBullets.RemoveAt(0);
        }
        else if(Equals(bullettype,typeof(ShotgunBullet)))
        {
            if(ShotgunBullets.Count==0)
            {
                GenerateShotgunBullet();
            }
            bullet = ShotgunBullets[0];
            ShotgunBullets.RemoveAt(0);
        }
        else if (Equals(bullettype, typeof(RocketBullet)))
        {
            // Rockets are not pooled: each call builds a new inactive instance, resets it with
            // SetDefault, and returns before the active-list and reparenting steps below.
            var rocket = GameObject.Instantiate(RocketBulletPrefab).GetComponent<BaseBullet>();
            rocket.gameObject.SetActive(false);
            rocket.SetDefault();
            return rocket;
        }

        // ShootEnd is added on each checkout and removes itself when the flight ends, so reusing a
        // bullet doesn't stack handlers.
        bullet.BulletFlyEndEvent += ShootEnd;
        activeBullets.Add(bullet);

        bullet.transform.SetParent(newparent);

        return bullet;
    }

    /// <summary>
    /// Any weapon value the switch doesn't list falls back to SimpleBullet.
    /// </summary>
    private System.Type GetClassBullet(TypeWeapon weapon)
    {
        System.Type bullettype;
        switch (weapon)
        {
            case TypeWeapon.Pistol:
            case TypeWeapon.Skorpion:
            case TypeWeapon.Ak47:
            case TypeWeapon.M16:
            case TypeWeapon.UMP45:
                bullettype = typeof(SimpleBullet);
                break;

            case TypeWeapon.Shotgun:
                bullettype = typeof(ShotgunBullet);
                break;
            case TypeWeapon.Rocket:
                bullettype = typeof(RocketBullet);
                break;

            default:
                bullettype = typeof(SimpleBullet);
                break;
        }
        return bullettype;
    }

    private void GenerateSimpleBullet()
    {
        for (int i = 0; i < SimpleBulletCount; i++)
        {
            var bullet = GameObject.Instantiate(SimpleBulletPrefab).GetComponent<BaseBullet>();
            bullet.transform.SetParent(simpleBulletParent.transform);
            bullet.gameObject.SetActive(false);
            SimpleBullets.Add(bullet);
            // Subscribed once at creation and kept for the bullet's life, so every end of flight
            // returns the bullet to this pool.
            bullet.BulletFlyEndEvent += BulletEndFlyHandler;
        }
    }

    private void GenerateShotgunBullet()
    {
        for (int i = 0; i < ShotgunBulletCount; i++)
        {
            var bullet = GameObject.Instantiate(ShotgunBulletPrefab).GetComponent<BaseBullet>();
            bullet.transform.SetParent(shotgunBulletParent.transform);
            bullet.gameObject.SetActive(false);
            ShotgunBullets.Add(bullet);
            bullet.BulletFlyEndEvent += BulletEndFlyHandler;
        }
    }

    private void GenerateRocketBullet()
    {
        for (int i = 0; i < RocketBulletCount; i++)
        {
            var bullet = GameObject.Instantiate(RocketBulletPrefab).GetComponent<BaseBullet>();
            bullet.gameObject.SetActive(false);
        }
    }

    public void WeaponChanged()
    {
        // ShootEnd is removed before HardEndFly raises the end event. Otherwise ShootEnd would
        // remove the bullet from activeBullets during this enumeration, which throws.
        // BulletEndFlyHandler still runs and re-pools the bullet.
        foreach (var item in activeBullets)
        {
            item.BulletFlyEndEvent -= ShootEnd;
            item.HardEndFly();
        }
        activeBullets.Clear();
    }

    public void ShootEnd(BaseBullet bullet)
    {
        bullet.BulletFlyEndEvent -= ShootEnd;
        activeBullets.Remove(bullet);
    }
}
