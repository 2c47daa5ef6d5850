/*
 * Shop button that spends iPurchaseCost coins on three helmets and refreshes the owned count,
 * falling back to the not-enough-coins menu when Spend fails.
 */
using UnityEngine;

public class BuyHelmetButton : MenuButtonScript 
{
    public TextMesh CoinsText;
    public TextMesh QuantityText;
    public int iPurchaseCost = 5000;

    // Use this for initialization
    void Start()
    {
        base.Start();
        CoinsText.text = iPurchaseCost.ToStringWithCommas() + " Coins";
        QuantityText.text = Inventory.Instance.GetHelmetCount().ToStringWithCommas() + " Helmets";
        OnClick += PurchaseHelmets;
    }
	
    void PurchaseHelmets(MenuButtonScript sender) 
    {
        int currencyType = 0;
        if (VirtualCurrencyManager.Spend(iPurchaseCost, out currencyType, 0))
        {
            // Each helmet is later put on at two hits of strength through HelmetButton.
            Inventory.Instance.AddHelmets(3);
            QuantityText.text = Inventory.Instance.GetHelmetCount() + " Helmets";
        }
        else
        {
            BaitShopScript.Instance.ShowNotEnoughCoinsMenu(currencyType);
        }
        
	}
}
