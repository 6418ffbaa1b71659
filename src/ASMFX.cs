/*
 * Plays full-screen flash and fade overlays through a single scene instance that Awake stores in a
 * static field. Each public call builds a child GameObject under that instance, adds an FXflash,
 * and passes it the optional callback target and method name. It then calls Setup with a white or
 * black texture decoded from a base64 string. Keeping the overlays under the instance lets CleanUp
 * find them later. When no instance exists, Assert logs and broadcasts the callback at once, so a
 * caller waiting on it still continues.
 */
using UnityEngine;

public class ASMFX : MonoBehaviour {
		
	private static ASMFX asmfx;
	
	/*
	=================================================
	Unity Functions
	=================================================
	*/
	
	void Awake() {
		// Only the first instance to wake is kept; later ones leave the static field unchanged.
		if (asmfx == null) {
			asmfx = this;
		}
	}
	
	
	public static void CleanUp(){
		if (asmfx == null) { return; }		
		FXchild[] fxarr = asmfx.gameObject.GetComponentsInChildren<FXchild>();
		foreach (FXchild f in fxarr) {
			// Only fade-to-black overlays set b_Finished and stay alive after finishing, while the
			// others destroy themselves, so this removes the black screens that remain.
			if (f.b_Finished) {
				Destroy (f.gameObject);
			}
		}		
	}
	
	
	/*
	=================================================
	Private
	=================================================
	*/
	
	private static bool Assert(GameObject _go = null, string _functionName = ""){
		bool b_Return = true;
		if (asmfx == null){
			b_Return = false;
			if (_go != null){
				St.Log ("ASMFX Assert - asmfx is NULL. Calling " + _go.name + "." + _functionName + "()");
				_go.BroadcastMessage(_functionName);
			}
			else{
				St.Log ("ASMFX Assert - asmfx is NULL. No GameObject to BM.");
			}
		}
		return b_Return;
	}

	private void SA_ShowFlash(float _time = 1f){
		ShowFlash(_time);
	}
	
	private void SA_FadeToBlack(float _time = 1f){
		FadeToBlack(_time);
	}
	
	
	/*
	=================================================
	Public
	=================================================
	*/
	
	public static void ShowFlash(float _time = 1.0f, GameObject _go = null, string _functionName = ""){
		if (!Assert(_go, _functionName)) { return; }

		GameObject go = new GameObject();
		go.name = "FXflash_" + _time;
		go.transform.parent = asmfx.transform;
		FXflash fxf = go.AddComponent<FXflash>();
		fxf.SetCallback(_go, _functionName);		
		fxf.Setup(LoadImageFromString(CYRETIXTextureStrings.BG_White), _time);
	}
	
	
	public static void FadeToBlack(float _time = 1.0f, GameObject _go = null, string _functionName = ""){
		if (!Assert(_go, _functionName)) { return; }
		
		GameObject go = new GameObject();
		go.name = "FXFadeToBlack_" + _time;
		go.transform.parent = asmfx.transform;
		FXflash fxf = go.AddComponent<FXflash>();	
		fxf.SetCallback(_go, _functionName);
		St.Log ("ASMFX FadeToBlack: " + _go + " - " + _functionName);
		// Must be set before Setup, which reads it to start alpha at 0 and raise it to 1.
		fxf.b_FadeTo = true;
		fxf.Setup(LoadImageFromString(CYRETIXTextureStrings.BG_Black), _time);
	}
	
	
	public static void FadeFromBlack(float _time = 1.0f, GameObject _go = null, string _functionName = "") {
		if (!Assert(_go, _functionName)) { return; }
		
		GameObject go = new GameObject();
		go.name = "FXFadeFromBlack_" + _time;
		go.transform.parent = asmfx.transform;
		FXflash fxf = go.AddComponent<FXflash>();
		fxf.SetCallback(_go, _functionName);
		fxf.Setup(LoadImageFromString(CYRETIXTextureStrings.BG_Black), _time);		
	}
	
	
	public static void OpenQuickTransition(float _time = 1.0f, GameObject _go = null, string _functionName = ""){
		FadeFromBlack(_time, _go, _functionName);

	}

	
		
	private static Texture2D LoadImageFromString(string _str){
		byte[] bdata = System.Convert.FromBase64String(_str);				// Get image from string
		Texture2D img = new Texture2D(200,200);
		// LoadImage replaces the 200x200 placeholder size with the decoded image's own size.
		img.LoadImage(bdata);
		return img;
	}
}
