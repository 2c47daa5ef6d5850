/*
 * Turns gameplay events into achievement progress, leaderboard scores and saved statistics. Event
 * methods compute a raw percentage and pass it to ReportAchievement. That method rounds the
 * percentage down to a step, saves the progress locally under "achievement_" plus the key, and
 * sends it to GameCenterManager using the id from GetAchievementId. It also shows a HUD message on
 * completion. ReportAllAchievements resends the saved progress, and ResetAchievementsAndStats
 * clears both the service and the local keys. Single-round bests are properties over SaveData,
 * while lifetime totals and the carp count go through Utility player prefs.
 */
using UnityEngine;

public class StatsManager  
{
    /// <summary>
    /// Fixed storage keys for lifetime totals. Changing one leaves any data saved under the old key
    /// unreachable.
    /// </summary>
    private const string TotalCoinsEarnedPrefString = "wd3@#r90j";
    private const string TotalDistanceTraveledPrefString = "NFI)@hf90h";
    private const string TotalFishKilledPrefString = "Jv9-0j2Ev";
    
    /// <summary>
    /// Storage keys for the single-round best values, read and written by the properties further
    /// down.
    /// </summary>
    private const string HighestCoinsEarnedInSingleRoundPrefString = "OJ90p-39jAA";
    private const string HighestDistanceTraveledInSingleRoundPrefString = "!@9jhf3eqw";
    private const string HighestFishKilledInSingleRoundPrefString = "Jf0p2jh0ofjsa";
    private const string HighestScoreInSingleRoundPrefString = "adf0ep2j#j11";
	
	/// <summary>
	/// Three known keys map to leaderboard id names. Any other key is logged as a warning and
	/// returned unchanged.
	/// </summary>
	public static string GetLeaderboardId(string key)
	{
		if (key == "grp.kamikazi_karp_leaderboard_0128") return "LEADERBOARD_ID_SCORE";
		if (key == "grp.kamikazi_karp_distance_traveled_0128") return "LEADERBOARD_ID_DISTANCE_TRAVELED";
		if (key == "grp.kamikazi_karp_karp_shot_0128") return "LEADERBOARD_ID_KARP_SHOT";
		
		Debug.LogWarning("ANDROID NOT SUPPORTED: Leaderboard " + key);
		return key;
	}
	
	/// <summary>
	/// Maps each of the 17 achievement keys to an id name. An unknown key is logged and passed
	/// through unchanged.
	/// </summary>
	private static string GetAchievementId(string key)
	{
		if (key == "grp.novice_fisherman_0128") return "ACHIEVEMENT_ID_NOVICE_FISHERMAN";
		if (key == "grp.karp_killer_0128") return "ACHIEVEMENT_ID_KARP_KILLER";
		if (key == "grp.karp_slayer_0128") return "ACHIEVEMENT_ID_KARP_SLAYER";
		if (key == "grp.dead_eye_0128") return "ACHIEVEMENT_ID_DEAD_EYE";
		if (key == "grp.lucky_shot_0128") return "ACHIEVEMENT_ID_LUCKY_SHOT";
		if (key == "grp.shish_kabob_0128") return "ACHIEVEMENT_ID_SHISH_KABOB";
		if (key == "grp.heating_up_0128") return "ACHIEVEMENT_ID_HEATING_UP";
		if (key == "grp.on_fire_0128") return "ACHIEVEMENT_ID_ON_FIRE";
		if (key == "grp.three_hour_tour_0128") return "ACHIEVEMENT_ID_THREE_HOUR_TOUR";
		if (key == "grp.going_the_distance_0128") return "ACHIEVEMENT_ID_GOING_THE_DISTANCE";
		if (key == "grp.going_the_mile_0128") return "ACHIEVEMENT_ID_GOING_THE_MILE";
		if (key == "grp.over_achiever_0128") return "ACHIEVEMENT_ID_OVER_ACHIEVER";
		if (key == "grp.500_m_0128") return "ACHIEVEMENT_ID_500_M";
		if (key == "grp.marathon_angler_0128") return "ACHIEVEMENT_ID_MARATHON_ANGLER";
		if (key == "grp.shots_missed_0128") return "ACHIEVEMENT_ID_SHOTS_MISSED";
		if (key == "grp.pocket_full_of_change_0128") return "ACHIEVEMENT_ID_POCKET_FULL_OF_CHANGE";
		if (key == "grp.money_bags_0128") return "ACHIEVEMENT_ID_MONEY_BAGS";
		
		Debug.LogWarning("ANDROID NOT SUPPORTED: Leaderboard " + key);
		return key;
	}
	
