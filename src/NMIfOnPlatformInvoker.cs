/*
 * Runs its actions in Awake or Start, as chosen, when the running platform matches target or, if
 * inverted, does not match it.
 */
using System;

using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/If On Platform")]
public class NMIfOnPlatformInvoker : CALTATRO.BaseInvoker
{
#region Data types

	public enum Type
	{
		Awake,
		Start
	};

#endregion

#region Data

	public Type when = Type.Awake;

	public RuntimePlatform target = RuntimePlatform.WindowsPlayer;

	public bool shouldBeOnPlatform = true;
	
#endregion

#region Unity

	public void Awake()
	{
		if(when == Type.Awake)
		{
			Test();
		}
	}

	public void Start()
	{
		if(when == Type.Start)
		{
			Test();
		}
	}

#endregion

#region Implementation

	private void Test()
	{
		bool onPlatform = (target == Application.platform);

		// If we met the condition...
		if(onPlatform == shouldBeOnPlatform)
		{
			// Example: with target Android and shouldBeOnPlatform false, this invokes on every
			// platform except Android.
			DoInvoke();
		}
	}

#endregion
}
