/*
 * Two buttons start a half-second flash and fade; the callback names passed must match AfterFlash
 * and AfterFade for the broadcast to reach them.
 */
using UnityEngine;

public class Fxdemo : MonoBehaviour {
	
	// Show FX with CALLBACKS
	
	void OnGUI(){
		if (GUI.Button(new Rect(10, 10, 100, 100), "Show Flash")){
			ASMFX.ShowFlash(0.5f, gameObject, "AfterFlash");
		}
		if (GUI.Button(new Rect(110, 10, 100, 100), "Show FadeToBlack")){
			ASMFX.FadeToBlack(0.5f, gameObject, "AfterFade");
		}
	}
	
	void AfterFlash(){
		Debug.Log("flash finished");
	}
	
	void AfterFade(){
		Debug.Log("fade finished");
	}
}
