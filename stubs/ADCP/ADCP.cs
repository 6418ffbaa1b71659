// Stand-in for the ADCP ad service plug-in. No ad network is reached: a requested ad is available
// a moment (one second of game time) later, its texture is a blank placeholder, its URL a setting
// (ADCP_SQUARE_URL, by default a page on this machine), and an interstitial closes as it is shown.
using System;
using UnityEngine;

public class ADCP
{
	static ADCP instance;
	static float f_SquareAt = -1f, f_InterstitialAt = -1f;

	public static string SquareURL = Environment.GetEnvironmentVariable("ADCP_SQUARE_URL") ?? "http://localhost/ads/square";

	public static ADCP GetInstance() { return instance; }

	public static void Activate()
	{
		instance = new ADCP();
		Log("activated");
	}

	internal static void Reset()
	{
		instance = null;
		f_SquareAt = f_InterstitialAt = -1f;
	}

	public static bool IsReady() { return instance != null; }
	public static bool IsReadyToLoad() { return instance != null; }

	public static void LoadSquareAd() { f_SquareAt = Time.time + 1f; }
	public static void LoadInterstitialAd() { f_InterstitialAt = Time.time + 1f; }

	public static bool HasSquareAd(bool _check) { return f_SquareAt >= 0 && Time.time >= f_SquareAt; }
	public static bool HasInterstitialAd(bool _check) { return f_InterstitialAt >= 0 && Time.time >= f_InterstitialAt; }

	public static Texture2D GetSquareTexture() { return new Texture2D(200, 200) { name = "square_ad" }; }
	public static string GetSquareURL() { return SquareURL; }

	/// <summary>Shows the interstitial, uses it up and, as it closes, tells the target.</summary>
	public static void ShowInterstitialAd(GameObject _go)
	{
		Log("showing interstitial");
		f_InterstitialAt = -1f;
		_go.BroadcastMessage("OnInterstitialClosed");
	}

	public static void Log(string _str) { Debug.Log("[ADCP] " + _str); }
}
