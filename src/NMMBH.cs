using UnityEngine;

/// <summary>
/// No more moves: shows go_Panel. The panel's button sends Shuffle here, which hides the panel and
/// re-deals the sweets.
/// </summary>
public class NMMBH : MonoBehaviour {

	public GameObject go_Panel;
	static NMMBH use;

	void Awake()
	{
		use = this;
	}

	public static void Show()
	{
		use.go_Panel.SetActive(true);
	}

	void Shuffle()
	{
		go_Panel.SetActive(false);
		GameManager.StaticShuffle();
	}
}
