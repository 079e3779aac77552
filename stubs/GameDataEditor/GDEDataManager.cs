// Stand-in for the Game Data Editor package: one JSON data file in Resources holds every row by its
// key, each naming its table in "_gdeSchema"; saved values live in PlayerPrefs as "<row>_<field>".
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
	public abstract class IGDEData
	{
		public string _key;

		public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);

		public abstract void LoadFromSavedData(string dataKey);
	}

	public static class GDEDataManager
	{
		private static Dictionary<string, object> _data = new Dictionary<string, object>();

		public static bool Init(string dataFilePath)
		{
			TextAsset asset = Resources.Load(dataFilePath) as TextAsset;
			if (asset == null) return false;
			using (JsonDocument doc = JsonDocument.Parse(asset.text)) _data = (Dictionary<string, object>)ToValue(doc.RootElement);
			return true;
		}

		private static object ToValue(JsonElement e)
		{
			int i;
			switch (e.ValueKind)
			{
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => ToValue(p.Value));
			case JsonValueKind.Array: return e.EnumerateArray().Select(ToValue).ToList();
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.TryGetInt32(out i) ? (object)i : e.GetSingle();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
			}
		}

		public static bool Get(string key, out Dictionary<string, object> data)
		{
			object row;
			_data.TryGetValue(key, out row);
			data = row as Dictionary<string, object>;
			return data != null;
		}

		public static bool GetAllDataBySchema(string schema, out Dictionary<string, object> data)
		{
			data = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> pair in _data)
			{
				Dictionary<string, object> row = pair.Value as Dictionary<string, object>;
				string rowSchema;
				if (row != null && row.TryGetString("_gdeSchema", out rowSchema) && rowSchema == schema) data.Add(pair.Key, row);
			}
			return data.Count > 0;
		}

		public static bool GetBool(string key, bool defaultVal) { return PlayerPrefs.GetInt(key, defaultVal ? 1 : 0) != 0; }

		public static void SetBool(string key, bool val) { PlayerPrefs.SetInt(key, val ? 1 : 0); }

		public static int GetInt(string key, int defaultVal) { return PlayerPrefs.GetInt(key, defaultVal); }

		public static void SetInt(string key, int val) { PlayerPrefs.SetInt(key, val); }

		public static void ResetToDefault(string itemName, string fieldName) { PlayerPrefs.DeleteKey(itemName + "_" + fieldName); }
	}

	// Each sets its out value to the type's default when the key is missing or holds another type.
	public static class GDEDictionaryExtensions
	{
		public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool result)
		{
			object value;
			result = dict.TryGetValue(key, out value) && value is bool && (bool)value;
			return value is bool;
		}

		public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int result)
		{
			object value;
			result = dict.TryGetValue(key, out value) && value is int ? (int)value : 0;
			return value is int;
		}

		public static bool TryGetString(this Dictionary<string, object> dict, string key, out string result)
		{
			object value;
			dict.TryGetValue(key, out value);
			result = value as string;
			return result != null;
		}
	}
}
