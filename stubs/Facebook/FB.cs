// Stand-in for the Facebook SDK: the static FB facade and the result it hands to callbacks.
// FB.Init loads the project's platform loader (a subclass of FB.CompiledFacebookLoader) and
// goes through the IFacebook it hands over. No network.
using System;
using System.Reflection;
using UnityEngine;
using Facebook;

public class FBResult
{
	public FBResult(string text)
	{
		Text = text;
	}

	public string Text { get; private set; }
	// the stand-in's calls never fail
	public string Error { get { return null; } }
}

public static class FB
{
	private static IFacebook facebook;

	private static IFacebook Current
	{
		get
		{
			// the SDK's object went away (e.g. every object destroyed): the SDK is not set up any more
			UnityEngine.Object obj = facebook as UnityEngine.Object;
			if (facebook != null && obj == null)
				facebook = null;
			return facebook;
		}
	}

	public static bool isInitCalled
	{
		get { return Current != null; }
	}

	public static bool IsLoggedIn
	{
		get { return Current != null && Current.IsLoggedIn; }
	}

	public static string AccessToken
	{
		get { return Current != null ? Current.AccessToken : ""; }
	}

	public static void Init(Action onInitComplete)
	{
		if (Current != null)
		{
			Debug.LogWarning("FB.Init: the Facebook stand-in is set up already, so this second call does nothing.");
			return;
		}

		Type loaderType = FindLoaderType();
		if (loaderType == null)
		{
			Debug.LogError("FB.Init: the project has no Facebook loader to set the stand-in up with.");
			return;
		}

		MethodInfo getComponent = typeof(FBComponentFactory).GetMethod("GetComponent").MakeGenericMethod(loaderType);
		CompiledFacebookLoader loader = (CompiledFacebookLoader)getComponent.Invoke(null, null);
		IFacebook fb = CompiledFacebookLoader.FacebookOf(loader);
		UnityEngine.Object.Destroy(loader);
		if (fb == null)
		{
			Debug.LogError("FB.Init: the project's Facebook loader handed over nothing.");
			return;
		}

		facebook = fb;
		fb.Init(onInitComplete);
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		if (Current == null)
		{
			Debug.LogError("FB.Login: the Facebook stand-in is not set up; call FB.Init first.");
			return;
		}
		Current.Login(scope, callback);
	}

	private static Type FindLoaderType()
	{
		Type found = null;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = e.Types;
			}
			foreach (Type t in types)
			{
				if (t == null || t.IsAbstract || !t.IsSubclassOf(typeof(CompiledFacebookLoader)))
					continue;
				if (t.FullName == "Facebook.IOSFacebookLoader")
					return t;
				if (found == null)
					found = t;
			}
		}
		return found;
	}

	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		internal static IFacebook FacebookOf(CompiledFacebookLoader loader)
		{
			return loader.fb;
		}
	}
}
