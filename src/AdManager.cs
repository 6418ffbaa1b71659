/*
 * Bridges the game and the ADCP ad service. Start finds the square-ad holder by tag. If ADCP has
 * no instance, the component disables itself; otherwise, when online, it sets a wait flag. Update
 * polls ADCP until it is ready, requests the interstitial and square ads unless the "AdStatus"
 * pref is 1, and then polls until a square arrives and passes its texture and URL to the holder.
 * When an interstitial request cannot be shown, OnInterstitialClosed is still broadcast so callers
 * can carry on.
 */
using UnityEngine;

/**
    *	Provides a mediation layer between the game and the ADCP class.
    **/
public class AdManager : MonoBehaviour {

	public SquareAdBH m_SQ;
	public SquareAdBH m_Bnr;

	public bool b_Wait4ADCP = false;
	public bool b_HasBanner = false;
	public bool b_AutoShowBanner = false;
	bool b_LoadingBanner = false;
	public bool b_NeedSquare = false;
	public bool b_AutoShowSquare = false;
	bool b_LoadingSquare = false;
	public bool b_NeedInterstitial = false;
	bool b_LoadingInterstitial = false, b_InterstitialShown = false;


	/// <summary>
	/// Set by whichever instance ran Awake last; the static wrappers ToggleSquareAd and
	/// ShowInterstitialAd call through it.
	/// </summary>
	static AdManager mgr;

	void Awake()
	{
		mgr = this;
	}

	void FindSQ()
	{
		// The first FindWithTag is only an existence check through UnityEngine.Object's bool
		// conversion. A found holder is hidden unless auto-show is on.
		m_SQ = GameObject.FindWithTag("squareAD") ? GameObject.FindWithTag("squareAD").GetComponent<SquareAdBH>() : null;
		if(m_SQ != null)
			if(!b_AutoShowSquare)
				m_SQ.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () 
	{
		FindSQ();

		if(ADCP.GetInstance() == null)	// Platform exclusion
		{
			// A disabled component gets no Update, so no ad is ever requested on this platform.
			this.enabled = false;
			return;
		}

		if(!CYRETIX.ConnectionMGR.HasInternet)
		{
			// Offline, the holder gets default content and b_Wait4ADCP stays false, so Update
			// never loads ads in this session.
			St.Log("AdManager No connection!");
			if(m_SQ != null)
				m_SQ.SetDefault();
		}
		else
			b_Wait4ADCP = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(b_Wait4ADCP)
			if(ADCP.IsReadyToLoad())
			{
				b_Wait4ADCP = false;
				// An AdStatus of 1 skips every request; the square polling loop honours the same
				// value.
				if(PlayerPrefs.GetInt("AdStatus", 0) != 1)
				{
					ADCP.Log("ADCP.IsReady() Loading ads!");
					if(b_NeedInterstitial)
					{
						if(!ADCP.HasInterstitialAd(true))
						{
							b_LoadingInterstitial = true;
							ADCP.LoadInterstitialAd();
						}
						else
							ADCP.Log("ADCP.HasInterstitialAd!");
					}

					if(b_NeedSquare)
					{
						if(m_SQ == null)
						{
							b_NeedSquare = false;
							// Leaving Update here also skips this frame's square polling.
							return;
						}

						ADCP.Log("LoadSquare");
						b_LoadingSquare = true;
						ADCP.LoadSquareAd();
					}
				}
			}

		// Polls every frame until a square ad exists. Setting AdStatus to 1 clears the flag, but
		// the HasSquareAd check below still runs once in that frame.
		if(b_LoadingSquare)
		{
			if(PlayerPrefs.GetInt("AdStatus", 0) == 1)
				b_LoadingSquare = false;
			if(ADCP.HasSquareAd(true))
			{
				b_LoadingSquare = false;
				// The holder is activated so Setup can run on it, then hidden again when auto-show
				// is off.
				m_SQ.gameObject.SetActive(true);
				m_SQ.Setup(ADCP.GetSquareTexture(), ADCP.GetSquareURL());
				if(b_AutoShowSquare)
					m_SQ.Toggle(true);
				else
					m_SQ.gameObject.SetActive(false);
			}
		}
	}
	
	void ToggleBanner(bool b)
	{
		if(b_HasBanner)
			m_Bnr.Toggle(b);
	}
	
	public void ToggleSquare(bool b)
	{
		// Does nothing unless a square was requested and its holder found. Hiding also clears
		// auto-show, so later loads stay hidden.
		if(b_NeedSquare && m_SQ != null)
		{
			if(b)
			{
				m_SQ.gameObject.SetActive(b);
				m_SQ.Toggle(b);
			}
			else
			{
				b_AutoShowSquare = false;
				m_SQ.Toggle(b);
				m_SQ.gameObject.SetActive(b);
			}
		}
	}
	
	public static void ToggleSquareAd(bool b)
	{
		mgr.ToggleSquare(b);
	}

	void HasSquare(GameObject go)
	{
		// Sends true when AdStatus is 0, its default when unset, and false otherwise.
		go.BroadcastMessage("SetSquareAdStatus", (PlayerPrefs.GetInt("AdStatus", 0) == 0) );
	}
		
	public bool HasInterstitial()
	{
		return ADCP.HasInterstitialAd(true);
	}
	
	// Interstitial Ad manager hook for GUI buttons
	void ShowInterstitialAd()
	{
		ShowInterstitial();
	}
	
	public static void ShowInterstitialAd(GameObject _go)
	{
		mgr.ShowInterstitial(_go);
	}

	public void ShowInterstitial (GameObject go = null )
	{	
		ADCP.Log("AdManager.ShowInterstitial with " + go);
		if(!b_NeedInterstitial)
		{
			ADCP.Log("Can't Show Interstitial - b_NeedInterstitial is false!");
			BM(go);
			return;
		}

		if(ADCP.HasInterstitialAd(true))
		{
			ADCP.Log("AdController SHOWInterstitial");
			b_InterstitialShown = true;
			if(go == null)
				ADCP.ShowInterstitialAd(gameObject);
			else
				ADCP.ShowInterstitialAd(go);
		}
		else
		{
			ADCP.Log("AdController No Interstitial found! :(");
			BM(go);
		}

	}

	void BM(GameObject go)
	{
		// Clears the shown flag, then broadcasts OnInterstitialClosed through the given object's
		// hierarchy, or through this object's when none is given.
		b_InterstitialShown = false;
		if(go!=null)
			go.BroadcastMessage("OnInterstitialClosed");
		else
			gameObject.BroadcastMessage("OnInterstitialClosed");
	}
}
