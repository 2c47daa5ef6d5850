// Stand-in for the Facebook SDK: the static FB facade, its results and callback delegates.
// FB.Init loads the project's platform loader (a subclass of FB.CompiledFacebookLoader) and
// goes through the IFacebook it hands over. No network.
using System;
using System.Reflection;
using UnityEngine;
using Facebook;

public delegate void InitDelegate();

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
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

	public static void Init(InitDelegate onInitComplete)
	{
		if (Current != null)
		{
			Debug.LogWarning("FB.Init() has already been called. You only need to call this once.");
			return;
		}

		Type loaderType = FindLoaderType();
		if (loaderType == null)
		{
			Debug.LogError("FB.Init(): no Facebook loader found for this platform.");
			return;
		}

		MethodInfo getComponent = typeof(FBComponentFactory).GetMethod("GetComponent").MakeGenericMethod(loaderType);
		CompiledFacebookLoader loader = (CompiledFacebookLoader)getComponent.Invoke(null, null);
		IFacebook fb = CompiledFacebookLoader.FacebookOf(loader);
		UnityEngine.Object.Destroy(loader);
		if (fb == null)
		{
			Debug.LogError("FB.Init(): the Facebook loader gave no Facebook.");
			return;
		}

		facebook = fb;
		fb.Init(onInitComplete);
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (Current == null)
		{
			Debug.LogError("FB.Login() called before FB.Init().");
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
