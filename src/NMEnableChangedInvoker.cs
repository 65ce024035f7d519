/*
 * Runs its actions when this component becomes enabled or disabled, as chosen by when.
 */
using System;

using UnityEngine;

[AddComponentMenu("Needs More/Actions/Invokers/On Enable Changed")]
public class NMEnableChangedInvoker : CALTATRO.BaseInvoker
{
#region Data types

	public enum Type
	{
		Enabled,
		Disabled
	};

#endregion

#region Data

	public Type when;
	
#endregion

#region Unity

	/// <summary>
	/// This also fires on the first enable after the object loads, because Unity calls OnEnable at
	/// that point.
	/// </summary>
	public void OnEnable()
	{
		if(when == Type.Enabled)
		{
			DoInvoke();
		}
	}

	public void OnDisable()
	{
		if(when == Type.Disabled)
		{
			DoInvoke();
		}
	}

#endregion
}
