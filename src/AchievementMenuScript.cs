/*
 * Fills the achievement panel from saved progress and handles its close and reset buttons.
 * LoadAchievements reads one stored whole-number percentage per achievement, turns it into a 0–1
 * ratio for the matching row and then sets that row's text. It runs from Start and again each time
 * this object is enabled, so showing the panel again reflects current values. Resetting goes
 * through a confirmation panel: the Yes handler clears distance on the game controller if one
 * exists, resets stored stats and achievements, reloads the rows and hides the confirmation.
 */
using UnityEngine;

public class AchievementMenuScript : MonoBehaviour
{
	public Transform scrollList = null;
	public MenuScrollListScript achievementScrollListScript = null;
	/// <summary>
	/// Row references are assigned in the inspector; each one is filled by exactly one block in
	/// LoadAchievements.
	/// </summary>
	public AchievementMenuItemScript AchievementNoviceFisherman = null;
	public AchievementMenuItemScript AchievementKarpKiller = null;
	public AchievementMenuItemScript AchievementKarpSlayer = null;
	public AchievementMenuItemScript AchievementDeadEye = null;
	public AchievementMenuItemScript AchievementLuckyShot = null;
	public AchievementMenuItemScript AchievementShishKabob = null;
	public AchievementMenuItemScript AchievementHeatingUp = null;
	public AchievementMenuItemScript AchievementOnFire = null;

	public AchievementMenuItemScript AchievementOneMile = null;
	public AchievementMenuItemScript AchievementFiveHundredMeters = null;
	public AchievementMenuItemScript AchievementFiveThousandMeters = null;

	public AchievementMenuItemScript AchievementOverAchiever = null;
	public AchievementMenuItemScript AchievementThreeHourTour = null;
	public AchievementMenuItemScript AchievementMarathonAngler = null;

	public AchievementMenuItemScript AchievementShotsMissed = null;
	public AchievementMenuItemScript AchievementPocktFullofChange = null;
	public AchievementMenuItemScript AchievementMoneyBags = null;
	
	/// <summary>
	/// Buttons on the confirmation panel that Reset opens.
	/// </summary>
	public MenuButtonScript ResetYesButton = null;
	public MenuButtonScript ResetNoButton = null;
	

	public MenuButtonScript CloseButton = null;
	public MenuButtonScript ResetButton = null;

	public Transform AchievementsPanel = null;
	public Transform ResetAreYouSurePanel = null;

	// Use this for initialization
	void Start()
	{
		// The reset button is hidden at start, so the confirmation flow below is reachable only if
		// something else reactivates it.
		ResetButton.gameObject.SetActive(false);

		// Handlers are added once here in Start rather than in OnEnable, so disabling and
		// re-enabling the object does not subscribe them twice.
		CloseButton.OnClick += Close;
		ResetButton.OnClick += Reset;
		ResetYesButton.OnClick += ResetYes;
		ResetNoButton.OnClick += ResetNo;

		LoadAchievements();
	}

	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so the first showing loads twice;
	/// later showings load only here.
	/// </summary>
	void OnEnable()
	{
		LoadAchievements();
	}

	// Update is called once per frame
	void Update()
	{
	    
	}

