/*
 * Animates two fill images toward a value in two stages. The main fill moves first; once it is
 * within 0.02 it snaps, and the aux fill follows the same way. SetValue instead sets both fills at
 * once and stops any animation, while the Value setter clamps to the range 0 to 1 and restarts
 * from the first stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiceFillBar : MonoBehaviour
{
	/// <summary>
	/// This bar animated at the first time
	/// </summary>
	public Image main_fill;
	/// <summary>
	/// Second bar for nice animation
	/// </summary>
	public Image aux_fill;

	public float animation_speed;
	
	private float	value;
	private bool	 animating;

	private bool	main_fill_animated;

	private float	smooth_duration; // Smooth actual animation!
	private float	current_animation_speed; // Animation speed for animators!

	public void SetValue(float val)
	{
		value = val;
		main_fill.fillAmount = val;
		aux_fill.fillAmount = val;
		animating = false;
	}

	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp(value, 0.0f, 1.0f);

			animating = true;

			current_animation_speed = animation_speed;
			smooth_duration = 0;
			main_fill_animated = false;
		}
	}

	private void Update()
	{
		if(!animating) return;

		if(main_fill_animated)
		{
			smooth_duration += Time.deltaTime;
			// SmoothDamp gets smooth_duration as its smooth time, which grows every frame since
			// the stage began, and animation_speed as its maximum speed. current_animation_speed
			// is its velocity.
			aux_fill.fillAmount = Mathf.SmoothDamp(aux_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);
			
			if(Mathf.Abs(aux_fill.fillAmount - value) < 0.02f)
			{
				aux_fill.fillAmount = value;
				animating = false;
				main_fill_animated = false;
			}
		}
		else
		{
			smooth_duration += Time.deltaTime;
			main_fill.fillAmount = Mathf.SmoothDamp(main_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);

			if(Mathf.Abs(main_fill.fillAmount - value) < 0.02f)
			{
				main_fill.fillAmount = value;
				main_fill_animated = true;
				smooth_duration = 0;
				current_animation_speed = animation_speed;
			}
		}
	}
}
