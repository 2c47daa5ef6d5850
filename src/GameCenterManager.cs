/*
 * Sign-in, achievements and leaderboards through Unity's Social API. Reports go straight to
 * Social.ReportProgress and Social.ReportScore, which log whether each was accepted.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterManager
{
	/// <summary>
	/// Made on the first read of Instance and kept for the rest of the run, so every caller shares
	/// this one object; the class keeps no other state.
	/// </summary>
	private static GameCenterManager instance = null;

	public static GameCenterManager Instance
	{
		get
		{
			if (instance == null)
				instance = new GameCenterManager();
			return instance;
		}
	}

	public void EnsureUserIsAuthenticated()
	{
		// Authenticate runs only while no user is signed in, and its outcome is just logged, so
		// callers learn the result only by checking IsUserAuthenticated later.
		if (!IsUserAuthenticated())
			Social.localUser.Authenticate(bSuccess => Debug.Log("Game service sign-in " + (bSuccess ? "succeeded" : "failed")));
	}

	public bool IsUserAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	public void ReportAchievementProgress(string sAchievementId, float fPercent)
	{
		Social.ReportProgress(sAchievementId, fPercent, bSuccess => Debug.Log("Reported achievement " + sAchievementId + " " + fPercent + "%: " + bSuccess));
	}

	public void ReportLeaderboardScore(string sLeaderboardId, int iScore)
	{
		// Social.ReportScore takes the score before the leaderboard id, the reverse of this
		// method's parameters.
		Social.ReportScore(iScore, sLeaderboardId, bSuccess => Debug.Log("Reported score " + iScore + " to " + sLeaderboardId + ": " + bSuccess));
	}

	public void ResetAchievements()
	{
		GameCenterPlatform.ResetAllAchievements(bSuccess => Debug.Log("Reset achievements: " + bSuccess));
	}
}
