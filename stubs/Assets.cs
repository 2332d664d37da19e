// Stand-ins for Unity's scene loading and UI, the vehicle assets and the ConsoliAds ad service.
using System;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
	public bool canControl;
}

public class RCC_Camera : MonoBehaviour { }

public class BikeControl : MonoBehaviour
{
	public bool activeControl;
}

public class ConsoliAds
{
	public static ConsoliAds Instance = new();

	public void ShowInterstitial(int placement) => Console.WriteLine("interstitial " + placement);
}

namespace UnityStandardAssets.Vehicles.Aeroplane
{
	public class AeroplaneController : MonoBehaviour
	{
		public Rigidbody m_Rigidbody;
	}

	public class AeroplaneUserControl4Axis : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			// Only prints and records the name for Program to act on; Unity's LoadSceneAsync
			// actually loads the scene.
			Console.WriteLine("load scene: " + sceneName);
			Engine.sceneAsked = sceneName;
			return new AsyncOperation();
		}
	}
}

namespace UnityEngine.UI
{
	public class Scrollbar : Component
	{
		public float value;
	}

	public class Text : Component
	{
		public string text;
	}
}

namespace UnityEngine.Advertisements { }
