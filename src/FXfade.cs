using UnityEngine;

/// <summary>
/// Has no behaviour. Fades are done by FXflash with b_FadeTo.
/// </summary>
public class FXfade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
