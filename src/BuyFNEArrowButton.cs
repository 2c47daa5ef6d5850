/*
 * Shop button for the one-time arrow upgrade that ArrowScript and CharacterControllerScript check.
 * It shows the price, and once the upgrade is bought it shows the purchased label and disables its
 * collider so it cannot be bought twice.
 */
using UnityEngine;

public class BuyFNEArrowButton : MenuButtonScript 
{
    public TextMesh CoinsText;
    public TextMesh PurchasedText;
    public int iPurchaseCost = 10000;

	// Use this for initialization
    void Start()
    {
        base.Start();
        CoinsText.text = iPurchaseCost.ToStringWithCommas() + " Coins";
        if (Inventory.Instance.IsFNEArrowPurchased())
        {
            PurchasedText.gameObject.SetActive(true);
            // Also applied at Start, so a purchase made earlier keeps the button inert.
            collider.enabled = false;
        }
        OnClick += PurchaseArrow;
    }
	
    void PurchaseArrow(MenuButtonScript sender) 
    {
       int currencyType=0;

       if(VirtualCurrencyManager.Spend(iPurchaseCost, out currencyType, 0))
       {
            Inventory.Instance.PurchaseFNEArrow();
            PurchasedText.gameObject.SetActive(true);
            collider.enabled = false;
       }
       else
       {
            BaitShopScript.Instance.ShowNotEnoughCoinsMenu(currencyType);
       }
	}
}
