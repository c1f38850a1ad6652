/*
 * Shotgun shot built on BaseBullet. StartShow hands the shooter to the particle collision handler
 * and places the spread at the start position with a random roll around z. WaitFly then raises
 * BulletFlyEndEvent after two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotgunBullet : BaseBullet
{
    public ShotgunCollision bullets;

    public override void StartShow(BulletInfo bulletinfo, Transform source)
    {
        base.StartShow(bulletinfo, source);
        bullets.Init(source);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.position = bulletinfo.StartBulletPosition;
        transform.localEulerAngles = transform.localEulerAngles.SetZ(UnityEngine.Random.Range(0, 360));
        StartCoroutine("WaitFly");
    }

    IEnumerator WaitFly()
    {
        yield return new WaitForSeconds(2);
        if (BulletFlyEndEvent != null)
            BulletFlyEndEvent(this);
    }

}
