using System.Linq;
using UnityEngine;

/// <summary>
/// Creates enemies from the prefabs in Resources/Enemies, aimed at the player.
/// </summary>
public class EnemyController : MonoBehaviour
{
    public Enemy CreateEnemy(int id, Vector3 position)
    {
        Enemy prefab = Resources.LoadAll<Enemy>("Enemies").First(e => e.ID == id);
        Enemy enemy = Instantiate(prefab);
        enemy.transform.position = position;
        enemy.Init(MainController.Instance.player.transform);
        return enemy;
    }
}
