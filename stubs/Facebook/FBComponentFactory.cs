// Stand-in for the Facebook SDK: keeps the SDK's one GameObject and its components.
using UnityEngine;

namespace Facebook
{
	public static class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";

		private static GameObject facebookGameObject;

		private static GameObject FacebookGameObject
		{
			get
			{
				if (facebookGameObject == null)
				{
					facebookGameObject = new GameObject(gameObjectName);
					Object.DontDestroyOnLoad(facebookGameObject);
				}
				return facebookGameObject;
			}
		}

		// the component T of the SDK's GameObject, added on first use
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			GameObject go = FacebookGameObject;
			T component = go.GetComponent<T>();
			if (component == null)
				component = go.AddComponent<T>();
			return component;
		}
	}
}
