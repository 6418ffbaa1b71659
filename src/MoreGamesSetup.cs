/*
 * Setup only logs that the more-games feature is not declared and calls PlatformSetup.AddToTotal;
 * Activate does nothing.
 */
using UnityEngine;

public class MoreGamesSetup : CompSetup {
    
	public bool AutoGenerate = false;
	
	public string GPlay_URL = string.Empty;
	public string IOS_URL = string.Empty;
	public string Amazon_URL = string.Empty; 
	public string WP8_URL = string.Empty;
	
    // Use this for initialization
    public override void Setup(){
        PlatformSetup.Log("MoreGamesSetup - CYRETIX_MOREGAMES not declared.");
        PlatformSetup.AddToTotal();
    }
    
    
    public override void Activate(){        
    }
	
	
}
