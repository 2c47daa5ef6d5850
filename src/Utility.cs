/*
 * Small helpers shared by the scripts: level loading, camera and screen sizes, number formatting,
 * ranges, saved ints and event tracking.
 */
using UnityEngine;
using System.Globalization;

public static class Utility
{
	public static void LoadLevel(string sLevelName)
	{
		Application.LoadLevel(sLevelName);
	}

	// Half the width of an orthographic camera's view, in world units.
	public static float GetLocalPositionOfCameraEdge(Camera cam)
	{
		return cam.orthographicSize * cam.aspect;
	}

	public static float GetAspectRatio()
	{
		return (float)Screen.width / Screen.height;
	}

	// 1234567 gives "1,234,567".
	public static string FormatNumberWithCommas(int iNumber)
	{
		return iNumber.ToString("N0", CultureInfo.InvariantCulture);
	}

	public static string ToStringWithCommas(this int iNumber)
	{
		return FormatNumberWithCommas(iNumber);
	}

	// The value t of the way from fLow to fHigh (t = 0 gives fLow, t = 1 gives fHigh).
	public static float Blend(float t, float fLow, float fHigh)
	{
		return fLow + (fHigh - fLow) * t;
	}

	// Where fValue lies from fMin (0) to fMax (1), clamped to 0..1.
	public static float RatioInRange(float fValue, float fMin, float fMax)
	{
		if (fMax == fMin)
			return 0f;
		return Mathf.Clamp((fValue - fMin) / (fMax - fMin), 0f, 1f);
	}

	public static void RemovePlayerPref(string sKey)
	{
		PlayerPrefs.DeleteKey(sKey);
	}

	// Adds iAdd to the saved int and returns the new total.
	public static int AddPlayerPrefInt(string sKey, int iAdd)
	{
		int iTotal = SaveData.GetInt(sKey) + iAdd;
		SaveData.SetInt(sKey, iTotal);
		return iTotal;
	}

	public static int GetPlayerPrefInt(string sKey, int iDefault)
	{
		return SaveData.GetInt(sKey, iDefault);
	}

	public static bool HasKey(string sKey)
	{
		return SaveData.HasKey(sKey);
	}

	public static void TrackEvent(string sEvent)
	{
		Debug.Log("TrackEvent: " + sEvent);
	}
}
