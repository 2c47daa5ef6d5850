/*
 * Drives the bait shop and main menu through taps, drags, raw touch events and the back key. The
 * tests check panel visibility, saved preferences, Social reports, scheduled notifications and
 * opened URLs. Tests seed SaveData, StatsManager or Inventory before Load so the scene reads those
 * values at start-up. Drags and touches go through At, which maps a point in a transform's local
 * space to screen coordinates via the main camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Drarador.Iap;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Pref key holding the novice fisherman achievement's percentage, 0 to 100.
	/// </summary>
	const string Novice = "achievement_grp.novice_fisherman_0128";

	static BaitShopScript Shop { get { return BaitShopScript.Instance; } }

	static Vector2 At(Transform t, float x = 0f, float y = 0f)
	{
		return Camera.main.WorldToScreenPoint(t.TransformPoint(new Vector3(x, y, 0)));
	}

	/// <summary>
	/// Drags between two local x positions on a slider. The expected values pin the mapping: local
	/// 0 reads 0.5, -0.6 reads 0.25, and 1.3, past the end, is held at 1.
	/// </summary>
	static void Slide(string slider, float x0, float x1)
	{
		Transform t = Find(slider).transform;
		Program.Drag(At(t, x0), At(t, x1));
	}

	[Fact]
	public void PersonalBestPanelShowsRoundBestsAndTotals()
	{
		// Seeded before load. The total distance 1000.6 m shows as 1000, with the fraction
		// dropped. The play time 90061 s is 1 day (86400 s) plus 3661 s, which shows as 01:01:01.
		StatsManager.HighestFishKilledInSingleRound = 12;
		StatsManager.HighestCoinsEarnedInSingleRound = 340;
		StatsManager.HighestDistanceTraveledInSingleRound = 456;
		StatsManager.HighestScoreInSingleRound = 7890;
		SaveData.SetInt("stat_carp_shot", 77);
		SaveData.SetFloat("stat_distance_traveled", 1000.6f);
		SaveData.SetFloat("stat_total_time_played", 90061f);
		Load("BaitShop");
		Tap("EnterBaitShop");
		Tap("PersonalBest");
		Assert.Equal("Most fish in a round: 12", Text("BestFish"));
		Assert.Equal("Most coins in a round: 340", Text("BestCoins"));
		Assert.Equal("Longest distance: 456 m", Text("BestDistance"));
		Assert.Equal("Best score: 7890", Text("BestScore"));
		Assert.Equal("Total distance: 1000 m", Text("TotalDistance"));
		Assert.Equal("Total fish: 77", Text("TotalFish"));
		Assert.Equal("01 Days 01:01:01", Text("TotalTime"));
	}

	[Fact]
	public void AchievementsPanelShowsSavedProgressOnEachOpeningAndHidesIncompleteHiddenOnes()
	{
		// With 40% saved, the meter's x scale is 0.4. The panel is expected to hold 17 items, with
		// the goal text giving 50 karp.
		SaveData.SetInt(Novice, 40);
		SaveData.SetInt("achievement_grp.lucky_shot_0128", 100);
		Load("BaitShop");
		Tap("Achievements");
		Engine.Frame();
		Assert.Equal(17, UnityEngine.Object.FindObjectsOfType<AchievementMenuItemScript>().Length);
		Assert.Equal(0.4f, Find("NoviceFishermanMeter").transform.localScale.x, 3);
		Assert.Equal("Shoot 50 karp", Text("NoviceFishermanInstruction"));
		Assert.Equal("Lucky Shot", Text("LuckyShotDescription"));
		// Shish kabob has no saved progress, so its name stays masked, while the completed lucky
		// shot is named.
		Assert.Equal("Hidden Achievement", Text("ShishKabobDescription"));
		Tap("AchievementsClose");
		Assert.Null(Find("AchievementsPanel"));
		// Changing the pref while the panel is closed proves it rereads saved progress on each
		// opening.
		SaveData.SetInt(Novice, 60);
		Tap("Achievements");
		Engine.Frame();
		Assert.Equal(0.6f, Find("NoviceFishermanMeter").transform.localScale.x, 3);
	}

	[Fact]
	public void LeaderboardsSignInAndShowTheLeaderboardUiAndPromptOkCloses()
	{
		Load("BaitShop");
		// Social.localUser signs in at once, so one tap both authenticates and shows the
		// leaderboard UI.
		Tap("Leaderboards");
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, Social.LeaderboardUIShown);
		// The prompt is switched on by hand and given a frame to fill its text.
		Shop.LoginToGameCenterPrompt.gameObject.SetActive(true);
		Engine.Frame();
		Assert.Contains("login", Text("LoginPromptText"));
		Tap("LoginPromptOk");
		Assert.Null(Find("LoginToGameCenterPrompt"));
	}

	[Fact]
	public void OptionsSlidersApplyLiveAndSaveOnBackWithSampleSoundVibrateAndCredits()
	{
		Load("BaitShop");
		Tap("Options");
		// Effects dragged past the end is held at 1, and music dragged to the centre reads 0.5.
		// Neither is saved until Back.
		Slide("SoundEffectsSlider", 0.6f, 1.3f);
		Slide("MusicSlider", -0.6f, 0f);
		Assert.Equal(1f, SoundControllerScript.Instance.soundEffectsVolume, 3);
		Assert.Equal(0.5f, SoundControllerScript.Instance.musicVolume, 3);
		Assert.False(SaveData.HasKey("MusicVolume"));
		// Moving the effects slider plays a sample sound at the new level.
		GameObject sample = Find("PlaySound(Clone)");
		Assert.Equal("sounds/RegisterandCoins", sample.audio.clip.name);
		Assert.Equal(1f, sample.audio.volume, 3);
		// Vibrate defaults to on, so one tap turns it off.
		Tap("Vibrate");
		Assert.False(SaveData.GetBool("vibrate_when_hit", true));
		OpensAndCloses("Credits", "CreditsPanel", "CloseCredits");
		Tap("OptionsBack");
		Assert.Null(Find("OptionsPanel"));
		Assert.Equal(1f, SaveData.GetFloat("SoundEffectsVolume"), 3);
		Assert.Equal(0.5f, SaveData.GetFloat("MusicVolume"), 3);
		Assert.Equal(0.5f, Shop.audioSource.volume, 3);

		// a vertical slider reads its thumb's y as 0 to 1 and keeps the thumb there
		Tap("Options");
		Transform music = Find("MusicSlider").transform;
		music.GetComponent<SliderScript>().bVerticalSlider = true;
		Program.Drag(At(music), At(music, 0, 0.6f));
		// On a vertical slider, y 0.6 reads 0.75, and the thumb is left at (0, 0.6) in local
		// space.
		Assert.Equal(0.75f, SoundControllerScript.Instance.musicVolume, 3);
		Vector3 vThumb = music.Find("Thumb").localPosition;
		Assert.Equal(0f, vThumb.x, 3);
		Assert.Equal(0.6f, vThumb.y, 3);
	}

	[Fact]
	public void ResetGameYesClearsProgressAndReloadsNoCloses()
	{
		// Stats, an achievement, a pref, inventory and coins are seeded so the reset can be seen
		// to clear each one; No must leave the 500 coins as they were.
		SaveData.SetInt("stat_carp_shot", 7);
		SaveData.SetInt(Novice, 20);
		SaveData.SetFloat("MusicVolume", 0.5f);
		Inventory.Instance.AddBowLevel(2);
		Inventory.Instance.AddHelmets(4);
		Load("BaitShop");
		SetCoins(500);
		BaitShopScript old = Shop;
		Tap("Options");
		Tap("ResetGame");
		Tap("ResetGameNo");
		Assert.Null(Find("ResetGameAreYouSure"));
		Assert.Equal(500, VirtualCurrencyManager.GetVirtualCurrency(0));
		Tap("ResetGame");
		Tap("ResetGameYes");
		// Yes reloads the bait shop. After a frame the old shop instance is gone, coins and bow
		// level are 0, and helmets are back to the starting 3.
		Engine.Frame();
		Assert.True(old == null);
		Assert.Equal("BaitShop", Application.loadedLevelName);
		Assert.Equal("0 Coins", Text("CoinsText"));
		Assert.Equal(0, Inventory.Instance.GetBowLevel());
		Assert.Equal(3, Inventory.Instance.GetHelmetCount());
		Assert.False(PlayerPrefs.HasKey("stat_carp_shot") || PlayerPrefs.HasKey(Novice) || PlayerPrefs.HasKey("MusicVolume"));
	}

	[Fact]
	public void GoFishinCriesBlocksClicksAndLoadsBeginnerAfterOneAndAHalfSeconds()
	{
		Load("BaitShop");
		// One of the four cries plays, and while the click blocker is on, tapping Options opens
		// nothing. Beginner is expected to load between 1.3 s and 1.55 s after the tap.
		Tap("GoFishin");
		string[] cries = { "sounds/YeeHaw", "sounds/lets shoot'em up boys", "sounds/aint nuthin safe", "sounds/WooHoo" };
		Assert.Contains(Find("PlaySound(Clone)").audio.clip.name, cries);
		Assert.True(Shop.buttonClickBlocker.enabled);
		Tap("Options");
		Assert.Null(Find("OptionsPanel"));
		Engine.RunSeconds(1.3f);
		Assert.Equal("BaitShop", Application.loadedLevelName);
		Engine.RunSeconds(0.25f);
		Assert.Equal("Beginner", Application.loadedLevelName);
	}

	[Fact]
	public void WebsiteButtonsOpenTheirUrls()
	{
		Load("BaitShop");
		// Application.OpenURL records each URL in tap order.
		Tap("Website");
		Tap("FneWebsite");
		Assert.Equal(new[] { "http://store.example/shop/", "http://partner.example/" }, Engine.OpenedUrls);
	}

	[Fact]
	public void ShopPanelsOpenAndCloseAndTheOpenSignBlinksEachSecond()
	{
		Load("BaitShop");
		// Off signs are negated, so all true means lit and all false means dark: lit at 0.9 s,
		// dark at 1.1 s, lit again at 2.1 s.
		Func<bool[]> signs = () => new[] { Shop.openSignOn.enabled, Shop.openSignOnInside.enabled, !Shop.openSignOff.enabled, !Shop.openSignOffInside.enabled };
		Engine.RunSeconds(0.9f);
		Assert.All(signs(), Assert.True);
		Engine.RunSeconds(0.2f);
		Assert.All(signs(), Assert.False);
		Engine.RunSeconds(1f);
		Assert.All(signs(), Assert.True);
		Tap("EnterBaitShop");
		Assert.NotNull(Find("BaitShopInterior"));
		OpensAndCloses("Boats", "BuyBoatsPanel", "CloseBoats");
		OpensAndCloses("PersonalBest", "PersonalBestPanel", "ClosePersonalBest");
		Tap("ExitBaitShop");
		Assert.Null(Find("BaitShopInterior"));
	}

	[Fact]
	public void BackKeyTogglesTheExitPanelWhoseYesQuitsAndNoCloses()
	{
		Load("BaitShop");
		Esc();
		Assert.NotNull(Find("ExitGamePanel"));
		Esc();
		Assert.Null(Find("ExitGamePanel"));
		Esc();
		Tap("ExitGameNo");
		Assert.Null(Find("ExitGamePanel"));
		Assert.False(Engine.QuitRequested);
		Esc();
		Tap("ExitGameYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BaitShopSchedulesTwoRemindersAndReplacesThemOnReload()
	{
		Load("BaitShop");
		// Loading twice still leaves exactly two reminders, so a load replaces the pair rather
		// than adding to it. Fire dates are checked against now to one decimal place of days.
		Load("BaitShop");
		LocalNotification[] n = NotificationServices.scheduledLocalNotifications;
		Assert.Equal(2, n.Length);
		Assert.Equal("C'mon boys, let's go shoot some karp.  Booyah!!!!!", n[0].alertBody);
		Assert.Equal("Good day to shoot some karp.", n[1].alertBody);
		Assert.Equal(3, (n[0].fireDate - DateTime.Now).TotalDays, 1);
		Assert.Equal(7, (n[1].fireDate - DateTime.Now).TotalDays, 1);
	}

	[Fact]
	public void StartUpReportsSavedAchievementProgressAndRequestsProducts()
	{
		SaveData.SetInt(Novice, 40);
		SaveData.SetInt("achievement_grp.dead_eye_0128", 100);
		// Emptied before load so the check sees only what start-up requests, compared with the
		// consumables as sorted sets.
		IapManager.PurchasableItems = new List<PurchasableItem>();
		Load("BaitShop");
		// Every achievement, 17 in all, is reported at start-up, with 0 for those without saved
		// progress.
		Assert.Equal(17, Social.ReportedProgress.Count);
		Assert.Equal(40, Social.ReportedProgress["ACHIEVEMENT_ID_NOVICE_FISHERMAN"]);
		Assert.Equal(100, Social.ReportedProgress["ACHIEVEMENT_ID_DEAD_EYE"]);
		Assert.Equal(0, Social.ReportedProgress["ACHIEVEMENT_ID_MONEY_BAGS"]);
		Assert.Equal(IapMenuScript.consumables.OrderBy(s => s), IapManager.PurchasableItems.Select(p => p.sProductID).OrderBy(s => s));
	}

	[Fact]
	public void SocialTestSignsInAndShowsTheAchievementsUiOnce()
	{
		Load("MainMenu");
		// Five frames give the main menu's start-up time to sign in and open the achievements UI
		// once.
		Engine.RunFrames(5);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, Social.AchievementsUIShown);
	}

	[Fact]
	public void BackKeyClosesTheTopmostBaitShopPanelInOrder()
	{
		Load("BaitShop");
		foreach (string b in new[] { "EnterBaitShop", "Boats", "PersonalBest", "Achievements", "Options", "GetMoreCoins", "Credits" })
			Tap(b);
		// Panels from topmost down; each Escape is expected to close the first one still open.
		Transform[] order = { Shop.optionsPanelScript.CreditsPanel, Shop.IapMenuTransform, Shop.OptionsPanel, Shop.AchievementsPanel, Shop.BuyBoatsPanel, Shop.PersonalBestPanel, Shop.BaitShopInterior };
		// Runs to order.Length inclusive. At step i the first i panels are closed and the rest are
		// open, and the exit panel stays hidden throughout. Only the Escape after the last panel
		// closes shows the exit panel.
		for (int i = 0; i <= order.Length; i++)
		{
			for (int j = 0; j < order.Length; j++)
				Assert.Equal(j >= i, order[j].gameObject.activeSelf);
			Assert.False(Shop.ExitGamePanel.gameObject.activeSelf);
			if (i < order.Length)
				Esc();
		}
		Assert.Equal(0.25f, Shop.audioSource.volume);
		Esc();
		Assert.True(Shop.ExitGamePanel.gameObject.activeSelf);
	}

	[Fact]
	public void MenuButtonsClickOnlyWhenReleasedOverAndTogglesFlipOnPress()
	{
		Load("BaitShop");
		MenuButtonScript options = Shop.OptionsButtonScript;
		Vector2 at = At(options.transform);
		// Press on the button, slide 300 pixels away and release. It shows pressed while held, but
		// no click fires, so options stay closed.
		Engine.TouchDown(0, at);
		Engine.Frame();
		Assert.True(options.GetPressed());
		Engine.TouchMove(0, at + new Vector2(0, 300));
		Engine.Frame();
		Engine.TouchUp(0);
		Engine.Frame();
		Assert.False(options.GetPressed());
		Assert.Null(Find("OptionsPanel"));
		Tap("Options");
		Assert.NotNull(Find("OptionsPanel"));
		MenuButtonScript vibrate = Find("Vibrate").GetComponent<MenuButtonScript>();
		// Toggles flip on touch-down: vibrate reads off while the finger is still down, and a full
		// tap flips it back on.
		Engine.TouchDown(0, At(vibrate.transform));
		Engine.Frame();
		Assert.False(vibrate.GetPressed());
		Assert.False(SaveData.GetBool("vibrate_when_hit", true));
		Engine.TouchUp(0);
		Engine.Frame();
		Tap("Vibrate");
		Assert.True(vibrate.GetPressed());
		Assert.True(SaveData.GetBool("vibrate_when_hit"));
	}

	[Fact]
	public void AchievementReportsRoundToTheirStepOnlyOnProgressAndAlertOnceOnCompletion()
	{
		Load("Beginner");
		// The goal is 50 karp. Two shots (4%) report nothing. Four shots (8%) report 5, the step
		// below, and log it once.
		StatsManager.CarpShot();
		StatsManager.CarpShot();
		Assert.False(Social.ReportedProgress.ContainsKey("ACHIEVEMENT_ID_NOVICE_FISHERMAN"));
		StatsManager.CarpShot();
		StatsManager.CarpShot();
		Assert.Equal(5, Social.ReportedProgress["ACHIEVEMENT_ID_NOVICE_FISHERMAN"]);
		Assert.Single(Engine.Log, l => l.Contains("novice_fisherman_0128 5%"));
		// From 49, one shot reaches 50 and 100%. The extra shot must not raise a second alert, and
		// the one alert is gone by 5.5 s.
		SaveData.SetInt("stat_carp_shot", 49);
		StatsManager.CarpShot();
		StatsManager.CarpShot();
		Assert.Equal(100, SaveData.GetInt(Novice));
		Engine.Frame();
		Assert.Equal("Achievement Novice Fisherman Completed", Text("AchievementAlert"));
		Engine.RunSeconds(5.5f);
		Assert.Null(Find("AchievementAlert"));
	}
}
