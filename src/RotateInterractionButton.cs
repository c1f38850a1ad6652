/*
 * Turns a button so it points at a world object on screen. Init must supply both cameras first.
 * Show or Set gives the target, and Update hides the button once the target is gone.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Компонент отвечает за ротацию стрелочки интерактивной кнопки в сторону объекта
/// </summary>
public class RotateInterractionButton : MonoBehaviour
{
	public Image		icon;

	private Transform	io_trans;
	private Camera		ui_camera;
	private Camera		main_camera;

	private RectTransform	icon_trans;
	private RectTransform	rect_trans;
	private Button	button;

	private Vector3			tmp_vector3 = Vector3.zero;
	private Vector3			zero_vect = Vector3.zero;

	public void Init(Camera ui_camera,Camera main_camera)
	{
		this.ui_camera = ui_camera;
		this.main_camera = main_camera;
		icon_trans		= icon.transform as RectTransform;
		rect_trans		= transform as RectTransform;
		button			= GetComponent<Button>();
	}

	public void Set(Transform io_trans)
	{
		this.io_trans = io_trans;
	}

	private void Update()
	{
		if(io_trans == null || io_trans.Equals(null))
		{
			Hide();
			return;
		}

		// Both points are moved into screen space, each through its own camera.
		Vector2	cur_pos		=	RectTransformUtility.WorldToScreenPoint(ui_camera, transform.position);
		Vector2 target_pos	=	main_camera.WorldToScreenPoint(io_trans.position);
		Vector2 diff		=	target_pos - cur_pos;
		
		// The +90 makes the button's local down face the target: a target straight above gives an
		// atan2 of 90, plus 90, for 180.
		tmp_vector3.z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 90;
		transform.eulerAngles = tmp_vector3;
		// Keeps the icon unrotated while its parent turns.
		icon_trans.eulerAngles = zero_vect;
	}

	public RectTransform RectTrans
	{
		get
		{
			return rect_trans;
		}
	}

	public Button ButtonScript
	{
		get
		{
			return button;
		}
	}

	public void Show(Transform io_trans)
	{
		Set(io_trans);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
