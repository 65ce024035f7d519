using UnityEngine;

[AddComponentMenu("Aurora/Resources/Detect Quality Level")]
public class DetectQualityLevel : MonoBehaviour
{
	static DetectQualityLevel instance = null;
	public static DetectQualityLevel Instance{get{return instance;}}

	ResourcePackage.Quality quality  = ResourcePackage.Quality.Ultra;
	public ResourcePackage.Quality Quality{get{return quality;}}

	public ResourcePackage.Quality defaultQuality  = ResourcePackage.Quality.Ultra;

	public void OnEnable()
	{
		quality = defaultQuality;
		AssignForPlatform();
	}
	
	public void Awake()
	{
		instance = this;
	}

	public void AssignForPlatform()
	{
		#if UNITY_IOS
		if(UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPhone4 ||
		   UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPhone4S)
		{
			quality = ResourcePackage.Quality.Low;
		}
		
		if(UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPad1Gen ||
		   UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPad2Gen ||
		   UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPadMini1Gen)
		{
			quality = ResourcePackage.Quality.Mid;
		}

		if(UnityEngine.iPhone.generation == UnityEngine.iPhoneGeneration.iPhone5)
		{
			quality = ResourcePackage.Quality.High;
		}
		#endif
	}


}
