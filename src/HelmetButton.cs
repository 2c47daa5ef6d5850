/*
 * In-game button that puts on a fresh two-hit helmet from inventory when the current one has fewer
 * than two hits left, and shows how many helmets remain.
 */
using UnityEngine;

public class HelmetButton : MenuButtonScript 
{
    public TextMesh CountText;

    void Start()
    {
        base.Start();
        CountText.text = Utility.FormatNumberWithCommas(Inventory.Instance.GetHelmetCount());

        OnClick += (MenuButtonScript sender) =>
        {
            // Only activate helmet if the current one isn't at full strength
            if(HelmetScript.Instance.iHitsRemaining < 2)
            {
                // If inventory has the required resources to activated a new helmet,
                // Then remove a helmet from inventory and tell the HelmetScript to activate
                if (Inventory.Instance.ConsumeHelmet())
                {
                    HelmetScript.Instance.EnableHelmet(2);
                }

                // Refreshed even when no helmet was left to consume, keeping the label in step
                // with the inventory.
                CountText.text = Utility.FormatNumberWithCommas(Inventory.Instance.GetHelmetCount()); 
            }
        };
    }
}
