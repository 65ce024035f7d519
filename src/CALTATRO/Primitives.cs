/*
 * Serializable wrappers that bind one PlayerPrefs key to a typed value with a fallback default.
 * Each get reads PlayerPrefs afresh and each set writes through at once, with nothing cached.
 */
using System;

using UnityEngine;

namespace CALTATRO
{
	[Serializable]
	public class IntFromPlayerPrefs
	{
		public string key = string.Empty;
		public int defaultValue = 0;

		public int Value
		{
			get { return (PlayerPrefs.GetInt(key, defaultValue)); }
			set { PlayerPrefs.SetInt(key, value); }
		}
	}

	[Serializable]
	public class BoolFromPlayerPrefs
	{
		public string key = string.Empty;
		public bool defaultValue = false;

		public bool Value
		{
			// Stored as 1 or 0; any positive stored int reads as true, so 2 gives true while 0 or
			// -1 give false.
			get { return (PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) > 0); }
			set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
		}
	}
	
	[Serializable]
	public class FloatFromPlayerPrefs
	{
		public string key = string.Empty;
		public float defaultValue = 0.0f;

		public float Value
		{
			get { return (PlayerPrefs.GetFloat(key, defaultValue)); }
			set { PlayerPrefs.SetFloat(key, value); }
		}
	}

	[Serializable]
	public class StringFromPlayerPrefs
	{
		public string key = string.Empty;
		public string defaultValue = string.Empty;

		public string Value
		{
			get { return (PlayerPrefs.GetString(key, defaultValue)); }
			set { PlayerPrefs.SetString(key, value); }
		}
	}
}
