/*
 * In-game button that loads a grenade arrow into the weapon by taking one from inventory, and
 * shows how many remain. Presses while a grenade is already loaded do nothing, so none is wasted.
 */
using UnityEngine;

public class GrenadeArrowButton : MenuButtonScript 
{
    public TextMesh CountText;

    void Start()
    {
        base.Start();
        
        CountText.text = Utility.FormatNumberWithCommas(Inventory.Instance.GetGrenadeArrowCount());

        OnClick += (MenuButtonScript sender) => 
        {
            // Only reload if there isn't already a grenade arrow in the slot waiting to be fired
            if (!WeaponController.Instance.bGrenadeArrowLoaded)
            {
                // If inventory has the required resources to make a reload available,
                // then remove a grenade arrow from inventory and tell the weapon controller
                // to reload
                if (Inventory.Instance.ConsumeGrenadeArrow())
                {
                    // Only called when ConsumeGrenadeArrow reports success, so an empty inventory
                    // never loads a grenade. The label refresh below runs either way.
                    WeaponController.Instance.LoadGrenadeArrow();
                }
            
                // Update the text with the quantity remaining
                CountText.text = Utility.FormatNumberWithCommas(Inventory.Instance.GetGrenadeArrowCount());
            }
        };
    }
}
