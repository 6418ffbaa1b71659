/*
 * Static handles to the last-awakened instance and to the UICamera among its parent's children let
 * any code turn UI touch and mouse input on or off together. Start resets time scale to 1 and
 * turns input on.
 */
using UnityEngine;

public class LordPanelBH : MonoBehaviour 
{
	static LordPanelBH lp;
	static UICamera UI_Cam;
	bool b_Wait4ADCP;
	float f_elapsed, f_goal = 6f;


	void Awake()
	{
		lp = this;
		UI_Cam = transform.parent.GetComponentInChildren<UICamera>();
	}

	void Start()
	{
		Time.timeScale = 1f;
		b_Wait4ADCP = false;
		
		ToggleTouch(true);
	}

	public static bool CanTouch()
	{
		return UI_Cam.useTouch;
	}

	public static void ToggleTouch(bool _b)
	{
		if(lp == null)
			return;

		UI_Cam.useTouch = _b;
		UI_Cam.useMouse = _b;
	}
}
