/*
 * Keeps the player's saved state in PlayerPrefs and in fields filled by LoadUserData, which must
 * run before they mean anything; isPrepare reports that it has. Every change to the hint count
 * goes through AddHint, which saves and raises OnRefreshHint with the new total. Hint flags for
 * each stage are stored as one string per language and stage. Friends' Facebook scores are grouped
 * by stage in friendScoreDic, and a Google Play connection result updates achievements on success
 * before being passed on through OnGPConnectionResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The saved player: language, progress, hints and rewards, kept in PlayerPrefs.
/// </summary>
public class UserManager : Singleton<UserManager>
{
	public static event Action<int> OnRefreshHint;
	public static event Action<bool> OnAppScoresRequestComplete;
	public static event Action<bool> OnGPConnectionResult;

	/// <summary>
	/// Hints a player starts with while HintCount has never been saved.
	/// </summary>
	private const int NEW_PLAYER_HINT_COUNT = 3;

	private bool _isPrepare = false;
	private GameConfig.SupportLanguage _selectLanguage;
	private int _clearAllStageIndex;
	private int _hintCount;
	private int _stageClearAdCount;
	private Dictionary<int, List<string>> _friendScoreDic = new Dictionary<int, List<string>>();

	public bool isPrepare { get { return _isPrepare; } }

	public GameConfig.SupportLanguage selectLanguage { get { return _selectLanguage; } }

	public int clearAllStageIndex
	{
		get { return _clearAllStageIndex; }
		// Setting this writes nothing; the value is stored only when SaveUserData runs, which
		// AddHint also calls.
		set { _clearAllStageIndex = value; }
	}

	public int hintCount { get { return _hintCount; } }

	public int stageClearAdCount
	{
		get { return _stageClearAdCount; }
		// Unlike clearAllStageIndex, this is written to PlayerPrefs as soon as it is set.
		set { _stageClearAdCount = value; PlayerPrefs.SetInt("StageClearAdCount", value); }
	}

	public bool isSharePost { get { return PlayerPrefs.GetInt("SharePost", 0) == 1; } }

	public int completeLevelSharePostHintCount { get { return Singleton<ShopDocs>.instance.sharedHintCount; } }

	public bool isFBLogin { get { return SA_Singleton<SPFacebook>.Instance.IsLoggedIn; } }

	/// <summary>
	/// Friends' user ids keyed by the last stage each has cleared.
	/// </summary>
	public Dictionary<int, List<string>> friendScoreDic { get { return _friendScoreDic; } }

	private void Awake()
	{
		DontDestroyOnLoad(this);
		GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;
	}

	private void OnDestroy()
	{
		GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;
	}

	public void LoadUserData()
	{
		// With nothing saved, the player starts in English, with stage 0 cleared and
		// NEW_PLAYER_HINT_COUNT hints.
		_selectLanguage = (GameConfig.SupportLanguage)PlayerPrefs.GetInt("SelectLanguage", (int)GameConfig.SupportLanguage.English);
		_clearAllStageIndex = PlayerPrefs.GetInt("ClearAllStageIndex", 0);
		_hintCount = PlayerPrefs.GetInt("HintCount", NEW_PLAYER_HINT_COUNT);
		_stageClearAdCount = PlayerPrefs.GetInt("StageClearAdCount", 0);
		// StageManager sends the player back to scene 0 while this is false.
		_isPrepare = true;
	}

	public void SaveUserData()
	{
		PlayerPrefs.SetInt("ClearAllStageIndex", _clearAllStageIndex);
		PlayerPrefs.SetInt("HintCount", _hintCount);
		// Language and stageClearAdCount are written by their own setters, so only these two
		// values are stored here.
		PlayerPrefs.Save();
	}

	public void ChangeLanguage(GameConfig.SupportLanguage language)
	{
		_selectLanguage = language;
		// Texts change only when TextDocs.Initialize runs again, since it reads selectLanguage.
		PlayerPrefs.SetInt("SelectLanguage", (int)language);
	}

	public void ClearLevel(int levelIndex)
	{
		PlayerPrefs.SetInt("ClearLevel_" + levelIndex, 1);
	}

	public bool IsClearLevel(int levelIndex)
	{
		return PlayerPrefs.GetInt("ClearLevel_" + levelIndex, 0) == 1;
	}

	/// <summary>
	/// Hint flags are saved per language and stage as "word:flags;word:flags", e.g. "0:100;1:00".
	/// </summary>
	public void LoadUseHintData(int language, int allStageIndex, ref SortedDictionary<int, List<bool>> useHintDic)
	{
		// Cleared first, so a stage with nothing saved gives an empty dictionary.
		useHintDic.Clear();
		string saved = PlayerPrefs.GetString(HintKey(language, allStageIndex), string.Empty);
		// "0:100;1:00;" splits into "0:100" and "1:00", giving word 0 [true, false, false] and
		// word 1 [false, false]; the empty entry after the last ';' is dropped.
		foreach (string word in saved.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = word.Split(':');
			List<bool> flags = new List<bool>();
			// An entry without ':' throws here, a non-numeric index throws in int.Parse, and a
			// repeated index throws in Add.
			foreach (char flag in parts[1])
			{
				flags.Add(flag == '1');
			}
			useHintDic.Add(int.Parse(parts[0]), flags);
		}
	}

	public void UseHint(int language, int allStageIndex, SortedDictionary<int, List<bool>> useHintDic)
	{
		// A SortedDictionary enumerates by ascending word index, and every entry ends with ';',
		// e.g. "0:100;1:00;".
		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<int, List<bool>> word in useHintDic)
		{
			sb.Append(word.Key).Append(':');
			foreach (bool flag in word.Value)
			{
				sb.Append(flag ? '1' : '0');
			}
			sb.Append(';');
		}
		PlayerPrefs.SetString(HintKey(language, allStageIndex), sb.ToString());
		// Each save of the flags spends one hint.
		AddHint(-1);
	}

	private static string HintKey(int language, int allStageIndex)
	{
		// Language 2, stage 15 gives "UseHint_2_15".
		return string.Format("UseHint_{0}_{1}", language, allStageIndex);
	}

	public void AddHint(int count)
	{
		// A negative count takes hints away.
		_hintCount += count;
		SaveUserData();
		if (OnRefreshHint != null)
		{
			OnRefreshHint(_hintCount);
		}
	}

	public void SharePost()
	{
		PlayerPrefs.SetInt("SharePost", 1);
		// Sets the flag read by isSharePost, and pays the same amount as CompleteLevelSharePost.
		AddHint(Singleton<ShopDocs>.instance.sharedHintCount);
	}

	public void CompleteLevelSharePost()
	{
		AddHint(completeLevelSharePostHintCount);
	}

	public void PromoHintReward(int rewardCount)
	{
		AddHint(rewardCount);
	}

	public void Purchase(StockData stockData)
	{
		PopupManager popupManager = Singleton<PopupManager>.instance;
		if (SA_Singleton<AndroidInAppPurchaseManager>.Instance.Purchase(stockData.googleID))
		{
			// Hints are added only when the store reports the purchase as made.
			AddHint(stockData.stockAmount);
			popupManager.ShowPurchaseOK(TextDocs.content("POPUP_PURCHASE_TITLE"), string.Format(TextDocs.content("POPUP_PURCHASE_OK_TEXT"), stockData.stockAmount), null, null);
		}
		else
		{
			popupManager.ShowPurchaseOK(TextDocs.content("POPUP_PURCHASE_TITLE"), TextDocs.content("POPUP_PURCHASE_FAIL_TEXT"), null, null);
		}
	}

	public void RestorePurchase()
	{
		SA_Singleton<AndroidInAppPurchaseManager>.Instance.RestorePurchases();
	}

	public void SubmitScoreToFacebook()
	{
		// The score sent is the last stage cleared, which is why friends' scores key
		// friendScoreDic by stage.
		SA_Singleton<SPFacebook>.Instance.SubmitScore(_clearAllStageIndex);
	}

	public void LoadAppScoresToFacebook()
	{
		SPFacebook facebook = SA_Singleton<SPFacebook>.Instance;
		_friendScoreDic.Clear();
		// Scores {a:5, b:5, c:7} give {5:[a, b], 7:[c]}; the player's own entry is skipped.
		foreach (KeyValuePair<string, int> score in facebook.LoadAppScores())
		{
			if (score.Key == facebook.UserId)
			{
				continue;
			}
			if (!_friendScoreDic.ContainsKey(score.Value))
			{
				_friendScoreDic.Add(score.Value, new List<string>());
			}
			_friendScoreDic[score.Value].Add(score.Key);
		}
		if (OnAppScoresRequestComplete != null)
		{
			// Raised with true on every call.
			OnAppScoresRequestComplete(true);
		}
	}

	private void OnConnectionResult(bool success)
	{
		if (success)
		{
			// Achievements are updated only after a successful connection; the result is passed on
			// either way.
			Singleton<AchievementDocs>.instance.UpdateAchievement();
		}
		if (OnGPConnectionResult != null)
		{
			OnGPConnectionResult(success);
		}
	}
}
