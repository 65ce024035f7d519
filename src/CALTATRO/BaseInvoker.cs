/*
 * Holds an ordered list of actions and runs them when a subclass calls DoInvoke on its trigger.
 * Reset here and BaseAction.Reset register actions from either side, so the components link in
 * whichever order they are added.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace CALTATRO
{
	public abstract class BaseInvoker : MonoBehaviour
	{
#region Data

		public List< BaseAction > actions;

#endregion

#region Unity

		public virtual void Reset()
		{
			// Automatically add all the actions on this game object
			BaseAction[] targets = GetComponents< BaseAction >();
			if(targets != null)
			{
				foreach(BaseAction action in targets)
				{
					AddAction(action);
				}
			}
		}

#endregion

#region Interface

		public void AddAction(BaseAction action)
		{
			if(actions == null)
			{
				actions = new List< BaseAction >();
			}

			// The duplicate check stops both Reset paths from registering the same action twice.
			if(!actions.Contains(action))
			{
				actions.Add(action);
			}
		}

#endregion

#region Implementation

		protected void DoInvoke()
		{
			if(actions != null)
			{
				foreach(BaseAction action in actions)
				{
					// Skips entries whose action has been destroyed or left empty in the list.
					if(action != null)
					{
						action.PerformAction();
					}
				}
			}
		}

#endregion
	}
}
