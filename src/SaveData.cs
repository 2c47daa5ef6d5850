/*
 * Saved values over PlayerPrefs, under the keys as given. A bool is kept as the int 1 or 0.
 */
using UnityEngine;

public static class SaveData
{
	public static int GetInt(string sKey, int iDefault = 0)
	{
		return PlayerPrefs.GetInt(sKey, iDefault);
	}

	public static float GetFloat(string sKey, float fDefault = 0f)
	{
		return PlayerPrefs.GetFloat(sKey, fDefault);
	}

	public static bool GetBool(string sKey, bool bDefault = false)
	{
		return PlayerPrefs.GetInt(sKey, bDefault ? 1 : 0) != 0;
	}

	public static void SetInt(string sKey, int iValue)
	{
		PlayerPrefs.SetInt(sKey, iValue);
	}

	public static void SetFloat(string sKey, float fValue)
	{
		PlayerPrefs.SetFloat(sKey, fValue);
	}

	public static void SetBool(string sKey, bool bValue)
	{
		PlayerPrefs.SetInt(sKey, bValue ? 1 : 0);
	}

	public static bool HasKey(string sKey)
	{
		return PlayerPrefs.HasKey(sKey);
	}
}
