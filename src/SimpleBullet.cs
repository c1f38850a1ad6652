/*
 * Hitscan bullet built on BaseBullet. StartShow casts a ray up to 100 units along the bullet
 * direction straight away, damages whatever it hits, and stores where the shot ends. BulletFly
 * then draws a yellow tracer from the start position to that end point and fades it out while
 * sliding its tail forward. It raises BulletFlyEndEvent one second after the fade.
 */
using UnityEngine;
using System.Collections;

public class SimpleBullet : BaseBullet
{

    #region Fields
    private Vector3 EndPosition;
    public LineRenderer bulletPath;
    public GameObject ParticleFire;
    #endregion

    #region Methods
    public override void StartShow(BulletInfo bulletinfo, Transform source)
    {
        base.StartShow(bulletinfo, source);
        ParticleFire.transform.position = bulletinfo.StartBulletPosition;
        EndPosition = GetEndPositionWhithHit();
        StartCoroutine("BulletFly");
    }

    public Vector3 GetEndPositionWhithHit()
    {
        RaycastHit hitInfo;
        Ray rayBullet = new Ray(bulletInfo.StartFlyBulletPosition, bulletInfo.Direction);
        // Damage is sent at the moment of firing, before any tracer is drawn. On a miss the end
        // point is 100 units along the direction.
        if (Physics.Raycast(rayBullet, out hitInfo, 100))
        {
            hitInfo.transform.SendMessage("Damage", new object[] { 5f, Source }, SendMessageOptions.DontRequireReceiver);
            return hitInfo.point;

        }
        return bulletInfo.StartFlyBulletPosition + bulletInfo.Direction * 100;
    }

    private IEnumerator BulletFly()
    {
        Vector3 diraction = EndPosition - bulletInfo.StartBulletPosition;
        Vector3 point1 = bulletInfo.StartBulletPosition;
        bulletPath.SetPosition(0, point1);
        bulletPath.SetPosition(1, EndPosition);
        Color startLineColor = Color.yellow;
        Color endLintColor = Color.yellow;
        bulletPath.SetColors(startLineColor, endLintColor);
        Color EndColor = Color.yellow.SetAlpha(0f);
        while (true)
        {

            // The same rate drives the fade and the tail. The tail moves only about 0.17 units per
            // frame at 60 fps, so on a long shot the fade ends the loop before the tail reaches
            // the end.
            float speed = Time.deltaTime * 10;
            startLineColor = Color.Lerp(startLineColor, EndColor, speed);
            endLintColor = Color.Lerp(endLintColor, EndColor, speed);
            bulletPath.SetColors(startLineColor, endLintColor);
            point1 = Vector3.MoveTowards(point1, EndPosition, speed);
            bulletPath.SetPosition(0, point1);
            if (Aux.Approximately(startLineColor.a, 0f, 0.001f))
            {
                endLintColor = startLineColor = EndColor;
                bulletPath.SetColors(startLineColor, endLintColor);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(1);
        if (BulletFlyEndEvent != null)
            BulletFlyEndEvent(this);
    }
    #endregion
}
