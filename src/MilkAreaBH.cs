using UnityEngine;

/// <summary>
/// The milk bottle is full: a row may slide, and the milk text says so until SlidingRow hides it.
/// </summary>
public class MilkAreaBH : MonoBehaviour {

	public static void Show()
	{
		GameManager.canMoveRow = true;
		GameManager gm = FindObjectOfType(typeof(GameManager)) as GameManager;
		gm.txtMilk.enabled = true;
	}
}
