/*
 * Shows a clickable ad texture framed by a child named BG that is sized to the ad, and opens sURL
 * through FOG.API.GoToURL when clicked.
 */
using UnityEngine;

public class SquareAdBH : MonoBehaviour {

    public Texture2D t_DefaultImage;
    protected Texture2D tImage;

    protected string sURL;
	public bool b_Setup = false;
	public bool b_Shown = false;

    public UIWidget BG;
    public UITexture AD;
    private Rect PI;

    protected virtual void Awake()
    {
		AD = GetComponentInChildren<UITexture>();		
        BG = transform.Find("BG").GetComponent<UIWidget>();
	
		// Adds a BoxCollider if the object has none, then makes it a trigger.
		if (GetComponent<BoxCollider>() == null) {
            gameObject.AddComponent<BoxCollider>();
        }
        GetComponent<BoxCollider>().isTrigger = true;
    }

    void Start()
    {
        SetDefault();
    }

    public void SetDefault()
    {
        Setup(t_DefaultImage, sURL);
        Toggle(true);
    }

    public virtual void Setup(Texture2D t2d, string url)
    {
        tImage = t2d;
        sURL = url;
        
        // A null image keeps the texture already on AD.
        if (tImage != null)
		{                                    
			AD.mainTexture = tImage;
		}

        // The frame is 10% larger than the ad, so a 200x100 ad gets a 220x110 BG, while the
        // collider matches the ad alone.
        BG.width = (int)(AD.width * 1.1f);
        BG.height = (int)(AD.height * 1.1f);

		GetComponent<BoxCollider>().size = new Vector3(AD.width, AD.height, 1);
        
        b_Setup = true;
    }

    void OnClick(){
        AdClick();
    }
    
    protected virtual void AdClick(){
        St.Log ("Ad clicked!");
        FOG.API.GoToURL(sURL);
    }

    public virtual void Toggle(bool b){

        // Children receive the requested value before the checks below, so they may get true while
        // the ad stays hidden.
        gameObject.BroadcastMessage("OnToggle", b);

        St.Log ("SquareAdBH toggle " + b);
		
		// An AdStatus preference of 1, or a call before Setup has run, forces the ad hidden.
		if (PlayerPrefs.GetInt("AdStatus", 0) == 1)
		{
			b = false;
		}
		
        if (!b_Setup){
            b = false;
        }
        
        BG.enabled = b;
        AD.enabled = b;
        GetComponent<BoxCollider>().enabled = b;
        b_Shown = b;
    }
}
