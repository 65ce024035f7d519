/*
 * A score with an id and string metadata, turned into and out of the nested dictionaries used for
 * JSON. FromJson reads back the shape that ToJson writes.
 */
using System;
using System.Collections.Generic;

namespace CALTATRO
{
	public class Score
	{
		public int score = 0;
		public string id = string.Empty;
		public Dictionary< string, string > metadata = new Dictionary< string, string >();

		// Serialisation

		public Dictionary< string, object > ToJson()
		{
			Dictionary< string, object > result = new Dictionary< string, object >();

			result[ "id" ] = id;
			result[ "score" ] = score;

			// Metadata is copied into a new object-valued dictionary so that it nests as a JSON
			// object.
			Dictionary< string, object > innerObject = new Dictionary< string, object >();
			foreach(KeyValuePair< string, string > pair in metadata)
			{
				innerObject.Add(pair.Key, pair.Value);
			}

			result[ "metadata" ] = innerObject;

			return (result);
		}

		public static Score FromJson(Dictionary< string, object > json)
		{
			Score result = new Score();

			result.id = json[ "id" ].ToString();
			// Convert.ToInt32 accepts any boxed numeric type and throws OverflowException outside
			// the int range.
			result.score = Convert.ToInt32(json[ "score" ]);

			// A missing "metadata" key throws KeyNotFoundException; a value that is not an object
			// leaves meta null, and the loop then throws.
			Dictionary< string, object > meta = json[ "metadata" ] as Dictionary< string, object >;
			foreach(KeyValuePair < string, object > pair in meta)
			{
				result.metadata.Add(pair.Key, pair.Value.ToString());
			}

			return (result);
		}
	}
}
