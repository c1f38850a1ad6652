using UnityEngine;

/// <summary>
/// Marks the object destroyed when its InteractableObject dies and removes it time_to_destroy
/// seconds later.
/// </summary>
public class IODestructor : MonoBehaviour
{
    public float time_to_destroy = 5f;

    protected InteractableObject io;
    protected bool destroyed;

    protected virtual void Start()
    {
        io = GetComponent<InteractableObject>();
        io.OnDeath += (InteractableObject obj) =>
        {
            destroyed = true;
            Destroy(gameObject, time_to_destroy);
        };
    }
}
