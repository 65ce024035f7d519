/*
 * Base for one-shot behaviours that invokers fire. Subclasses implement PerformAction, and Reset
 * registers the action with every BaseInvoker on the same object.
 */
using UnityEngine;

namespace CALTATRO
{
	public abstract class BaseAction : MonoBehaviour
	{
#region Interface

		public abstract void PerformAction();

#endregion

#region Unity

		public virtual void Reset()
		{
			// Automatically add us to this game object's hooks
			BaseInvoker[] hooks = GetComponents< BaseInvoker >();
			if(hooks != null)
			{
				foreach(BaseInvoker hook in hooks)
				{
					hook.AddAction(this);
				}
			}
		}

#endregion
	}
}
