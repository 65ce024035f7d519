/*
 * Sends message to each direct child's GameObject with no argument. Because DontRequireReceiver is
 * set, children without a handler are skipped without error.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Actions/Forward Message To Children")]
public class ForwardMessageToAllChildrenAction : CALTATRO.BaseAction
{
	/// <summary>
	/// The message.
	/// </summary>
	public string message = "OnCollisionEnter";
	
	/// <summary>
	/// Perform the action.
	/// </summary>
	public override void PerformAction ()
	{
		for (int i = 0; i < transform.GetChildCount(); i++)
		{
			transform.GetChild(i).gameObject.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
