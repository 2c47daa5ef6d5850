/*
 * Plays the Beginner level from the player's side and checks the in-round screen. Each test loads
 * the level, then spawns fish, taps HUD buttons or advances engine time, and checks four things:
 * text meshes, helmet pieces, saved stats, and what Social recorded. The helpers read controller
 * singletons, spawn hits, end rounds and count record stamps. Every test depends on the level
 * being loaded before any helper is used.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
	/// <summary>
	/// Read through the property on each use rather than cached, so a test that reloads the level
	/// looks the instance up afresh.
	/// </summary>
	static GameControllerScript GC { get { return GameControllerScript.Instance; } }
	static HelmetScript Helmet { get { return HelmetScript.Instance; } }

	/// <summary>
	/// Spawns a kamikaze fish prefab exactly on the character and runs two frames so the collision
	/// and its effects land before the caller inspects the returned controller. Resources.Load
	/// hands back the same registered prefab on every call.
	/// </summary>
	static CharacterControllerScript Hit()
	{
		GameObject ch = Find("Character");
		Object.Instantiate(Resources.Load("Prefabs/Fish/KamikazeKarpPrefab"), ch.transform.position, Quaternion.identity);
		Engine.RunFrames(2);
		return ch.GetComponent<CharacterControllerScript>();
	}

	static void EndRound()
	{
		// Driving the timer meter's target to almost zero ends the round; the tests expect the
		// game-over state after these three frames.
		HUDScript.Instance.TimerMeter.fTargetRatio = 0.0001f;
		Engine.RunFrames(3);
	}

	/// <summary>
	/// Every live sound player; tests find one by clip name or volume and expect none once they
	/// have finished.
	/// </summary>
	static PlaySoundScript[] Sounds()
	{
		return Object.FindObjectsOfType<PlaySoundScript>();
	}

	static int Stamps()
	{
		// Counts the record stamps present, 0 to 4.
		return new[] { "FishRecordStamp", "CoinsRecordStamp", "DistanceRecordStamp", "ScoreRecordStamp" }.Count(n => Find(n) != null);
	}

	/// <summary>
	/// Plays one Beginner round for fSeconds of engine time, then overwrites both fish and coins
	/// with iFish before ending, so one number sets both records; e.g. Round(2, 3) ends with 3 fish
	/// and 3 coins.
	/// </summary>
	static void Round(float fSeconds, int iFish)
	{
		Load("Beginner");
		Engine.RunSeconds(fSeconds);
		GC.iFishKilledCount = GC.iCoinsEarned = iFish;
		EndRound();
	}

	[Fact]
	public void KamikazeHitDazesForFiveSecondsVibratesAndPlaysAHitSound()
	{
		Load("Beginner");
		CharacterControllerScript cc = Hit();
		Assert.True(cc.hitByFish);
		Assert.Equal(1, Engine.VibrateCount);
		// The hit sound is found by clip name, since Resources.Load gives each AudioClip a blank
		// clip named by its path.
		Assert.Contains(Sounds(), s => s.audio.clip != null && s.audio.clip.name.StartsWith("sounds/hit "));
		// 5.1 s is just past the five-second daze.
		Engine.RunSeconds(5.1f);
		Assert.False(cc.hitByFish);
		// With the vibrate option off a new hit still dazes, but VibrateCount stays at 1.
		SaveData.SetBool("vibrate_when_hit", false);
		Assert.True(Hit().hitByFish);
		Assert.Equal(1, Engine.VibrateCount);
	}

	[Fact]
	public void HelmetButtonPutsOnANewHelmetOnlyWhenTheOldOneIsNotWhole()
	{
		Load("Beginner");
		// A fresh Inventory starts with three helmets; the first tap uses one.
		Assert.Equal("3", Text("HelmetCount"));
		Tap("HelmetButton");
		Assert.True(Helmet.NormalHelmet.gameObject.activeSelf);
		Assert.Equal("2", Text("HelmetCount"));
		// A whole helmet is already on, so this tap uses nothing and the count stays 2.
		Tap("HelmetButton");
		Assert.Equal("2", Text("HelmetCount"));
		// The helmet takes the hit: no daze, and it now shows cracked.
		Assert.False(Hit().hitByFish);
		Assert.True(Helmet.CrackedHelmet.gameObject.activeSelf);
		Tap("HelmetButton");
		Assert.True(Helmet.NormalHelmet.gameObject.activeSelf);
		Assert.False(Helmet.CrackedHelmet.gameObject.activeSelf);
		Assert.Equal("1", Text("HelmetCount"));
		// Dropping the stock to 0 checks that a cracked helmet is not replaced when none remain.
		Inventory.Instance.AddHelmets(-1);
		Hit();
		Tap("HelmetButton");
		Assert.True(Helmet.CrackedHelmet.gameObject.activeSelf);
		Assert.Equal("0", Text("HelmetCount"));
	}

	[Fact]
	public void HudShowsLiveFiguresPausesResumesAndQueuesAchievementAlerts()
	{
		Load("Beginner");
		Engine.RunSeconds(1);
		Tap("Pause");
		Assert.Equal(0f, Time.timeScale);
		float fDistance = GC.fDistance;
		Engine.RunSeconds(1);
		// With timeScale at 0, another second of engine time must not move the boat.
		Assert.Equal(fDistance, GC.fDistance);
		Assert.True(fDistance > 2);
		GC.iCoinsEarned = 12;
		GC.iFishKilledCount = 1234;
		// Figures set directly; the HUD shows them whole with thousands separators and the
		// fraction dropped, so 2345.6 reads 2,345 and 1234567.8 reads 1,234,567.
		GC.fDistance = fDistance = 2345.6f;
		GC.fScore = 1234567.8f;
		Engine.Frame();
		Assert.Equal("12", Text("CoinsEarned"));
		Assert.Equal("1,234", Text("FishKilled"));
		Assert.Equal("2,345", Text("DistanceTraveled"));
		Assert.Equal("1,234,567", Text("CurrentScore"));
		OpensAndCloses("HudOptions", "OptionsPanel", "OptionsBack");
		OpensAndCloses("HudAchievements", "AchievementsPanel", "AchievementsClose");
		Tap("Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Find("PausePanel"));
		Engine.RunSeconds(0.5f);
		// After Resume, distance grows again from the value set above.
		Assert.True(GC.fDistance > fDistance);

		// Two alerts queued back to back: A stays up about five seconds (still shown at 4.8 s,
		// replaced by B at 5.2 s), and B is gone after another 5.2 s.
		HUDScript.Instance.Achievement("A");
		HUDScript.Instance.Achievement("B");
		Engine.Frame();
		Assert.Equal("Achievement A Completed", Text("AchievementAlert"));
		Engine.RunSeconds(4.8f);
		Assert.Equal("Achievement A Completed", Text("AchievementAlert"));
		Engine.RunSeconds(0.4f);
		Assert.Equal("Achievement B Completed", Text("AchievementAlert"));
		Engine.RunSeconds(5.2f);
		Assert.Null(Find("AchievementAlert"));
	}

	[Fact]
	public void GameOverShowsTheRoundSavesBestsReportsScoresAndLeadsOn()
	{
		Load("Beginner");
		Engine.RunSeconds(1);
		// Adding 150000 to the score is expected to complete the over-achiever achievement at 100.
		GC.fScore += 150000;
		EndRound();
		// Truncated to int, the way the panel, the records and the leaderboards are expected to
		// show score and distance.
		int iScore = (int)GC.fScore, iDistance = (int)GC.fDistance;
		Assert.NotNull(Find("GameOverPanel"));
		Assert.Equal("Fish: 0", Text("GotFish"));
		Assert.Equal("Coins: 0", Text("GotCoins"));
		Assert.Equal("Distance: " + iDistance + " m", Text("GotDistance"));
		Assert.Equal("Score: " + iScore, Text("GotScore"));
		Assert.Equal(iScore, StatsManager.HighestScoreInSingleRound);
		Assert.Equal(iDistance, StatsManager.HighestDistanceTraveledInSingleRound);
		Assert.Equal(iScore, Social.ReportedScores["LEADERBOARD_ID_SCORE"]);
		Assert.Equal(iDistance, Social.ReportedScores["LEADERBOARD_ID_DISTANCE_TRAVELED"]);
		Assert.Equal(100, Social.ReportedProgress["ACHIEVEMENT_ID_OVER_ACHIEVER"]);
		Tap("PlayAgain");
		Assert.Equal("Beginner", Application.loadedLevelName);
		Assert.Null(Find("GameOverPanel"));
		// One frame lets the reloaded level start before the second round is ended.
		Engine.Frame();
		EndRound();
		Tap("ReturnToBaitShop");
		Assert.Equal("BaitShop", Application.loadedLevelName);
	}

	// the sign-in goes through the Facebook that the project's IOSFacebookLoader hands FB.Init
	[Fact]
	public void FacebookShareSignsInPostsAndLogsTheNetworkErrorWithoutTheSharedPanel()
	{
		Load("Beginner");
		EndRound();
		// Sharing is expected to sign in but fail the post; the failure shows only as a logged
		// error, so the success panel must stay hidden.
		Tap("FacebookShare");
		Engine.RunFrames(2);
		Assert.True(FB.IsLoggedIn);
		Assert.Contains(Engine.Log, l => l.StartsWith("Error: ") && l.Contains("graph.facebook.com/me/photos"));
		Assert.Null(Find("ShareSucceededPanel"));
	}

	[Fact]
	public void RunningStatsFeedTheirAchievementsEveryThreeSeconds()
	{
		// Saved totals are seeded at 100 m and 540 s. Nothing is written or reported at 2.9 s. By
		// 3.1 s the three-second update has added the round's distance (8 to 10 m here) and about
		// three seconds of play, and has reported the percentages below.
		SaveData.SetFloat("stat_distance_traveled", 100);
		SaveData.SetFloat("stat_total_time_played", 540);
		Load("Beginner");
		GC.iCoinsEarned = 40;
		Engine.RunSeconds(2.9f);
		Assert.Equal(100f, SaveData.GetFloat("stat_distance_traveled"));
		Assert.Empty(Social.ReportedProgress);
		Engine.RunSeconds(0.2f);
		Assert.InRange(SaveData.GetFloat("stat_distance_traveled"), 108f, 110f);
		Assert.InRange(SaveData.GetFloat("stat_total_time_played"), 542.9f, 543.2f);
		Assert.Equal(6, Social.ReportedProgress["ACHIEVEMENT_ID_GOING_THE_MILE"]);
		Assert.Equal(20, Social.ReportedProgress["ACHIEVEMENT_ID_500_M"]);
		Assert.Equal(4, Social.ReportedProgress["ACHIEVEMENT_ID_THREE_HOUR_TOUR"]);
		Assert.Equal(20, Social.ReportedProgress["ACHIEVEMENT_ID_POCKET_FULL_OF_CHANGE"]);
	}

	[Fact]
	public void SoundLevelsLoadFollowTheSliderAndGoSilentAtLevelEnd()
	{
		// Saved levels: effects 0.5, music 0.4. The boat source starts at 0.1 and the camera music
		// at 0.25. After the effects slider drops to 0.25, both halve, to 0.05 and 0.125, although
		// the music setting stays 0.4.
		SaveData.SetFloat("SoundEffectsVolume", 0.5f);
		SaveData.SetFloat("MusicVolume", 0.4f);
		Load("Beginner");
		Engine.Frame();
		AudioSource boat = Find("BoatGamePrefab").audio, music = Camera.main.audio;
		Assert.Equal(0.4f, SoundControllerScript.Instance.musicVolume);
		Assert.Equal(0.1f, boat.volume, 4);
		Assert.Equal(0.25f, music.volume, 4);
		Tap("Pause");
		Tap("HudOptions");
		Transform slider = Find("SoundEffectsSlider").transform;
		// Drags from the slider's centre to local x -0.6, which reads as 0.25.
		Program.Drag(Camera.main.WorldToScreenPoint(slider.position), Camera.main.WorldToScreenPoint(slider.TransformPoint(new Vector3(-0.6f, 0, 0))));
		Engine.Frame();
		Assert.Equal(0.25f, SoundControllerScript.Instance.soundEffectsVolume, 4);
		Assert.Contains(Sounds(), s => Mathf.Abs(s.audio.volume - 0.25f) < 1e-4f);
		// After 2.1 s the sample sound from the slider has finished and no sound player is left.
		Engine.RunSeconds(2.1f);
		Assert.Empty(Sounds());
		Tap("OptionsBack");
		// The new level is saved when the options panel is closed.
		Assert.Equal(0.25f, SaveData.GetFloat("SoundEffectsVolume"), 4);
		Tap("Resume");
		Assert.Equal(0.05f, boat.volume, 4);
		Assert.Equal(0.125f, music.volume, 4);
		EndRound();
		// Ending the round silences both sources.
		Assert.Equal(0f, boat.volume);
		Assert.Equal(0f, music.volume);
	}

	[Fact]
	public void RecordStampsShowOnlyForABetterRoundAfterTheFirst()
	{
		// The first round sets the records but shows no stamps, since there is nothing earlier to
		// beat.
		Round(1, 2);
		Assert.Equal(0, Stamps());
		Assert.Equal(2, StatsManager.HighestFishKilledInSingleRound);
		int iBest = StatsManager.HighestScoreInSingleRound;
		Assert.True(iBest > 0);
		// A longer round with more fish beats all four records, so all four stamps show.
		Round(2, 3);
		Assert.Equal(4, Stamps());
		Assert.True(StatsManager.HighestScoreInSingleRound > iBest);
		iBest = StatsManager.HighestScoreInSingleRound;
		// A weaker round shows none and keeps the best score; best coins stays 3 from the second
		// round.
		Round(0.5f, 1);
		Assert.Equal(0, Stamps());
		Assert.Equal(iBest, StatsManager.HighestScoreInSingleRound);
		Assert.Equal(3, StatsManager.HighestCoinsEarnedInSingleRound);
	}

	[Fact]
	public void HelmetAbsorbsTwoHitsThenTheThirdDazesAndAFourthRestartsTheDaze()
	{
		Load("Beginner");
		Tap("HelmetButton");
		// The first hit cracks the helmet and the second removes it; neither dazes.
		Assert.False(Hit().hitByFish);
		Assert.False(Helmet.NormalHelmet.gameObject.activeSelf);
		Assert.True(Helmet.CrackedHelmet.gameObject.activeSelf);
		Assert.False(Hit().hitByFish);
		Assert.False(Helmet.CrackedHelmet.gameObject.activeSelf);
		CharacterControllerScript cc = Hit();
		Assert.True(cc.hitByFish);
		// A hit 3 s into the daze restarts the five seconds. Six seconds after the first hit
		// (three after the second) the character is still dazed, and 5.2 s after the second the
		// daze has ended.
		Engine.RunSeconds(3);
		Hit();
		Engine.RunSeconds(3);
		Assert.True(cc.hitByFish);
		Engine.RunSeconds(2.2f);
		Assert.False(cc.hitByFish);
	}

	[Fact]
	public void BackKeyClosesCreditsOptionsPauseInOrderElsePausesAndLeavesGameOver()
	{
		// Escape with nothing open pauses. It then closes credits, options and pause one at a
		// time, and after game over it returns to the bait shop.
		Load("Beginner");
		Esc();
		Assert.NotNull(Find("PausePanel"));
		Assert.Equal(0f, Time.timeScale);
		Tap("HudOptions");
		Tap("Credits");
		Esc();
		Assert.Null(Find("CreditsPanel"));
		Assert.NotNull(Find("OptionsPanel"));
		Esc();
		Assert.Null(Find("OptionsPanel"));
		Assert.NotNull(Find("PausePanel"));
		Esc();
		Assert.Null(Find("PausePanel"));
		Assert.Equal(1f, Time.timeScale);
		EndRound();
		Esc();
		Assert.Equal("BaitShop", Application.loadedLevelName);
	}
}
