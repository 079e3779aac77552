/*
 * Gameplay tests: each one starts a saved player, opens a stage through GameTest.Play and drags
 * across board tiles by their x,y cells. It then checks the shown board rows, the revealed
 * question letters, PlayerPrefs and the popups. The tests cover wrong and right words; stage,
 * level and game clears; hints; retry; tutorials; the review popup; and the order in which Escape
 * handles popups.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	private static string[] ShownQuestionLetters()
	{
		// Returns the letters the question chips reveal, in Behaviours order; a chip whose label
		// is disabled is still hidden.
		return Host.Behaviours().OfType<FindWordQuestionChip>().Where(chip => chip.letterLabel.enabled).Select(chip => chip.letterLabel.text).ToArray();
	}

	[Fact]
	public void ARightWordTakesItsTilesAndTheLastWordClearsTheStage()
	{
		Start(1);
		Play(2);
		Assert.Contains("board y=1: A T", Do("show"));

		Do("drag 0,1 0,0");
		Assert.Empty(ShownQuestionLetters());
		Assert.Contains("board y=0: I N", Do("show"));
		Assert.Equal(2, Host.Behaviours().OfType<FindWordAnswerChip>().Count(tile => tile.animator.stateName == "Game_Answer_PressCancel"));

		System.Threading.Thread.Sleep(150); // trails are spaced by a tenth of a second of real time
		Do("drag 0,0 1,0");
		// IN is right, so its letters show and a touch trail runs; after 1.1 seconds AT falls into
		// row 0 and row 1 empties.
		Assert.Equal(new[] { "I", "N" }, ShownQuestionLetters());
		Assert.Contains(Host.Behaviours(), b => b is TouchTrail);
		string screen = Do("wait 1.1", "show");
		Assert.Contains("board y=0: A T", screen);
		Assert.Contains("board y=1: . .", screen);

		Do("drag 0,0 1,0", "wait 1");
		// The last word clears stage 2, saving it as the furthest clear and adding 10; two more
		// seconds bring up stage 3.
		Assert.Equal(2, PlayerPrefs.GetInt("ClearAllStageIndex"));
		Assert.Contains("Effects/PlusScore: +10", Do("show"));
		Assert.Contains("UI Root/Stage: Stage 3", Do("wait 2", "show"));
	}

	[Fact]
	public void OnlyNeighbouringTilesSpellAWord()
	{
		Start(3);
		Play(4);

		// S to N skips the middle tile, so the drag is refused and the row stays as it was; the
		// whole row spells SUN, and DOG falls into its place.
		Do("drag 0,0 2,0 1,0");
		Assert.Contains("board y=0: S U N", Do("show"));
		Do("drag 0,0 1,0 2,0", "wait 1.1");
		Assert.Contains("board y=0: D O G", Do("show"));
	}

	[Fact]
	public void ReplayingAClearedStageKeepsTheProgressAndScoresNothing()
	{
		Start(5);
		Play(2);
		Do("drag 0,0 1,0", "drag 0,0 1,0", "wait 1");

		// Replaying stage 2 with 5 cleared keeps the saved 5 and scores +0, yet still moves on to
		// stage 3.
		Assert.Equal(5, PlayerPrefs.GetInt("ClearAllStageIndex"));
		Assert.Equal("+0", Find<FindWord>().plusScoreLabel.text);
		Assert.Contains("UI Root/Stage: Stage 3", Do("wait 2", "show"));
	}

	[Fact]
	public void ClearingALevelShowsTheTotalScoreAndRewardsOneShare()
	{
		Start(14);
		Play(15);
		Solve();

		string screen = Do("show");
		// Stage 15 ends level 1, whose popup shows the whole score.
		Assert.Contains("popup LevelClear", screen);
		Assert.Contains("LevelClear/Score: " + SingleManager.instance.singleData.score, screen);
		Do("tap Share", "tap Share");
		// The share rewards 3 hints once, so two taps take the count from 3 to 6, and ClearLevel_1
		// records the reward.
		Assert.Equal(3 + 3, UserManager.instance.hintCount);
		Assert.True(PlayerPrefs.GetInt("ClearLevel_1") == 1);
		Assert.Equal(1f, Time.timeScale); // leaving for the share shows no pause popup

		// Continue goes on to stage 16, and pausing there still shows the pause popup.
		Do("tap Continue", "wait 2");
		Assert.Contains("UI Root/Stage: Stage 16", Do("show"));
		Do("pause");
		Assert.Contains("Paused", Do("show"));
	}

	[Fact]
	public void ALevelClearedBeforeGivesNoShareReward()
	{
		Start(14);
		PlayerPrefs.SetInt("ClearLevel_1", 1);
		Play(15);
		Solve();

		// With ClearLevel_1 already set, the share button is disabled.
		Assert.False(Find<SingleCompleteLevelPopup>().shareButton.isEnabled);
	}

	[Fact]
	public void ClearingTheLastStageGoesBackToTheMap()
	{
		Start(214);
		Play(215);
		Solve();

		// Stage 215 is the last, so the popup says all clear and Escape leads back to the map with
		// that stage cleared.
		Assert.Contains("LevelClear/Title: All clear!", Do("show"));
		Do("key Escape", "wait 1");
		Assert.Equal((int)GameConfig.Scene.StageScene, Application.loadedLevel);
		Assert.Contains("stage 215 Stage_Clear", Do("show"));
	}

	[Fact]
	public void RetryRebuildsTheStageAndKeepsTheHintsUsed()
	{
		Start(1);
		Play(2);
		// IN is found and the hint then reveals A. After Retry the board is back at its start and
		// only the hinted A shows, while IN is hidden again.
		Do("drag 0,0 1,0", "tap Hint", "tap Retry", "wait 2");

		Assert.Contains("board y=1: A T", Do("show"));
		Assert.Equal(new[] { "A" }, ShownQuestionLetters());
	}

	[Fact]
	public void HintsRotateThroughTheWordsAndTheShopOpensWhenNoneAreLeft()
	{
		Start(1);
		Play(2);

		Do("tap Hint", "tap Hint", "tap Hint");
		// Three hints reveal A, then T, then I, moving on to the next word once one is fully
		// shown; the count drops from 3 to 0 in PlayerPrefs and on the button.
		Assert.Equal(new[] { "A", "T", "I" }, ShownQuestionLetters());
		Assert.Equal("0:11;1:10;", PlayerPrefs.GetString("UseHint_2_2"));
		Assert.Equal(0, PlayerPrefs.GetInt("HintCount"));
		Assert.Contains("Hint/Label: 0", Do("show"));

		Do("tap Hint");
		// With no hints left, Hint opens the shop.
		Assert.Contains("popup Shop", Do("show"));
	}

	[Fact]
	public void TheFirstStageTutorialShowsOncePerDevice()
	{
		Start();
		// Stage 1 opens with its tutorial on page 0; after Close and Retry the tutorial does not
		// show again.
		Do("tap 1", "wait 2");
		TutorialPopup tutorial = Find<TutorialPopup>();
		Assert.Equal(tutorial.posOnColor, tutorial.pagePosSprites[0].color);
		Assert.Equal(tutorial.posOffColor, tutorial.pagePosSprites[1].color);

		Do("tap Close", "tap Retry", "wait 2");
		Assert.Null(Find<TutorialPopup>());
	}

	[Theory]
	[InlineData(20, 1)]
	[InlineData(35, 3)]
	public void TheTwoWordAndRetryTutorialsShowAgainAfterTenWrongDrags(int stage, int page)
	{
		// Stages 20 and 35 each start with a tutorial. Reaching them by replaying the stage before
		// and calling Solve, which closes that tutorial, leaves them in play.
		Start(stage - 1);
		Play(stage - 1); // a replay: the tutorial stage, never played, follows it
		Solve();
		Assert.Equal(stage, SingleManager.instance.selectAllStageIndex);

		// Nine wrong drags show nothing; the tenth brings the tutorial back on the given page, 1
		// for stage 20 and 3 for stage 35.
		for (int i = 0; i < 9; i++) Do("drag 0,1 0,0");
		Assert.Null(Find<TutorialPopup>());
		Do("drag 0,1 0,0", "wait 0.2");
		TutorialPopup tutorial = Find<TutorialPopup>();
		Assert.Equal(tutorial.posOnColor, tutorial.pagePosSprites[page].color);
		Assert.Equal(tutorial.posOffColor, tutorial.pagePosSprites[0].color);
	}

	[Fact]
	public void ClearingStage30AsksForAReviewOnce()
	{
		Start(29);
		Play(30);
		Solve();

		// Clearing stage 30 asks for a review and saves ReviewPopup_30; OK opens the store's
		// rating page, and play goes on to stage 31.
		Assert.Contains("popup Review", Do("show"));
		Assert.Equal(1, PlayerPrefs.GetInt("ReviewPopup_30"));
		Do("tap OK", "wait 2");
		Assert.Contains("[store] rating page", output.ToString());
		Assert.Contains("UI Root/Stage: Stage 31", Do("show"));
	}

	[Fact]
	public void EscapeClosesThePausePopupThenTheNewestPopupThenAsksToLeave()
	{
		Start(1);
		Play(2);
		AudioSource music = Find<SoundManager>().GetComponent<AudioSource>();

		// Pausing stops time and the music and shows the pause popup. After resume the popup stays
		// until Escape closes it, and then time and music run again.
		Do("pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(music.isPaused);
		Assert.Contains("Resume/Label: Paused: tap Resume", Do("show"));
		Do("resume", "key Escape");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(music.isPaused);
		Assert.DoesNotContain("Resume", Do("show"));

		// The next Escape asks to leave the stage, one more closes that popup, and Escape followed
		// by Yes returns to the map.
		Do("key Escape");
		Assert.Contains("YesNo/Text: Leave this stage?", Do("show"));
		Do("key Escape");
		Assert.DoesNotContain("popup", Do("show"));

		Do("key Escape", "tap Yes", "wait 1");
		Assert.Equal((int)GameConfig.Scene.StageScene, Application.loadedLevel);
	}

	[Fact]
	public void CommonPopupsShowOneAtATimeAndTheBackKeySkipsNonCancelableOnes()
	{
		Start(1);
		Play(2);
		PopupManager popups = PopupManager.instance;

		CommonPopup first = popups.ShowSmallOK("1", "first", null, null);
		CommonPopup second = popups.ShowSmallOK("2", "second", null, null);
		// A second common popup waits hidden until the first is answered.
		Assert.False(second.gameObject.activeSelf);
		Do("tap OK");
		Assert.True(second.gameObject.activeSelf);

		// For a popup that cannot be cancelled, BackProcess still reports the back key as handled,
		// but the popup stays.
		second.cancelable = false;
		Assert.True(popups.BackProcess());
		Do("wait 0.1");
		Assert.NotNull(Find<CommonPopup>());
	}
}
