/*
 * A persistent singleton that detects the store platform and coordinates the CompSetup components
 * on its object. Awake keeps only the first instance across scenes, picks the platform and
 * collects the components. Start calls Setup on each, each reports back through AddToTotal, and
 * once the count reaches the total every component is activated. IsReady is true only when every
 * component reports ready.
 */
using UnityEngine;

public class PlatformSetup : MonoBehaviour 
{
	#region PLATFORM
	public bool DEBUGMODE = false;
	public static bool b_InstanceFound = false;
	public static PlatformSetup ps;
	public PlatformType m_Platform;

	public static string PlatformName = string.Empty;
	public static string DeviceName = string.Empty;
	public static string BundleID = string.Empty;
	public static string BundleVersion = string.Empty;
	public static string FBAppURL = string.Empty;
	public static string TwitterAppURL = string.Empty;

	public static PlatformType GetPlatform()
	{
		return ps.m_Platform;
	}
		#endregion

	#region SETUP
	CompSetup[] m_Comps;			// Setup & Notify MGMGR if all have YES!

	int i_SetupComp=0, i_TotalComps=0;


	public static void Log(string _str)
	{
		// Uses ps, so it works only after the first Awake.
		if(ps.DEBUGMODE)
			St.Log("[PlatformSetup] " + _str);
	}

	void Awake()
	{
		if(b_InstanceFound)
		{
			Destroy(this.gameObject);
			return;
		}

		b_InstanceFound = true;
		ps = this;
		DontDestroyOnLoad(gameObject);

		BundleVersion = "1.0";

		// Checked before the runtime switch, so an Amazon Android device is not classed as GPlay.
		if(SystemInfo.deviceModel.Contains("Amazon"))
		{
			PlatformName = "Amazon";
			m_Platform = PlatformType.Amazon;
		}
		else
		{
			switch (Application.platform) 
			{
			case RuntimePlatform.Android:
				PlatformName = "GPlay";
				m_Platform = PlatformType.GPlay;
				break;
			case RuntimePlatform.IPhonePlayer:
				PlatformName = "iOS";
				m_Platform = PlatformType.IOS;
				break;
			// Play mode in the Windows editor follows the WP8 path.
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.WP8Player:
				PlatformName = "WP8";
				m_Platform = PlatformType.WP8;
				break;
			default:
				// Any other runtime, such as the macOS editor, throws here in Awake.
				throw new UnityException("PlatformSetup: Platform " + Application.platform + " Not Supported");
			}
		}

		Log("PlatformSetup.PlatformName " + PlatformName);

		i_SetupComp=0;
		// The total is fixed here; components added later are not counted.
		i_TotalComps = gameObject.GetComponents<CompSetup>().Length;
		m_Comps = gameObject.GetComponents<CompSetup>();
	}
	
	void Start () 
	{
		foreach(CompSetup _cs in m_Comps)
		{
			_cs.Setup();
		}
	}

	public static void AddToTotal()
	{
		ps.i_SetupComp++;
		
		// With three components, the third call makes 3 == 3 and activates all of them inside that
		// Setup call. Later calls pass the total, so they never activate again.
		if(ps.i_SetupComp == ps.i_TotalComps)
		{
			Log("AddToTotal done! Activating");
			foreach(CompSetup _cs in ps.gameObject.GetComponents<CompSetup>())
			{
				_cs.Activate();
			}
		}
	}

	public static bool IsReady()
	{
		for(int i=0; i < ps.m_Comps.Length; i++)
		{
			if(ps.m_Comps[i].IsReady() == false)
				return false;

			// The method returns only after the last component passes; an empty array skips the
			// loop and yields false.
			if(i == (ps.m_Comps.Length -1))		// Last loop passed
				return true;
		}

		return false;
	}
	#endregion
}
