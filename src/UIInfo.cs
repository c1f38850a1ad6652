using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Хелпер для больших проектов, чтобы определить можно ли ходить или кликаем по кнопке
/// </summary>
public class UIInfo : MonoBehaviour {
	/// <summary>
	/// True when the pointer is over UI; throws if there is no EventSystem in the scene.
	/// </summary>
	public static bool UIClick {get {return EventSystem.current.IsPointerOverGameObject();}}	
}
