/*
 * Builds one button per force in a grid and routes each button's click to GameManager with that
 * force. Initialize must run before ButtonClicked, because it creates the lookup that
 * ButtonClicked uses to release every other button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ForcePanelScript : MonoBehaviour {

	[SerializeField]
	private GridLayoutGroup grid;
	[SerializeField]
	private ForceButtonScript buttonPrefab;

	private Dictionary<ForceType, ForceButtonScript> buttons;

	public void Initialize(IEnumerable<ForceType> forces)
	{
		//delete current buttons
		foreach (Transform child in grid.transform) {
			// Unity destroys these at the end of the frame, so old buttons may still be children
			// while the new ones are added.
			Destroy(child.gameObject);
		}
		buttons = new Dictionary<ForceType, ForceButtonScript>();
		foreach (var force in forces) {
			// Each lambda captures this per-iteration copy, so every button reports its own force.
			ForceType forceCopy = force;
			ForceButtonScript newButton  = Instantiate(buttonPrefab);
			// Passing false keeps the prefab's local layout so the grid can place it.
			newButton.transform.SetParent(grid.transform, false);
			newButton.transform.localScale = Vector3.one;
			newButton.Initialize(force.spriteName,()=>ForceActivated(forceCopy));         
			// If a force appears twice, the later button replaces the earlier one here, but both
			// stay in the grid.
			buttons[forceCopy] = newButton;
		}
	}

	private void ForceActivated(ForceType force)
	{
		Debug.Log("Activating force: " + force.GetType ());
		GameManager.Instance.ForceActivated (force);
	}

	public void ButtonClicked(ForceType force)
	{
		foreach (var forceType in buttons.Keys) {
			// ForceType defines no equality, so this is a reference match on the shared instance.
			if (forceType == force) {
				continue;
			}
			buttons[forceType].Unclick();
		}
	}
}
