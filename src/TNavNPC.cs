/*
 * On Start, asks ec to create enemy CreateID at (0, 0, 15).
 */
using UnityEngine;

public class TNavNPC : MonoBehaviour
{
    public EnemyController ec;

    public int CreateID;
	// Use this for initialization
	void Start () 
    {
        ec.CreateEnemy(CreateID, new Vector3(0, 0, 15));
	}
}
