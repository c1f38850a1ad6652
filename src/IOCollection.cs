using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The item catalogue: every InteractableObject prefab at index ID - 1 and the craft recipes, both
/// read from Resources/Items.
/// </summary>
public class IOCollection : MonoBehaviour
{
    [Serializable]
    class Catalogue
    {
        public List<CraftRecipe> recipes;
    }

    public static IOCollection Instance;

    public List<InteractableObject> Collection;
    public List<CraftRecipe> recipes;

    public event Action<InteractableObject> OnBuild;

    public void Init()
    {
        Instance = this;
        Collection = new List<InteractableObject>();
        foreach (var io in Resources.LoadAll<InteractableObject>("Items"))
        {
            // IDs not in the catalogue leave an empty place, so ID - 1 stays the index.
            while (Collection.Count < io.ID)
                Collection.Add(null);
            Collection[io.ID - 1] = io;
        }
        recipes = JsonUtility.FromJson<Catalogue>(Resources.Load<TextAsset>("Items").text).recipes;
    }

    /// <summary>
    /// The prefab itself: read it, never place or change it.
    /// </summary>
    public static InteractableObject GetInfo(int id)
    {
        return Instance.Collection[id - 1];
    }

    public static InteractableObject Create(int id)
    {
        return Instantiate(GetInfo(id));
    }

    public static InteractableObject Build(int id, Vector3 position)
    {
        InteractableObject io = Create(id);
        io.transform.position = position;
        Instance.OnBuild?.Invoke(io);
        return io;
    }

    public static CraftRecipe GetRecipe(int id)
    {
        return Instance.recipes.Find(r => r.ID == id);
    }

    public static CraftRecipe[] GetRecipe(int[] ids)
    {
        return ids.Select(GetRecipe).ToArray();
    }

    public static InteractableObject[] AllInteractableObjectsOnScene
    {
        get { return FindObjectsOfType<InteractableObject>(); }
    }
}
