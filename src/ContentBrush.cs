using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
/// <summary>
/// Генератор конетета в виде деревьев, кустов, камней и пр.
/// </summary>
public class ContentBrush : Generator
{
    public float Range; // дистанция засеивания
    public Transform ContentParent; // куда засеивать
    public ContentObjects[] content; // Объекты
    public bool SetLayerToCreatedObject; // ставим слой обЪектам по умолчанию
    public bool OnlySelectedLayer; // Генератор будет моментально стирать игнорируемые маской объекты
    public List<GameObject> newcontentsContainer; // Созданные объекты

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, Range);
    }

    // Финкция засеивания
	public void AddContent(bool scalebig)
	{
		var i = Random.Range(0, content.Length); // рандомный элемент из набора
		var cont = content[i];
		RaycastHit hit;
		// Casts down from 500 units above the brush, limited to the ground mask, so the brush can
		// sit below the surface.
		if(!Physics.Raycast(transform.position + Vector3.up * 500, -transform.up * 1000, out hit, 1000, ground))
		{
			Debug.LogError("Не могу создать объект, что-то не так с землей", this);
			return;
		}

		// The entry's LayerMask is turned into a layer index with log2, e.g. mask 256 gives layer
		// 8; this is exact only when a single bit is set.
		if(hit.transform.gameObject.layer != Mathf.RoundToInt(Mathf.Log(cont.layer.value,2)))
		{
			Debug.LogError("Не могу поставить на объект " + hit.transform.gameObject.name);
			return;
		}

		var hitpos = hit.point;
		var objtoadd = Instantiate(cont.obj);
		objtoadd.name = cont.obj.name;
		objtoadd.tag = "rock";
		// Raised by 0.1 so the object does not start sunk into the hit surface.
		objtoadd.transform.position = hitpos + Vector3.up * 0.1f;
		objtoadd.transform.SetParent(ContentParent);
		// поворачиваем принудительно
		var objRotaion = new Vector3(cont.RotateX ? Random.Range(0f, 360f) : cont.obj.transform.eulerAngles.x,
		                             cont.RotateY ? Random.Range(0f, 360f) : cont.obj.transform.eulerAngles.y,
		                             cont.RotateZ ? Random.Range(0f, 360f) : cont.obj.transform.eulerAngles.z);
		objtoadd.transform.eulerAngles = objRotaion;

		if(SetLayerToCreatedObject)
			objtoadd.layer = Mathf.RoundToInt(Mathf.Log(cont.layer.value, 2));
		// Random scale runs from minScale to 1, so minScale should be at most 1.
		var scale = scalebig ? 3f : Random.Range(cont.minScale, 1); // разброс размеров
		objtoadd.transform.localScale = Vector3.one * scale;
		// Record kept for Cancel, which removes the most recent placement.
		newcontentsContainer.Add(objtoadd); // записываем группу засеянных объектов, чтобы потом стереть при необходимости
	}

    public void RemoveContent()
    {
        // Objects are matched by name, since placed copies are renamed to their prefab name; any
        // collider in range with the same name is destroyed, even one the brush did not place.
        var namesOfCont = content.Where(x => x.obj != null).Select(x => x.obj.name).ToList(); // ищем объекты которые можно стереть генератором
        // A zero-length sphere cast gathers colliders within Range of the brush.
        var raycasts = Physics.SphereCastAll(transform.position, Range, Vector3.forward, 0); // сфера луча
        for (var i = 0; i < raycasts.Length; i++)
        {
            if (namesOfCont.Contains(raycasts[i].transform.name))
            {
                newcontentsContainer.Remove(raycasts[i].transform.gameObject);
                DestroyImmediate(raycasts[i].transform.gameObject);
            }
        }
    }

    public void Cancel()
    {
        // Does nothing once the list is empty.
        if (newcontentsContainer.Count == 0) return;
        var lastObj = newcontentsContainer[newcontentsContainer.Count - 1];
        newcontentsContainer.Remove(lastObj);
        DestroyImmediate(lastObj);
    }

    public void Update()
    {
    }

    /// <summary>
    /// Only forgets the placed objects; they stay in the scene and Cancel can no longer remove
    /// them.
    /// </summary>
    public void ClearList()
    {
        newcontentsContainer.Clear();
    }
}

[System.Serializable]
public class ContentObjects // для настройки случайностей при создании объекта
{
    public GameObject obj; // сам объект
    public bool RotateX; // ротейтинг по осям
    public bool RotateY;
    public bool RotateZ;
    public LayerMask layer; // слои. 
    public float minScale; // скейлинг
}
