/*
 * Stands in for MiniJSON. Json.Deserialize hands the text to System.Text.Json and gives the values
 * as MiniJSON does: objects as Dictionary<string, object>, arrays as List<object>, integers as long,
 * other numbers as double, strings, bools and null.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) { return null; }
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToObject(document.RootElement);
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) { table[property.Name] = ToObject(property.Value); }
					return table;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) { list.Add(ToObject(item)); }
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer)) { return integer; }
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