	/// <summary>
	/// The service is reset first, then the stats. Each local "achievement_" key is removed so that
	/// ReportAchievement treats the achievement as not yet completed.
	/// </summary>
	public static void ResetAchievementsAndStats() 
	{
		GameCenterManager.Instance.ResetAchievements();
		ResetStats();

		Utility.RemovePlayerPref("achievement_grp.novice_fisherman_0128");
		Utility.RemovePlayerPref("achievement_grp.karp_killer_0128");
		Utility.RemovePlayerPref("achievement_grp.karp_slayer_0128");
		Utility.RemovePlayerPref("achievement_grp.dead_eye_0128");
		Utility.RemovePlayerPref("achievement_grp.lucky_shot_0128");
		Utility.RemovePlayerPref("achievement_grp.shish_kabob_0128");
		Utility.RemovePlayerPref("achievement_grp.heating_up_0128");
		Utility.RemovePlayerPref("achievement_grp.on_fire_0128");
		Utility.RemovePlayerPref("achievement_grp.going_the_distance_0128");
		Utility.RemovePlayerPref("achievement_grp.500_m_0128");
		Utility.RemovePlayerPref("achievement_grp.going_the_mile_0128");
		Utility.RemovePlayerPref("achievement_grp.over_achiever_0128");
		Utility.RemovePlayerPref("achievement_grp.three_hour_tour_0128");
		Utility.RemovePlayerPref("achievement_grp.marathon_angler_0128");
		Utility.RemovePlayerPref("achievement_grp.shots_missed_0128");
		Utility.RemovePlayerPref("achievement_grp.pocket_full_of_change_0128");
		Utility.RemovePlayerPref("achievement_grp.money_bags_0128");
	}
	
	/// <summary>
	/// The key list here must match GetAchievementId and ResetAchievementsAndStats; a new
	/// achievement needs adding in all three.
	/// </summary>
	public static void ReportAllAchievements()
	{
		// You should report any achievement you have completed but not reported to Android yet
		// Google Play does not lose achievement progress if you report an achievement you
		// have earned before so just report each achievement that status isn't 100%

		ReportSavedAchievementProgress("grp.novice_fisherman_0128");
		ReportSavedAchievementProgress("grp.karp_killer_0128");
		ReportSavedAchievementProgress("grp.karp_slayer_0128");
		ReportSavedAchievementProgress("grp.dead_eye_0128");
		ReportSavedAchievementProgress("grp.lucky_shot_0128");
		ReportSavedAchievementProgress("grp.shish_kabob_0128");
		ReportSavedAchievementProgress("grp.heating_up_0128");
		ReportSavedAchievementProgress("grp.on_fire_0128");
		ReportSavedAchievementProgress("grp.going_the_distance_0128");
		ReportSavedAchievementProgress("grp.500_m_0128");
		ReportSavedAchievementProgress("grp.going_the_mile_0128");
		ReportSavedAchievementProgress("grp.over_achiever_0128");
		ReportSavedAchievementProgress("grp.three_hour_tour_0128");
		ReportSavedAchievementProgress("grp.marathon_angler_0128");
		ReportSavedAchievementProgress("grp.shots_missed_0128");
		ReportSavedAchievementProgress("grp.pocket_full_of_change_0128");
		ReportSavedAchievementProgress("grp.money_bags_0128");
	}
	
	/// <summary>
	/// Resends whatever percentage is stored locally, without rounding it again or checking it
	/// against earlier reports.
	/// </summary>
	private static void ReportSavedAchievementProgress(string achievementId)
	{
		GameCenterManager.Instance.ReportAchievementProgress(GetAchievementId(achievementId), SaveData.GetInt("achievement_" + achievementId));
	}
	
	/// <summary>
	/// Removes the lifetime distance total and the three "stat_" keys read by the Get properties at
	/// the end of the class.
	/// </summary>
	public static void ResetStats() {
		
		// remove Preferences for stats
		Utility.RemovePlayerPref(TotalDistanceTraveledPrefString);
		
		// karp shot
		ResetStat("stat_carp_shot");
		
		ResetStat("stat_distance_traveled");
		ResetStat("stat_total_time_played");
	}
	
	private static void ResetStat(string stat)
	{
		Utility.RemovePlayerPref(stat);
	}
	
	/// <summary>
	/// A step of 100 makes these achievements all-or-nothing: a percentage of 100 reports 100,
	/// while 99.9 reports 0 and nothing is sent.
	/// </summary>
	private static void ReportAchievement(string achievementId, float fPercentage, string description) 
	{
		ReportAchievement(achievementId, fPercentage, description, 100);
	}
	
