using UnityEngine;

public class MainMenuScript : MonoBehaviour
{
	public MenuButtonScript PlayButtonScript = null;

	// Use this for initialization
	void Start()
	{
		PlayButtonScript.OnClick += LoadBaitShop;
	}

	void LoadBaitShop(MenuButtonScript sender)
	{
		Utility.LoadLevel("BaitShop");
	}

	// Update is called once per frame
	void Update()
	{
	}
}
