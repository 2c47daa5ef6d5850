// Stand-in for the Facebook SDK: one GameObject of the stand-in's own, kept across level loads,
// that carries the stand-in's components.
using UnityEngine;

namespace Facebook
{
	public static class FBComponentFactory
	{
		private const string sHolderName = "FacebookStandIn";

		private static GameObject holder;

		// the holder's component T, added on first use (the holder too is made on first use)
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			if (holder == null)
			{
				holder = new GameObject(sHolderName);
				Object.DontDestroyOnLoad(holder);
			}
			T component = holder.GetComponent<T>();
			if (component == null)
				component = holder.AddComponent<T>();
			return component;
		}
	}
}
