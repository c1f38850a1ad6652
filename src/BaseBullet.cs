/*
 * Base for pooled bullets. StartShow activates the bullet and stores its flight info and source.
 * HardEndFly resets it and raises the end event so its owner can reclaim it.
 */
using System;
using UnityEngine;

public class BaseBullet : MonoBehaviour
{
    public Action<BaseBullet> BulletFlyEndEvent;

    protected BulletInfo bulletInfo;
    protected Transform Source;
    public virtual void StartShow(BulletInfo bulletinfo, Transform source)
    {
        gameObject.SetActive(true);
        bulletInfo = bulletinfo;
        Source=source;
    }

    public void HardEndFly()
    {
        // SetDefault runs before the event, so handlers receive a bullet that is already reset.
        SetDefault();
        if (BulletFlyEndEvent != null)
            BulletFlyEndEvent(this);
    }

    public virtual void SetDefault()
    {

    }
}
