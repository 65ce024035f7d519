using UnityEngine;

namespace CALTATRO
{
	public static class Math
	{
#region Interface

		// 0 at from, 1 at to, straight in between; from may be greater than to
		public static float LinearStep(float from, float to, float x)
		{
			return (Mathf.Clamp01((x - from) / (to - from)));
		}

		// As LinearStep, eased in and out
		public static float SmoothStep(float from, float to, float x)
		{
			float t = LinearStep(from, to, x);
			return (t * t * (3.0f - 2.0f * t));
		}

#endregion
	}
}
