/*
 * Lazily created singleton holding the player's purchased upgrades and consumables, loaded from
 * SaveData once on first access. Every setter updates the field and writes the new value back
 * immediately, so memory and saved data stay in step.
 */
using UnityEngine;

public class Inventory {

	private const string BOW_LEVEL_PREF = "kiyh3(j90hj2";
	private const string ARROW_GOES_THROUGH_FISH_PREF = "MMAs$d.fR";
	private const string ARROW_STACK_LEVEL_PREF = "k.j342$j2";
	private const string HELMETS_PREF = ".qj3@4d2$jk2";
	private const string GRENADE_ARROW_PREF = "&**@#URFNJnmdjkn";
	private const string BOAT1_PURCHASED_PREF = "j$l%%AR,b.";
	private const string BOAT2_PURCHASED_PREF = "j$l%%AR,c.";
	private const string FNE_ARROW_PURCHASED_PREF = "j$l%%AR,d.";


	/// <summary>
	/// Built on first use of Instance and kept for the life of the process, so values read in the
	/// constructor are not reloaded later.
	/// </summary>
	private static Inventory instance;

	private int iBowLevel = 0;

	private int iArrowCanGoThroughFish = 0;

	private int iArrowStackLevel = 0;

	private int iHelmetCount = 0;

	private int iGrenadeArrowCount = 0;

	/// <summary>
	/// Three boat slots; slot 0 is always owned and has no save key.
	/// </summary>
	private bool[] boatPurchased;

	private bool bFNEArrowPurchased = false;

	private Inventory()
	{
		iBowLevel = SaveData.GetInt(BOW_LEVEL_PREF);
		iArrowCanGoThroughFish = SaveData.GetInt(ARROW_GOES_THROUGH_FISH_PREF);
		iArrowStackLevel = SaveData.GetInt(ARROW_STACK_LEVEL_PREF);
		// Defaults apply when nothing is saved: three helmets and five grenade arrows. The other
		// counts start at zero.
		iHelmetCount = SaveData.GetInt(HELMETS_PREF, 3);
		iGrenadeArrowCount = SaveData.GetInt(GRENADE_ARROW_PREF, 5);
		boatPurchased = new bool[3];
		boatPurchased[0] = true;
		boatPurchased[1] = SaveData.GetBool(BOAT1_PURCHASED_PREF);
		boatPurchased[2] = SaveData.GetBool(BOAT2_PURCHASED_PREF);
		bFNEArrowPurchased = SaveData.GetBool(FNE_ARROW_PURCHASED_PREF);
	}

	public static Inventory Instance {
		get {
			if(instance == null)
			{
				instance = new Inventory();
			}
			return instance;
		}
	}

	/// <summary>
	/// Throws IndexOutOfRangeException for indices outside 0 to 2.
	/// </summary>
	public bool BoatPurchased(int index)
	{
		return boatPurchased[index];
	}

	public int GetArrowCanGoThroughFish()
	{
		return iArrowCanGoThroughFish;
	}

	public bool IsFNEArrowPurchased()
	{
		return bFNEArrowPurchased;
	}

	/// <summary>
	/// Only indices 1 and 2 are handled; any other index, including 0, changes nothing.
	/// </summary>
	public void BuyBoat(int index)
	{
		if(index == 1)
		{
			SaveData.SetBool(BOAT1_PURCHASED_PREF, true);
			boatPurchased[1] = true;
		}
		else if(index == 2)
		{
			SaveData.SetBool(BOAT2_PURCHASED_PREF, true);
			boatPurchased[2] = true;
		}
	}

	/// <summary>
	/// Adds without clamping, so a negative value lowers the count and can take it below zero.
	/// </summary>
	public void AddGrenadeArrow(int iAddVal)
	{
		iGrenadeArrowCount += iAddVal;
		SaveData.SetInt(GRENADE_ARROW_PREF, iGrenadeArrowCount);
	}

	public int GetGrenadeArrowCount()
	{
		return iGrenadeArrowCount;
	}

	/// <summary>
	/// Spends one arrow only when at least one remains: going from 1 to 0 returns true, and the
	/// next call returns false.
	/// </summary>
	public bool ConsumeGrenadeArrow()
	{
		if(iGrenadeArrowCount > 0)
		{
			AddGrenadeArrow(-1);
			return true;
		}
		return false;
	}

	public void AddHelmets(int iAddVal)
	{
		iHelmetCount += iAddVal;
		SaveData.SetInt(HELMETS_PREF, iHelmetCount);
	}

	public int GetHelmetCount()
	{
		return iHelmetCount;
	}

	public bool ConsumeHelmet()
	{
		if(iHelmetCount > 0)
		{
			AddHelmets(-1);
			return true;
		}
		return false;
	}

	public void PurchaseFNEArrow()
	{
		bFNEArrowPurchased = true;
		SaveData.SetBool(FNE_ARROW_PURCHASED_PREF, bFNEArrowPurchased);
	}

	public void AddArrowCanGoThroughFish(int iAddVal)
	{
		iArrowCanGoThroughFish += iAddVal;
		SaveData.SetInt(ARROW_GOES_THROUGH_FISH_PREF, iArrowCanGoThroughFish);
	}

	public int GetArrowStackLevel()
	{
		return iArrowStackLevel;
	}

	public void AddArrowStackLevel(int iAddVal)
	{
		iArrowStackLevel += iAddVal;
		SaveData.SetInt(ARROW_STACK_LEVEL_PREF, iArrowStackLevel);
	}

	public int GetBowLevel()
	{
		return iBowLevel;
	}

	public void AddBowLevel(int iLevelChange)
	{
		iBowLevel += iLevelChange;
		SaveData.SetInt(BOW_LEVEL_PREF, iBowLevel);
	}

	/// <summary>
	/// Restores the same defaults the constructor uses when nothing is saved, and also resets the
	/// saved selected boat to 0. Slot 0 stays owned.
	/// </summary>
	public void ClearInventory()
	{
		iBowLevel = 0;
		SaveData.SetInt(BOW_LEVEL_PREF, iBowLevel);
		iArrowStackLevel = 0;
		SaveData.SetInt(ARROW_STACK_LEVEL_PREF, iArrowStackLevel);
		iArrowCanGoThroughFish = 0;
		SaveData.SetInt(ARROW_GOES_THROUGH_FISH_PREF, iArrowCanGoThroughFish);
		iHelmetCount = 3;
		SaveData.SetInt(HELMETS_PREF, iHelmetCount);
		iGrenadeArrowCount = 5;
		SaveData.SetInt(GRENADE_ARROW_PREF, iGrenadeArrowCount);
		SaveData.SetBool(BOAT1_PURCHASED_PREF, false);
		boatPurchased[1] = false;
		SaveData.SetBool(BOAT2_PURCHASED_PREF, false);
		boatPurchased[2] = false;
		SaveData.SetInt("SelectedBoat", 0);
		bFNEArrowPurchased = false;
		SaveData.SetBool(FNE_ARROW_PURCHASED_PREF, bFNEArrowPurchased);
	}

}
