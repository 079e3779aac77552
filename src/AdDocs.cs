using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// How many stage clears come between two ads, per language: the AdTable row holds one column per
/// language, named from SupportLanguageName.
/// </summary>
public class AdDocs : Singleton<AdDocs>
{
	private Dictionary<int, int> _adStageCountDic = new Dictionary<int, int>();

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Initialize()
	{
		Dictionary<string, object> result;
		GDEDataManager.GetAllDataBySchema("AdTable", out result);
		foreach (object row in result.Values)
		{
			for (int i = 0; i < GameConfig.SupportLanguageName.Length; i++)
			{
				int count;
				if ((row as Dictionary<string, object>).TryGetInt(GameConfig.SupportLanguageName[i], out count))
				{
					_adStageCountDic[i] = count;
				}
			}
		}
	}

	public int getAdStageCount(int language)
	{
		return _adStageCountDic[language];
	}
}
