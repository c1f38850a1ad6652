/*
 * Sets the Geiger audio volume from the player's distance: full at the centre, falling linearly to
 * zero at Radius.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RadiationSource : MonoBehaviour
{
    public float Radius;
    public float RadiationFonSource;

    PlayerScript player;

    public AudioSource audioGeiger;

    private float nowDist=100;
    
    public void Init(PlayerScript playerTransf)
    {
        player = playerTransf;
    }

    private void FixedUpdate()
    {
        if((nowDist = Vector3.Distance(player.transform.position, this.transform.position)) <= Radius)
        {
            // E.g. Radius 20 at distance 5 gives 0.75; outside Radius the volume is left as it
            // was.
            audioGeiger.volume = 1 - nowDist / Radius;
        }
    }
}
