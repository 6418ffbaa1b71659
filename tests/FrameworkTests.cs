/*
 * Drives the framework side of the game through the Play and Engine harness: buttons and touch
 * locking, the ASMFX flash and fade overlays, platform detection, the square and interstitial ads,
 * and analytics. Each test starts a scene with Play.Start and feeds taps, waits and presses
 * through Play.Do. It then checks scene objects, the sounds, URLs and boxes that Engine records,
 * and log lines counted by Play.Count. Several tests also change shared static state such as
 * PlayerPrefs, Application.platform and SystemInfo.deviceModel.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Takes what the ad manager sends back.</summary>
public class Receiver : MonoBehaviour
{
	/// <summary>
	/// Counts OnInterstitialClosed messages; the ad tests expect exactly one for every
	/// ShowInterstitialAd call.
	/// </summary>
	public int closed;
	/// <summary>
	/// Each SetSquareAdStatus reply is appended as the text of the bool, so a false reply followed
	/// by a true one reads FalseTrue.
	/// </summary>
	public string status = string.Empty;
	void OnInterstitialClosed() { closed++; }
	void SetSquareAdStatus(bool b) { status += b; }
}

public class FrameworkTests
{
	/// <summary>
	/// Single throws unless exactly one SquareAdBH exists, so every lookup also checks that the
	/// square ad was not duplicated.
	/// </summary>
	static SquareAdBH Square() { return Object.FindObjectsOfType(typeof(SquareAdBH)).Cast<SquareAdBH>().Single(); }

	[Fact]
	public void ButtonsAnimateThenSendTheirCommandAndIgnoreTapsMeanwhile()
	{
		// The interstitial tap is accepted first; NMMBH.Show then brings up the panel that holds
		// the shuffle button, and a tap shrinks that button to 0.75 scale.
		Play.Start();
		Play.Do("tap btn_interstitial");
		Assert.Equal(1, Play.Count("AdManager.ShowInterstitial"));
		NMMBH.Show();
		Transform shuffle = GameObject.Find("btn_shuffle").transform;
		Play.Do("tap btn_shuffle");
		Assert.Equal(0.75f, shuffle.localScale.x);
		// This second tap lands during the one-second button animation and is ignored, so
		// DoShuffle runs once, the scale returns to 1, and only two clicks sound, one for each
		// accepted tap.
		Play.Do("tap btn_shuffle", "wait 1");
		Assert.Equal(1f, shuffle.localScale.x);
		Assert.Equal(1, Play.Count("DoShuffle"));
		Assert.Null(GameObject.Find("nmmPanel"));
		Assert.Equal(2, Engine.Sounds.Count(s => s == "click"));
		Play.Do("tap btn_sound");
		// The sound button responds by sliding, to x -360.
		Assert.Equal(-360f, GameObject.Find("btn_sound").transform.localPosition.x);
	}

	[Fact]
	public void TheMoreGamesButtonOpensItsPageAndLocksTouchUntilASceneLoads()
	{
		Play.Start();
		// The more-games button slides to x -440, and its page opens only after the animation has
		// run.
		Play.Do("tap btn_more");
		Assert.Equal(-440f, GameObject.Find("btn_more").transform.localPosition.x);
		Play.Do("wait 1");
		Assert.Equal(new[] { FOG.API.MoreGamesURL }, Engine.Urls);
		// Touch stays locked once the page opens, so this interstitial tap is ignored; tapping
		// start and letting a frame pass unlocks it again.
		Assert.False(LordPanelBH.CanTouch());
		Play.Do("tap btn_interstitial");
		Assert.Equal(0, Play.Count("AdManager.ShowInterstitial"));
		Play.Do("tap btn_start", "wait 0.1", "tap btn_interstitial");
		Assert.True(LordPanelBH.CanTouch());
		Assert.Equal(1, Play.Count("AdManager.ShowInterstitial"));
		// After a direct scene load, ToggleTouch(false) reaches the UICamera and turns off its
		// touch input.
		Engine.LoadNow("game");
		LordPanelBH.ToggleTouch(false);
		Assert.False((Object.FindObjectOfType(typeof(UICamera)) as UICamera).useTouch);
	}

	[Fact]
	public void ControlsDimWhenOffOrUnselectedAndTheSpriteButtonActsOnRelease()
	{
		Play.Deal();
		CYRETIXButton ad = GameObject.Find("btn_interstitial").GetComponent<CYRETIXButton>();
		// Turned off, the ad button fades to 0.25 alpha and ignores taps; Toggle(false) then hides
		// it by disabling both its panel and its collider.
		ad.ToggleActive(false);
		Assert.Equal(0.25f, ad.GetComponent<UIWidget>().alpha);
		Play.Do("tap btn_interstitial");
		Assert.Equal(0, Play.Count("AdManager.ShowInterstitial"));
		ad.ToggleActive(true);
		ad.Toggle(false);
		Assert.False(ad.GetComponent<UIPanel>().enabled || ad.collider.enabled);

		SelectableBTN sound = GameObject.Find("btn_sound").GetComponent<SelectableBTN>();
		// Unselected, both the icon and the label dim to 0.1.
		sound.ToggleSelected(false);
		Assert.Equal(0.1f, sound.m_Icon.alpha);
		Assert.Equal(0.1f, sound.m_Label.alpha);
		sound.ToggleSelected(true);
		// Sounds are cleared so the check below sees only what the sound button's own tap plays,
		// which must be nothing.
		Engine.Sounds.Clear();
		Play.Do("tap btn_sound");
		Assert.Empty(Engine.Sounds);

		Play.Do("tap btn_pause");
		UISprite resume = GameObject.Find("btn_resume").GetComponent<UISprite>();
		// A raw press and release at the resume button's screen point. While it is held, the
		// sprite shows its _down name and time stays paused; the action fires on release,
		// restoring the sprite and a timeScale of 1.
		Input.Press(new Vector3(80, 320, 0));
		Engine.Step();
		Assert.Equal("btn_resume_down", resume.spriteName);
		Assert.Equal(0f, Time.timeScale);
		Input.Release(new Vector3(80, 320, 0));
		Engine.Step();
		Assert.Equal("btn_resume", resume.spriteName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FxdemoFlashesAndFadesToBlackEachCallingBackOnce()
	{
		Play.Start("fxdemo");
		Transform fx = GameObject.Find("ASMFX").transform;
		// A tap on the demo's flash control: 0.2 s in, the overlay alpha is still between its
		// ends; by 0.7 s the callback has run once and the overlay child is gone.
		Play.Do("tap 60 580", "wait 0.2");
		Assert.InRange(Alpha(), 0.1f, 0.9f);
		Play.Do("wait 0.5");
		Assert.Equal(1, Play.Count("flash finished"));
		Assert.Equal(0, fx.childCount);

		// The fade control ends fully opaque and calls back once. Its box stays on screen until
		// ASMFX.CleanUp removes it, after which Alpha finds no box.
		Play.Do("tap 160 580", "wait 1");
		Assert.Equal(1, Play.Count("fade finished"));
		Assert.True(Alpha() >= 1f);
		ASMFX.CleanUp();
		Play.Do("wait 0.1");
		Assert.Equal(0, fx.childCount);
		Assert.Equal(float.NaN, Alpha());
	}

	/// <summary>
	/// Reads the alpha of the first recorded box whose text starts with box. It takes everything
	/// after the text alpha and its following space, the 6 characters skipped, and parses it in the
	/// invariant culture, so a record ending in alpha 0.5 gives 0.5. With no such box it returns
	/// NaN.
	/// </summary>
	static float Alpha()
	{
		string box = Engine.Boxes.FirstOrDefault(b => b.StartsWith("box"));
		return box == null ? float.NaN : float.Parse(box.Substring(box.IndexOf("alpha ") + 6), System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void FadesFromBlackOpenTheScreenAndWithNoInstanceTheCallbackComesAtOnce()
	{
		Play.Start("fxdemo");
		GameObject demo = GameObject.Find("Fxdemo");
		// OpenQuickTransition over 0.5 s starts from black, so after 0.1 s the alpha should lie
		// between 0.7 and 0.95. FadeFromBlack then runs its own fade, both callbacks arrive once
		// within a second, and no overlay child is left.
		ASMFX.OpenQuickTransition(0.5f, demo, "AfterFade");
		Play.Do("wait 0.1");
		Assert.InRange(Alpha(), 0.7f, 0.95f);
		ASMFX.FadeFromBlack(0.5f, demo, "AfterFlash");
		Play.Do("wait 1");
		Assert.Equal(1, Play.Count("fade finished"));
		Assert.Equal(1, Play.Count("flash finished"));
		Assert.Equal(0, GameObject.Find("ASMFX").transform.childCount);

		// Unity carries out Destroy at the end of the frame, hence the wait. With no ASMFX
		// instance left, ShowFlash calls back at once, without any wait before the count.
		Object.Destroy(GameObject.Find("ASMFX"));
		Play.Do("wait 0.1");
		ASMFX.ShowFlash(1f, demo, "AfterFlash");
		Assert.Equal(2, Play.Count("flash finished"));
	}

	[Fact]
	public void ThePlatformSetupNamesThePlatformActivatesTheAdsAndPersists()
	{
		// In the editor the platform defaults to GPlay and the ad object exists, but the setup is
		// not ready yet. After the start tap, the PlatformSetup survives the scene change as a
		// single object, no exception is logged and AddToTotal reports done once.
		Play.Start();
		Assert.Equal(PlatformType.GPlay, PlatformSetup.GetPlatform());
		Assert.NotNull(ADCP.GetInstance());
		Assert.False(PlatformSetup.IsReady());
		Play.Do("tap btn_start", "wait 0.1");
		Assert.Single(Object.FindObjectsOfType(typeof(PlatformSetup)));
		Assert.Equal(0, Play.Count("Exception"));
		Assert.Equal(1, Play.Count("AddToTotal done"));
	}

	/// <summary>
	/// Builds a PlatformSetup in the end scene under a faked platform and device model. The object
	/// stays inactive while PlatformSetup and the extra setup components are added, so Unity holds
	/// back their Awake and OnEnable until activation, when all of them are present. Engine.Step
	/// then runs a frame so that Start is called.
	/// </summary>
	static void Platform(RuntimePlatform platform, string model, params Type[] comps)
	{
		Play.Start("end");
		Application.platform = platform;
		SystemInfo.deviceModel = model;
		GameObject go = new GameObject("PlatformSetup");
		go.SetActive(false);
		go.AddComponent<PlatformSetup>();
		foreach (Type t in comps) go.AddComponent(t);
		go.SetActive(true);
		Engine.Step();
	}

	[Fact]
	public void PlatformsComeFromTheDeviceModelThenThePlayerAndEverySetupMustReport()
	{
		// The device model is checked before the runtime player. An Android player with this model
		// gives the platform named in the model, and with only AdSetup attached the setup reports
		// ready.
		Platform(RuntimePlatform.Android, "Amazon KFTT", typeof(AdSetup));
		Assert.Equal(PlatformType.Amazon, PlatformSetup.GetPlatform());
		Assert.True(PlatformSetup.IsReady());
		Platform(RuntimePlatform.IPhonePlayer, "iPhone", typeof(AdSetup));
		Assert.Equal(PlatformType.IOS, PlatformSetup.GetPlatform());
		// The Windows editor maps to WP8. With CompSetup added, IsReady stays false, because every
		// setup must report first, and no ADCP instance exists.
		Platform(RuntimePlatform.WindowsEditor, "PC", typeof(AdSetup), typeof(CompSetup));
		Assert.Equal(PlatformType.WP8, PlatformSetup.GetPlatform());
		Assert.Null(ADCP.GetInstance());
		Assert.False(PlatformSetup.IsReady());
		// An unsupported editor platform only logs a message.
		Platform(RuntimePlatform.OSXEditor, "Mac", typeof(AdSetup));
		Assert.Equal(1, Play.Count("Platform OSXEditor Not Supported"));
	}

	[Fact]
	public void OnlineTheSquareAdLoadsAndShowsAndATapOpensItsURL()
	{
		// Online, the square first shows square_default; within 1.5 s the loaded square_ad
		// replaces it and the square is shown, and a tap opens ADCP.SquareURL once.
		Play.Start();
		Assert.Equal("square_default", Square().AD.mainTexture.name);
		Play.Do("wait 1.5");
		Assert.True(Square().b_Shown);
		Assert.Equal("square_ad", Square().AD.mainTexture.name);
		Play.Do("tap SquareAd");
		Assert.Equal(new[] { ADCP.SquareURL }, Engine.Urls);
	}

	[Fact]
	public void WithoutAutoShowTheSquareWaitsForToggleSquareAd()
	{
		// beforeFirstFrame clears b_AutoShowSquare before any Start runs, so after loading no
		// squareAD-tagged object exists until ToggleSquareAd(true) shows the loaded image.
		Play.Start(beforeFirstFrame: () => (Object.FindObjectOfType(typeof(AdManager)) as AdManager).b_AutoShowSquare = false);
		Play.Do("wait 1.5");
		Assert.Null(GameObject.FindWithTag("squareAD"));
		AdManager.ToggleSquareAd(true);
		Assert.True(Square().b_Shown);
		Assert.Equal("square_ad", Square().AD.mainTexture.name);
	}

	[Fact]
	public void AdStatusOneSkipsLoadingHidesTheSquareAndHasSquareAnswers()
	{
		// AdStatus is set to 1 before the first frame, so the square is never loaded and stays
		// hidden. HasSquare replies to the sender through SetSquareAdStatus and reads AdStatus on
		// each call, so setting it to 0 flips the second reply.
		Play.Start(beforeFirstFrame: () => PlayerPrefs.SetInt("AdStatus", 1));
		Play.Do("wait 1.5");
		Assert.Equal(0, Play.Count("LoadSquare"));
		Assert.False(Square().b_Shown);
		Receiver r = new GameObject("receiver").AddComponent<Receiver>();
		GameObject ads = GameObject.Find("AdManager");
		ads.SendMessage("HasSquare", r.gameObject);
		PlayerPrefs.SetInt("AdStatus", 0);
		ads.SendMessage("HasSquare", r.gameObject);
		Assert.Equal("FalseTrue", r.status);
	}

	[Fact]
	public void OfflineTheSquareShowsItsDefaultImage()
	{
		// Offline, a no-connection line is logged and the square still shows, using its default
		// image.
		Play.Start(offline: true);
		Play.Do("wait 1.5");
		Assert.Equal(1, Play.Count("AdManager No connection!"));
		Assert.True(Square().b_Shown);
		Assert.Equal("square_default", Square().AD.mainTexture.name);
	}

	[Fact]
	public void AnInterstitialIsShownWhenLoadedAndOnInterstitialClosedAlwaysFollows()
	{
		Play.Start();
		Receiver r = new GameObject("receiver").AddComponent<Receiver>();
		// Called before anything has loaded, ShowInterstitialAd still sends OnInterstitialClosed
		// at once; after 1.5 s the ad is shown once, and the closed message follows every call.
		AdManager.ShowInterstitialAd(r.gameObject);
		Assert.Equal(1, r.closed);
		Play.Do("wait 1.5");
		AdManager.ShowInterstitialAd(r.gameObject);
		Assert.Equal(2, r.closed);
		Assert.Equal(1, Play.Count("showing interstitial"));
		(Object.FindObjectOfType(typeof(AdManager)) as AdManager).b_NeedInterstitial = false;
		// With b_NeedInterstitial cleared, the ad is not shown again, yet OnInterstitialClosed
		// still arrives.
		AdManager.ShowInterstitialAd(r.gameObject);
		Assert.Equal(3, r.closed);
		Assert.Equal(1, Play.Count("showing interstitial"));
	}

	[Fact]
	public void AnalyticsWritesItsLogLineOnly()
	{
		Play.Start();
		// SendEvent only writes its log line, which is counted once.
		AnalyticsBH.SendEvent("level", "start", "1", "game");
		Assert.Equal(1, Play.Count("AnalyticsBH - SendEvent"));
	}
}
