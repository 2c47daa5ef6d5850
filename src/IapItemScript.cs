/*
 * Shows one coin pack's store price and description, and starts that pack's purchase when its
 * button is clicked. UpdateValues looks the pack up by ProductID. Until the store returns the
 * pack, the button is hidden, a connection notice is shown and the lookup is retried every second.
 * In the editor a click reports success straight to IapMenuScript.Instance, which must already be
 * set.
 */
using UnityEngine;
using Drarador.Iap;

public class IapItemScript : MonoBehaviour
{
    public TextMesh CoinsText;
    public TextMesh CostText;
    public TextMesh DescriptionText;
    public GameObject CheckInternetConnection;

    public MenuButtonScript ButtonScript;

    public float fCost = 0.99f;
    public int iCoins = 100;
    public string ProductID = string.Empty;

    // Use this for initialization
    void Start ()
    {
        ButtonScript.OnClick += HandleIap;

        UpdateValues();
    }

    private void HandleIap(MenuButtonScript sender)
    {
        if(Application.isEditor)
        {
            IapMenuScript.Instance.PurchaseSuccessful(ProductID);
        }
        else
        {
            IapMenuScript.Instance.ShowPurchasingScreen();
            IapManager.PurchaseProduct(ProductID, 1);
        }
    }

    public void UpdateValues()
    {
        ApplyPurchaseItem(IapManager.GetPurchasableItemByProductId(ProductID));
        CoinsText.text = string.Format("{0} coins",iCoins);
    }

    // Update is called once per frame
    void Update () 
    {
    }

    /// <summary>
    /// A null item means the store has no matching product yet; the delayed UpdateValues call
    /// repeats this check until one arrives.
    /// </summary>
    public void ApplyPurchaseItem(PurchasableItem iap)
    {
        if(iap != null)
        {
            ButtonScript.gameObject.SetActive(true);
            CheckInternetConnection.SetActive(false);
            CostText.text = iap.sPrice;
            DescriptionText.text = iap.sDescription;
        }
        else
        {
            ButtonScript.gameObject.SetActive(false);
            CheckInternetConnection.SetActive(true);
            Invoker.InvokeDelayed(UpdateValues, 1f);
        }
    }
}
