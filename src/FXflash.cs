using UnityEngine;

public class FXflash : FXchild {

	public bool b_FadeTo = false;

	public float f_Alpha = 1.0f;
	
	/// <summary>
	/// Call only after b_FadeTo is set. Nothing animates until this runs.
	/// </summary>
	public override void Setup(Texture2D _t2d, float _time){
		GUI_Main = new GUIStyle();
		GUI_Main.normal.background = _t2d;		
		
		f_Elapsed = 0.0f;
		f_Goal = _time;
		if (b_FadeTo){
			f_Alpha = 0;
		}
		
		b_Active = true;
	}
	
	void Update() {
		if (b_Active == true){			
			if (f_Elapsed < f_Goal) {
				f_Elapsed += Time.deltaTime;
				if (b_FadeTo) {
					// Alpha may go slightly past 1 or below 0 on the last frame, because elapsed
					// time can overshoot the goal.
					f_Alpha = f_Elapsed / f_Goal;
				} else {
					f_Alpha = 1.0f - (f_Elapsed / f_Goal);
				}
			}
			else {
				if (!b_Finished){
					BM();			// <- Callback
				}
				// A fade-to-black overlay stays drawn and active after finishing, so the screen
				// stays black. Its callback is sent once.
				if (!b_FadeTo){
					b_Active = false;
					Destroy(this.gameObject);
				}
				else{
					b_Finished = true;
				}
			}
		}
	}
	
	void OnGUI(){
		if (b_Active){
			GUI.color = ASMmath.GetColor(1f, 1f, 1f, f_Alpha);
			GUI.Box(ASMmath.GetScreenRect(), string.Empty, GUI_Main);
		}
	}
}
