/*
 * AdClicked logs the static sURL and calls FOG.API.GoToMore.
 */
using UnityEngine;

public class MoreGamesBTN : MonoBehaviour {
    
    public static string sURL;
    
    void AdClicked()
    {        
        St.Log ("AdClicked! " + sURL);
        FOG.API.GoToMore();
    }
}
