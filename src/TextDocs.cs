using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// The texts of the selected language: each TextTable row is keyed by its text key and holds one
/// column per language, named from SupportLanguageName.
/// </summary>
public class TextDocs : Singleton<TextDocs>
{
	private Dictionary<string, string> _textDic = new Dictionary<string, string>();

	public static string content(string key)
	{
		return instance.getContent(key);
	}

	public string getContent(string key)
	{
		string text;
		return _textDic.TryGetValue(key, out text) ? text : key;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public void Initialize()
	{
		string languageName = GameConfig.SupportLanguageName[(int)UserManager.instance.selectLanguage];
		_textDic.Clear();

		Dictionary<string, object> result;
		GDEDataManager.GetAllDataBySchema("TextTable", out result);
		foreach (KeyValuePair<string, object> row in result)
		{
			string text;
			(row.Value as Dictionary<string, object>).TryGetString(languageName, out text);
			_textDic[row.Key] = text;
		}
	}
}
