/*
 * Builds each scene in code when Engine loads it by name; Register maps "game", "end" and "fxdemo"
 * to their builders. The helpers make objects, legacy GUI texts placed by screen pixel with a
 * matching world position, and NGUI widgets and buttons placed by pixel offset. BuildGame first
 * creates the camera, audio, GUI, prefabs, panels and controls, then hands references to them to
 * GameManager and the other components.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes "game", "end" and "fxdemo", built in code with the game's own classes as the editor's
/// scene files would hold them: objects, components, inspector values and prefabs. No game rule
/// lives here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Layer 5 is seen only by the UI camera and hidden from the main camera; layer 8 holds the
	/// sweets and gives GameManager's hitLayer, 1 &lt;&lt; 8 = 256.
	/// </summary>
	public const int UILayer = 5, ItemLayer = 8;
	// The main camera looks down on the board: 6 units are half the screen's height.
	const float WorldPerPixel = 6f / 320f;

	public static void Register()
	{
		Engine.RegisterScene("game", BuildGame);
		Engine.RegisterScene("end", BuildEnd);
		Engine.RegisterScene("fxdemo", BuildFxdemo);
	}

	/// <summary>
	/// A child copies its parent's layer when it is made, so a parent's layer must be set before
	/// its children are created.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.SetActive(active);
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip(name, 0.3f); }
	/// <summary>
	/// The "as" cast gives null when the resource is missing or is not a Texture2D, and the field
	/// then holds null.
	/// </summary>
	static Texture2D Art(string name) { return Resources.Load(name) as Texture2D; }

	static void MainCamera(float size)
	{
		GameObject cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		// Ten units up and turned 90 degrees about x, the camera looks straight down; its mask
		// shows every layer but the UI layer.
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Camera c = cam.AddComponent<Camera>();
		c.orthographicSize = size;
		c.cullingMask = ~(1 << UILayer);
	}

	/// <summary>A legacy GUI element placed at a screen point, over a collider the main camera sees there.</summary>
	static GUIText Text(string name, GameObject parent, float sx, float sy, string text, bool button = false)
	{
		GameObject go = Obj(name, parent);
		// Pixels map to the board plane around the centre 480,320: sx 880, sy 560 give x (880 -
		// 480) * 6/320 = 7.5 and z (560 - 320) * 6/320 = 4.5, at height 5, below the camera at 10.
		go.transform.position = new Vector3((sx - 480) * WorldPerPixel, 5, (sy - 320) * WorldPerPixel);
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		t.fontSize = 20;
		t.pixelOffset = new Vector2(sx, sy);
		if (button)
		{
			go.AddComponent<GUIButton>();
			// 2 by 1 world units is about 107 by 53 screen pixels at 6/320 units a pixel.
			go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 1);
		}
		return t;
	}

	/// <summary>An NGUI widget at a pixel offset from the screen's centre.</summary>
	static T Widget<T>(string name, GameObject parent, float x, float y, int w, int h) where T : UIWidget
	{
		GameObject go = Obj(name, parent);
		// In UI Root space one unit is one pixel, so x 400, y -220 sits 400 pixels right of and
		// 220 below the centre.
		go.transform.localPosition = new Vector3(x, y, 0);
		T widget = go.AddComponent<T>();
		widget.width = w;
		widget.height = h;
		return widget;
	}

	static T Button<T>(string name, GameObject parent, float x, float y, ASMBTN_AnimType anim, GameObject target, string command) where T : CYRETIXButton
	{
		// Every button is a 160 by 60 sprite named after its object, plays "click" and is not
		// unique unless the caller changes b_Unique.
		UISprite sprite = Widget<UISprite>(name, parent, x, y, 160, 60);
		sprite.spriteName = name;
		T btn = sprite.gameObject.AddComponent<T>();
		btn.m_AnimType = anim;
		btn.go_Target = target;
		btn.str_Command = command;
		btn.str_SoundToPlay = "click";
		btn.b_Unique = false;
		return btn;
	}

	static void BuildGame()
	{
		// The first scene's PlatformSetup persists; the copy in a reloaded scene removes itself.
		GameObject platform = Obj("PlatformSetup");
		platform.AddComponent<PlatformSetup>().DEBUGMODE = true;
		platform.AddComponent<AdSetup>();
		platform.AddComponent<AnalyticsSetup>();
		platform.AddComponent<MoreGamesSetup>();

		MainCamera(6f);

		GameObject audioStore = Obj("AudioStore");
		audioStore.AddComponent<AudioSource>();
		List<AudioPack> packs = new List<AudioPack>();
		foreach (string s in new[] { "selectJ", "moveJ", "bite", "rowdrag", "burst", "click" })
			packs.Add(new AudioPack { name = s, clip = Clip(s) });
		audioStore.AddComponent<AudioStore>().store = packs.ToArray();

		GameObject scale = Obj("GUIScale");
		GUIScale guiScale = scale.AddComponent<GUIScale>();
		// The size the scene is laid out for; GUIScale.Start scales it to the screen it loads on.
		guiScale.baseResolution = new Vector2(960, 640);
		guiScale.pTexs = new[] { new Texture2D(160, 50) { name = "logo" } };
		GameObject logo = Obj("logo");
		GUITexture logoTex = logo.AddComponent<GUITexture>();
		logoTex.texture = Art("logo");
		// The inset matches the 160 by 50 pTexs entry and is centred: 400 + 160 / 2 = 480, half of
		// 960.
		logoTex.pixelInset = new Rect(400, 580, 160, 50);
		Text("title", null, 480, 620, "Sweets");

		// The NGUI layer: the UI camera shows one unit a pixel, centred on the screen.
		GameObject uiRoot = Obj("UI Root");
		// Set before Camera and Panel are made, so they and everything under them get layer 5.
		uiRoot.layer = UILayer;
		GameObject uiCam = Obj("Camera", uiRoot);
		uiCam.transform.localPosition = new Vector3(0, 0, -10);
		Camera cam = uiCam.AddComponent<Camera>();
		cam.orthographicSize = 320;
		cam.cullingMask = 1 << UILayer;
		uiCam.AddComponent<UICamera>();
		GameObject panel = Obj("Panel", uiRoot);
		panel.AddComponent<UIPanel>();
		panel.AddComponent<LordPanelBH>();

		UILabel txtLevel = Widget<UILabel>("txtLevel", panel, -300, 290, 100, 30);
		UILabel txtTime = Widget<UILabel>("txtTime", panel, 0, 290, 100, 30);
		UILabel txtScore = Widget<UILabel>("txtScore", panel, 300, 290, 100, 30);

		GameObject square = Obj("SquareAd", panel);
		square.transform.localPosition = new Vector3(400, -220, 0);
		square.tag = "squareAD";
		square.AddComponent<SquareAdBH>().t_DefaultImage = Art("square_default");
		Widget<UIWidget>("BG", square, 0, 0, 120, 120);
		Widget<UITexture>("AD", square, 0, 0, 120, 120);

		GameObject adManager = Obj("AdManager");
		AdManager ads = adManager.AddComponent<AdManager>();
		ads.b_NeedSquare = ads.b_AutoShowSquare = ads.b_NeedInterstitial = true;

		// Prefabs: a sweet, the cell under it and the score popup.
		GameObject item = Engine.Prefab("item");
		item.tag = "item";
		item.layer = ItemLayer;
		Renderer itemRenderer = item.AddComponent<Renderer>();
		// Show reads the selection background from the second material, which starts as
		// "back_empty" and reads "back_sel" when selected.
		itemRenderer.materials = new[] { new Material(), new Material() };
		itemRenderer.materials[1].mainTexture = Art("back_empty");
		item.AddComponent<BoxCollider>().size = new Vector3(0.9f, 0.9f, 0.9f);
		item.AddComponent<Animation>();
		GameObject cell = Engine.Prefab("cell");
		cell.tag = "cell";
		cell.AddComponent<Renderer>().material.mainTexture = Art("back_0");
		GameObject score = Engine.Prefab("score");
		score.AddComponent<ScorePopupBH>();

		GameObject milk = Obj("milkBottle");
		milk.transform.position = new Vector3(-7.5f, 0, -4.5f);
		Renderer milkBottle = milk.AddComponent<Renderer>();
		milkBottle.material.SetFloat("_Cutoff", 1f);
		GUIText txtMilk = Text("txtMilk", null, 80, 60, "Slide a row!");
		txtMilk.enabled = false;

		// Legacy GUI panels and buttons, in the columns beside the board.
		GameObject levelTutorial = Obj("levelTutorial");
		Text("tutorialText", levelTutorial, 880, 600, "Swap sweets to make lines of three");
		Text("btn_tutorial", levelTutorial, 880, 560, "Play", true);
		// Only levelTutorial starts active; the complete, fail and pause panels start inactive, so
		// Show lists just the tutorial at first.
		GameObject levelComplete = Obj("levelComplete", null, false);
		Text("btn_complete", levelComplete, 880, 480, "Next", true);
		GUIText stageScore = Text("stageScore", levelComplete, 880, 440, "");
		GameObject levelFail = Obj("levelFail", null, false);
		Text("btn_fail", levelFail, 880, 400, "Retry", true);
		Text("btn_continue", levelFail, 880, 320, " 6", true);
		GameObject levelPause = Obj("levelPause", null, false);
		Text("pauseText", levelPause, 480, 320, "Paused");
		Text("btn_pause", null, 80, 560, "Pause", true);
		Text("btn_start", null, 80, 480, "Restart", true);

		GameObject gmObj = Obj("GameManager");
		GameManager gm = gmObj.AddComponent<GameManager>();
		gmObj.AddComponent<CYRETIX_CHCheat>();
		// A new list, so adding or removing entries leaves the static GameStage.quests array as it
		// is.
		gm.questOrder = new List<QuestOrder>(GameStage.quests);
		gm.itemPrefab = item;
		gm.cellPrefab = cell;
		gm.scorePrefab = score;
		gm.hitLayer = 1 << ItemLayer;
		gm.txtTime = txtTime;
		gm.txtScore = txtScore;
		gm.txtLevel = txtLevel;
		gm.txtMilk = txtMilk;
		gm.milkBottle = milkBottle;
		gm.levelTutorial = levelTutorial;
		gm.levelComplete = levelComplete;
		gm.levelFail = levelFail;
		gm.levelPause = levelPause;
		Obj("GUIManager").AddComponent<GUIManager>();
		Obj("CompleteStage").AddComponent<CompleteStageBH>().txtStageScore = stageScore;

		GameObject nmm = Obj("NMM", panel);
		// The panel starts inactive under NMM and is handed to NMMBH; its shuffle button sends
		// "Shuffle" back to NMM.
		GameObject nmmPanel = Obj("nmmPanel", nmm, false);
		nmm.AddComponent<NMMBH>().go_Panel = nmmPanel;
		Widget<UILabel>("nmmText", nmmPanel, 400, 0, 200, 30).text = "No more moves";
		Button<CYRETIXButton>("btn_shuffle", nmmPanel, 400, -80, ASMBTN_AnimType.TOUCH_BOUNCE, nmm, "Shuffle");

		// NGUI controls in the left column.
		SpriteBTN resume = Button<SpriteBTN>("btn_resume", panel, -400, 0, ASMBTN_AnimType.None, gmObj, "ResumeStage");
		resume.spriteNames = new[] { "btn_resume", "btn_resume_down" };
		SelectableBTN sound = Button<SelectableBTN>("btn_sound", panel, -400, -80, ASMBTN_AnimType.RIGHT_BOUNCE, null, string.Empty);
		Widget<UISprite>("Icon", sound.gameObject, 0, 0, 40, 40).spriteName = "icon_sound";
		Widget<UILabel>("Label", sound.gameObject, 0, -20, 100, 20).text = "Sound";
		CYRETIXButton more = Button<CYRETIXButton>("btn_more", panel, -400, -160, ASMBTN_AnimType.LEFT_BOUNCE, null, "AdClicked");
		// Button gave this one a null target, so it is pointed at itself here and b_Unique is
		// turned on.
		more.go_Target = more.gameObject;
		more.b_Unique = true;
		more.gameObject.AddComponent<MoreGamesBTN>();
		Button<CYRETIXButton>("btn_interstitial", panel, -400, -240, ASMBTN_AnimType.None, adManager, "ShowInterstitialAd").gameObject.AddComponent<UIPanel>();
	}

	static void BuildEnd()
	{
		// The end scene has only the main camera and one text, with no UI camera or buttons.
		MainCamera(6f);
		Text("endText", null, 480, 320, "The End");
	}

	static void BuildFxdemo()
	{
		// fxdemo has no camera, only these two objects.
		Obj("ASMFX").AddComponent<ASMFX>();
		Obj("Fxdemo").AddComponent<Fxdemo>();
	}
}
