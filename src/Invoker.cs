/*
 * Runs an action once some seconds of real time have passed (it keeps running while the game is
 * paused). The "Invoker" object is made on first use and belongs to the current level, so pending
 * actions end with the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Invoker : MonoBehaviour
{
	private class DelayedAction
	{
		public System.Action action;
		public float fTime;
	}

	private static Invoker instance = null;

	private List<DelayedAction> delayedActions = new List<DelayedAction>();

	public static void InvokeDelayed(System.Action action, float fSeconds)
	{
		if (!instance)
			instance = new GameObject("Invoker").AddComponent<Invoker>();

		DelayedAction delayedAction = new DelayedAction();
		delayedAction.action = action;
		delayedAction.fTime = Time.realtimeSinceStartup + fSeconds;
		instance.delayedActions.Add(delayedAction);
	}

	void Update()
	{
		float fNow = Time.realtimeSinceStartup;
		List<DelayedAction> dueActions = delayedActions.FindAll(delayedAction => delayedAction.fTime <= fNow);
		delayedActions.RemoveAll(delayedAction => delayedAction.fTime <= fNow);

		foreach (DelayedAction delayedAction in dueActions)
		{
			try
			{
				delayedAction.action();
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
