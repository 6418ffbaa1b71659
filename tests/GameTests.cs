/*
 * Plays the match-three board through the Play harness. Each test deals a stage with Play.Deal,
 * taps, drags or waits through Play.Do, lets cascades finish with Play.Settle, and then checks
 * GameManager's grids, texts and the sounds Engine records. levelState holds the sweet kind per
 * cell, indexed [x][y], with 0 for no sweet; cellState holds per-cell state that a clearing sets
 * to 0; itemTable holds the sweet transforms. Play.FindSwap returns two cells as x1, y1, x2, y2
 * whose swap makes a line when its flag is true and none when it is false, and Play.HasLine tells
 * whether a board already holds a line.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
	[Fact]
	public void EveryStageIsDealtAsLaidOutWithNoReadyMadeLine()
	{
		// Stage 1 is dealt straight away with no tutorial, and the timer text reads from 1:00 to
		// 2:59.
		GameManager gm = Play.Deal();
		Assert.Null(GameObject.Find("levelTutorial"));
		Assert.Equal("1", gm.txtLevel.text);
		Assert.Matches("^[12]:[0-5][0-9]$", gm.txtTime.text);
		// Every stage from 0 to 24 is started in turn. Each must begin with no ready-made line and
		// must place exactly one cell object for every star in its layout.
		for (int stage = 0; stage < 25; stage++)
		{
			if (stage > 0)
			{
				gm.curLevel = stage;
				gm.StartStage();
				Play.Settle(gm);
			}
			// Layouts are stored row by row, so rows[y][x] pairs with levelState[x][y]. A dot
			// means no sweet; any other cell must hold a kind from 1 to the stage's itemCnt, drawn
			// with the matching choco_ texture.
			string[] rows = GameStage.stages[stage];
			Assert.False(Play.HasLine(gm.levelState));
			Assert.Equal(rows.Sum(r => r.Count(c => c == '*')), GameObject.FindGameObjectsWithTag("cell").Length);
			for (int y = 0; y < rows.Length; y++)
				for (int x = 0; x < rows[y].Length; x++)
				{
					int kind = gm.levelState[x][y];
					Assert.Equal(rows[y][x] == '.', kind == 0);
					if (kind == 0) continue;
					Assert.InRange(kind, 1, GameStage.quests[stage].itemCnt);
					Assert.Equal("choco_" + kind, gm.itemTable[x][y].renderer.material.mainTexture.name);
				}
		}
	}

	[Fact]
	public void ASwapThatMakesALineClearsItAndTheBoardRefills()
	{
		GameManager gm = Play.Deal();
		// The first tap marks the sweet with back_sel on its second material; the second tap makes
		// the swap.
		int[] p = Play.FindSwap(gm, true);
		Play.Do("tap item_" + p[0] + "_" + p[1]);
		Assert.Equal("back_sel", gm.itemTable[p[0]][p[1]].renderer.materials[1].mainTexture.name);
		Play.Do("tap item_" + p[2] + "_" + p[3]);
		Play.Settle(gm);
		// Burst sounds are left out because their number depends on the cascade; the other sounds
		// must begin with select, move and bite.
		Assert.Equal(new[] { "selectJ", "moveJ", "bite" }, Engine.Sounds.Where(s => s != "burst").Take(3));
		// The cleared cell at the second tapped position drops to 0 and shows back_1.
		Assert.Equal(0, gm.cellState[p[2]][p[3]]);
		Assert.Equal("back_1", GameObject.Find("cell_" + p[2] + "_" + p[3]).renderer.material.mainTexture.name);
		Assert.False(Play.HasLine(gm.levelState));
		// After the refill, every cell holds a sweet whose object is renamed for its new place and
		// sits at (-lvlW/2 + x, 0, lvlH/2 - y). With lvlW 7, integer halving puts column 0 at -3
		// and column 6 at 3.
		for (int x = 0; x < gm.lvlW; x++)
			for (int y = 0; y < gm.lvlH; y++)
			{
				Assert.True(gm.levelState[x][y] > 0);
				Assert.Equal("item_" + x + "_" + y, gm.itemTable[x][y].name);
				Assert.Equal(new Vector3(-gm.lvlW / 2 + x, 0, gm.lvlH / 2 - y), gm.itemTable[x][y].position);
			}
		Assert.Equal(GameObject.FindGameObjectsWithTag("item").Length, gm.lvlW * gm.lvlH);
	}

	[Fact]
	public void ASwapWithoutALineIsSwappedBackAndAFarSecondTapDropsBoth()
	{
		GameManager gm = Play.Deal();
		// A copy is taken because levelState changes in place; a swap that makes no line must
		// leave it equal and play no bite.
		int[][] before = Play.Copy(gm.levelState);
		Play.Swap(Play.FindSwap(gm, false));
		Play.Settle(gm);
		Assert.Equal(before, gm.levelState);
		Assert.DoesNotContain("bite", Engine.Sounds);

		// A far second tap drops both selections, so the third tap becomes the new first one, and
		// the first sweet's back returns to back_empty.
		Play.Do("tap item_0_0", "tap item_4_4", "tap item_1_0");
		Assert.Null(gm.hitB);
		Assert.Equal("item_1_0", gm.hitA.name);
		Assert.Equal("back_empty", gm.itemTable[0][0].renderer.materials[1].mainTexture.name);
	}

	[Fact]
	public void EachClearedSweetScoresAndFillsTheBottleUntilTheRowSlideIsArmed()
	{
		GameManager gm = Play.Deal();
		Play.Swap(Play.FindSwap(gm, true));
		Play.Settle(gm);
		// Each cleared sweet is worth 10, so the score gives the count. For example, 30 points
		// means 3 sweets, and the bottle's _Cutoff, falling 0.01 per sweet, reads 0.97, compared
		// to 3 places; every sweet also plays one burst.
		int cleared = int.Parse(gm.txtScore.text) / 10;
		Assert.True(cleared >= 3);
		Assert.Equal(cleared * 10, GameManager.totalScore);
		Assert.Equal(1f - 0.01f * cleared, gm.milkBottle.material.GetFloat("_Cutoff"), 3);
		Assert.Equal(cleared, Engine.Sounds.Count(s => s == "burst"));
		Assert.False(GameManager.canMoveRow);

		// The cutoff falls as the bottle fills, so lowering it to 0.1 lets the next clearing arm
		// the row slide and show txtMilk.
		gm.milkBottle.material.SetFloat("_Cutoff", 0.1f);
		Play.Swap(Play.FindSwap(gm, true));
		Play.Settle(gm);
		Assert.True(GameManager.canMoveRow);
		Assert.True(gm.txtMilk.enabled);
	}

	[Fact]
	public void ClearingStagesScoresTheTimeLeftAndTheLastOneEndsTheGame()
	{
		GameManager gm = Play.Deal();
		// The right key completes the stage after a second of play; completion shows one
		// interstitial and the levelComplete screen.
		Play.Do("wait 1", "key right");
		Assert.Equal(1, Play.Count("showing interstitial"));
		Assert.NotNull(GameObject.Find("levelComplete"));
		// The stage score is the whole seconds left times 10 times the level. For example, 95.6 s
		// on level 1 gives 950, which is also the whole total so far.
		int score = (int)gm.playTime * 10 * gm.curLevel;
		Assert.Equal("" + score, GameObject.Find("stageScore").guiText.text);
		Assert.Equal(score, GameManager.totalScore);

		Play.Do("tap btn_complete");
		Play.Settle(gm);
		Assert.Equal("2", gm.txtLevel.text);
		// Stage 2's width comes from the length of its first layout row.
		Assert.Equal(GameStage.stages[1][0].Length, gm.lvlW);

		gm.curLevel = 24;
		gm.StartStage();
		Play.Settle(gm);
		// The left key must not bring up levelComplete here.
		Play.Do("key left");
		Assert.Null(GameObject.Find("levelComplete"));
		// Every cell state is zeroed, so one clearing swap completes the last stage and curLevel
		// reaches 25. Its complete button then loads the end scene, where no GameManager is left.
		foreach (int[] column in gm.cellState) System.Array.Clear(column, 0, column.Length);
		Play.Swap(Play.FindSwap(gm, true));
		Play.Settle(gm);
		Assert.Equal(25, gm.curLevel);
		Play.Do("tap btn_complete", "wait 0.1");
		Assert.Equal("end", Application.loadedLevelName);
		Assert.Null(Object.FindObjectOfType(typeof(GameManager)));
	}

	[Fact]
	public void TimeOutFailsAndContinuesAreSpentUntilNoneAreLeft()
	{
		GameManager gm = Play.Deal();
		// Cutting the timer to 0.2 s makes it run out within the wait; the fail screen appears and
		// GameManager is disabled.
		gm.playTime = 0.2f;
		Play.Do("wait 0.5");
		Assert.NotNull(GameObject.Find("levelFail"));
		Assert.False(gm.enabled);

		// After a continue, nContinue reads 5 and the button shows it with a leading space; the
		// fail screen closes and the timer is topped up past 110 s.
		Play.Do("tap btn_continue");
		Play.Settle(gm);
		Assert.Equal(5, gm.nContinue);
		Assert.Equal(" 5", gm.levelFail.transform.Find("btn_continue").guiText.text);
		Assert.Null(GameObject.Find("levelFail"));
		Assert.True(gm.playTime > 110f);

		// With no continues left, the continue tap keeps the fail screen up, and the fail button
		// restarts from level 1.
		gm.nContinue = 0;
		gm.playTime = 0.2f;
		Play.Do("wait 0.5", "tap btn_continue", "wait 0.5");
		Assert.NotNull(GameObject.Find("levelFail"));
		Play.Do("tap btn_fail");
		Play.Settle(gm);
		Assert.Null(GameObject.Find("levelFail"));
		Assert.Equal("1", gm.txtLevel.text);
	}

	[Fact]
	public void AnIdleBoardBlinksAHintAndABoardWithNoMovesOffersAShuffle()
	{
		GameManager gm = Play.Deal();
		// After six idle seconds a sweet plays hint_blink, since a hint exists.
		Play.Do("wait 6");
		Assert.Contains(GameObject.FindGameObjectsWithTag("item"), g => g.animation.playing == "hint_blink");
		Assert.True(gm.isExistHint());

		// NoMoves leaves a board with no hint. A swap there settles into the nmmPanel, and the
		// timer stands still while the panel is up.
		Play.NoMoves(gm);
		Assert.False(gm.isExistHint());
		int[][] cells = Play.Copy(gm.cellState);
		Play.Do("tap item_0_0", "tap item_1_0");
		Play.Settle(gm);
		Assert.NotNull(GameObject.Find("nmmPanel"));
		int[][] stuck = Play.Copy(gm.levelState);
		float left = gm.playTime;
		Play.Do("wait 2");
		Assert.Equal(left, gm.playTime);

		// The shuffle keeps cellState, changes levelState without creating a ready-made line, and
		// costs at most 3 seconds of playTime.
		Play.Do("tap btn_shuffle", "wait 1");
		Play.Settle(gm);
		Assert.Null(GameObject.Find("nmmPanel"));
		Assert.Equal(cells, gm.cellState);
		Assert.InRange(gm.playTime, left - 3, left);
		Assert.NotEqual(stuck, gm.levelState);
		Assert.False(Play.HasLine(gm.levelState));
	}

	[Fact]
	public void ADragSlidesTheRowOnePlaceEitherWayAndEmptiesTheBottle()
	{
		GameManager gm = Play.Deal();
		Play.NoMoves(gm);
		// Row 2 is recorded before the drag. A 60-pixel drag to the right must move every sweet
		// one column right with wrap-around, so with lvlW 7 the sweet from column 6 lands in
		// column 0.
		int[] row = Enumerable.Range(0, gm.lvlW).Select(x => gm.levelState[x][2]).ToArray();
		GameManager.canMoveRow = true;
		gm.txtMilk.enabled = true;
		Play.Do("drag item_0_2 60");
		Play.Settle(gm);
		Assert.Equal(row, Enumerable.Range(0, gm.lvlW).Select(x => gm.levelState[(x + 1) % gm.lvlW][2]));
		Assert.Contains("rowdrag", Engine.Sounds);
		// The slide uses up the bottle: canMoveRow clears, txtMilk hides and _Cutoff returns to 1.
		Assert.False(GameManager.canMoveRow);
		Assert.False(gm.txtMilk.enabled);
		Assert.Equal(1f, gm.milkBottle.material.GetFloat("_Cutoff"));

		// Re-arming the slide and dragging 60 pixels to the left undoes the shift.
		GameManager.canMoveRow = true;
		Play.Do("drag item_0_2 -60");
		Play.Settle(gm);
		Assert.Equal(row, Enumerable.Range(0, gm.lvlW).Select(x => gm.levelState[x][2]));
	}

	[Fact]
	public void PauseHidesTheSweetsAndStopsTimeUntilResumedAndRestartReloads()
	{
		GameManager gm = Play.Deal();
		// While the game is paused, the timer text stays fixed over 3 s and every sweet is hidden
		// and cannot be tapped; resuming restores timeScale 1, the countdown and the sweets.
		Play.Do("tap btn_pause");
		string time = gm.txtTime.text;
		Play.Do("wait 3");
		Assert.Equal(time, gm.txtTime.text);
		Assert.All(GameObject.FindGameObjectsWithTag("item"), g => Assert.False(g.renderer.enabled || g.collider.enabled));

		Play.Do("tap btn_resume", "wait 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(time, gm.txtTime.text);
		Assert.All(GameObject.FindGameObjectsWithTag("item"), g => Assert.True(g.renderer.enabled && g.collider.enabled));

		// The start button restarts the scene: the tutorial shows and a new GameManager replaces
		// this one.
		Play.Do("tap btn_start");
		Assert.NotNull(GameObject.Find("levelTutorial"));
		Assert.NotSame(gm, Object.FindObjectOfType(typeof(GameManager)));
	}

	[Fact]
	public void GUIScaleFollowsTheScreenSize()
	{
		Play.Start();
		GUIText title = GameObject.Find("title").guiText;
		GUITexture logo = GameObject.Find("logo").guiTexture;
		// At 480x320 the title sits at (240, 310) with font size 10, and the logo inset is (200,
		// 290, 80, 25). At 960x640, positions, sizes and fonts double, so the restart offset (40,
		// 240) becomes (80, 480) and its font size 20.
		Play.Do("screen 480 320");
		Assert.Equal(new Vector2(240, 310), title.pixelOffset);
		Assert.Equal(10, title.fontSize);
		Assert.Equal(new Rect(200, 290, 80, 25), logo.pixelInset);
		Play.Do("screen big 300", "tap btn_start");
		GUIText restart = GameObject.Find("btn_start").guiText;
		Assert.Equal(new Vector2(40, 240), restart.pixelOffset);
		Assert.Equal(10, restart.fontSize);
		Play.Do("screen 960 640");
		Assert.Equal(new Vector2(80, 480), restart.pixelOffset);
		Assert.Equal(20, restart.fontSize);
		title = GameObject.Find("title").guiText;
		logo = GameObject.Find("logo").guiTexture;

		// resetScaleWith(960x640) doubles the logo to (400, 580, 160, 50). createGUITextures makes
		// a Gui_logo centred on its position, inset by half its size to (-80, -25, 160, 50), and
		// scanAll then collects it.
		GUIScale scale = Object.FindObjectOfType(typeof(GUIScale)) as GUIScale;
		scale.resetScaleWith(new Vector2(960, 640));
		Assert.Equal(new Rect(400, 580, 160, 50), logo.pixelInset);
		scale.createGUITextures();
		Assert.Equal(new Rect(-80, -25, 160, 50), GameObject.Find("Gui_logo").guiTexture.pixelInset);
		scale.scanAll();
		Assert.Contains(GameObject.Find("Gui_logo").guiTexture, scale.guiTexs);
		// fixGuiTextsByTexture centres a text on its object's GUITexture: an inset of (10, 20,
		// 100, 40) gives an offset of 10 + 100/2 = 60 and 20 + 40/2 = 40.
		GameObject.Find("title").AddComponent<GUITexture>().pixelInset = new Rect(10, 20, 100, 40);
		scale.fixGuiTextsByTexture();
		Assert.Equal(new Vector2(60, 40), title.pixelOffset);
		// Resizing away and back gives font size 20 again, so repeated scaling does not compound.
		Play.Do("screen 700 640", "screen 960 640");
		Assert.Equal(20, restart.fontSize);
	}

	[Fact]
	public void SoundsPlayByNameInChildrenThatRemoveThemselves()
	{
		Play.Start();
		// A sound plays in a child object named after it and is logged with its factor, as bite
		// x1.5; the child removes itself within 0.5 s.
		AudioStore.Play("bite", 1.5f);
		Assert.Equal(new[] { "bite x1.5" }, Engine.Sounds);
		Assert.NotNull(AudioStore.use.transform.Find("bite"));
		Play.Do("wait 0.5");
		Assert.Null(AudioStore.use.transform.Find("bite"));

		// An unknown name and a muted store both play nothing. playSound by name and the PlayJS
		// message each log once, while the three-argument playSound call with 0 is expected to log
		// nothing.
		AudioStore.Play("nothing");
		AudioStore.b_Mute = true;
		AudioStore.Play("bite");
		AudioStore.b_Mute = false;
		Assert.Single(Engine.Sounds);
		AudioStore.use.playSound("moveJ");
		AudioStore.use.playSound(AudioStore.use.audio, "selectJ", 0);
		AudioStore.use.SendMessage("PlayJS", "burst");
		Assert.Equal(new[] { "bite x1.5", "moveJ", "burst" }, Engine.Sounds);

		// A SingleSound played with 0.5 is still alive 0.3 s later but has destroyed itself within
		// 1.3 s; a destroyed Unity object tests false.
		SingleSound later = (Object.Instantiate(AudioStore.use.go_SFX) as GameObject).GetComponent<SingleSound>();
		later.Setup(AudioStore.use.store[0].clip, 1f);
		later.Play(0.5f);
		Play.Do("wait 0.3");
		Assert.True(later);
		Play.Do("wait 1");
		Assert.False(later);
	}
}