	/// <summary>
	/// Progress only ever moves up. A new value is saved and reported only when it beats the stored
	/// one, and once the stored value reaches 100 the achievement is skipped entirely.
	/// </summary>
	private static void ReportAchievement(string achievementId, float fPercentage, string description, int iReportEveryNPercent) 
	{	
		int iAchievementProgress = SaveData.GetInt("achievement_" + achievementId);
		bool achievementWasCompleted = iAchievementProgress >= 100;
		
		if (!achievementWasCompleted) 
		{
			// Integer truncation rounds down to a multiple of the step. For example, 46 with a
			// step of 5 gives 9.2, then 9, then 45. Values above 100 are not clamped.
			int iReportPercentage = (int) (fPercentage / iReportEveryNPercent);
			iReportPercentage *= iReportEveryNPercent;
			if(iReportPercentage > iAchievementProgress)
			{
				Debug.Log("Reporting Achievement: achievement_" + achievementId + " " + iReportPercentage + "%");
				
				// store achievement report in device
				SaveData.SetInt("achievement_" + achievementId, iReportPercentage);
				GameCenterManager.Instance.ReportAchievementProgress(GetAchievementId(achievementId), iReportPercentage);	
			}
			
			// This fires on the call that first stores 100 or more. Later calls find the stored
			// value at or above 100 and never reach here.
			if(iReportPercentage >= 100)
			{
				// Achievement complete! fire the HUD Achievement!
				HUDScript.Instance.Achievement(description);
			}
		}
	}
	
	/// <summary>
	/// Increments the saved carp count and feeds that running total into three achievements and the
	/// carp leaderboard.
	/// </summary>
	public static void CarpShot() 
	{
	    int iStatCarpShot = Utility.AddPlayerPrefInt("stat_carp_shot", 1);
        // Novice Achievement
        // Kill 50 fish (2%)
        if (iStatCarpShot >= 1) 
		{
            // Each carp is worth 2%, so 50 carp complete it. For example, 23 carp give 46, which
            // the step of 5 rounds down to 45%.
            ReportAchievement("grp.novice_fisherman_0128", iStatCarpShot * 2, "Novice Fisherman", 5);
		
			// Karp Killer
	        // Kill 1000 fish (100%)
            ReportAchievement("grp.karp_killer_0128", iStatCarpShot * 0.1f, "Karp Killer", 1);

			// Karp Slayer 5,000 carp killed (100%)
			ReportAchievement("grp.karp_slayer_0128", iStatCarpShot * 0.02f, "Karp Slayer", 1);

			// Report Total Carp Killed to Leaderboards
			GameCenterManager.Instance.ReportLeaderboardScore(GetLeaderboardId("grp.kamikazi_karp_karp_shot_0128"), iStatCarpShot);
        }
	}

    /// <summary>
    /// This and the next three methods report completion at 100% in one go; the caller decides when
    /// the condition has been met.
    /// </summary>
    public static void DeadEye()
    {
        // Dead Eye Achievement
        // 200 accuracy in single run
        ReportAchievement("grp.dead_eye_0128", 100, "Dead Eye");
    }

    public static void LuckyShot()
    {
        // Lucky Shot
        // 10 in a row in single run
        ReportAchievement("grp.lucky_shot_0128", 100, "Lucky Shot");
    }
    
    public static void ShishKabob()
    {
        // Shish Kabob
        // 10 launches in a single run
        ReportAchievement("grp.shish_kabob_0128", 100, "Shish Kabob");
    }
    
    public static void Score150000()
    {
        // Over Achiever
        // 150,000 score in single run
        ReportAchievement("grp.over_achiever_0128", 100, "Over Achiever");
    }
	
	// Calculate Miles by traveling 2200 units
	public static void DistanceTraveled( float distanceTraveled )
    {  
		// update stat
		SaveData.SetFloat("stat_distance_traveled", distanceTraveled);

		// Going the Mile - (.621371 x 26) 16.09
        // Travel 1 Mile in one run
		ReportAchievement("grp.going_the_mile_0128", distanceTraveled / 16.09f, "Going the Extra Mile", 2);

				
		// Going The Distance
		// Travel 100 miles in a single run, or multiple runs
		ReportAchievement("grp.going_the_distance_0128", distanceTraveled / 100.0f, "Going the Distance", 2);

		// 500m - (1.24274  x 13) 16.14 
		// Travel 500 meters in a single run
		ReportAchievement("grp.500_m_0128", distanceTraveled / 5.0f, "500m", 2);
		
		// Marathon Angler
		// Travel 262.107 miles (0.621371 x 26) (over multiple runs)
		ReportAchievement("grp.marathon_angler_0128", distanceTraveled / 421.9499f, "Marathon Angler", 5);
    }

