using UnityEngine;

/// <summary>
/// The legacy GUI button: a GUIText on the same object is its label, a collider takes the tap. A
/// tap hands the button and its name to the scene's GUIManager.
/// </summary>
public class GUIButton : MonoBehaviour {

	void OnMouseUpAsButton()
	{
		GUIManager gui = FindObjectOfType(typeof(GUIManager)) as GUIManager;
		gui.touchedButton = this;
		gui.ButtonAction(name);
	}
}
