// Stand-in for the Android Native plug-in: notifications, Google Play sign-in and achievements, the
// in-app store, the rating page and Facebook. The device and services cannot be had here: each
// answers from its own state and prints one line per act. The store answers unpaid: a purchase fails
// and no product has details, unless a test's own call sets them. A Facebook share leaves the app
// for the share dialog and comes back, so the game is paused and resumed around it, as on a device.
using System;
using System.Collections.Generic;
using UnityEngine;

// The plug-in's services live across scene loads.
public class SA_Singleton<T> : Singleton<T> where T : MonoBehaviour
{
	public static T Instance
	{
		get
		{
			DontDestroyOnLoad(instance);
			return instance;
		}
	}
}

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public readonly List<int> scheduledSeconds = new List<int>();

	public void ScheduleLocalNotification(string title, string message, int seconds)
	{
		Console.WriteLine("[notification] scheduled \"" + title + "\" in " + seconds + " s");
		scheduledSeconds.Add(seconds);
	}

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("[notification] cancelled all");
		scheduledSeconds.Clear();
	}
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static event Action<bool> ActionConnectionResultReceived;

	private GPConnectionState _state = GPConnectionState.STATE_DISCONNECTED;

	public static GPConnectionState State { get { return Instance._state; } }

	public void Connect()
	{
		Console.WriteLine("[googleplay] connected");
		_state = GPConnectionState.STATE_CONNECTED;
		if (ActionConnectionResultReceived != null) ActionConnectionResultReceived(true);
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	private readonly HashSet<string> _unlocked = new HashSet<string>();

	public void UnlockAchievement(string achievementId)
	{
		Console.WriteLine("[googleplay] achievement unlocked: " + achievementId);
		_unlocked.Add(achievementId);
	}

	public bool IsAchievementUnlocked(string achievementId) { return _unlocked.Contains(achievementId); }

	public void ShowAchievementsUI() { Console.WriteLine("[googleplay] achievements shown: " + _unlocked.Count + " unlocked"); }
}

public class GoogleProductTemplate
{
	public string SKU;
	public string LocalizedPrice;
}

public class AndroidInventory
{
	private readonly Dictionary<string, GoogleProductTemplate> _products = new Dictionary<string, GoogleProductTemplate>();

	public GoogleProductTemplate GetProductDetails(string sku)
	{
		GoogleProductTemplate product;
		_products.TryGetValue(sku, out product);
		return product;
	}

	public void SetProductDetailsForTest(GoogleProductTemplate product) { _products[product.SKU] = product; }
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static event Action<bool> ActionRetrieveProducsFinished;

	public readonly AndroidInventory Inventory = new AndroidInventory();
	private readonly List<string> _products = new List<string>();
	private bool _purchaseSucceeds;

	public void AddProduct(string sku) { _products.Add(sku); }

	public void LoadStore()
	{
		Console.WriteLine("[store] inventory loaded: " + _products.Count + " products");
		if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(true);
	}

	public bool Purchase(string sku)
	{
		Console.WriteLine("[store] purchase " + sku + ": " + (_purchaseSucceeds ? "paid" : "not paid"));
		return _purchaseSucceeds;
	}

	public void SetPurchaseSucceedsForTest(bool succeeds) { _purchaseSucceeds = succeeds; }

	public void RestorePurchases() { Console.WriteLine("[store] restore: no purchases"); }
}

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url) { Console.WriteLine("[store] rating page " + url); }
}

public enum FB_ProfileImageSize { large, normal, small, square }

public class FB_PostResult
{
	public bool IsSucceeded;
	public bool IsPosted;
}

// The user and every player's score are what the host set; no user unless it set one.
public class SPFacebook : SA_Singleton<SPFacebook>
{
	public static event Action<FB_PostResult> OnPostingCompleteAction;

	public string UserId;
	public readonly Dictionary<string, int> appScores = new Dictionary<string, int>();

	public bool IsLoggedIn { get { return !string.IsNullOrEmpty(UserId); } }

	public void FeedShare(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture, string actionName, string actionLink, string reference)
	{
		Console.WriteLine("[facebook] shared " + link);
		Host.Pause(true);
		Host.Pause(false);
		if (OnPostingCompleteAction != null) OnPostingCompleteAction(new FB_PostResult { IsSucceeded = true, IsPosted = true });
	}

	public void SubmitScore(int score)
	{
		Console.WriteLine("[facebook] score submitted: " + score);
		appScores[UserId] = score;
	}

	public Dictionary<string, int> LoadAppScores()
	{
		Console.WriteLine("[facebook] app scores loaded: " + appScores.Count);
		return appScores;
	}
}
