/*
 * A CompSetup part that counts itself as set up at once through PlatformSetup.AddToTotal and
 * forwards activation and readiness to ADCP. The per-store ID fields are not read in this class.
 */
using UnityEngine;

public class AdSetup : CompSetup 
{
	public string GPlay_BannerID = string.Empty;
	public string GPlay_InterstitialID = string.Empty;
	public string IOS_BannerID = string.Empty;
	public string IOS_InterstitialID = string.Empty;
	public string Amazon_BannerID = string.Empty;
	public string Amazon_InterstitialID = string.Empty;

	public string WP8_BannerID = string.Empty;
	public string WP8_InterstitialID = string.Empty;

	public string MoreGamersID = string.Empty;

	public override void Setup()
	{
		PlatformSetup.Log("AdSetup - CYRETIX_ADS not declared.");
		PlatformSetup.AddToTotal();
	}

	public override void Activate()
	{
		ADCP.Activate();
	}

	public override bool IsReady()
	{
		return ADCP.IsReady();
	}
}