	// reports coins collected
	public static void CoinsCollected( float coinsCollected )
	{
        // Pocket Full of Change
		ReportAchievement("grp.pocket_full_of_change_0128", coinsCollected / 2.0f, "Pocket Full of Change", 2);

        // Money Bags
		ReportAchievement("grp.money_bags_0128", coinsCollected / 30.0f, "Money Bags", 2);
	}
	
    // Three hour tour
    public static void ThreeHourTour(float timePlayed)
    {
		// update stat
		SaveData.SetFloat("stat_total_time_played", timePlayed);

        // Time: 108m/60th second.. 1.8min.. 3hours
		ReportAchievement("grp.three_hour_tour_0128", timePlayed / 108.0f, "Three Hour Tour", 2);
    }
    
    /// <summary>
    /// Each carp in the streak is worth 2%, so 50 complete it. For example, a streak of 13 reports
    /// 26%.
    /// </summary>
    public static void OnFire(int karpShotInARow)
    {  
	    // On Fire
    	// 50 in a row
		ReportAchievement("grp.on_fire_0128", karpShotInARow * 2, "On Fire", 2);
    }
    
    /// <summary>
    /// Each carp in the streak is worth 4%, so 25 complete it. For example, a streak of 13 reports
    /// 52%.
    /// </summary>
    public static void HeatingUp(int karpShotInARow)
    {  
	    // Heating Up
    	// 25 in a row
		ReportAchievement("grp.heating_up_0128", karpShotInARow * 4, "Heating Up", 2);
    }
    
    /// <summary>
    /// All-or-nothing, like the methods above.
    /// </summary>
    public static void ShotsMissed()
    {  
	    // Shots Missed Award
		ReportAchievement("grp.shots_missed_0128", 100.0f, "Poor Aim");
    }
	
    // ********************************************
    // Highest Values for single round
    // ********************************************
    public static int HighestCoinsEarnedInSingleRound
    {
        // Reads or overwrites the stored value directly. Comparing it with the current round is
        // left to the caller.
        get { return SaveData.GetInt(HighestCoinsEarnedInSingleRoundPrefString); }
        set { SaveData.SetInt(HighestCoinsEarnedInSingleRoundPrefString, value); }
    }

    public static int HighestDistanceTraveledInSingleRound
    {
        get { return SaveData.GetInt(HighestDistanceTraveledInSingleRoundPrefString); }
        set { SaveData.SetInt(HighestDistanceTraveledInSingleRoundPrefString, value); }
    }

    public static int HighestFishKilledInSingleRound
    {
        get { return SaveData.GetInt(HighestFishKilledInSingleRoundPrefString); }
        set { SaveData.SetInt(HighestFishKilledInSingleRoundPrefString, value); }
    }

    public static int HighestScoreInSingleRound
    {
        get { return SaveData.GetInt(HighestScoreInSingleRoundPrefString); }
        set { SaveData.SetInt(HighestScoreInSingleRoundPrefString, value); }
    }

    // ********************************************
    // Lifetime Stats
    // ********************************************
    public void AddCoinsEarned(int iCoins)
    {
        // Adds to a running lifetime total in player prefs.
        Utility.AddPlayerPrefInt(TotalCoinsEarnedPrefString, iCoins);
    }

    public void AddDistanceTraveled(int iDistance)
    {
        Utility.AddPlayerPrefInt(TotalDistanceTraveledPrefString, iDistance);
    }
    
    public void AddFishKilled(int iFishKilled)
    {
        Utility.AddPlayerPrefInt(TotalFishKilledPrefString, iFishKilled);
    }
    
    // ********************************************
    // Stats
    // ********************************************
	public static int GetTotalFishKilled {
		// Reads the same key that CarpShot increments and ResetStats removes, defaulting to 0.
		get { return Utility.GetPlayerPrefInt("stat_carp_shot", 0); }
	}

	public static int GetTotalDistanceTraveled {
		// The stored float is truncated to an int, so 1609.9 is returned as 1609.
		get { return (int) SaveData.GetFloat("stat_distance_traveled", 0.0f); }
	}
	
	public static int GetTotalTimePlayed {
		// Truncated in the same way as the distance.
		get { return (int) SaveData.GetFloat("stat_total_time_played", 0.0f); }
	}
}
