using UnityEngine;

public class ASMmath {

	public static Color GetColor(float _r, float _g, float _b, float _a){
		return new Color(_r, _g, _b, _a);
	}

	/// <summary>
	/// The whole screen, in GUI coordinates.
	/// </summary>
	public static Rect GetScreenRect(){
		return new Rect(0, 0, Screen.width, Screen.height);
	}
}
