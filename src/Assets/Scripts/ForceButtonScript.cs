/*
 * Drives one force button: it shows a sprite, runs a callback on the first click, and swaps to a
 * pressed sprite. It ignores further clicks until Unclick restores the normal sprite. Sprites load
 * from Art/UI by name, so "fireButton" uses Art/UI/fireButton and Art/UI/fireButtonClick.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class ForceButtonScript : MonoBehaviour {

	[SerializeField]
	private Image image;
	[SerializeField]
	private Button button;

	private Action buttonAction;
	private bool pressed;
	private string spriteName;

	public void Initialize(string spriteName, Action buttonAction)
	{
		this.spriteName = spriteName;
		this.buttonAction = buttonAction;
		
		image.sprite = Resources.Load<Sprite>("Art/UI/"+spriteName);
		if (image.sprite == null) {
			Debug.LogError("Couldn't find sprite: "+ "Art/UI/"+spriteName);
		}
		// Clearing first means calling Initialize again replaces the handler added at runtime
		// instead of stacking a second one.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(ButtonClicked);
	}

	private void ButtonClicked()
	{
		// The latch makes repeat clicks no-ops, so the callback runs once per press.
		if (pressed) {
			return;
		}
		pressed = true;
		image.sprite = Resources.Load<Sprite>("Art/UI/"+spriteName+"Click");
		if (image.sprite == null) {
			Debug.LogError("Couldn't find sprite: "+ "Art/UI/"+spriteName+"Click");
		}
		buttonAction();
	}

	public void Unclick()
	{
		image.sprite = Resources.Load<Sprite>("Art/UI/"+spriteName);
		if (image.sprite == null) {
			Debug.LogError("Couldn't find sprite: "+ "Art/UI/"+spriteName);
		}

		pressed = false;
	}
}
