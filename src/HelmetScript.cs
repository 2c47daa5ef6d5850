/*
 * Persists a helmet's remaining hits under a save key and shows the intact model at two hits, the
 * cracked one at one, and neither at zero.
 */
using UnityEngine;

public class HelmetScript : MonoBehaviour {

	public Transform NormalHelmet;
	public Transform CrackedHelmet;

	public int iHitsRemaining = 0;
	private string HITS_REMAINING_KEY = "2klnk4l#NMFkin2;";

	public static HelmetScript Instance = null;

	// Use this for initialization
	void Start () {
		Instance = this;
		EnableHelmet(SaveData.GetInt(HITS_REMAINING_KEY));
	}

	public void EnableHelmet(int iHitsRemain = 2)
	{
		iHitsRemaining = iHitsRemain;
		NormalHelmet.gameObject.SetActive(iHitsRemaining == 2);
		CrackedHelmet.gameObject.SetActive(iHitsRemaining == 1);

		SaveData.SetInt(HITS_REMAINING_KEY, iHitsRemaining);
	}

	/// <summary>
	/// Returns true when a hit was absorbed; for example, 2 becomes 1 and the cracked model shows.
	/// At zero it returns false and changes nothing.
	/// </summary>
	public bool AbsorbHit()
	{
		if(iHitsRemaining > 0)
		{
			iHitsRemaining--;
			NormalHelmet.gameObject.SetActive(false);
			CrackedHelmet.gameObject.SetActive(iHitsRemaining == 1);
			SaveData.SetInt(HITS_REMAINING_KEY, iHitsRemaining);
			return true;
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
