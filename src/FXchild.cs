/*
 * Base for timed overlays: SetCallback stores a target and method name, and BM broadcasts that
 * method to the target, doing nothing when no target was given.
 */
using UnityEngine;

public class FXchild : MonoBehaviour {

	protected float f_Elapsed;
	protected float f_Goal;

	protected GUIStyle GUI_Main;
	
	protected GameObject go_Target;
	protected string str_FunctionName;
	
	protected bool b_Active;
	public bool b_Finished;
	

	public void SetCallback(GameObject _go, string _functionName){
		go_Target = _go;
		str_FunctionName = _functionName;		
		
	}	
	
	public virtual void Setup(Texture2D _t2d, float _time){
	}
	
	protected void BM(){		
		if (go_Target != null){
			go_Target.BroadcastMessage(str_FunctionName);
		}
	}	
	
}
