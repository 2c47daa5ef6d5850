/*
 * Pop-up that sets its sign-in message on start and hides itself when its OK button, if assigned,
 * is clicked.
 */
using UnityEngine;

public class LoginToGameCenterPromptScript : MonoBehaviour {

	public TextMesh text;
	public MenuButtonScript OkButton;
		
	void Start () {
		text.text = "You need to launch the \nPlay Games app and login \nto see leaderboards";

		if(OkButton != null)
		{
			OkButton.OnClick += Close;
		}
	}
	
	void Close(MenuButtonScript sender)
	{
		this.gameObject.SetActive(false);
	}

	void Update () {
	
	}
}
