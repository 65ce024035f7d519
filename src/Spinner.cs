/*
 * Rotates the object about its local Z axis at degreesPerSecond, independent of frame rate, by
 * composing onto localRotation.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Game/Interactions/Movers/Spinner")]
public class Spinner : MonoBehaviour
{
	public float degreesPerSecond = 1f;
	
	public void Update()
	{
		transform.localRotation *= Quaternion.Euler(0f, 0f, degreesPerSecond * Time.deltaTime);
	}
}
