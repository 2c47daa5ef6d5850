/*
 * The player's coin balances, one per currency type (the game uses type 0), saved through SaveData
 * under "VirtualCurrency" + type. Every change raises OnValueChanged.
 */
using UnityEngine;

public static class VirtualCurrencyManager
{
	public class ValueChangedInfo
	{
		public int iNewVal;
	}

	public delegate void ValueChangedHandler(ValueChangedInfo info);

	public static event ValueChangedHandler OnValueChanged;

	private const string CURRENCY_PREF = "VirtualCurrency";

	public static int GetVirtualCurrency(int iType)
	{
		return SaveData.GetInt(CURRENCY_PREF + iType);
	}

	public static void AddVirtualCurrency(int iAmount, int iType)
	{
		SetVirtualCurrency(GetVirtualCurrency(iType) + iAmount, iType);
	}

	// Takes iAmount when the balance covers it; otherwise takes nothing and gives the coins still
	// needed in iCoinsNeeded.
	public static bool Spend(int iAmount, out int iCoinsNeeded, int iType)
	{
		int iBalance = GetVirtualCurrency(iType);
		if (iBalance >= iAmount)
		{
			iCoinsNeeded = 0;
			SetVirtualCurrency(iBalance - iAmount, iType);
			return true;
		}
		iCoinsNeeded = iAmount - iBalance;
		return false;
	}

	public static void ClearCurrencies()
	{
		SetVirtualCurrency(0, 0);
	}

	// Raises OnValueChanged with the current balance, for a listener that has just subscribed.
	public static void ReportChanged(int iType)
	{
		RaiseValueChanged(GetVirtualCurrency(iType));
	}

	static void SetVirtualCurrency(int iValue, int iType)
	{
		SaveData.SetInt(CURRENCY_PREF + iType, iValue);
		RaiseValueChanged(iValue);
	}

	static void RaiseValueChanged(int iNewValue)
	{
		if (OnValueChanged == null)
			return;
		ValueChangedInfo info = new ValueChangedInfo();
		info.iNewVal = iNewValue;
		OnValueChanged(info);
	}
}
