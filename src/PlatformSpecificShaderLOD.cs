/*
 * On Awake, enables the global shader keywords for the mobile and Android variants, disables the
 * iPhone and desktop ones, then warms up all shaders.
 */
using UnityEngine;

[AddComponentMenu("Needs More/Utility/Shader/Platform Specific Shader LOD")]
public class PlatformSpecificShaderLOD : MonoBehaviour
{
	public void Awake()
	{
		Shader.EnableKeyword("CALTATRO_MOBILE");
		Shader.EnableKeyword("CALTATRO_ANDROID");
		Shader.DisableKeyword("CALTATRO_IPHONE");
		Shader.DisableKeyword("CALTATRO_DESKTOP");

		Shader.WarmupAllShaders();
	}
}
