using UnityEngine;

[ExecuteInEditMode]
public class Generator : MonoBehaviour {

	public LayerMask	ground;
	/// <summary>
	/// When set, the object is snapped each frame to the ground height below it.
	/// </summary>
	public bool attach = true; // прикрепляем объекты к земле, если вдруг нет бокса с коллайдером

	// Каждый кадр обновляем позицию генератора, так как объект - игрок - ходит

    private void LateUpdate()
    {
        if (attach)
        {
            RaycastHit hit;
            // Casts down from 40 units above first; if nothing is found, casts upward so an object
            // buried under the ground rises to its surface.
            if (Physics.Raycast(transform.position + Vector3.up * 40, Vector3.down, out hit, Mathf.Infinity, ground))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
            else if (Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, ground))
            {
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
        }
    }
}
