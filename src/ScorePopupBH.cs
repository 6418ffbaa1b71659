using UnityEngine;

/// <summary>
/// The score popup of one cleared sweet: credits it to the GameManager, then removes itself.
/// </summary>
public class ScorePopupBH : MonoBehaviour {

	void Start()
	{
		GameManager gm = FindObjectOfType(typeof(GameManager)) as GameManager;
		gm.ShowUpScore(10);
		Destroy(gameObject);
	}
}
