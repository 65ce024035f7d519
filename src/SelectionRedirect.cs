/*
 * Holds a GameObject reference; spawned asset children get one that points at their owner.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SelectionRedirect : MonoBehaviour
{
	public GameObject redirect;
}
