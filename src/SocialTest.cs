using UnityEngine;

public class SocialTest : MonoBehaviour 
{
    bool bUIShown = false;

	// Use this for initialization
	void Start () 
    {
        GameCenterManager.Instance.EnsureUserIsAuthenticated();
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (GameCenterManager.Instance.IsUserAuthenticated() && bUIShown == false)
        {
            bUIShown = true;
            Social.ShowAchievementsUI();
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!! SHOW UI !!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }
	}
}
