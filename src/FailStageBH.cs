using UnityEngine;

/// <summary>
/// Time is out: shows the fail panel (GameManager.levelFail), whose btn_fail and btn_continue go on.
/// </summary>
public class FailStageBH : MonoBehaviour {

	public static void Show()
	{
		GameManager gm = FindObjectOfType(typeof(GameManager)) as GameManager;
		gm.levelFail.SetActive(true);
	}
}
