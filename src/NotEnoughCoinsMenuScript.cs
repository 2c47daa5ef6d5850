/*
 * Shows a prompt saying how many more coins are needed, with a choice to open the store menu or
 * close. SetCoinsNeeded fills in the count. The Get More Coins button activates the store object
 * and hides this prompt.
 */
using UnityEngine;

public class NotEnoughCoinsMenuScript : MonoBehaviour 
{
    private const string NeedMoreCoinsText = "You need\n{0}\nmore coins";

    public MenuButtonScript GetMoreCoinsButton;
    public MenuButtonScript MaybeLaterButton;
    public Transform IapMenuTransform;
    public TextMesh NeedMoreCoinsTextMesh;

	// Use this for initialization
	void Start ()
    {
        GetMoreCoinsButton.OnClick += ShowIapMenu;
        MaybeLaterButton.OnClick += ExitMenu;
	}

    public void SetCoinsNeeded(int iCoinsNeeded)
    {
        // For 150, the text reads You need, 150, more coins on three lines.
        NeedMoreCoinsTextMesh.text = string.Format(NeedMoreCoinsText, iCoinsNeeded);
    }

    private void ShowIapMenu(MenuButtonScript sender)
    {
        IapMenuTransform.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    private void ExitMenu(MenuButtonScript sender)
    {
        gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
