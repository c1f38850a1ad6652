/*
 * On-screen virtual joystick that feeds two CrossPlatformInput axes from pointer events. OnEnable
 * registers the horizontal and vertical axes, and OnDisable removes them. Start caches the rect
 * transforms and images and computes k, the ratio of canvas units to screen pixels. A press moves
 * the stick base under the pointer unless the joystick is fixed. Drags move the knob within
 * MovementRange of the base and turn its offset into axis values, and release recenters the knob.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class VJoystick : MonoBehaviour,IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public string horizontalAxisName = "Horizontal";
    public string verticalAxisName = "Vertical";
    public int MovementRange = 100;

    public Canvas canvas;
    public Camera camera;
    public GameObject BackStick;
    public GameObject Stick;
    public bool IsJoystickFixed;
    public bool IsReturnMove;
    public bool IsFade;
    private Vector3 m_StartPosStick;
    private Vector3 m_StartPosBackStick;
    private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
    private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

    private RectTransform backStickRect;
    private RectTransform stickRect;
    private Image backStickImage;
    private Image stickImage;
    /// <summary>
    /// Canvas height over camera pixel height. With a canvas 1080 units high and a camera 540
    /// pixels high, k is 2, so a 10-pixel drag moves the knob 20 canvas units.
    /// </summary>
    private float k;

    /// <summary>
    /// Both sign flips cancel, so each axis is (knob - start) / MovementRange. With a range of 100,
    /// a knob at (50, -100) gives horizontal 0.5 and vertical -1.
    /// </summary>
    private void UpdateVirtualAxes(Vector3 value)
    {
        var delta = m_StartPosStick - value;
        delta.y = -delta.y;
        delta /= MovementRange;
        m_HorizontalVirtualAxis.Update(-delta.x);
        m_VerticalVirtualAxis.Update(delta.y);
    }

    public void OnDrag(PointerEventData eventData)
    {
        var newPos = Vector3.zero;
        // The offset from the base is truncated to whole canvas units and clamped per axis. The
        // knob therefore moves in a square, and a diagonal can reach ±1 on both axes at once.
        int delta = (int)(eventData.position.x * k - m_StartPosBackStick.x);
        delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
        newPos.x = delta;

        delta = (int)(eventData.position.y * k - m_StartPosBackStick.y);
        delta = Mathf.Clamp(delta, -MovementRange, MovementRange);
        newPos.y = delta;

        stickRect.localPosition = new Vector3(m_StartPosStick.x + newPos.x, m_StartPosStick.y + newPos.y, m_StartPosStick.z + newPos.z);
        UpdateVirtualAxes(stickRect.localPosition);
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        
        if (!IsJoystickFixed)
        {
            
            // The pointer position scaled into canvas units becomes both the base position and the
            // drag origin.
            backStickRect.anchoredPosition3D = eventData.position * k;
            m_StartPosBackStick = backStickRect.anchoredPosition3D;
        }
        if (IsFade)
        {
            backStickImage.CrossFadeAlpha(1f, 0.1f, true);
            stickImage.CrossFadeAlpha(1f, 0.1f, true);
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        stickRect.localPosition = Vector3.zero;
        // With IsReturnMove set, the axes keep their last values after release even though the
        // knob is recentered.
        if (!IsReturnMove)
        {
            UpdateVirtualAxes(stickRect.localPosition);
        }
        if (IsFade)
        {
            // The fade-out takes 0.5 seconds, against 0.1 seconds for the fade-in, and ignores
            // time scale.
            backStickImage.CrossFadeAlpha(0f, 0.5f, true);
            stickImage.CrossFadeAlpha(0f, 0.5f, true);
        }
    }

    IEnumerator crt_FadeOff(Image img)
    {

        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForEndOfFrame();
        }

    }


    void Start()
    {
        
        backStickRect = BackStick.GetComponent<RectTransform>();
        stickRect = Stick.GetComponent<RectTransform>();
        backStickImage = BackStick.GetComponent<Image>();
        stickImage = Stick.GetComponent<Image>();
        m_StartPosStick = Vector3.zero;
        m_StartPosBackStick = backStickRect.anchoredPosition3D;
        k = canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
    }

    void OnEnable()
    {
        CreateVirtualAxes();
    }
    void OnDisable()
    {
        m_HorizontalVirtualAxis.Remove();
        m_VerticalVirtualAxis.Remove();
    }
    private void CreateVirtualAxes()
    {
        m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
        CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);

        m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
        CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
        // k is also computed here because OnEnable runs before Start.
        k = canvas.GetComponent<RectTransform>().rect.height / camera.pixelHeight;
    }
}
