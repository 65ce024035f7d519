/*
 * While a ball is inside the trigger, attaches one shared InvertGravityAffector to it. The
 * affector is detached when that ball leaves or the component is disabled. Only one ball is held
 * at a time.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Anti-Gravity")]
public class AntiGravity : MonoBehaviour 
{
	AuroraBall ball;
	
	InvertGravityAffector invertor = new InvertGravityAffector(1f);
	
	public void OnTriggerEnter(Collider collider)
	{
		var b = collider.GetComponent<AuroraBall>();
		
		if(b != null)
		{
			// Detaching first takes the affector off any ball already held before it moves to the
			// new one.
			Remove();
			Add(b);
		}
	}
	
	public void OnTriggerExit(Collider collider)
	{
		if(collider.GetComponent<AuroraBall>() == ball)
			Remove();
	}
	
	public void OnDisable()
	{
		Remove();
	}
	
	void Add(AuroraBall ball)
	{
		this.ball = ball;
		
		ball.AddAffector(invertor);
	}
	
	void Remove()
	{
		if(ball != null)
		{
			ball.RemoveAffector(invertor);
			ball = null;
		}
	}
}
