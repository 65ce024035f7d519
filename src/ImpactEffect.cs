/*
 * Spawns every effect prefab whose tag matches the impact's tag at the impact point, turned about
 * z so that its up axis follows the surface normal. The most recent Awake sets the static
 * Instance.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Ball/Impact Effect")]
public class ImpactEffect : MonoBehaviour
{
	[System.Serializable]
	public class Effect
	{
		public string tag = string.Empty;
		public GameObject prefab;
	}

	public Effect[] effects;

	static ImpactEffect instance = null;
	public static ImpactEffect Instance { get { return instance; } }

	public void Awake()
	{
		instance = this;
	}

	public void Impact(string tag, float force, Vector3 point, Vector3 normal)
	{
		foreach (Effect effect in effects)
		{
			if (effect.tag == tag)
			{
				// The effect's up axis points along the surface normal
				float angle = Mathf.Atan2(normal.y, normal.x) * Mathf.Rad2Deg - 90.0f;
				// For example, normal (0, 1) gives 0° and normal (1, 0) gives −90°.
				Instantiate(effect.prefab, point, Quaternion.Euler(0.0f, 0.0f, angle));
			}
		}
	}
}
