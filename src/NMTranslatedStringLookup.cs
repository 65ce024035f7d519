/*
 * Scene singleton that maps text keys to strings for one language. Awake picks the system
 * language, and each change to Language reloads the map from that language's JSON asset. Keys
 * without a translation return themselves.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Needs More/Localisation/Translated String Lookup")]
public class NMTranslatedStringLookup : MonoBehaviour
{
#region Constants

	public const int NumberOfLanguages = 40;

#endregion

#region Data

	public TextAsset allKeys;
	/// <summary>
	/// Indexed by the integer value of SystemLanguage; a missing or out-of-range slot falls back to
	/// defaultLanguage.
	/// </summary>
	public TextAsset[] languageDatabases = new TextAsset[NumberOfLanguages];

	public SystemLanguage defaultLanguage = SystemLanguage.English;

	private SystemLanguage language = SystemLanguage.English;

	private Dictionary< string, string > lookup = new Dictionary< string, string >();

#endregion

#region Singleton Implementation

	private static NMTranslatedStringLookup instance = null;

	public static NMTranslatedStringLookup Instance
	{
		get { return (instance); }
	}

#endregion

#region Interface
  
	public SystemLanguage Language
	{
		get { return (language); }
		// If the chosen language has no asset, reading Language afterwards returns
		// defaultLanguage.
		set	{ language = value; FillDatabase(); }
	}

#endregion

#region Unity

	public void Awake()
	{
		if(instance != null)
		{
			// Unlike the leaderboard lookup, a duplicate here destroys its whole game object.
			Destroy(this.gameObject);
			return;
		}

		instance = this;

		// Set default
		language = Application.systemLanguage;

		FillDatabase();
	}

#endregion

#region Interface

	public string Lookup(string keyname)
	{
		string result = keyname;
		// Example: Lookup("title") with no entry returns "title".
		if(!lookup.TryGetValue(keyname, out result))
		{
			return (keyname);
		}
		return (result);
	}

#endregion

#region Implementation

	private void FillDatabase()
	{
		lookup.Clear();

		if((int)language >= languageDatabases.Length || languageDatabases[(int)language] == null)
		{
			// Set a valid language	if not already defined
			language = defaultLanguage;
		}

		// The slot for defaultLanguage must hold an asset, or this line throws.
		Dictionary< string, object > keyedValues = CALTATRO.MiniJSON.Json.Deserialize(languageDatabases[(int)language].text) as Dictionary< string, object >;
		if(keyedValues != null)
		{
			foreach(KeyValuePair< string, object > pair in keyedValues)
			{
				// Only string values are kept; numbers, lists and objects are skipped.
				if(!lookup.ContainsKey(pair.Key) && pair.Value.GetType() == typeof(string))
				{
					lookup.Add(pair.Key, pair.Value as string);
				}
			}
		}
	}

#endregion
}
