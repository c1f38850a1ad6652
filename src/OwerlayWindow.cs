/*
 * Tracks which overlay window the pointer is over through WindowController.mouse_over_it. Open and
 * Close are virtual and here only raise OnOpen and OnClose for listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OwerlayWindow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public event System.Action<OwerlayWindow> OnOpen;
    public event System.Action<OwerlayWindow> OnClose;

    public float width = 260;
    protected bool opened;

    #region Implemented IPointerExitHandler

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        // Cleared only if this window still holds the slot, so moving straight onto another window
        // that has already claimed it doesn't undo that claim.
        if (WindowController.mouse_over_it == this)
        {
            WindowController.mouse_over_it = null;
        }
    }

    #endregion

    #region IPointerEnterHandler implementation
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        WindowController.mouse_over_it = this;
    }
    #endregion
    public virtual void Close()
    {
        if (OnClose != null)
        {
            OnClose(this);
        }
    }

    public virtual void Open()
    {
        if (OnOpen != null)
        {
            OnOpen(this);
        }
    }

    public virtual void OpenOrClose()
    {
        // opened is protected and nothing here assigns it, so the toggle follows whatever a
        // derived class stores.
        if (opened)
        {
            Close();
        }
        else
        {
            Open();
        }
    }
}
