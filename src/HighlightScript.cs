/*
 * Outlines an object by swapping each child renderer's materials for copies that use an outline
 * shader, then pulsing the outline width. Draw must run first: it loads the shader once into a
 * static, saves each renderer's original shared materials and fills the copy list. LateUpdate
 * animates that list and UpdateColor extends it. OnDisable puts the saved materials back and
 * OnDestroy destroys the copies.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Подсветка объекта
/// </summary>
public class HighlightScript : MonoBehaviour
{
	/// <summary>
	/// Turns the inspector range of 1 to 20 into outline widths, so 5 becomes 0.005.
	/// </summary>
	private const float							OUTLINE_DIVIDER = 1000;
	private static Shader						_highlight;

	private Dictionary<Renderer,Material[]>		base_material;
	private List<KeyValuePair<Material,float>>	new_materials_and_scale;

	private float								timer;

	private bool								started;
	public Color								my_color = Color.yellow;
	[Range(1, 20)]
	public float								min_value = 5;
	[Range(1, 20)]
	public float								max_value = 9;
	public float								anti_speed = 500.0f;

	private float								target_time = 1;

	[ContextMenu("Draw")]
	public void Draw()
	{
		if (_highlight == null)
		{
			_highlight = Resources.Load<Shader>("Shaders/Outlined_Diffuse_Bumped");
		}

		base_material           = new Dictionary<Renderer, Material[]>();
		new_materials_and_scale = new List<KeyValuePair<Material, float>>();

		Renderer[] all = gameObject.GetComponentsInChildren<Renderer>();
		foreach(var one in all)
		{
			base_material.Add(one, one.sharedMaterials);
			List<Material> new_materials = new List<Material>();
			for(int i = 0; i < one.sharedMaterials.Length; i++)
			{
				// Materials with the listed names stay as they are and get no outline copy.
				if(IsExceptionName(one.sharedMaterials[i].name))
				{
					new_materials.Add(one.sharedMaterials[i]);
					continue;
				}

				Material	mat = new Material(one.sharedMaterials[i]);
				mat.shader = _highlight;
				mat.name = "Highlight";
				mat.SetColor("_OutlineColor", my_color);
				mat.SetFloat("_Outline", min_value / OUTLINE_DIVIDER);
				// Each copy is paired with the renderer's smallest world-scale axis, which
				// LateUpdate multiplies into the width.
				new_materials_and_scale.Add(new KeyValuePair<Material, float>(mat, Mathf.Min(one.transform.lossyScale.x,one.transform.lossyScale.y,one.transform.lossyScale.z)));
				new_materials.Add(mat);
			}

			one.sharedMaterials = new_materials.ToArray();
		}

		started = true;
	}

	[ContextMenu("Update color")]
	public void UpdateColor()
	{	
		// Uses the shader and copy list that Draw sets up, and copies whatever materials are
		// assigned now, using the current color.
		Renderer[] all = gameObject.GetComponentsInChildren<Renderer>();
		foreach(var one in all)
		{
			List<Material> new_materials = new List<Material>();
			for(int i = 0; i < one.sharedMaterials.Length; i++)
			{
				Material	mat = new Material(one.sharedMaterials[i]);
				mat.shader = _highlight;
				mat.name = "Highlight";
				mat.SetColor("_OutlineColor", my_color);
				mat.SetFloat("_Outline", min_value / OUTLINE_DIVIDER);
				new_materials_and_scale.Add(new KeyValuePair<Material, float>(mat,Mathf.Min(one.transform.lossyScale.x,one.transform.lossyScale.y,one.transform.lossyScale.z)));
				new_materials.Add(mat);
			}

			one.sharedMaterials = new_materials.ToArray();
		}
	}

	public void OnDisable()
	{
		Renderer[] all = gameObject.GetComponentsInChildren<Renderer>();
		foreach(var one in all)
		{
			// Only renderers that Draw saved are restored; before Draw, or for a renderer added
			// since, there is nothing to put back.
			if(base_material != null && base_material.ContainsKey(one))
				one.sharedMaterials = base_material[one];
		}
	}

	private void OnDestroy()
	{
		// The outline copies belong to this component alone, so they go with it.
		if(new_materials_and_scale == null)
			return;
		foreach(var one in new_materials_and_scale)
			Destroy(one.Key);
	}

	private void LateUpdate()
	{
		if(!started)
			return;
		
		// The width moves back and forth between min and max divided by 1000. With 5 and 9 it runs
		// from 0.005 to 0.009. With anti_speed at 500, one sweep takes 2 seconds of Time.time and
		// a full cycle takes 4.
		float	sine = Mathf.PingPong(Time.time / anti_speed, (max_value - min_value) / OUTLINE_DIVIDER) + min_value / OUTLINE_DIVIDER;
		foreach(var one in new_materials_and_scale)
		{
			one.Key.SetFloat("_Outline", sine * one.Value);
		}
	}

	private bool IsExceptionName(string name)
	{
		if(name == "ast3 lw 1" || name == "ast4 lw 1" || name == "ast5 lw 1")
			return true;

		return false;
	}
}
