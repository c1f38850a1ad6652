/*
 * Each frame copies io into the interface field and prints obj.Equals(null).
 */
using UnityEngine;

public class testInterfaceNull : MonoBehaviour 
{

    public IDamagable obj;

    public InteractableObject io;

    void Update()
    {
        obj = io;
        print(obj.Equals(null));
    }
}
