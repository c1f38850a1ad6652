/*
 * Adds falling-tree behaviour to IODestructor. A tree already destroyed at Start is rotated by
 * add_rotation and counts as landed. Otherwise damage plays a chop sound, and death spreads the
 * drop items within 2 units around it, one unit up.
 */
using UnityEngine;

public class Tree_effect : IODestructor
{
    public Vector3 add_rotation;
    public LayerMask ground_mask;
    private bool clashed;

    protected override void Start()
    {
        base.Start();
        if (destroyed)
        {
            transform.Rotate(add_rotation);
            // Already lying on the ground: no landing shake or sound.
            clashed = true;
        }
        else
        {
            io.OnDamageTaken += (InteractableObject obj) => {
                Sounder.Instance.Play("WoodChop");
            };
            io.OnDeath += (InteractableObject obj) => { 
                var drop = obj.gather_info.drop;
                for (int i = 0; i < drop.Count; i++)
                {
                    IOCollection.Build(drop[i], transform.position + Aux.RndXZCircle(2f) + Vector3.up);
                }
            };
        }
    }

    private void FixedUpdate()
    {
        if (destroyed == false || clashed == true)
            return;

        Collider c = GetComponent<Collider>();
        Debug.DrawLine(c.bounds.max, c.bounds.max + Vector3.down * 8f, Color.white, 1f);
        // After destruction, the first time an 8-unit downward ray from the collider's top corner
        // touches ground_mask, the camera shakes and the fall sound plays once.
        if (Physics.Raycast(c.bounds.max, Vector3.down, 8f, ground_mask))
        {
            clashed = true;
            MainController.Instance.overlay.ShakeCamera(0.5f, 1f);
            Sounder.Instance.Play("TreeFall");
        }
    }
}
