// Stand-in for the SimpleJSON parser: JSON.Parse hands the text to System.Text.Json; a missing key
// or index reads as an empty node whose Value is "".
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text) { return JSONNode.Wrap(JsonDocument.Parse(text).RootElement.Clone()); }
	}

	public class JSONNode
	{
		protected JsonElement _element;
		protected bool _exists;

		internal static JSONNode Wrap(JsonElement element)
		{
			JSONNode node = element.ValueKind == JsonValueKind.Array ? new JSONArray() : new JSONNode();
			node._element = element;
			node._exists = true;
			return node;
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement child;
				return _exists && _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out child) ? Wrap(child) : new JSONNode();
			}
		}

		public JSONNode this[int index]
		{
			get { return index >= 0 && index < Count && _element.ValueKind == JsonValueKind.Array ? Wrap(_element[index]) : new JSONNode(); }
		}

		public int Count
		{
			get
			{
				if (!_exists) return 0;
				if (_element.ValueKind == JsonValueKind.Array) return _element.GetArrayLength();
				int count = 0;
				if (_element.ValueKind == JsonValueKind.Object) foreach (JsonProperty p in _element.EnumerateObject()) count++;
				return count;
			}
		}

		public string Value
		{
			get
			{
				if (!_exists || _element.ValueKind == JsonValueKind.Null) return string.Empty;
				// An object or array gives its raw JSON text here; SimpleJSON gives an empty
				// string for these.
				return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText();
			}
		}

		public int AsInt
		{
			get
			{
				int value;
				int.TryParse(Value, out value);
				return value;
			}
		}

		public JSONArray AsArray { get { return this as JSONArray; } }

		/// <summary>
		/// A missing key gives "" here and never equals null; in SimpleJSON such a node equals null
		/// and converts to null.
		/// </summary>
		public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }
	}

	public class JSONArray : JSONNode
	{
	}
}
