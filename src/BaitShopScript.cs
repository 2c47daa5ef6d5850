/*
 * Runs the bait shop menu: Start wires every button to a handler, shows saved personal bests and
 * totals, and builds the upgrade labels. A static Instance is set in Awake, and coin-change events
 * are subscribed only while the object is enabled so the coin label tracks the currency manager.
 * Upgrade prices come from the WeaponUpgradeScript set as each upgrade button's userData, indexed
 * by the matching Inventory level; after a successful charge the level rises and the label is
 * rebuilt, which disables the button once no price remains. Update handles Escape and blinks the
 * open sign.
 */
using System;
using UnityEngine;
using Drarador.Iap;


public class BaitShopScript : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; the last bait shop to wake replaces any earlier one.
	/// </summary>
	public static BaitShopScript Instance = null;

	/// <summary>
	/// Format for the coin label; UpdateCoinCount appends the word Coins after the number.
	/// </summary>
	const string YouHaveXCoinsText = "{0}";
	
	/// <summary>
	/// Upgrade label formats: the last placeholder takes the price, and the first, where present,
	/// takes a count computed from the current level.
	/// </summary>
	const string ReduceReloadText = "Reload faster\n{0} coins";
	const string ShootThroughFishUpgradeText = "Shoot through {0} fish\n{1} coins";
	const string StackArrowsUpgradeText = "Stack {0} arrows\n{1} coins";
	
	public MenuButtonScript ReduceReloadButtonScript = null;
	public MenuButtonScript UpgradeShootThroughFishButtonScript = null;
	public MenuButtonScript UpgradeStackArrowsButtonScript = null;

	public MenuButtonScript GoFishinButtonScript = null;
	public MenuButtonScript GoToWebsiteButtonScript = null;
	public MenuButtonScript GoToFneWebsiteButtonScript = null;
	public MenuButtonScript AchievementsButtonScript = null;
	public MenuButtonScript LeaderboardsButtonScript = null;
	public MenuButtonScript OptionsButtonScript = null;
	public MenuButtonScript EnterBaitShopButtonScript = null;
	public MenuButtonScript ExitBaitShopButtonScript = null;
	public MenuButtonScript BuyBoatsButtonScript = null;
	public MenuButtonScript CloseBuyBoatsButtonScript = null;
	public MenuButtonScript PersonalBestButtonScript = null;
	public MenuButtonScript ClosePersonalBestButtonScript = null;
	public MenuButtonScript ExitGameYesButtonScript = null;
	public MenuButtonScript ExitGameNoButtonScript = null;
	public OptionsScript optionsPanelScript = null;

	public Transform OptionsPanel = null;
	public Transform BaitShopInterior = null;
	public Transform BuyBoatsPanel = null;
	public Transform PersonalBestPanel = null;
	public Transform ExitGamePanel = null;
	
	public TextMesh CoinsText = null;
	public OutlinedTextScript ReduceReloadTextMesh = null;
	public OutlinedTextScript ShootThroughFishTextMesh = null;
	public OutlinedTextScript StackArrowsTextMesh = null;

	public Transform IapMenuTransform = null;
	public NotEnoughCoinsMenuScript NotEnoughCoinsMenuScriptInstance = null;
	public MenuButtonScript GetMoreCoinsButton = null;
	
	public Transform AchievementsPanel = null;
	public AudioSource audioSource = null;
	public BoxCollider buttonClickBlocker = null;

	public AudioSource introLoop = null;

	public Transform LoginToGameCenterPrompt = null;
	public MenuButtonScript LoginToGameCenterPromptOk = null;

	private float musicVolume;
	/// <summary>
	/// Background load started by GoFishin and released by LoadLevel; it is kept in a field because
	/// the release happens in a later Invoke call.
	/// </summary>
	private AsyncOperation asyncOp;
	
	public TextMesh GotFishTextMesh = null;
	public TextMesh GotCoinsTextMesh = null;
	public TextMesh GotScoreTextMesh = null;
	public TextMesh GotDistanceTextMesh = null;
	public TextMesh TotalDistanceTextMesh = null;
	public TextMesh TotalFishTextMesh = null;
	public TextMesh TotalTimeTextMesh = null;
	
	/// <summary>
	/// Format templates copied from the text meshes in Start before those meshes are overwritten,
	/// so their placeholders survive.
	/// </summary>
	private string fishText = string.Empty;
	private string coinsText = string.Empty;
	private string scoreText = string.Empty;
	private string distanceText = string.Empty;

	private string totalDistanceText = string.Empty;
	private string totalFishText = string.Empty;
	private string totalTimeText = string.Empty;

	public SpriteRenderer openSignOn = null;
	public SpriteRenderer openSignOnInside = null;
	public SpriteRenderer openSignOff = null;
	public SpriteRenderer openSignOffInside = null;

	/// <summary>
	/// Seconds since the open sign last toggled.
	/// </summary>
	private float timer = 0.0f;

	private void Awake()
	{
		Instance = this;

		GameCenterManager.Instance.IsUserAuthenticated();
	}

	void OnEnable()
	{
		// Registered on enable and removed on disable so the static event does not keep calling
		// this object after it is switched off.
		IapManager.RegisterCallbacks();
		VirtualCurrencyManager.OnValueChanged += UpdateCoinCount;
		// Reporting a change for currency 0 right after subscribing lets UpdateCoinCount fill the
		// label at once if that report raises OnValueChanged.
		VirtualCurrencyManager.ReportChanged(0);
	}

	void OnDisable()
	{
		IapManager.UnregisterCallbacks();
		VirtualCurrencyManager.OnValueChanged -= UpdateCoinCount;
	}

	/// <summary>
	/// Restarts the assigned audio source whenever a level finishes loading while this object
	/// exists.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		
		audioSource.Play();
	}
	
	// Use this for initialization
	void Start()
	{
		// make sure we run at 1x speed
		Time.timeScale = 1f;
		Application.targetFrameRate = 60;
		
		// Two notifications with different delays are scheduled on every entry to the shop.
		NotificationManager.Instance.ScheduleOrUpdateNotification("C'mon boys, let's go shoot some karp.  Booyah!!!!!", 3.0f);
		NotificationManager.Instance.ScheduleOrUpdateNotification("Good day to shoot some karp.", 7.0f);

		// Saved music volume, defaulting to 0.25 when nothing is stored.
		musicVolume = SaveData.GetFloat("MusicVolume", 0.25f);
		GetComponent<AudioSource>().volume = musicVolume;

		GoFishinButtonScript.OnClick += GoFishin;
		ReduceReloadButtonScript.OnClick += ReduceReloadClicked;
		UpgradeStackArrowsButtonScript.OnClick += UpgradeStackArrowsClicked;
		UpgradeShootThroughFishButtonScript.OnClick += UpgradeShootThroughFishClicked;
		GetMoreCoinsButton.OnClick += ShowIapMenu;
		AchievementsButtonScript.OnClick += Achievements;
		LeaderboardsButtonScript.OnClick += Leaderboards;
		OptionsButtonScript.OnClick += Options;
		GoToWebsiteButtonScript.OnClick += GoToWebsite;
		GoToFneWebsiteButtonScript.OnClick += GoToFneWebsite;
		LoginToGameCenterPromptOk.OnClick += CloseLoginToGameCenterPrompt;
		EnterBaitShopButtonScript.OnClick += EnterBaitShop;
		ExitBaitShopButtonScript.OnClick += ExitBaitShop;
		BuyBoatsButtonScript.OnClick += BuyBoats;
		CloseBuyBoatsButtonScript.OnClick += CloseBuyBoats;
		PersonalBestButtonScript.OnClick += PersonalBest;
		ClosePersonalBestButtonScript.OnClick += ClosePersonalBest;
		ExitGameYesButtonScript.OnClick += ExitGameYes;
		ExitGameNoButtonScript.OnClick += ExitGameNo;
		
		// Labels are built here and again only after a purchase; an upgrade already at its last
		// level has its button disabled at this point.
		UpdateReduceReloadText();
		UpdateStackArrowsText();
		UpdateShootThroughFishText();

		IapMenuScript.GetProducts();

		StatsManager.ReportAllAchievements();
		
		// Templates are captured first because the lines below replace each mesh's text with the
		// formatted result.
		fishText = GotFishTextMesh.text;
		coinsText = GotCoinsTextMesh.text;
		scoreText = GotScoreTextMesh.text;
		distanceText = GotDistanceTextMesh.text;
		
		totalDistanceText = TotalDistanceTextMesh.text;
		totalFishText = TotalFishTextMesh.text;
		totalTimeText = TotalTimeTextMesh.text;

		// Zero fish in the best round is treated as no round recorded, so the best-round labels
		// show 0.
		if( StatsManager.HighestFishKilledInSingleRound == 0)
		{
			GotFishTextMesh.text = string.Format(fishText, 0);
			GotCoinsTextMesh.text = string.Format(coinsText, 0);
			GotDistanceTextMesh.text = string.Format(distanceText, 0);
			GotScoreTextMesh.text = string.Format(scoreText, 0);
			TotalTimeTextMesh.text = string.Format(totalTimeText, 0);
		}
		else
		{
			GotFishTextMesh.text = string.Format(fishText, StatsManager.HighestFishKilledInSingleRound);
			GotCoinsTextMesh.text = string.Format(coinsText, StatsManager.HighestCoinsEarnedInSingleRound);
			GotDistanceTextMesh.text = string.Format(distanceText, StatsManager.HighestDistanceTraveledInSingleRound);
			GotScoreTextMesh.text = string.Format(scoreText, StatsManager.HighestScoreInSingleRound);
		}

		TotalDistanceTextMesh.text = string.Format(totalDistanceText, StatsManager.GetTotalDistanceTraveled);
		TotalFishTextMesh.text = string.Format(totalFishText, StatsManager.GetTotalFishKilled);

		// Total time is in seconds: 93784 gives 1 day, 2 h, 3 min, 4 s, shown as 01 Days 02:03:04;
		// this line always replaces the time label set above.
		TimeSpan t = TimeSpan.FromSeconds(StatsManager.GetTotalTimePlayed);
		TotalTimeTextMesh.text = string.Format("{0:D2} Days {1:D2}:{2:D2}:{3:D2}", t.Days, t.Hours, t.Minutes, t.Seconds);
	}

	void EnterBaitShop(MenuButtonScript sender)
	{
		BaitShopInterior.gameObject.SetActive(true);
	}

	void ExitBaitShop(MenuButtonScript sender)
	{
		BaitShopInterior.gameObject.SetActive(false);
	}

	void CloseLoginToGameCenterPrompt(MenuButtonScript sender)
	{
		LoginToGameCenterPrompt.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// While the options panel is open the music volume is left as it is; otherwise it is
		// copied from the sound controller every frame, overriding the value set in Start.
		if (optionsPanelScript.optionsShowing == false)
		{
			GetComponent<AudioSource>().volume = SoundControllerScript.Instance.musicVolume;
		}

		// Escape closes only the topmost overlay, checked in this order: credits, purchase menu,
		// options, achievements, then the boat or personal-best panel inside the shop, then the
		// shop interior; with nothing open it toggles the quit prompt.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			GameObject CreditsPanel = OptionsPanel.GetComponent<OptionsScript>().CreditsPanel.gameObject;
			if (CreditsPanel.activeSelf)
			{
				CreditsPanel.SetActive(false);
			}
			else if (IapMenuScript.Instance != null && IapMenuScript.Instance.gameObject.activeSelf)
			{
				IapMenuScript.Instance.Exit(null);
			}
			else if (OptionsPanel.gameObject.activeSelf)
			{
				OptionsPanel.gameObject.SetActive(false);
				// Clearing the flag lets Update resume setting the music volume.
				optionsPanelScript.optionsShowing = false;
			}
			else if (AchievementsPanel.gameObject.activeSelf)
			{
				AchievementsPanel.gameObject.SetActive(false);
			}
			else if( BaitShopInterior.gameObject.activeSelf)
			{
				if (BaitShopScript.Instance.BuyBoatsPanel.gameObject.activeSelf)
				{
					BaitShopScript.Instance.BuyBoatsPanel.gameObject.SetActive(false);
				}
				else if ( BaitShopScript.Instance.PersonalBestPanel.gameObject.activeSelf)
				{
					BaitShopScript.Instance.PersonalBestPanel.gameObject.SetActive(false);
				}
				else
				{
					BaitShopInterior.gameObject.SetActive(false);
				}
			}
			else
			{
				ExitGamePanel.gameObject.SetActive(!ExitGamePanel.gameObject.activeSelf);
			}
			
		}



		timer += Time.deltaTime;

		// Once past a second the timer restarts at zero, dropping the excess, and all four sign
		// renderers flip, so each one toggles about once a second.
		if( timer > 1.0f)
		{
			timer = 0.0f;

			openSignOn.enabled = !openSignOn.enabled;
			openSignOnInside.enabled = !openSignOnInside.enabled;
			openSignOff.enabled = !openSignOff.enabled;
			openSignOffInside.enabled = !openSignOffInside.enabled;
		}
	}
	
	void UpdateReduceReloadText()
	{
		// The price list comes from the WeaponUpgradeScript set as the button's userData and is
		// indexed by the current bow level, so levels 0 to Count-1 have a price.
		WeaponUpgradeScript scriptToUse = ReduceReloadButtonScript.userData as WeaponUpgradeScript;

		var iCurrentLevel = Inventory.Instance.GetBowLevel();
		if (iCurrentLevel < scriptToUse.LevelCosts.Count)
		{
			// With LevelCosts of 100, 250 and 500 and level 1 the label shows 250; at level 3 the
			// else branch marks the upgrade maxed.
			var iCost = scriptToUse.LevelCosts[iCurrentLevel];
			ReduceReloadTextMesh.text = string.Format(ReduceReloadText, iCost);
		}
		else
		{
			ReduceReloadTextMesh.text = "Upgrade is maxed out";
			// Disabling the button script stops further purchases, which would otherwise index
			// past the end of LevelCosts.
			ReduceReloadButtonScript.enabled = false;
		}
	}
	
	void UpdateStackArrowsText()
	{
		WeaponUpgradeScript scriptToUse = UpgradeStackArrowsButtonScript.userData as WeaponUpgradeScript;
		
		var iCurrentLevel = Inventory.Instance.GetArrowStackLevel();
		if (iCurrentLevel < scriptToUse.LevelCosts.Count)
		{
			var iCost = scriptToUse.LevelCosts[iCurrentLevel];

			// Shows the current level plus 2, so level 0 reads Stack 2 arrows.
			StackArrowsTextMesh.text = string.Format(StackArrowsUpgradeText, iCurrentLevel + 2, iCost);
		}
		else
		{
			StackArrowsTextMesh.text = "Upgrade is maxed out";
			UpgradeStackArrowsButtonScript.enabled = false;
		}
	}
	
	void UpdateShootThroughFishText()
	{
		WeaponUpgradeScript scriptToUse = UpgradeShootThroughFishButtonScript.userData as WeaponUpgradeScript;

		var iCurrentLevel = Inventory.Instance.GetArrowCanGoThroughFish();
		if (iCurrentLevel < scriptToUse.LevelCosts.Count)
		{
			var iCost = scriptToUse.LevelCosts[iCurrentLevel];
			// Shows the current level plus 1, so level 0 reads Shoot through 1 fish.
			ShootThroughFishTextMesh.text = string.Format(ShootThroughFishUpgradeText, (iCurrentLevel + 1), iCost);
		}
		else
		{
			ShootThroughFishTextMesh.text = "Upgrade is maxed out";
			UpgradeShootThroughFishButtonScript.enabled = false;
		}
	}
	
	
	void GoToWebsite(MenuButtonScript sender)
	{
		Application.OpenURL("http://store.example/shop/");
	}
	
	void GoToFneWebsite(MenuButtonScript sender)
	{
		Application.OpenURL("http://partner.example/");
	}
	
	void ShowIapMenu(MenuButtonScript sender)
	{
		// Spawns the sound prefab at the shop's position and assigns the register clip to it; the
		// prefab itself handles playback.
		GameObject instance = (GameObject) Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation);
		instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/RegisterandCoins", typeof(AudioClip));
		IapMenuTransform.gameObject.SetActive(true);
	}
	
	public void ShowNotEnoughCoinsMenu(int iCoinsNeeded)
	{
		GameObject instance = (GameObject) Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation);
		instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/RegisterandCoins", typeof(AudioClip));
		// The needed amount is set before the menu is shown so it opens with the right figure.
		NotEnoughCoinsMenuScriptInstance.SetCoinsNeeded(iCoinsNeeded);
		NotEnoughCoinsMenuScriptInstance.gameObject.SetActive(true);
	}
	
	void UpgradeShootThroughFishClicked(MenuButtonScript sender)
	{
		// Precondition: the current level is below LevelCosts.Count, which holds while the button
		// is enabled; the level rises only after a successful charge.
		var arrowUpgradeLogicScript = sender.userData as WeaponUpgradeScript;
		var iCost = arrowUpgradeLogicScript.LevelCosts[Inventory.Instance.GetArrowCanGoThroughFish()];
		if (TryToChargeUser(iCost))
		{
			// Raises the level by exactly one and rebuilds the label, which picks the next price
			// or disables the button.
			Inventory.Instance.AddArrowCanGoThroughFish(1);
			UpdateShootThroughFishText();
		}
	}
	
	void UpgradeStackArrowsClicked(MenuButtonScript sender)
	{
		var arrowUpgradeLogicScript = sender.userData as WeaponUpgradeScript;
		var iCost = arrowUpgradeLogicScript.LevelCosts[Inventory.Instance.GetArrowStackLevel()];
		if (TryToChargeUser(iCost))
		{
			Inventory.Instance.AddArrowStackLevel(1);
			UpdateStackArrowsText();
		}
	}

	void ReduceReloadClicked(MenuButtonScript sender)
	{
		var weaponUpgradeScript = sender.userData as WeaponUpgradeScript;
		var iCost = weaponUpgradeScript.LevelCosts[Inventory.Instance.GetBowLevel()];
		if (TryToChargeUser(iCost))
		{
			Inventory.Instance.AddBowLevel(1);
			UpdateReduceReloadText();
		}
	}
	
	void GoFishin(MenuButtonScript sender)
	{
		// Blocks further clicks while the level loads in the background.
		buttonClickBlocker.enabled = true;
		GameObject instance = (GameObject) Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation);
		introLoop.volume = 0.0f;
		
		// Integer Random.Range excludes its upper bound, so the result is 1 to 4 and one of the
		// four cries is always chosen.
		int fishingCriesNum = UnityEngine.Random.Range(1,5);
		if (fishingCriesNum == 1)
		{
			instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/YeeHaw", typeof(AudioClip));
		}
		else if (fishingCriesNum == 2)
		{
			instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/lets shoot'em up boys", typeof(AudioClip));
		}
		else if (fishingCriesNum == 3)
		{
			instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/aint nuthin safe", typeof(AudioClip));
		}
		else if (fishingCriesNum == 4)
		{
			instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/WooHoo", typeof(AudioClip));
		}
		
		// The level loads in the background but does not activate until LoadLevel runs 1.5 s
		// later, so the shop stays on screen during that delay.
		asyncOp = Application.LoadLevelAsync("Beginner");
		asyncOp.allowSceneActivation = false;
		
		this.Invoke("LoadLevel", 1.5f);
		
	}
	
	void LoadLevel()
	{
		asyncOp.allowSceneActivation = true;
	}
	
	void Achievements(MenuButtonScript sender)
	{
		AchievementsPanel.gameObject.SetActive(true);
		PlayAchievementAudio();
	}

	/// <summary>
	/// Unity ignores Quit in the editor.
	/// </summary>
	void ExitGameYes(MenuButtonScript sender)
	{
		Application.Quit();
	}

	void ExitGameNo(MenuButtonScript sender)
	{
		ExitGamePanel.gameObject.SetActive(false);
	}
	
	void PlayAchievementAudio()
	{
		GameObject instance = (GameObject) Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation);
		// Range(1,9) gives 1 to 8, picking one of eight numbered clips.
		int fileNum = UnityEngine.Random.Range(1,9);
		instance.GetComponent<AudioSource>().clip = (AudioClip)Resources.Load("sounds/boo " + fileNum, typeof(AudioClip));
	}
	
	void Leaderboards(MenuButtonScript sender)
	{
		// Authentication is requested first and then checked; if the user is still not signed in,
		// no leaderboard is shown and only iPhone builds show the sign-in prompt.
		GameCenterManager.Instance.EnsureUserIsAuthenticated();

		if ( GameCenterManager.Instance.IsUserAuthenticated())
		{
			Utility.TrackEvent("User Is Logged Game Center");

			Social.ShowLeaderboardUI();
		}
		else
		{
			if( Application.platform == RuntimePlatform.IPhonePlayer)
			{
				LoginToGameCenterPrompt.gameObject.SetActive(true);
			}

			Utility.TrackEvent("User Is Not Logged Game Center");
		}
	}
	
	void UpdateCoinCount(VirtualCurrencyManager.ValueChangedInfo info)
	{
		// The text is rebuilt from the event's new value rather than by querying the manager.
		CoinsText.text = string.Format(YouHaveXCoinsText, Utility.FormatNumberWithCommas(info.iNewVal)) + " Coins";
	}
	
	bool TryToChargeUser(int iCost)
	{
		// Checks currency 0 before charging: with 300 coins and a cost of 500 the remainder is
		// -200, so nothing is charged and the shortfall menu is asked for 200; with exactly 500
		// the remainder is 0 and the charge goes through.
		var iRemainingFish = VirtualCurrencyManager.GetVirtualCurrency(0) - iCost;
		if (iRemainingFish >= 0)
		{
			VirtualCurrencyManager.AddVirtualCurrency(-iCost, 0);
			return true;
		}
		else
		{
			ShowNotEnoughCoinsMenu(Mathf.Abs(iRemainingFish));
			return false;
		}
	}
	
	void Options(MenuButtonScript sender)
	{  
		optionsPanelScript.optionsShowing = true;
		// Setting optionsShowing stops Update from overwriting the music volume, and the
		// audioSource field is muted while the options panel is open.
		audioSource.volume = 0f;
		OptionsPanel.gameObject.SetActive(true);
	}

	void BuyBoats(MenuButtonScript sender)
	{
		BuyBoatsPanel.gameObject.SetActive(true);
	}

	void CloseBuyBoats(MenuButtonScript sender)
	{
		BuyBoatsPanel.gameObject.SetActive(false);
	}

	void PersonalBest(MenuButtonScript sender)
	{
		PersonalBestPanel.gameObject.SetActive(true);
	}

	void ClosePersonalBest(MenuButtonScript sender)
	{
		PersonalBestPanel.gameObject.SetActive(false);
	}
}
