/*
 * Exercises the bait shop scene. Each test seeds the coin balance and loads the shop, then taps
 * buttons by name. It checks the remaining coins, inventory levels and button labels. For some
 * purchases it then loads a Beginner round to check the effect in play. Purchases that cost more
 * than the balance charge nothing and open a menu that shows the shortfall.
 */
using Drarador.Iap;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	static void Shop(int iCoins)
	{
		// Coins are set before Load so that the shop reads the new balance; one frame after
		// entering lets the menu appear.
		SetCoins(iCoins);
		Load("BaitShop");
		Tap("EnterBaitShop");
		Engine.Frame();
	}

	static int Coins()
	{
		return VirtualCurrencyManager.GetVirtualCurrency(0);
	}

	static bool Active(string name)
	{
		// True when Find returns an object. Tests use it to check which menus and boats are
		// showing.
		return Find(name) != null;
	}

	static void Beginner()
	{
		Load("Beginner");
		// Ten frames let the round start before its objects are inspected.
		Engine.RunFrames(10);
	}

	[Fact]
	public void CoinsTextShowsTheBalanceAndFollowsChanges()
	{
		SetCoins(1234);
		Load("BaitShop");
		// The balance is shown with a thousands separator and updates on a currency change without
		// a reload.
		Assert.Equal("1,234 Coins", Text("CoinsText"));
		VirtualCurrencyManager.AddVirtualCurrency(1000, 0);
		Assert.Equal("2,234 Coins", Text("CoinsText"));
	}

	[Fact]
	public void WeaponUpgradesChargeRaiseLevelsAndRelabel()
	{
		// 2600 coins buys exactly one level of each upgrade. The labels then show the next level's
		// cost.
		Shop(2600);
		Tap("ReduceReload");
		Tap("ShootThroughFish");
		Tap("StackArrows");
		Assert.Equal(0, Coins());
		Assert.Equal(1, Inventory.Instance.GetBowLevel());
		Assert.Equal(1, Inventory.Instance.GetArrowCanGoThroughFish());
		Assert.Equal(1, Inventory.Instance.GetArrowStackLevel());
		Assert.Equal("Reload faster\n250 coins", Text("ReduceReload"));
		Assert.Equal("Shoot through 2 fish\n1500 coins", Text("ShootThroughFish"));
		Assert.Equal("Stack 3 arrows\n6000 coins", Text("StackArrows"));
		// At zero coins the tap charges nothing and leaves the level unchanged. It shows the
		// 250-coin shortfall instead.
		Tap("ReduceReload");
		Assert.Equal("You need\n250\nmore coins", Text("NeedMoreCoinsText"));
		Assert.Equal(1, Inventory.Instance.GetBowLevel());
	}

	[Fact]
	public void BoughtBoatIsSelectedAndSailsInBeginner()
	{
		// The boat at index 1 costs 5000, leaving 1000. Buying it also selects it.
		Shop(6000);
		Tap("Boats");
		Engine.Frame();
		Assert.Equal("Selected", Text("BoatPrice"));
		Tap("Next");
		Assert.Equal("5,000 Coins", Text("BoatPrice"));
		Assert.StartsWith("Bass Boat", Text("BoatDesc"));
		Tap("BuyBoat");
		Assert.Equal(1000, Coins());
		Assert.Equal("Selected", Text("BoatPrice"));
		Assert.True(Inventory.Instance.BoatPurchased(1));
		Beginner();
		BoatControllerScript bc = Find("BoatGamePrefab").GetComponent<BoatControllerScript>();
		// In the next round that boat adds 25 to the spawn chance and sails at 4 units/s.
		Assert.Equal(25, bc.fishJumpPercentIncrease);
		Assert.Equal(4f, Find("PlayerPrefab").rigidbody2D.velocity.x);
		Assert.True(Active("BoatGamePrefab/Boat1"));
	}

	[Fact]
	public void BuyHelmetsAddsThree()
	{
		Shop(6000);
		// 5000 coins adds three helmets, taking the count from 3 to 6.
		Assert.Equal("5,000 Coins", Text("HelmetsCost"));
		Tap("BuyHelmets");
		Assert.Equal(1000, Coins());
		Assert.Equal(6, Inventory.Instance.GetHelmetCount());
		Assert.Equal("6 Helmets", Text("HelmetsOwned"));
	}

	[Fact]
	public void BuyGrenadeArrowsAddsFive()
	{
		Shop(2000);
		// 1500 coins adds five grenade arrows, taking the count from 5 to 10.
		Assert.Equal("1,500 Coins", Text("GrenadeArrowsCost"));
		Tap("BuyGrenadeArrows");
		Assert.Equal(500, Coins());
		Assert.Equal(10, Inventory.Instance.GetGrenadeArrowCount());
		Assert.Equal("10 Grenade Arrows", Text("GrenadeArrowsOwned"));
	}

	[Fact]
	public void ArrowUpgradeIsBoughtOnceAndChangesArrowAndQuiver()
	{
		Shop(25000);
		Tap("BuyFNEArrow");
		// The second tap charges nothing: 25000 minus one 10000 purchase leaves 15000.
		Tap("BuyFNEArrow");
		Assert.Equal(15000, Coins());
		Assert.True(Inventory.Instance.IsFNEArrowPurchased());
		Assert.True(Active("FNEArrowPurchased"));
		Assert.False(Find("BuyFNEArrow").collider.enabled);
		Beginner();
		// The bought arrow changes the sprite and quiver in the round, and fired arrows fly at 75.
		Assert.Equal("fne_arrow1", Find("Arrow").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Active("FNE_Quiver"));
		Assert.False(Active("Quiver"));
		Engine.RunSeconds(1.2f);
		Program.Drag(new Vector2(760, 200), new Vector2(960, 100));
		Engine.RunFrames(30);
		ArrowScript arrow = Find("arrow1(Clone)").GetComponent<ArrowScript>();
		Assert.Equal(75f, arrow.arrowVelocity, 2);
		Assert.True(arrow.fne_arrow.activeSelf);
	}

	[Fact]
	public void NotEnoughCoinsShowsNeedAndOffersCoinPacks()
	{
		Shop(1000);
		Tap("BuyHelmets");
		// Shortfalls: 5000 − 1000 = 4000 and 1500 − 1000 = 500.
		Assert.Equal("You need\n4000\nmore coins", Text("NeedMoreCoinsText"));
		Assert.Equal(1000, Coins());
		Tap("NecMaybeLater");
		Assert.False(Active("NotEnoughCoinsMenu"));
		Tap("BuyGrenadeArrows");
		Assert.Equal("You need\n500\nmore coins", Text("NeedMoreCoinsText"));
		Tap("NecGetMoreCoins");
		Assert.False(Active("NotEnoughCoinsMenu"));
		Assert.True(Active("IapMenu"));
	}

	[Fact]
	public void CoinPacksListRetryFailUnpaidAndAddCoinsWhenPaid()
	{
		string[] ids = IapMenuScript.consumables;
		Load("BaitShop");
		// An empty product list makes the menu show its connection-check panel. The finally block
		// restores the list so later steps and tests see it.
		IapMenuScript.consumables = new string[0];
		try
		{
			Tap("GetMoreCoins");
			Engine.Frame();
		}
		finally
		{
			IapMenuScript.consumables = ids;
		}
		Assert.True(Active("IapCheckConnection1"));
		Assert.False(Active("IapBuy1"));
		IapManager.SetProductIdentifiers(new string[0], ids);
		IapManager.GetIapUntilReturned();
		// After the identifiers are set, 1.1 s lets the menu retry and fill in product 1.
		Engine.RunSeconds(1.1f);
		Assert.False(Active("IapCheckConnection1"));
		Assert.Equal("$0.99", Text("IapCost1"));
		Assert.Equal("Boat Load Of Coins", Text("IapDescription1"));
		Assert.Equal("5000 coins", Text("IapCoins1"));
		Tap("IapBuy1");
		Assert.True(Active("PurchasingScreen"));
		// A failed transaction adds no coins. Calling PurchaseSuccessful directly with the third
		// id credits 1000.
		Assert.StartsWith("Transaction failed", Text("PurchaseScreenText"));
		Assert.Equal(0, Coins());
		IapMenuScript.Instance.PurchaseSuccessful(ids[2]);
		Assert.Equal(1000, Coins());
		Assert.Equal("1,000 Coins", Text("CoinsText"));
		Tap("IapExit");
		Assert.False(Active("IapMenu"));
	}

	[Fact]
	public void UpgradeLabelsAtLastCostThenMaxedOutAndDisabled()
	{
		Inventory.Instance.AddBowLevel(8);
		Inventory.Instance.AddArrowCanGoThroughFish(4);
		Inventory.Instance.AddArrowStackLevel(1);
		// 26000 is exactly the final costs of 10000, 10000 and 6000. Each upgrade then reaches its
		// maximum: bow 9, pierce 5, stack 2.
		Shop(26000);
		Assert.Equal("Reload faster\n10000 coins", Text("ReduceReload"));
		Assert.Equal("Shoot through 5 fish\n10000 coins", Text("ShootThroughFish"));
		string[] names = { "ReduceReload", "ShootThroughFish", "StackArrows" };
		foreach (string name in names)
			Tap(name);
		Assert.Equal(0, Coins());
		foreach (string name in names)
		{
			Assert.Equal("Upgrade is maxed out", Text(name));
			Assert.False(Find(name).GetComponent<MenuButtonScript>().enabled);
			// A maxed button is disabled, so tapping it neither charges nor opens the coins menu.
			Tap(name);
		}
		Assert.False(Active("NotEnoughCoinsMenu"));
		Assert.Equal(9, Inventory.Instance.GetBowLevel());
		Assert.Equal(5, Inventory.Instance.GetArrowCanGoThroughFish());
		Assert.Equal(2, Inventory.Instance.GetArrowStackLevel());
	}

	[Fact]
	public void BoatShopWrapsAndSelectsOwnedBoatWithoutCharging()
	{
		Shop(5000);
		Tap("Boats");
		Engine.Frame();
		// Previous from boat 0 wraps to boat 2, priced at 15000.
		Tap("Previous");
		Assert.Equal("15,000 Coins", Text("BoatPrice"));
		Assert.True(Active("BoatShop/Boat2"));
		Assert.False(Active("BoatShop/Boat0"));
		Tap("Next");
		Assert.Equal("Selected", Text("BoatPrice"));
		Assert.True(Active("BoatShop/Boat0"));
		Tap("Next");
		// Boat 1 uses all 5000 coins. Selecting boats that are already owned afterwards changes
		// the saved selection without charging.
		Tap("BuyBoat");
		Tap("Previous");
		Assert.Equal("Purchased", Text("BoatPrice"));
		Tap("BuyBoat");
		Assert.Equal(0, SaveData.GetInt("SelectedBoat"));
		Tap("Next");
		Assert.Equal("Purchased", Text("BoatPrice"));
		Tap("BuyBoat");
		Assert.Equal("Selected", Text("BoatPrice"));
		Assert.Equal(1, SaveData.GetInt("SelectedBoat"));
		Assert.Equal(0, Coins());
		Assert.False(Active("NotEnoughCoinsMenu"));
	}
}
