/*
 * Reads JSON text into plain nested collections by parsing it with System.Text.Json and converting
 * the document element by element. Serialize writes objects back out through JsonSerializer.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace CALTATRO
{
	public static class MiniJSON
	{
		public static class Json
		{
#region Interface

			// Objects become Dictionary< string, object >, arrays List< object >, integers long and other numbers
			// double; empty or broken text gives null
			public static object Deserialize(string json)
			{
				if(string.IsNullOrEmpty(json))
				{
					return (null);
				}

				try
				{
					// The document is disposed on leaving this block, so Convert must copy every
					// value out into new objects first.
					using(JsonDocument document = JsonDocument.Parse(json))
					{
						return (Convert(document.RootElement));
					}
				}
				catch(JsonException)
				{
					return (null);
				}
			}

			public static string Serialize(object obj)
			{
				return (JsonSerializer.Serialize(obj));
			}

#endregion

#region Implementation

			static object Convert(JsonElement element)
			{
				switch(element.ValueKind)
				{
					case JsonValueKind.Object:
						Dictionary< string, object > dict = new Dictionary< string, object >();
						foreach(JsonProperty property in element.EnumerateObject())
						{
							// A repeated key keeps its last value, because the indexer overwrites
							// where Add would throw.
							dict[ property.Name ] = Convert(property.Value);
						}
						return (dict);

					case JsonValueKind.Array:
						List< object > list = new List< object >();
						foreach(JsonElement item in element.EnumerateArray())
						{
							list.Add(Convert(item));
						}
						return (list);

					case JsonValueKind.String:
						return (element.GetString());

					case JsonValueKind.Number:
						long integer;
						// For example, 42 gives long 42, while 4.5, or 1e30 (too large for a
						// long), falls through to double.
						if(element.TryGetInt64(out integer))
						{
							return (integer);
						}
						return (element.GetDouble());

					case JsonValueKind.True:
						return (true);

					case JsonValueKind.False:
						return (false);

					// JSON null, and any other kind, becomes null.
					default:
						return (null);
				}
			}

#endregion
		}
	}
}
