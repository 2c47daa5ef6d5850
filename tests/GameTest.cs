// Base of the tests: each starts from a cleared world (no objects, no prefs, time 0, the fixed seed,
// a new Inventory), plays the player's own levels, and fails on any exception a script threw.
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Engine.Reset();
		typeof(Inventory).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Levels.Register();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Exceptions);
	}

	protected static void Load(string level)
	{
		Engine.LoadLevel(level);
		Engine.Frame();
	}

	protected static void Tap(string name)
	{
		Assert.NotNull(GameObject.Find(name));
		Program.Tap(name);
	}

	// taps sOpen, sees sPanel shown, taps sClose, sees it hidden
	protected static void OpensAndCloses(string sOpen, string sPanel, string sClose)
	{
		Tap(sOpen);
		Assert.NotNull(GameObject.Find(sPanel));
		Tap(sClose);
		Assert.Null(GameObject.Find(sPanel));
	}

	protected static void Esc()
	{
		Engine.PressKey(KeyCode.Escape);
		Engine.Frame();
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<TextMesh>().text;
	}

	protected static void SetCoins(int iCoins)
	{
		VirtualCurrencyManager.AddVirtualCurrency(iCoins - VirtualCurrencyManager.GetVirtualCurrency(0), 0);
	}
}
