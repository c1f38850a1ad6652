/*
 * Hands each radiation source the player in Awake. Every two seconds it activates only the sources
 * within the largest source radius plus 15 of the player.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RadiationController : MonoBehaviour
{
    public List<RadiationSource> Radiationsources;
    public PlayerScript player;
    private float maxRadius;

    private void Awake()
    {
        // Max throws on an empty list, so at least one source is needed here.
        this.maxRadius = Radiationsources.Max(x => x.Radius) + 15;
        foreach (var item in Radiationsources)
        {
            item.Init(player);
        }
    }

    /// <summary>
    /// Starting at -3 makes the first FixedUpdate check run at once.
    /// </summary>
    private float timewait = -3;

    private void FixedUpdate()
    {
        if (Time.time - timewait > 2)
        {
            timewait = Time.time;
            foreach (var item in Radiationsources)
            {
                item.gameObject.SetActive(Vector3.Distance(player.transform.position, item.transform.position) < maxRadius);
            }
        }
    }
}
