/*
 * Tests of the outside services as the game uses them: interstitial ads after stage clears, the
 * hint shop with store purchases, ad and share rewards, the promotion row, language change, Google
 * Play achievements and the pause reminder. Commands such as net and promo, along with the
 * purchase helpers, set up the services' answers. The tests then read the lines the services print
 * to output.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	[Fact]
	public void AfterStage35AnAdShowsEveryThirdClearWithoutThePausePopup()
	{
		Start(36);
		PlayerPrefs.SetInt("StageClearAdCount", 1);
		// LoadUserData is called again so that UserManager takes up the ad count set after Start.
		UserManager.instance.LoadUserData();
		Play(37);
		Solve();
		Assert.DoesNotContain("[ad] interstitial shown", output.ToString());
		// Clearing stage 37 takes the count from 1 to 2 with no ad. Clearing 38 makes the third
		// clear, which shows the ad and resets the count to 0, with no pause popup since timeScale
		// stays 1.
		Assert.Equal(2, PlayerPrefs.GetInt("StageClearAdCount"));

		Solve();
		Assert.Contains("[ad] interstitial shown", output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("StageClearAdCount"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("UI Root/Stage: Stage 39", Do("show"));
	}

	[Fact]
	public void NoAdIsCountedUpToStage35()
	{
		Start(9);
		Play(10);
		Solve();

		// Stage 10 is not past 35, so its clear counts nothing toward ads.
		Assert.Equal(0, UserManager.instance.stageClearAdCount);
		Assert.DoesNotContain("[ad]", output.ToString());
	}

	[Fact]
	public void TheShopSellsThroughTheStoreAndGivesAdAndShareHintsOnce()
	{
		// Store details are given for hint_30 only, so its row shows that local price while
		// another row shows $0.99.
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.Inventory.SetProductDetailsForTest(new GoogleProductTemplate { SKU = "hint_30", LocalizedPrice = "4,400 KRW" });
		Start(1);
		PlayerPrefs.SetInt("HintCount", 0);
		UserManager.instance.LoadUserData();
		Play(2);
		// With hints set to 0, Hint opens the shop.
		Do("tap Hint");

		string screen = Do("show");
		Assert.Contains("NormalCell/Name: 5 hints", screen);
		Assert.Contains("Buy/Label: $0.99", screen);
		Assert.Contains("Buy/Label: 4,400 KRW", screen);
		Assert.Contains("AdCell/Name: Watch an ad: 1 hint", screen);
		Assert.DoesNotContain("PromoCell", screen);

		Do("tap $0.99");
		// A purchase fails until the test turns success on; then it gives 5 hints, and Restore
		// reaches the store.
		Assert.Contains("OK/Text: The purchase was not completed.", Do("show"));
		Assert.Equal(0, UserManager.instance.hintCount);
		Do("tap OK");
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.SetPurchaseSucceedsForTest(true);
		Do("tap $0.99");
		Assert.Contains("OK/Text: You got 5 hints.", Do("show"));
		Do("tap OK", "tap Restore");
		Assert.Contains("[store] restore", output.ToString());

		Do("tap Watch");
		// An ad gives one hint without pausing, and the share gives 3 only once, taking the count
		// from 6 to 9.
		Assert.Equal(6, UserManager.instance.hintCount);
		Assert.DoesNotContain("Paused", Do("show"));
		Do("tap Share", "tap Share");
		Assert.Equal(9, UserManager.instance.hintCount);

		Do("net off", "tap Watch");
		// With the network off the ad is refused, and the saved count stays at 9.
		Assert.Contains("OK/Text: Check your network connection.", Do("show"));
		Assert.Equal(9, PlayerPrefs.GetInt("HintCount"));
	}

	[Fact]
	public void ThePromotionRowShowsInKoreanAndHandsOutItsRewardOnce()
	{
		// The promo command is issued before Start; its reward later turns out to be 2 hints.
		Do("promo 2");
		Start(1, GameConfig.SupportLanguage.Korean);
		PlayerPrefs.SetInt("HintCount", 0);
		UserManager.instance.LoadUserData();
		Play(2);
		Do("tap Hint", "wait 0.2");
		Assert.Contains("PromoCell/Install: 보상 도착!", Do("show"));

		// The first Confirm hands out 2 hints; a second Confirm shows a message and adds none.
		Do("tap Confirm", "wait 0.2");
		Assert.Equal(2, UserManager.instance.hintCount);
		Do("tap Confirm", "wait 0.2");
		Assert.Contains("OK/Text: 받을 보상이 없습니다.", Do("show"));
		Assert.Equal(2, UserManager.instance.hintCount);
	}

	[Fact]
	public void ChangingTheLanguageRestartsTheGameInIt()
	{
		Start();
		Do("tap Language");
		LanguageCell[] cells = Find<LanguagePopup>().languageCellArray;
		// English is checked, as the first of three languages.
		Assert.Equal(new[] { true, false, false }, cells.Select(cell => cell.checkObject.activeSelf));

		// Picking Korean and confirming restarts the game in Korean: the saved language, the 15
		// Korean stages and the stage title all follow, and the stage-1 loop drag spells a Korean
		// word.
		Do("tap Korean", "tap Yes", "wait 1");
		Assert.Equal(GameConfig.SupportLanguage.Korean, UserManager.instance.selectLanguage);
		Assert.Equal(1, PlayerPrefs.GetInt("SelectLanguage"));
		Assert.Equal(15, StageDocs.instance.lastStageAllIndex);
		Play(1);
		Assert.Contains("UI Root/Stage: 스테이지 1", Do("show"));
		Do("drag 0,1 1,1 1,0 0,0");
		Assert.Equal("나무", Find<FindWord>().findWordInputBox.inputLabel.text);
	}

	[Theory]
	[InlineData(GameConfig.SupportLanguage.Korean, 4, "drag 0,0 1,0 2,0", "닭")]
	[InlineData(GameConfig.SupportLanguage.Arabic, 1, "drag 0,1 1,1 1,0 0,0", "\uFE8F\uFE8E\uFE98\uFEDB")]
	public void TheInputBoxShowsComposedKoreanAndShapedArabic(GameConfig.SupportLanguage language, int stage, string drag, string shown)
	{
		// Korean stage 4's three tiles compose into one syllable in the input box, while Arabic
		// stage 1's four tiles show in shaped form, given here as escape codes.
		Start(stage - 1, language);
		Play(stage);
		Do(drag);

		Assert.Equal(shown, Find<FindWord>().findWordInputBox.inputLabel.text);
	}

	[Fact]
	public void AchievementsConnectGooglePlayAndStageClearsUnlockThem()
	{
		Start(9);
		Do("tap Achievements");
		Assert.Contains("[googleplay] connected", output.ToString());
		// Opening achievements connects Google Play, and three cells start locked.
		Assert.Equal(3, Host.Behaviours().OfType<AchievementCell>().Count(cell => cell.stateLabel.text == "Locked"));
		Do("tap Close");

		Play(10);
		Solve();
		// Clearing stage 10 unlocks only its own achievement. The cell reads Unlocked after a
		// return to the map, and the Google Play list counts one.
		Assert.Contains("[googleplay] achievement unlocked: achievement_stage_10", output.ToString());
		Assert.DoesNotContain("achievement_stage_30", output.ToString());

		Do("tap Exit", "tap Yes", "wait 1", "tap Achievements");
		Assert.Contains("AchievementCell/State: Unlocked", Do("show"));
		Do("tap GooglePlay");
		Assert.Contains("[googleplay] achievements shown: 1 unlocked", output.ToString());
	}

	[Theory]
	[InlineData(14, 53)]
	[InlineData(19, 72)]
	public void PausingSavesPlayTimeAndSchedulesTheReminderThatResumeCancels(int hour, int hours)
	{
		PlayerPrefs.SetInt("PlayTime", 100);
		Start();
		GameApplication application = GameApplication.instance;
		// Fixes the game's clock through its private _nowTime so the reminder time is known: 14:30
		// plus 53 hours and 19:30 plus 72 hours both land at 19:30.
		typeof(GameApplication).GetField("_nowTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(application, new DateTime(2026, 12, 13, hour, 30, 0));

		Do("pause");
		// Pausing adds the seconds played to the saved 100, with room for the test's own delay.
		Assert.InRange(PlayerPrefs.GetInt("PlayTime"), 100, 102);
		Assert.Equal(hours * 3600, AndroidNotificationManager.Instance.scheduledSeconds.Single());
		Do("resume");
		// Resuming cancels the reminder and marks the application as being in the foreground.
		Assert.Empty(AndroidNotificationManager.Instance.scheduledSeconds);
		Assert.True(application.isForground);

		// A detected injection is reported to analytics as a retention event.
		application.OnInjectionDetected();
		Assert.Contains("[analytics] retention InjectionDetected", output.ToString());
	}
}
