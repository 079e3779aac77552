/*
 * Loads achievement rows from the AchievementTable schema into a list, unlocks them through
 * GooglePlayManager when a reported value reaches their goal, and refreshes their unlocked flags
 * from Google Play on request before raising OnUpdateAchievement. Initialize must run before the
 * other two methods, which only walk the list.
 */
using System;
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class AchievementData
{
	public enum Kind
	{
		STAGE_CLEAR
	}

	public string achievementID = string.Empty;
	public string name = string.Empty;
	public Kind kind;
	public int goal;
	public bool unlocked;
}

/// <summary>
/// The achievements of the AchievementTable; their states live in Google Play.
/// </summary>
public class AchievementDocs : Singleton<AchievementDocs>
{
	public static event Action OnUpdateAchievement;

	private List<AchievementData> _acDataList = new List<AchievementData>();

	public List<AchievementData> acDataList { get { return _acDataList; } }

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Initialize()
	{
		// A list that is already filled is left alone, so repeated calls add no duplicates.
		if (_acDataList.Count <= 0)
		{
			Dictionary<string, object> result;
			GDEDataManager.GetAllDataBySchema("AchievementTable", out result);
			foreach (object value in result.Values)
			{
				Dictionary<string, object> row = value as Dictionary<string, object>;
				AchievementData data = new AchievementData();
				int kind;
				row.TryGetString("achievementID", out data.achievementID);
				row.TryGetString("name", out data.name);
				row.TryGetInt("kind", out kind);
				row.TryGetInt("goal", out data.goal);
				// The kind is read as an int and cast to the enum.
				data.kind = (AchievementData.Kind)kind;
				_acDataList.Add(data);
			}
		}
	}

	/// <summary>
	/// Unlocks every achievement of the kind whose goal the value reaches.
	/// </summary>
	public void CheckAchievement(AchievementData.Kind kind, int value)
	{
		foreach (AchievementData data in _acDataList)
		{
			// A goal of 10 unlocks when the value is 12; entries already unlocked are skipped, so
			// Google Play is not asked twice.
			if (data.kind == kind && data.unlocked == false && value >= data.goal)
			{
				SA_Singleton<GooglePlayManager>.Instance.UnlockAchievement(data.achievementID);
				data.unlocked = true;
			}
		}
	}

	public void UpdateAchievement()
	{
		foreach (AchievementData data in _acDataList)
		{
			data.unlocked = SA_Singleton<GooglePlayManager>.Instance.IsAchievementUnlocked(data.achievementID);
		}
		// The event is raised only when someone has subscribed.
		if (OnUpdateAchievement != null)
		{
			OnUpdateAchievement();
		}
	}
}
