/*
 * Map-scene tests: each one starts a saved player through GameTest and drives the game with text
 * commands such as tap, scroll, key and wait. It then checks the printed screen, PlayerPrefs and
 * the managers' state. Beyond the map itself, the tests cover the stage table rows, the exit popup
 * and its reminder, friends' pictures, the opening movie and the saved values of a single GDE row.
 */
using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
	[Fact]
	public void StartLoadsTheSavedPlayerAndOpensTheMapInItsLanguage()
	{
		Start(5, GameConfig.SupportLanguage.Korean);

		Assert.Equal((int)GameConfig.Scene.StageScene, Application.loadedLevel);
		Assert.True(UserManager.instance.isPrepare);
		// The loading text comes from the Korean column once Korean is the saved language.
		Assert.Equal("불러오는 중...", TextDocs.content("LOADING_TEXT"));
		// Korean has 15 stage rows against 215 in English (see the next test), so the rows follow
		// the language.
		Assert.Equal(15, StageDocs.instance.rowKeyList.Count);
		Assert.Contains("stage 6 Stage_Now", Do("show"));

		// Paging the map far past its end and waiting for the load still leaves Escape working.
		Do("scroll 100000", "wait 1", "key Escape");
		Assert.Contains("popup Exit", Do("show"));
	}

	[Fact]
	public void ANewPlayerPlaysInEnglishWithThreeHints()
	{
		Player.Start();

		Assert.Equal(GameConfig.SupportLanguage.English, UserManager.instance.selectLanguage);
		Assert.Equal(3, UserManager.instance.hintCount);
		Assert.Contains("Skip/Label: Skip", Do("show"));
		Assert.Contains("stage 1 Stage_Now", Do("show"));
	}

	[Fact]
	public void StageRowsFollowTheLanguageAndTheirNumbers()
	{
		Start(20);
		StageDocs stageDocs = StageDocs.instance;
		SingleCategoryData data = SingleManager.instance.singleData;

		Assert.Equal(215, stageDocs.rowKeyList.Count);
		// Row keys are the stage numbers as strings, so index 9 holds stage 10.
		Assert.Equal("10", stageDocs.rowKeyList[9]);
		Assert.Equal(11, stageDocs.lastLevelIndex);
		// Level 2 covers stages 16 to 35, and its stageDic keys count from 1 within the level.
		// With 20 cleared, key 5 is stage 20 (cleared), key 6 is stage 21 (open) and key 7 is
		// stage 22 (locked).
		Assert.Equal(16, data.levelDic[2].startStageIndex);
		Assert.Equal(35, data.levelDic[2].endStageIndex);
		Assert.True(data.levelDic[2].stageDic[5].clear);
		Assert.True(data.levelDic[2].stageDic[6].opened);
		Assert.False(data.levelDic[2].stageDic[6].clear);
		Assert.False(data.levelDic[2].stageDic[7].opened);
		// The score adds each cleared stage's value: the 15 stages of level 1 at 10 each and
		// stages 16 to 20 at 20 each give 250.
		Assert.Equal(15 * 10 + 5 * 20, data.score);
	}

	[Fact]
	public void TheMapShowsProgressScrollsToTheCurrentStageAndPagesPastItsEnds()
	{
		Start(20);
		string screen = Do("show");
		Assert.Contains("stage 20 Stage_Clear", screen);
		Assert.Contains("stage 21 Stage_Now", screen);
		Assert.Contains("stage 22 Stage_Lock", screen);
		StageController map = Find<StageController>();
		StageIcon current = Host.Behaviours().OfType<StageIcon>().First(icon => icon.stageLabel.text == "21");
		// The map scrolls so that the clip region's centre lies at the current icon's height in
		// the map's local space, to one decimal place.
		Assert.Equal(map.transform.InverseTransformPoint(current.transform.position).y, map.scrollView.panel.finalClipRegion.y, 1);

		Do("scroll 100000");
		// A scroll past the last row pages to the next block of stages, with a loading popup shown
		// until the wait ends.
		Assert.NotNull(Find<LoadingPopup>());
		Do("wait 1");
		Assert.Null(Find<LoadingPopup>());
		screen = Do("show");
		Assert.Contains("stage 196 Stage_Lock", screen);
		// The trailing space keeps stages 210 to 215 from matching stage 21.
		Assert.DoesNotContain("stage 21 ", screen);

		Do("scroll -100000", "wait 1");
		// Scrolling back pages to the block that ends at stage 195.
		Assert.Contains("stage 195 Stage_Lock", Do("show"));
	}

	[Fact]
	public void TappingAnOpenStagePlaysItAndALockedOneDoesNothing()
	{
		Start(3);

		// With 3 cleared, stage 5 is still locked, so the tap leaves the map in place.
		Do("tap 5", "wait 1");
		Assert.Equal((int)GameConfig.Scene.StageScene, Application.loadedLevel);

		Do("tap 4", "wait 2");
		Assert.Equal((int)GameConfig.Scene.GameScene, Application.loadedLevel);
		Assert.Equal(4, SingleManager.instance.selectAllStageIndex);
		Assert.Contains("UI Root/Stage: Stage 4", Do("show"));

		Solve();
		// Clearing stage 4 opens stage 5, and leaving by Escape and Yes returns to the map, where
		// stage 5 can now be started.
		Do("key Escape", "tap Yes", "wait 2", "tap 5", "wait 1");
		Assert.Contains("UI Root/Stage: Stage 5", Do("show"));
	}

	[Fact]
	public void EscapeOnTheMapAsksToLeaveAndOKSchedulesTheReminderAndQuits()
	{
		Start();

		Do("key Escape");
		Assert.Contains("popup Exit", Do("show"));
		// The exit popup ends the analytics session and No starts it again; a second Escape closes
		// the popup rather than quitting.
		Assert.Contains("[analytics] session ended", output.ToString());
		Do("tap No");
		Assert.DoesNotContain("popup Exit", Do("show"));
		Assert.Contains("[analytics] session started", output.ToString());
		Do("key Escape", "key Escape");
		Assert.DoesNotContain("popup Exit", Do("show"));
		Assert.False(Host.quit);

		Do("key Escape", "tap OK");
		Assert.True(Host.quit);
		// OK schedules exactly one reminder, set for 19 o'clock between 49 and 72 hours ahead. For
		// example, starting at 14:xx, 53 hours gives (14 + 53) % 24 = 19.
		int seconds = AndroidNotificationManager.Instance.scheduledSeconds.Single();
		Assert.InRange(seconds / 3600, 49, 72);
		Assert.Equal(19, (System.DateTime.Now.Hour + seconds / 3600) % 24);
	}

	[Fact]
	public void FriendsPicturesShowOnTheirStagesAndANewClearSubmitsMyScore()
	{
		Do("facebook me ann:3 bob:3 cid:10");
		// Friends are set up before Start; the map then shows my picture and cid's, but nothing of
		// ann's.
		Start(5);
		string screen = Do("show");
		Assert.Contains("picture https://graph.facebook.com/me/picture?type=square", screen);
		Assert.Contains("picture https://graph.facebook.com/cid/picture?type=square", screen);
		Assert.DoesNotContain("ann", screen);

		Do("tap FriendProfile");
		// The profile list adds a second line naming cid; going back leaves only the map's one
		// line.
		Assert.Equal(2, LinesWith("cid", Do("show")));
		Do("tap FriendsBack");
		Assert.Equal(1, LinesWith("cid", Do("show")));

		Play(6);
		Solve();
		// Clearing stage 6, past the saved 5, submits a score to facebook.
		Assert.Contains("[facebook] score submitted: 6", output.ToString());
	}

	private static int LinesWith(string text, string screen)
	{
		// Counts the screen's lines that contain the text, one per line however often the text
		// appears on it.
		return screen.Split('\n').Count(line => line.Contains(text));
	}

	[Fact]
	public void TheMovieShowsUntilSkippedAndItsKeysResizeThePictures()
	{
		Player.Start();
		// A new player gets the movie before the map; the test checks the panel of its second
		// target.
		UIPanel second = Find<MaskManager>().Targets[1].GetComponent<UIPanel>();

		Do("key Alpha2", "wait 1");
		// Key Alpha2 raises this panel to depth 4 at a width of 1024 with no offset; Alpha0
		// narrows it to 256 and shifts it left by 128.
		Assert.Equal(4, second.depth);
		Assert.Equal(1024f, second.baseClipRegion.z);
		Assert.Equal(0f, second.clipOffset.x);
		Do("key Alpha0", "wait 1");
		Assert.Equal(256f, second.baseClipRegion.z);
		Assert.Equal(-128f, second.clipOffset.x);

		Do("tap Skip");
		// After Skip, reloading scene 1 does not bring the movie back.
		Assert.Null(Find<MovieController>());
		Application.LoadLevel(1);
		Do("wait 1");
		Assert.Null(Find<MovieController>());
	}

	[Fact]
	public void AStageRowLoadsWithSavedValuesOnTopAndResetsToTheDataValue()
	{
		// Loads row 16 straight from the GDE data without starting the game, after saving a score
		// under the row key joined to the field name.
		GDEDataManager.Init("gde_data");
		PlayerPrefs.SetInt("16_score", 99);
		Dictionary<string, object> row;
		GDEDataManager.Get("16", out row);
		GDEStageTableData data = new GDEStageTableData();
		data.LoadFromDict("16", row);

		Assert.Equal(2, data.levelIDX);
		// The saved 99 wins over the row's own score, and setting stageIDX writes 16_stageIDX at
		// once.
		Assert.Equal(99, data.score);
		Assert.True(data.English);
		Assert.False(data.Korean);
		data.stageIDX = 7;
		Assert.Equal(7, PlayerPrefs.GetInt("16_stageIDX"));
		data.Reset_score();
		// Reset_score brings the score back to the data's 20, and ResetAll brings stageIDX back to
		// 1.
		Assert.Equal(20, data.score);
		data.ResetAll();
		Assert.Equal(1, data.stageIDX);
	}
}
