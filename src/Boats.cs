/*
 * Holds one boat's shop and gameplay data (price, speed, fish-jump bonus and description), and at
 * Start refreshes purchased from the inventory using userPrefIndex.
 */
using UnityEngine;

public class Boats : MonoBehaviour
{
    public int userPrefIndex;
    public int price;
    public bool purchased;
    public bool selected;
    public float speed;
    public int fishJumpIncreasePercent;
    public string desc;

    // Use this for initialization
    void Start() 
    {
        purchased = Inventory.Instance.BoatPurchased(userPrefIndex);
    }
	
	// Update is called once per frame
	void Update() 
    {
	}
}
