/*
 * Shop button that spends iPurchaseCost coins on a pack of five grenade arrows and refreshes the
 * owned count, or opens the not-enough-coins menu with the coins still needed.
 */
using UnityEngine;

public class BuyGrenadeArrowButton : MenuButtonScript 
{
    public TextMesh CoinsText;
    public TextMesh QuantityText;
    public int iPurchaseCost = 1500;

    // Use this for initialization
    void Start()
    {
        base.Start();
        CoinsText.text = iPurchaseCost.ToStringWithCommas() + " Coins";
        QuantityText.text = Inventory.Instance.GetGrenadeArrowCount().ToStringWithCommas() + " Grenade Arrows";
        OnClick += PurchaseGrenadeArrows;
    }
	
    void PurchaseGrenadeArrows(MenuButtonScript sender) 
    {
        int currencyType = 0;
        if (VirtualCurrencyManager.Spend(iPurchaseCost, out currencyType, 0))
        {
            Inventory.Instance.AddGrenadeArrow(5);
            // Reads the count back from the inventory instead of adding five locally, so the label
            // matches the stored total.
            QuantityText.text = Inventory.Instance.GetGrenadeArrowCount() + " Grenade Arrows";
        }
        else
        {
            BaitShopScript.Instance.ShowNotEnoughCoinsMenu(currencyType);
        }
        
	}
}
