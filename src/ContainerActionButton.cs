/*
 * Shows a button labelled with the translated action name and then raises OnShow; Hide raises
 * OnHide. Show activates the button's object, while Hide deactivates this component's own object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContainerActionButton : MonoBehaviour
{
	public Text		label;
	public Button	button;
	
	public string	action_name;

	public event Action<ContainerActionButton> OnShow;
	public event Action<ContainerActionButton> OnHide;

	public void Show(string text)
	{
		action_name = text;
		button.gameObject.SetActive(true);
		label.text = Translator.Translate(action_name);
		if (OnShow != null) OnShow(this);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if (OnHide != null) OnHide(this);
	}
}
