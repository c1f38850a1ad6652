using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen effects over the game: the low-HP tint, a red flash on each hit and the camera shake.
/// </summary>
public class Overlay : MonoBehaviour
{
    public Image low_hp_overlay;
    public Image damage_overlay;
    public Transform camera_transform;

    public void Damage()
    {
        damage_overlay.color = new Color(1, 0, 0, 0.5f);
        damage_overlay.DOFade(0, 0.5f);
    }

    public void ShakeCamera(float time, float strength)
    {
        StopCoroutine("crt_Shake");
        StartCoroutine("crt_Shake", new Vector2(time, strength));
    }

    IEnumerator crt_Shake(Vector2 time_strength)
    {
        float timer = 0;
        while (timer < time_strength.x)
        {
            timer += Time.deltaTime;
            camera_transform.localPosition = Random.insideUnitSphere * time_strength.y;
            yield return null;
        }
        camera_transform.localPosition = Vector3.zero;
    }
}
