using UnityEngine;

/// <summary>
/// The framework's logging shortcut.
/// </summary>
public class St {

	public static void Log(string _str){
		Debug.Log(_str);
	}
}
