/*
 * Has no fields or behaviour; it only adds a component menu entry.
 */
using UnityEngine;

[AddComponentMenu("Aurora/Resources/Preloader")]
public class Preloader : MonoBehaviour
{
}
