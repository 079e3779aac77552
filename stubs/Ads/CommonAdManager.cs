// Stand-in for the ad plug-in: an ad shows and closes at once. Showing one leaves the app, so the
// game is paused and resumed around it, as on a device.
using System;
using UnityEngine;

public class CommonAdManager : Singleton<CommonAdManager>
{
	public void PrepareLoadInterstitialAd() { Console.WriteLine("[ad] interstitial loaded"); }

	public void ShowInterstitialAdmob(FindWord findWord)
	{
		Show("interstitial");
		findWord.MoveNextStage();
	}

	public void ShowRewardVideo(Action onRewarded)
	{
		Show("reward video");
		onRewarded();
	}

	private static void Show(string kind)
	{
		Console.WriteLine("[ad] " + kind + " shown");
		Host.Pause(true);
		Host.Pause(false);
		Console.WriteLine("[ad] " + kind + " closed");
	}
}
