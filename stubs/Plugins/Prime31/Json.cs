// Replacement for Prime31's JSON helpers (Json.encode, string.dictionaryFromJson) handed on to System.Text.Json, written from the game's callers (P31Prefs.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Prime31
{
	public static class Json
	{
		/// <summary>JSON text of dictionaries, lists, strings, numbers, bools and null.</summary>
		public static string encode(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) { w.WriteNullValue(); return; }
			if (value is string) { w.WriteStringValue((string)value); return; }
			if (value is bool) { w.WriteBooleanValue((bool)value); return; }
			if (value is char || value is Enum) { w.WriteStringValue(value.ToString()); return; }
			if (value is float || value is double || value is decimal)
			{
				w.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
				return;
			}
			if (value is IConvertible && (value is int || value is long || value is short || value is byte || value is sbyte || value is uint || value is ushort))
			{
				w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				return;
			}
			if (value is ulong) { w.WriteNumberValue((ulong)value); return; }
			IDictionary dict = value as IDictionary;
			if (dict != null)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry e in dict)
				{
					w.WritePropertyName(Convert.ToString(e.Key, CultureInfo.InvariantCulture));
					Write(w, e.Value);
				}
				w.WriteEndObject();
				return;
			}
			IEnumerable list = value as IEnumerable;
			if (list != null)
			{
				w.WriteStartArray();
				foreach (object item in list)
					Write(w, item);
				w.WriteEndArray();
				return;
			}
			w.WriteStringValue(value.ToString());
		}

		/// <summary>Plain values of a parsed element: Dictionary&lt;string, object&gt;, List&lt;object&gt;, double, string, bool or null.</summary>
		internal static object ToPlain(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToPlain(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToPlain(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}

	public static class StringExtensions
	{
		/// <summary>The JSON object in the string, or null when it is empty, not JSON or not an object.</summary>
		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return Json.ToPlain(doc.RootElement) as Dictionary<string, object>;
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}

namespace P31RestKit
{
	// The game's Quest/QuestSelectionScreen.cs imports this namespace and uses nothing from it.
	internal static class NamespaceMarker { }
}
