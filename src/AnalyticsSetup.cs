/*
 * A CompSetup part that counts itself as set up at once. Its Activate does nothing, and IsReady
 * returns b_Ready, which starts false and is not set in this class.
 */
using UnityEngine;

public class AnalyticsSetup : CompSetup 
{
	public string Android_ID = string.Empty;
	public string Android_Name = string.Empty;
	public string IOS_ID = string.Empty;
	public string IOS_Name = string.Empty;
	public string Amazon_ID = string.Empty;
	public string Amazon_Name = string.Empty;
	public string WP8_ID = string.Empty;
	public string WP8_Name = string.Empty;

	GameObject m_Analytics;
	bool b_Ready = false;

	public override void Setup()
	{
		PlatformSetup.Log(" AnalyticsSetup - CYRETIX_ANALYTICS not declared.");
		PlatformSetup.AddToTotal();
	}

	public override void Activate()
	{
	}

	public override bool IsReady()
	{
		return b_Ready;
	}
}
