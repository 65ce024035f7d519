/*
 * Singleton of named float values set in the inspector. Awake copies them into a dictionary,
 * keeping the first value for a repeated name, and TryGetFloat reads from it.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Aurora/Utility/Tweakables")]
public class Tweakables : MonoBehaviour
{
	[System.Serializable]
	public class FloatValue
	{
		public string name = string.Empty;
		public float value;
	}

	public FloatValue[] numbers;

	Dictionary<string, float> numbersLookup = new Dictionary<string, float>();

	static Tweakables instance = null;
	public static Tweakables Instance{get{return instance;}}


	public void Awake()
	{
		instance = this;

		if (numbers != null)
		{
			foreach (FloatValue val in numbers) 
			{
				if(!numbersLookup.ContainsKey(val.name))
					numbersLookup.Add(val.name, val.value);
			}
		}
	}

	/// <summary>
	/// Returns false with value 0 for an unknown name, and for any name before Awake has run.
	/// </summary>
	public bool TryGetFloat(string name, out float value)
	{
		return numbersLookup.TryGetValue (name, out value);
	}

	public void OnDestroy()
	{
		instance = null;
	}
}
