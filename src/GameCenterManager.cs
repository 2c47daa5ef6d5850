/*
 * Sign-in, achievements and leaderboards through Unity's Social API. A report made before the user
 * is signed in asks for sign-in first and is sent once it succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterManager
{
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
		if (!IsUserAuthenticated())
			Social.localUser.Authenticate(bSuccess => Debug.Log("Game service sign-in " + (bSuccess ? "succeeded" : "failed")));
	}

	public bool IsUserAuthenticated()
	{
		return Social.localUser.authenticated;
	}

	public void ReportAchievementProgress(string sAchievementId, float fPercent)
	{
		ReportWhenAuthenticated("achievement " + sAchievementId, () =>
			Social.ReportProgress(sAchievementId, fPercent, bSuccess => Debug.Log("Reported achievement " + sAchievementId + " " + fPercent + "%: " + bSuccess)));
	}

	public void ReportLeaderboardScore(string sLeaderboardId, int iScore)
	{
		ReportWhenAuthenticated("leaderboard " + sLeaderboardId, () =>
			Social.ReportScore(iScore, sLeaderboardId, bSuccess => Debug.Log("Reported score " + iScore + " to " + sLeaderboardId + ": " + bSuccess)));
	}

	public void ResetAchievements()
	{
		GameCenterPlatform.ResetAllAchievements(bSuccess => Debug.Log("Reset achievements: " + bSuccess));
	}

	void ReportWhenAuthenticated(string sWhat, System.Action report)
	{
		if (IsUserAuthenticated())
		{
			report();
			return;
		}
		Social.localUser.Authenticate(bSuccess =>
		{
			if (bSuccess)
				report();
			else
				Debug.Log("Not signed in to the game service, " + sWhat + " not reported");
		});
	}
}
