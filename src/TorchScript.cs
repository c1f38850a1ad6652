/*
 * At Start, turns the child light on only if some ancestor carries PlayerScript; enable_once
 * merely switches it on first and is then cleared.
 */
using UnityEngine;

public class TorchScript : MonoBehaviour
{
    public bool enable_once;

    private void Start()
    {
        if (enable_once)
        {
            GetComponentInChildren<Light>().enabled = true;
            enable_once = false;
        }

        bool active_state = false;
        Transform t = transform.parent;
        while(t != null)
        {

            active_state = t.GetComponent<PlayerScript>() != null;
            if (active_state)
                break;
            t = t.parent;
        }

        GetComponentInChildren<Light>().enabled = active_state;
    }
}
