/*
 * Holds two integers, ID and Count, set in the inspector; no behaviour.
 */
using UnityEngine;

public class IncludeAmmo : MonoBehaviour
{
    public int ID;
    public int Count;
}
