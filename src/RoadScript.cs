/*
 * From the context menu, adds an EventTrigger whose pointer-down and drag entries both call
 * ClickHandler, which forwards to the controller's GroundClick. Dragging therefore calls it on
 * every drag event.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Logic for road. Is nor used
/// </summary>
public class RoadScript : MonoBehaviour
{
	public MainController	mainController;

    [ContextMenu("Add Event Trigger")]
	public void SetEventTrigger()
	{
		// Each run adds another EventTrigger component.
		var trigg = gameObject.AddComponent<EventTrigger>();
		var entry = new EventTrigger.Entry
		{
			eventID = EventTriggerType.PointerDown,
			callback = new EventTrigger.TriggerEvent()
		};

		entry.callback.AddListener(ClickHandler);
		trigg.triggers.Add(entry);

		entry = new EventTrigger.Entry
		{
			eventID = EventTriggerType.Drag,
			callback = new EventTrigger.TriggerEvent()
		};

		entry.callback.AddListener(ClickHandler);
		trigg.triggers.Add(entry);
	}

	public void ClickHandler(BaseEventData eventData)
	{
        mainController.GroundClick();
	}
}
