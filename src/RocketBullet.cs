/*
 * Rocket projectile built on BaseBullet. StartShow places the bullet under the info's parent,
 * resets the rocket and explosion under this object, then detaches the rocket so it flies in world
 * space. It subscribes to the rocket's fly-end event before launching. When the rocket reports the
 * end of its flight, the handler unsubscribes, reparents both parts and destroys the whole bullet
 * object.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class RocketBullet: BaseBullet
{
    public Rocket rocket;
    public GameObject Explosion;
    public AudioSource audiosource;

    public RocketBullet () {
        
    }

    public override void StartShow (BulletInfo bulletinfo, Transform source)
    {
        base.StartShow (bulletinfo, source);
        transform.SetParent (bulletinfo.parent);
        transform.position = bulletinfo.StartBulletPosition;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        this.SetDefault ();
        rocket.transform.SetParent (null);
        rocket.FlyEndEvent += FlyEndHandler;
        StartRocket ();
    }

    [ContextMenu ("StartRocket")]
    public void StartRocket ()
    {
        audiosource.Play ();
        rocket.StartFlyRocket (Source);
    }

    public override void SetDefault ()
    {
        base.SetDefault ();
        rocket.transform.SetParent (this.transform);
        rocket.SetDefault ();
        Explosion.SetActive (false);
        Explosion.transform.SetParent (this.transform);
        Explosion.transform.localPosition = Vector3.zero;
        Explosion.transform.localScale = Vector3.one;
        Explosion.transform.localEulerAngles = Vector3.zero;
    }

    public void FlyEndHandler ()
    {
        rocket.FlyEndEvent -= FlyEndHandler;
        rocket.transform.SetParent (this.transform);
        Explosion.transform.SetParent (this.transform);
        Explosion.gameObject.SetActive (false);
        Destroy (this.gameObject);
    }

}
