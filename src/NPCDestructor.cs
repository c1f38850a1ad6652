using UnityEngine;

/// <summary>
/// Child part of an enemy that removes it time_to_destroy seconds after it dies. With
/// block_invisible set, a body that is Visible is kept until it is not.
/// </summary>
public class NPCDestructor : MonoBehaviour
{
    public bool block_invisible = true;
    public float time_to_destroy = 3f;

    Enemy enemy;
    bool removing;

    void Start()
    {
        enemy = GetComponentInParent<Enemy>();
    }

    void Update()
    {
        if (removing || enemy.current_hp > 0 || (block_invisible && enemy.Visible))
            return;

        removing = true;
        Destroy(enemy.gameObject, time_to_destroy);
    }
}
