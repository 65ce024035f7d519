/*
 * Logs the maximum LOD of this renderer's material shader; reading renderer.material gives the
 * object its own copy of the material.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Utility/Shader/Platform Specific Shader LOD Per Instance")]
public class PlatformSpecificShaderLODPerInstance : MonoBehaviour
{
	public void Awake()
	{
		Shader shader = renderer.material.shader;
		Debug.Log(shader.maximumLOD);

		Debug.Log(shader.maximumLOD);
		Debug.Log(renderer.material.shader.maximumLOD);
	}
}
