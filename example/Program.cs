/*
 * Plays the game from the console. Main takes a scene name and an offline flag from the arguments,
 * and Start registers the scenes and sets platform state. One Engine.Step then runs the first
 * frame before typed commands are read. Run turns each command into input spread over frames: Tap
 * and Drag change Input and step the Engine between changes so scripts see each phase, and Locate
 * turns object names into screen points. Show reads the live scene back as text.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: does the Unity host's part. It builds the first scene, steps the frames and takes a
/// person's input as typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// The first argument not starting with "--" names the scene, or "game" if there is none,
		// and "--offline" anywhere turns on offline mode: "end --offline" loads "end" with no
		// reachability.
		Start(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "game", args.Contains("--offline"));
		Engine.Step();
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
	}

	/// <summary>Loads the first scene; its first frame is the caller's next step.</summary>
	public static void Start(string scene, bool offline)
	{
		Scenes.Register();
		Application.platform = RuntimePlatform.Android;
		// ConnectionMGR.HasInternet reads this, so it is false only when offline is true.
		Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.LoadNow(scene);
	}

	public static void Frames(float seconds)
	{
		// Frames are counted at 30 a second and rounded: "wait 0.5" steps 15 frames, while "wait
		// 0.01" or a negative time steps none.
		for (int i = 0; i < (int)Math.Round(seconds * 30); i++)
			Engine.Step();
	}

	/// <summary>Runs one typed command; an unknown command or name prints a line and changes nothing.</summary>
	public static void Run(string line)
	{
		// A null separator array splits on any whitespace and empty entries are dropped, so "  tap
		// 10 20 " gives the words tap, 10 and 20.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		float a, b;
		int width, height;
		Vector3 at;
		switch (w[0])
		{
			case "tap":
				// The invariant culture makes "1.5" parse whatever the locale; a single word is
				// taken as an object name instead.
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b))
					Tap(new Vector3(a, b, 0));
				else if (w.Length == 2 && Locate(w[1], out at))
					Tap(at);
				// Tap and drag return even when their words don't fit, so a malformed one prints
				// nothing unless Locate failed.
				return;
			case "drag":
				if (w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out a) && Locate(w[1], out at))
					Drag(at, a);
				return;
			case "key":
				if (w.Length == 2 && (w[1] == "right" || w[1] == "left"))
				{
					Input.ReleaseKey(w[1] == "right" ? KeyCode.RightArrow : KeyCode.LeftArrow);
					Engine.Step();
					return;
				}
				break;
			case "wait":
				if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a))
				{
					Frames(a);
					return;
				}
				break;
			case "screen":
				if (w.Length == 3 && int.TryParse(w[1], out width) && int.TryParse(w[2], out height))
				{
					Screen.width = width;
					Screen.height = height;
					Engine.Step();
					return;
				}
				break;
			case "show":
				Console.Write(Show());
				return;
		}
		// Reached from an unknown first word and from each break above where the words didn't fit.
		Console.WriteLine("unknown command: " + line.Trim());
	}

	/// <summary>The screen point of an active object, through the camera that shows its layer.</summary>
	static bool Locate(string name, out Vector3 at)
	{
		at = Vector3.zero;
		GameObject go = GameObject.Find(name);
		// Uses the first camera whose culling mask has the object's layer bit, so in these scenes
		// UI-layer objects go to the UI camera and the rest to the main camera. A missing or
		// inactive object also leaves cam null, since Find skips inactive objects.
		Camera cam = go == null ? null : Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => (c.cullingMask & (1 << go.layer)) != 0);
		if (cam == null)
		{
			Console.WriteLine("no object named " + name + " on screen");
			return false;
		}
		at = cam.WorldToScreenPoint(go.transform.position);
		return true;
	}

	/// <summary>Press and release; a scene the tap loads starts in one more frame, as the screen shows it.</summary>
	static void Tap(Vector3 at)
	{
		// A change in Engine.Loads means the tap loaded a scene, and one more step runs that
		// scene's first frame.
		int loads = Engine.Loads;
		Input.Press(at);
		Engine.Step();
		Input.Release(at);
		Engine.Step();
		if (Engine.Loads != loads) Engine.Step();
	}

	static void Drag(Vector3 at, float dx)
	{
		Input.Press(at);
		Engine.Step();
		// Ten equal moves, one frame each: from x 200 with dx 100 the pointer passes 210, 220 …
		// 300 and is released there, twelve frames in all.
		for (int i = 1; i <= 10; i++)
		{
			Input.mousePosition = at + new Vector3(dx * i / 10, 0, 0);
			Engine.Step();
		}
		Input.Release(Input.mousePosition);
		Engine.Step();
	}

	/// <summary>The screen as text; sounds and URLs are those since the last show.</summary>
	public static string Show()
	{
		System.Text.StringBuilder s = new System.Text.StringBuilder();
		s.AppendLine("== scene " + Application.loadedLevelName + " ==");
		GameManager gm = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		if (gm != null)
		{
			s.AppendLine("level " + gm.txtLevel.text + "  time " + gm.txtTime.text + "  score " + gm.txtScore.text);
			if (gm.lvlW > 0)
			{
				s.AppendLine("board (kind; > selected, # cell covered, ! hint):");
				for (int j = 0; j < gm.lvlH; j++)
				{
					for (int i = 0; i < gm.lvlW; i++)
					{
						Transform item = gm.itemTable[i][j];
						// "." marks a place where levelState is 0, "-" a place with no sweet;
						// otherwise the texture name without its "choco_" prefix is shown.
						string kind = gm.levelState[i][j] == 0 ? "." : item == null ? "-" : item.renderer.material.mainTexture.name.Replace("choco_", "");
						s.Append(item != null && item.renderer.materials[1].mainTexture.name == "back_sel" ? ">" : " ");
						s.Append(kind + (gm.cellState[i][j] != 0 ? "#" : " ") + (item != null && item.animation.playing == "hint_blink" ? "!" : " "));
					}
					s.AppendLine();
				}
			}
			// Only panels active in the hierarchy are listed, because GameObject.Find skips
			// inactive ones.
			s.AppendLine("panels up: " + string.Join(" ", new[] { "levelTutorial", "levelComplete", "levelFail", "levelPause", "nmmPanel" }.Where(p => GameObject.Find(p) != null)));
			s.AppendLine("sweets " + (GameObject.FindGameObjectsWithTag("item").Any(g => !g.renderer.enabled) ? "hidden" : "shown") + ", time scale " + Time.timeScale + (GameManager.canMoveRow ? ", row slide armed" : ""));
		}
		foreach (string box in Engine.Boxes)
			s.AppendLine(box);
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
			s.AppendLine("text " + t.name + " \"" + t.text + "\" at " + t.pixelOffset + " size " + t.fontSize + (t.enabled ? "" : " (hidden)"));
		foreach (GUITexture t in Object.FindObjectsOfType(typeof(GUITexture)))
			s.AppendLine("texture " + t.name + " " + (t.texture == null ? "" : t.texture.name) + " inset " + t.pixelInset);
		foreach (CYRETIXButton b in Object.FindObjectsOfType(typeof(CYRETIXButton)))
		{
			UIWidget w = b.GetComponent<UIWidget>();
			s.AppendLine("control " + b.name + " " + (w is UISprite ? ((UISprite)w).spriteName + " " : "") + "alpha " + w.alpha + (b.transform.localScale != Vector3.one ? " scale " + b.transform.localScale : "")
				+ (b.m_Label != null ? " label alpha " + b.m_Label.alpha : "") + (b.collider.enabled ? "" : " (off)"));
		}
		if (Object.FindObjectOfType(typeof(LordPanelBH)) != null && !LordPanelBH.CanTouch())
			s.AppendLine("touch locked");
		SquareAdBH sq = Object.FindObjectOfType(typeof(SquareAdBH)) as SquareAdBH;
		if (gm != null)
			s.AppendLine("square ad: " + (sq == null || !sq.b_Shown ? "hidden" : "shown " + sq.AD.mainTexture.name));
		s.AppendLine("sounds: " + string.Join(", ", Engine.Sounds));
		s.AppendLine("urls: " + string.Join(", ", Engine.Urls));
		// Clearing here is what limits the next Show to sounds and URLs added after this one.
		Engine.Sounds.Clear();
		Engine.Urls.Clear();
		return s.ToString();
	}
}
