using UnityEngine;

/// <summary>
/// The stage is clear: the interstitial between stages comes first, then the complete panel
/// (GameManager.levelComplete) with the stage's score. Its btn_complete deals the next stage.
/// </summary>
public class CompleteStageBH : MonoBehaviour {

	public GUIText txtStageScore;
	static CompleteStageBH use;
	int upScore;

	void Awake()
	{
		use = this;
	}

	public static void Show(int _upScore)
	{
		use.upScore = _upScore;
		AdManager.ShowInterstitialAd(use.gameObject);
	}

	void OnInterstitialClosed()
	{
		GameManager gm = FindObjectOfType(typeof(GameManager)) as GameManager;
		gm.levelComplete.SetActive(true);
		txtStageScore.text = "" + upScore;
	}
}
