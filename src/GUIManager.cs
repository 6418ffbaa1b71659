/*
 * Routes named button actions to the scene's GameManager. Start looks up the manager, then
 * ButtonAction switches on the action string to load the "game" scene, restart the current stage,
 * pause it, or spend one continue.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour 
{
    public GameManager manager;

	public List<GUIButton> buttons = new List<GUIButton>();
	public List<GUIButton> keys = new List<GUIButton>();
    public List<GUITexture> levelTexs = new List<GUITexture>();
    public GUIButton touchedButton;

    public Ray ray;
    public RaycastHit hit;
    public LayerMask hitLayer;

    private bool keyDown;

	void Start () {
        // Start has to run before ButtonAction, since every case except btn_start dereferences
        // manager.
        manager = FindObjectOfType(typeof(GameManager)) as GameManager;
        St.Log(manager.transform.name);
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

	public void ButtonAction(string act)
	{

        switch (act)
        {
            case "btn_start":
                Application.LoadLevel("game");
            break;
            // The tutorial, complete and fail buttons all restart the stage the same way.
            case "btn_tutorial":
                manager.StartStage();
                break;

            case "btn_complete":
                manager.StartStage();
                break;

            case "btn_fail":
                manager.StartStage();
                break;

            case "btn_pause":
                manager.PauseStage();
                break;

            case "btn_continue":
                // A continue is spent only while at least one is left. With 2 left, the count
                // becomes 1, the touched button shows " 1", the stage restarts and the text is
                // hidden. The caller must set touchedButton first.
                if(manager.nContinue > 0)
                {
                    manager.nContinue--;
                    touchedButton.guiText.text = " " + manager.nContinue;
                    manager.StartStage();
                    touchedButton.guiText.enabled = false;
                }
                break;
            case "_milk":
               
                break;    
          }
	}
	
    
    public void KeyAction(string act)
    {
        
      
    }

    public void CompleteStage(int nowScore)
    {
       
        
    }

    public void FailStage(int nowScore)
    {
       

       
    }


}
