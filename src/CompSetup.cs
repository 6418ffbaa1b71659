using UnityEngine;

public class CompSetup : MonoBehaviour {

	/*
	A CompSetup instance is a Controller component which is added to a GameObject.
	The CompSetup script provides an interface that allows it to be setup from any class, including the Controller class or Controller2D class.
	CYRETIX Demo projects utilize a number of Controller components with the CYRETIX Unity Framework, to impart a broad set of features without including complex dependencies.	
	*/

	public virtual void Setup(){
	}
	
	public virtual void Activate(){
	}
	
	/// <summary>
	/// The base version always reports that it is not ready.
	/// </summary>
	public virtual bool IsReady(){
		return false;
	}
}
