using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the start does, from a clean player, and plays it through typed commands.</summary>
static class Play
{
	public static StringWriter Log;

	public static GameManager Start(string scene = "game", bool offline = false, Action beforeFirstFrame = null)
	{
		Engine.Reset();
		PlatformSetup.b_InstanceFound = false;
		GameManager.canMoveRow = false;
		GameManager.totalScore = 0;
		Screen.width = 960;
		Screen.height = 640;
		SystemInfo.deviceModel = "PC";
		UnityEngine.Random.seed = 7;
		Log = new StringWriter();
		Console.SetOut(Log);
		Program.Start(scene, offline);
		if (beforeFirstFrame != null) beforeFirstFrame();
		Engine.Step();
		return Object.FindObjectOfType(typeof(GameManager)) as GameManager;
	}

	/// <summary>The first stage, dealt through the tutorial's button.</summary>
	public static GameManager Deal()
	{
		GameManager gm = Start();
		Do("tap btn_tutorial");
		Settle(gm);
		return gm;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Run(c);
	}

	/// <summary>Steps until the board has been still for longer than Checking's last wait.</summary>
	public static void Settle(GameManager gm)
	{
		for (int quiet = 0, i = 0; quiet < 20 && i < 900; i++)
		{
			Engine.Step();
			quiet = gm.canClick && gm.hitA == null && !gm.bRep ? quiet + 1 : 0;
		}
	}

	public static int Count(string text) { return Log.ToString().Split('\n').Count(l => l.Contains(text)); }

	public static int[][] Copy(int[][] s) { return s.Select(c => (int[])c.Clone()).ToArray(); }

	public static bool HasLine(int[][] s)
	{
		for (int x = 0; x < s.Length; x++)
			for (int y = 0; y < s[x].Length; y++)
				if (s[x][y] > 0 && ((x + 2 < s.Length && s[x + 1][y] == s[x][y] && s[x + 2][y] == s[x][y]) || (y + 2 < s[x].Length && s[x][y + 1] == s[x][y] && s[x][y + 2] == s[x][y])))
					return true;
		return false;
	}

	/// <summary>Two neighbouring sweets of other kinds whose swap does or does not make a line.</summary>
	public static int[] FindSwap(GameManager gm, bool makesLine)
	{
		int[][] s = gm.levelState;
		for (int x = 0; x < s.Length; x++)
			for (int y = 0; y < s[x].Length; y++)
				foreach (int[] n in new[] { new[] { x + 1, y }, new[] { x, y + 1 } })
				{
					if (n[0] >= s.Length || n[1] >= s[x].Length || s[x][y] < 1 || s[n[0]][n[1]] < 1 || s[x][y] == s[n[0]][n[1]]) continue;
					int[][] t = Copy(s);
					t[x][y] = s[n[0]][n[1]];
					t[n[0]][n[1]] = s[x][y];
					if (HasLine(t) == makesLine) return new[] { x, y, n[0], n[1] };
				}
		return null;
	}

	public static void Swap(int[] p)
	{
		Do("tap item_" + p[0] + "_" + p[1], "tap item_" + p[2] + "_" + p[3]);
	}

	/// <summary>A board with no move left: no kind repeats beside itself or one place further.</summary>
	public static void NoMoves(GameManager gm)
	{
		for (int x = 0; x < gm.lvlW; x++)
			for (int y = 0; y < gm.lvlH; y++)
				if (gm.levelState[x][y] > 0) gm.levelState[x][y] = (x + 2 * y) % 4 + 1;
	}
}
