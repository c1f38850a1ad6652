/*
 * Builds and plays a lightning bolt. GenerateLighting, run from the inspector context menu, picks
 * a zig-zag of points from Coords that step down in height, feeds them to the bolt and aura line
 * renderers, and places the shine light. ShowLighting then starts Boom, which fades the lines'
 * alpha and the light's intensity up and back down.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class Lighting : MonoBehaviour {

    public LineRenderer objectLighting;
    public LineRenderer auraLighting;
    public Light ShineLight;
    /// <summary>
    /// Candidate points for the bolt, sampled by height band and x/z window in GenerateLighting.
    /// </summary>
    List<Vector3> Coords;

	public void Start () {
	
	}
    [ContextMenu("GenerateLighting")]
    void GenerateLighting()
    {
        // Six vertices: a fixed top point at height 21, then five points sampled from Coords.
        Vector3[] Blots = new Vector3[6];
        Blots[0] = new Vector3(0, 21, 0);
        float minx = -2f;
        float minz = -2f;
        float maxx = 2f;
        float maxz = 2f;
        float y = 0.75f;
        for (int i = 1; i < Blots.Length; i++)
        {
            // Each step takes points within 0.1 of height y inside the x/z window. The first
            // window is ±2; after a pick it narrows to ±0.45 around the pick and y drops by 0.25,
            // so the bands sit at 0.75, 0.5, 0.25, 0 and -0.25. The window is set before the pick
            // is scaled by 5, so it stays in Coords units.
            List<Vector3> vectors = Coords.Where(p => p.y <= y + 0.1f && p.y >= y - 0.1f && p.z >= minz && p.z <= maxz && p.x >= minx && p.x <= maxx).ToList();
            if (vectors.Count != 0)
            {
                Blots[i] = vectors[UnityEngine.Random.Range(0, vectors.Count)];
                minx = Blots[i].x - 0.45f;
                minz = Blots[i].z - 0.45f;
                maxx = Blots[i].x + 0.45f;
                maxz = Blots[i].z + 0.45f;
                y -= 0.25f;
                Blots[i] *= 5f;
            }
            else
            {
                // With no candidates the vertex falls to the origin, and the window and height are
                // left unchanged, so the next step searches the same band.
                Blots[i] = Vector3.zero;
            }
            Debug.Log(i + " " + Blots[i] + " "+ vectors.Count);
        }
        // The light sits on the third vertex and faces the origin.
        ShineLight.transform.position = Blots[2];

        ShineLight.transform.rotation = Quaternion.LookRotation(Vector3.zero - Blots[2]);
        objectLighting.SetVertexCount(6);
        objectLighting.SetPositions(Blots);
        auraLighting.SetVertexCount(3);
        auraLighting.SetPosition(0, Blots[0]);
        auraLighting .SetPosition(1, Blots[2]);
        auraLighting.SetPosition(2, Blots[5]);
    }

    /// <summary>
    /// Both ends share one alpha, eased with t = deltaTime × 10. At 60 fps that is about 0.17 of
    /// the remaining gap per frame. Past 0.9 it snaps to full, and the fade-out snaps to zero below
    /// 0.1 and turns the light off.
    /// </summary>
    IEnumerator Boom()
    {
        float speed = 0;
        ShineLight.gameObject.SetActive(true);
        Color StartColor = new Color32(223, 154, 154, 0);

        Color EndColor = new Color32(0, 23, 255, 0);
        while (true)
        {
            EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a, 1, Time.deltaTime * 10);
            ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 8f, Time.deltaTime * 20);
            objectLighting.SetColors(StartColor, EndColor);
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a >= 0.9f)
            {
                ShineLight.intensity = 8;
                EndColor.a = StartColor.a = 1;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        while (true)
        {
            EndColor.a = StartColor.a = Mathf.Lerp(EndColor.a, 0, Time.deltaTime * 10);
            ShineLight.intensity = Mathf.Lerp(ShineLight.intensity, 0f, Time.deltaTime * 20);
            objectLighting.SetColors(StartColor, EndColor);
            auraLighting.SetColors(StartColor, EndColor);
            if (EndColor.a <= 0.1f)
            {
                EndColor.a = StartColor.a = 0;
                objectLighting.SetColors(StartColor, EndColor);
                auraLighting.SetColors(StartColor, EndColor);
                ShineLight.intensity = 0;
                ShineLight.gameObject.SetActive(false);
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void ShowLighting()
    {
        StartCoroutine("Boom");
    }
}
