/*
 * Maps a two-finger pinch to a zoom value from 0 to 1 and places the camera from it every frame.
 * Update turns the change in finger spacing into a zoom step. AssignValues then reads the four
 * curves at that value to set the position relative to target and the pitch. The position is also
 * stored in a static that every instance shares.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
	public float				sensetivity = .05f;
	[Range(0, 1)]
	public float				zoom_value;
	/// <summary>
	/// DIST
	/// </summary>
	public AnimationCurve		distance;
	/// <summary>
	/// OFFSET(Z)
	/// </summary>
	public AnimationCurve		offsetZ;
	/// <summary>
	/// OFFSET(X)
	/// </summary>
	public AnimationCurve		offsetX;
	/// <summary>
	/// ANGLE
	/// </summary>
	public AnimationCurve		angle;
	public Transform			target;
	private Vector3				tmp_dist;
	private Vector3				tmp_angle;
	private bool				starting = true;

	private bool				recording;
	private float				prev_frame_distance;

	private static Vector3		_recomended_position;
	public static Vector3		RecomendedPosition { get {return _recomended_position;} }

	private void Awake()
	{
	}

	private void Start()
	{
		AssignValues();
	}

	private void Update()
	{
		if(Input.touchCount == 2)
		{
			if(!recording)
			{
				recording = true;
				prev_frame_distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				// The first frame of a pinch only records the spacing as a baseline, so no zoom
				// step or placement happens that frame.
				return;
			}
			else
			{
				// Each frame adds only the change since the previous frame, so resting fingers
				// stop the zoom.
				float	curr_distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
				float	distance_to_change;
				// Spreading the fingers lowers the zoom: going from 500 to 750 pixels gives (500 -
				// 750) / 2500 = -0.1.
				distance_to_change = (prev_frame_distance - curr_distance) / 2500;
				if(distance_to_change != 0)
					zoom_value = Mathf.Clamp(zoom_value + distance_to_change, 0, 1);
				prev_frame_distance = curr_distance;
			}
		}
		else
		{
			recording = false;
		}

		AssignValues();
	}
	
	private void AssignValues()
	{
		tmp_dist = target.position;
		tmp_dist.y = target.position.y + distance.Evaluate(zoom_value);
		tmp_dist.z += offsetZ.Evaluate(zoom_value);
		tmp_dist.x += offsetX.Evaluate(zoom_value);

		transform.position = tmp_dist;
		tmp_angle = transform.eulerAngles;
		tmp_angle.x = angle.Evaluate(zoom_value);
		transform.eulerAngles = tmp_angle;

		_recomended_position = transform.position;
	}
}
