/*
 * Runs the boat shop page. Next and Previous cycle a preview through three entries of boats, and
 * Buy either spends coins on the shown boat or just selects a boat already owned. The choice is
 * saved under SelectedBoat, which BoatControllerScript reads to spawn the boat in play. The price
 * label shows Selected, Purchased or the cost.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyBoatButton : MenuButtonScript 
{
    public TextMesh CoinsText;
    private int iPurchaseCost;

    private Boats currentBoat;
    private int boatIndex = 0;

    public MenuButtonScript PreviousButton;
    public MenuButtonScript NextButton;
    public MenuButtonScript BuyButton;
    public TextMesh textPrice;
    public TextMesh textDesc;

    public List<Boats> boats = new List<Boats>();

	// Use this for initialization
    void Start()
    {
        // The page opens on boat 0, so the label here only reflects whether boat 0 is the saved
        // selection.
        currentBoat = boats[0];
        // Both arrow buttons share one handler, which tells them apart by the sender's GameObject
        // name.
        NextButton.OnClick += CycleBoat;
        PreviousButton.OnClick += CycleBoat;
        BuyButton.OnClick += BuySelectBoat;

        if (SaveData.GetInt("SelectedBoat") == 0)
        {
            textPrice.text = "Selected";
        }
        else
        {
            textPrice.text = "Purchased";
        }
    }

    void CycleBoat(MenuButtonScript sender)
    {
        int direction;
        if (sender.gameObject.name == "Next")
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        

        currentBoat.gameObject.SetActive(false);

        // Indices wrap over 0 to 2: Previous from 0 goes to 2 and Next from 2 goes to 0, so boats
        // needs at least three entries.
        if (direction == -1)
        {
            if (boatIndex >= 1)
            {
                boatIndex--;
            }
            else
            {
                boatIndex = 2;
            }
        }
        else
        {
            
            if (boatIndex <= 1)
            {
                boatIndex++;
            }
            else
            {
                boatIndex = 0;
            }
        }
        currentBoat = boats[boatIndex];
        currentBoat.gameObject.SetActive(true);

        if (Inventory.Instance.BoatPurchased(boatIndex))
        {
            if (SaveData.GetInt("SelectedBoat") == boatIndex)
            {
                textPrice.text = "Selected";
            }
            else
            {
                textPrice.text = "Purchased";
            }
        }
        else
        {
            textPrice.text = currentBoat.price.ToStringWithCommas() + " Coins";
        }

        textDesc.text = currentBoat.desc;
    }

    void BuySelectBoat(MenuButtonScript sender)
    {
        int currencyType = 0;
        if (!currentBoat.purchased)
        {
            // When Spend fails it reports the coins still needed through the out parameter, which
            // the not-enough-coins menu shows.
            if(VirtualCurrencyManager.Spend(currentBoat.price, out currencyType, 0))
            {
                Inventory.Instance.BuyBoat(boatIndex);
                // Kept in step with the inventory so a second press on the same boat selects it
                // without charging again.
                currentBoat.purchased = true;
                SaveData.SetInt("SelectedBoat", boatIndex);

                textPrice.text = "Selected";
            }
            else
            {
                BaitShopScript.Instance.ShowNotEnoughCoinsMenu(currencyType);
            }
        }
        else
        {
            SaveData.SetInt("SelectedBoat", boatIndex);
            textPrice.text = "Selected";
        }
    }
}