	void Close(MenuButtonScript sender)
	{
		AchievementsPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only opens the confirmation panel; nothing is cleared until ResetYes runs.
	/// </summary>
	void Reset(MenuButtonScript sender)
	{
		ResetAreYouSurePanel.gameObject.SetActive(true);
	}

	void ResetYes(MenuButtonScript sender)
	{
		// Clears the live distance only when a controller instance exists; otherwise only the
		// stored data below is reset.
		if( GameControllerScript.Instance )
		{
			GameControllerScript.Instance.fDistance = 0;
		}

		StatsManager.ResetAchievementsAndStats();

		// Reloading after the reset makes the rows show the cleared values without the panel being
		// reopened.
		LoadAchievements();

		ResetAreYouSurePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Declining only hides the confirmation; stored data is untouched.
	/// </summary>
	void ResetNo(MenuButtonScript sender)
	{
		ResetAreYouSurePanel.gameObject.SetActive(false);
	}

	void LoadAchievements()
	{
		Debug.Log("Achievements Load");

		// Each stored value is a whole percentage, so multiplying by 0.01 gives the meter ratio:
		// 40 becomes 0.4 and 100 becomes 1.0.
		int iPercentageComplete = SaveData.GetInt("achievement_grp.novice_fisherman_0128");
		AchievementNoviceFisherman.SetAchievementRatio(iPercentageComplete * 0.01f);
		// Ratio is set before text on every row because SetText decides from the stored ratio
		// whether a hidden achievement shows placeholder text.
		AchievementNoviceFisherman.SetText("Novice Fisherman", "Shoot 50 karp");
		// Logs only the first achievement's raw percentage.
		Debug.Log(iPercentageComplete);

		// Every block follows the same order of key, ratio, then text; an unassigned row reference
		// throws here and stops the remaining rows from loading.
		iPercentageComplete = SaveData.GetInt("achievement_grp.karp_killer_0128");
		AchievementKarpKiller.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementKarpKiller.SetText("Karp Killer", "Shoot 1000 karp");

		iPercentageComplete = SaveData.GetInt("achievement_grp.karp_slayer_0128");
		AchievementKarpSlayer.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementKarpSlayer.SetText("Karp Slayer", "Shoot 5000 karp");

		iPercentageComplete = SaveData.GetInt("achievement_grp.dead_eye_0128");
		AchievementDeadEye.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementDeadEye.SetText("Dead Eye", "Shoot a karp 20+ meters away");

		iPercentageComplete = SaveData.GetInt("achievement_grp.lucky_shot_0128");
		AchievementLuckyShot.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementLuckyShot.SetText("Lucky Shot", "Shoot a karp under the water");

		iPercentageComplete = SaveData.GetInt("achievement_grp.shish_kabob_0128");
		AchievementShishKabob.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementShishKabob.SetText("Shish Kabob", "Shoot 5 karp with one shot");

		iPercentageComplete = SaveData.GetInt("achievement_grp.heating_up_0128");
		AchievementHeatingUp.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementHeatingUp.SetText("Heating Up", "Shoot 25 karp without missing");

		iPercentageComplete = SaveData.GetInt("achievement_grp.on_fire_0128");
		AchievementOnFire.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementOnFire.SetText("On Fire", "Shoot 50 karp without missing");

		iPercentageComplete = SaveData.GetInt("achievement_grp.500_m_0128");
		AchievementFiveHundredMeters.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementFiveHundredMeters.SetText("500m", "Travel 500 meters");

		iPercentageComplete = SaveData.GetInt("achievement_grp.going_the_mile_0128");
		AchievementOneMile.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementOneMile.SetText("Going the Extra Mile", "Travel 1609 meters");

		iPercentageComplete = SaveData.GetInt("achievement_grp.going_the_distance_0128");
		AchievementFiveThousandMeters.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementFiveThousandMeters.SetText("Going the Distance", "Travel 10,000 meters");

		iPercentageComplete = SaveData.GetInt("achievement_grp.over_achiever_0128");
		AchievementOverAchiever.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementOverAchiever.SetText("Over Achiever", "Score 150,000 points in a single game");

		iPercentageComplete = SaveData.GetInt("achievement_grp.three_hour_tour_0128");
		AchievementThreeHourTour.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementThreeHourTour.SetText("Three Hour Tour", "Play Kamikaze Karp for 3+ hours");

		iPercentageComplete = SaveData.GetInt("achievement_grp.marathon_angler_0128");
		AchievementMarathonAngler.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementMarathonAngler.SetText("Marathon Angler", "Travel 42,194.988 meters");

		// The save key, not the field name, decides which stored value a row shows, so each key
		// must match the one the stats code writes.
		iPercentageComplete = SaveData.GetInt("achievement_grp.shots_missed_0128");
		AchievementShotsMissed.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementShotsMissed.SetText("Poor Aim", "Miss 25 shots in a single game");

		iPercentageComplete = SaveData.GetInt("achievement_grp.pocket_full_of_change_0128");
		AchievementPocktFullofChange.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementPocktFullofChange.SetText("Pocket Full of Change", "Collect 200 coins in a single game");

		iPercentageComplete = SaveData.GetInt("achievement_grp.money_bags_0128");
		AchievementMoneyBags.SetAchievementRatio(iPercentageComplete * 0.01f);
		AchievementMoneyBags.SetText("Money Bags", "Collect 3000 coins in a single game");
	}
}
