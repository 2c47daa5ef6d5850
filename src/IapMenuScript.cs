/*
 * Runs the coin store menu: it registers the product IDs, loads the store's products, shows a
 * purchasing overlay while a transaction runs and credits coins on success. Start publishes this
 * object as Instance, which IapItemScript uses both to show the overlay and to report editor
 * purchases. Success, failure and cancel results arrive through the PurchaseCallbackHandler
 * overrides. Each of them hides the overlay, after a delay for success and failure.
 */
using UnityEngine;
using Drarador.Iap;
using System.Collections.Generic;

public class IapMenuScript : PurchaseCallbackHandler
{
    public static IapMenuScript Instance = null;

    public MenuButtonScript ExitButton;

    public GameObject PurchasingScreen;
    public TextMesh PurchaseScreenTextMesh;

    //Public Members
    public List<IapItemScript> Iaps = new List<IapItemScript>();

    /// <summary>
    /// These IDs are consumed on enable and registered as consumables in GetProducts. A purchase is
    /// credited only if its ID matches some IapItemScript.ProductID in Iaps.
    /// </summary>
    public static string[] consumables = new string[]
    {
        "selrelia.kamikazekarp.boat_load_of_coins",
        "selrelia.kamikazekarp.cooler_of_coins",
        "selrelia.kamikazekarp.bucket_of_coins",
        "selrelia.kamikazekarp.handful_of_coins"
    };

    public static string[] nonConsumables = new string[]
    {
    };

    public override void OnEnable ()
    {
        base.OnEnable ();
        // Runs on every enable, after the base class's own enable step, for each ID in
        // consumables.
        IapManager.ConsumePendingPurchases (consumables);
    }

    public static void GetProducts()
    {
        IapManager.GoogleIabPublicKey = "YOUR_GOOGLE_PUBLIC_KEY";

        IapManager.SetProductIdentifiers (nonConsumables, consumables);
        // In the editor the store is not queried. Four fixed items with the same IDs are listed
        // instead, so the item buttons can still show prices and descriptions.
        if (Application.isEditor)
        {
            IapManager.PurchasableItems = new System.Collections.Generic.List<PurchasableItem>();

            PurchasableItem pi = new PurchasableItem();
            pi.sName = "name";
            pi.sDescription = "Handful of Coins";
            pi.sPrice = "$0.99";
            pi.sProductID = "selrelia.kamikazekarp.handful_of_coins";
            IapManager.PurchasableItems.Add(pi);

            PurchasableItem pi2 = new PurchasableItem();
            pi2.sName = "name";
            pi2.sDescription = "Bucket of Coins";
            pi2.sPrice = "$1.99";
            pi2.sProductID = "selrelia.kamikazekarp.bucket_of_coins";
            IapManager.PurchasableItems.Add(pi2);

            PurchasableItem pi3 = new PurchasableItem();
            pi3.sName = "name";
            pi3.sDescription = "Cooler of Coins";
            pi3.sPrice = "$2.99";
            pi3.sProductID = "selrelia.kamikazekarp.cooler_of_coins";
            IapManager.PurchasableItems.Add(pi3);

            PurchasableItem pi4 = new PurchasableItem();
            pi4.sName = "name";
            pi4.sDescription = "Boat Load of Coins";
            pi4.sPrice = "$3.99";
            pi4.sProductID = "selrelia.kamikazekarp.boat_load_of_coins";
            IapManager.PurchasableItems.Add(pi4);

            return;
        }
        IapManager.GetIapUntilReturned();

    }

    void Start ()
    {
        Instance = this;
        GetProducts();

        ExitButton.OnClick += Exit;
    }

    public override void PurchaseSuccessful (string productIdentifier)
    {
        PurchaseScreenTextMesh.text = "Thank you for your purchase!";

        Invoker.InvokeDelayed(HidePurchasingScreen, 2f);

        // Every item whose ProductID matches is credited, so duplicate IDs in Iaps pay out more
        // than once and an ID with no match credits nothing.
        foreach (var iap in Iaps)
        {
            if (iap.ProductID == productIdentifier)
            {
                VirtualCurrencyManager.AddVirtualCurrency(iap.iCoins, 0);
            }
        }
    }

    /// <summary>
    /// A cancel hides the overlay at once, without the delayed message used for success and
    /// failure.
    /// </summary>
    public override void PurchaseCancelled (string error)
    {
        HidePurchasingScreen();
    }

    public override void PurchaseFailed (string error)
    {
        PurchaseScreenTextMesh.text = "Transaction failed.\nPlease Try Again.";

        Invoker.InvokeDelayed(HidePurchasingScreen, 3f);
    }

    public void ShowPurchasingScreen()
    {
        PurchasingScreen.SetActive(true);
        PurchaseScreenTextMesh.text = "Connecting to the\nApp Store...";
    }

    private void HidePurchasingScreen()
    {
        PurchasingScreen.SetActive(false);
    }

    public void Exit(MenuButtonScript sender)
    {
        gameObject.SetActive(false);
    }


	// Update is called once per frame
	void Update () 
    {
	
	}
}
