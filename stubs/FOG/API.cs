// Stand-in for the publisher's FOG API: opens links through Application.OpenURL. The more-games
// page is a setting (FOG_MORE_URL, by default a page on this machine).
using System;
using UnityEngine;

namespace FOG
{
	public static class API
	{
		public static string MoreGamesURL = Environment.GetEnvironmentVariable("FOG_MORE_URL") ?? "http://localhost/more-games";

		public static void GoToURL(string url) { Application.OpenURL(url); }

		public static void GoToMore() { GoToURL(MoreGamesURL); }
	}
}
