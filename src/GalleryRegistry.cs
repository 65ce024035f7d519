/*
 * Holds the gallery's inspector-set unlock table, pairing image keys with rainbow counts, and
 * exposes the most recently awakened instance through a static accessor.
 */
using System;
using UnityEngine;

[AddComponentMenu("Aurora/Menu/Gallery/Registry")]
public class GalleryRegistry : MonoBehaviour
{
	private static GalleryRegistry instance = null;
	public static GalleryRegistry Instance { get { return instance; } }
	
	public void Awake()
	{
		instance = this;
	}
	
	[Serializable]
	public class Unlock
	{
		public string image = string.Empty;
		public int rainbows = 0;
	}
	public Unlock[] unlocks;
}
