// The three levels the scripts load by name, built in code with the objects, names, hierarchy and
// field values the scripts look up and are wired to. The values a scene would hold (costs, prices,
// speeds, bonuses, play time, masses, sizes) are plain choices that let a round play.
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
	// Registering again replaces the same entries, so this is safe to call before every test.
	public static void Register()
	{
		// Each level is registered with its builder method, not built here, so the objects of a
		// level are made only when Engine runs that builder; registering the three menus and the
		// prefabs in one call lets a single Register set up everything a round loads.
		Engine.RegisterLevel("MainMenu", MainMenu);
		Engine.RegisterLevel("BaitShop", BaitShop);
		Engine.RegisterLevel("Beginner", Beginner);
		// Prefab builders are registered after the levels, so one call here covers the arrows,
		// fish, powerups and effects as well.
		Prefabs.Register();
	}

	static void MainMenu()
	{
		// The menu asks for no sound, so unlike the bait shop and the fishing level it has no
		// SoundController object; Begin also resets the button grid to 10 columns.
		Make.Begin(5f, false);
		MainMenuScript mm = Make.Obj("MainMenu", null).AddComponent<MainMenuScript>();
		Make.Text("Title", mm.transform, "Main Menu");
		// The title is a text and takes no grid cell, so Play gets cell 0: column 0, row 0, at
		// (-6.75, 4.5, 0).
		mm.PlayButtonScript = Make.Button("Play", mm.transform, "Play");
		Make.Obj("SocialTest", null).AddComponent<SocialTest>();
	}

	static void BaitShop()
	{
		// Sound is on, so Begin makes the SoundController before the camera.
		Make.Begin(5f, true);
		GameObject shop = Make.Obj("BaitShop", null);
		Transform t = shop.transform;
		BaitShopScript bs = shop.AddComponent<BaitShopScript>();
		bs.audioSource = shop.AddComponent<AudioSource>();
		bs.introLoop = Make.Obj("IntroLoop", t).AddComponent<AudioSource>();
		// A collider covering the whole 15 x 10 layout, at z -1, which is nearer the camera (z
		// -10) than the buttons at z 0; it starts disabled.
		bs.buttonClickBlocker = Make.Obj("ButtonClickBlocker", t, new Vector3(0, 0, -1)).AddComponent<BoxCollider>();
		bs.buttonClickBlocker.size = new Vector3(15, 10, 1);
		bs.buttonClickBlocker.enabled = false;
		// Starts empty; the same TextMesh is also handed to the boat shop below, so both scripts
		// write to one text.
		bs.CoinsText = Make.Text("CoinsText", t, "");
		bs.openSignOn = Make.Sprite("OpenSignOn", t, true);
		bs.openSignOff = Make.Sprite("OpenSignOff", t, false);

		// Buttons take grid cells in the order they are made, so these eight fill cells 0 to 7 of
		// the first row; moving a call here moves every later button on screen.
		bs.GoFishinButtonScript = Make.Button("GoFishin", t, "Go Fishin'");
		bs.EnterBaitShopButtonScript = Make.Button("EnterBaitShop", t, "Enter the bait shop");
		bs.GetMoreCoinsButton = Make.Button("GetMoreCoins", t, "Get more coins");
		bs.AchievementsButtonScript = Make.Button("Achievements", t, "Achievements");
		bs.LeaderboardsButtonScript = Make.Button("Leaderboards", t, "Leaderboards");
		bs.OptionsButtonScript = Make.Button("Options", t, "Options");
		bs.GoToWebsiteButtonScript = Make.Button("Website", t, "Our website");
		bs.GoToFneWebsiteButtonScript = Make.Button("FneWebsite", t, "Partner website");

		// inside the shop
		Transform inside = Make.Panel("BaitShopInterior", t, false);
		// The interior starts inactive, but its buttons still take the next grid cells, so they
		// never overlap the outside buttons even when both are shown.
		bs.BaitShopInterior = inside;
		bs.openSignOnInside = Make.Sprite("OpenSignOnInside", inside, true);
		bs.openSignOffInside = Make.Sprite("OpenSignOffInside", inside, false);
		bs.ExitBaitShopButtonScript = Make.Button("ExitBaitShop", inside, "Leave the shop");
		// The costs become the per-level price list of the upgrade: nine levels here, five for
		// shooting through fish and two for stacking arrows. The out argument writes the button's
		// label straight into the shop's field.
		bs.ReduceReloadButtonScript = Upgrade("ReduceReload", inside, out bs.ReduceReloadTextMesh, 100, 250, 500, 1000, 2000, 3500, 5000, 7500, 10000);
		bs.UpgradeShootThroughFishButtonScript = Upgrade("ShootThroughFish", inside, out bs.ShootThroughFishTextMesh, 500, 1500, 3000, 6000, 10000);
		bs.UpgradeStackArrowsButtonScript = Upgrade("StackArrows", inside, out bs.StackArrowsTextMesh, 2000, 6000);

		// The generic Button adds the buy script itself as the button component, so its cost and
		// quantity texts can be set on it directly.
		BuyHelmetButton helmets = Make.Button<BuyHelmetButton>("BuyHelmets", inside, "Buy 3 helmets");
		helmets.CoinsText = Make.Text("HelmetsCost", helmets.transform, "");
		helmets.QuantityText = Make.Text("HelmetsOwned", helmets.transform, "");
		BuyGrenadeArrowButton grenades = Make.Button<BuyGrenadeArrowButton>("BuyGrenadeArrows", inside, "Buy 5 grenade arrows");
		grenades.CoinsText = Make.Text("GrenadeArrowsCost", grenades.transform, "");
		grenades.QuantityText = Make.Text("GrenadeArrowsOwned", grenades.transform, "");
		BuyFNEArrowButton fne = Make.Button<BuyFNEArrowButton>("BuyFNEArrow", inside, "Arrow upgrade");
		fne.CoinsText = Make.Text("FNEArrowCost", fne.transform, "");
		// The purchased text starts inactive, unlike the cost text beside it.
		fne.PurchasedText = Make.Text("FNEArrowPurchased", fne.transform, "Purchased", false);

		bs.BuyBoatsButtonScript = Make.Button("Boats", inside, "Boats");
		bs.BuyBoatsPanel = Make.Panel("BuyBoatsPanel", inside, false);
		bs.CloseBuyBoatsButtonScript = Make.Button("CloseBoats", bs.BuyBoatsPanel, "Close");
		// The boat shop is a plain object, not a button, so it takes no grid cell; its buttons are
		// made on the panel beside it.
		BuyBoatButton boats = Make.Obj("BoatShop", bs.BuyBoatsPanel).AddComponent<BuyBoatButton>();
		boats.CoinsText = bs.CoinsText;
		boats.PreviousButton = Make.Button("Previous", bs.BuyBoatsPanel, "Previous");
		boats.NextButton = Make.Button("Next", bs.BuyBoatsPanel, "Next");
		boats.BuyButton = Make.Button("BuyBoat", bs.BuyBoatsPanel, "Buy / Select");
		boats.textPrice = Make.Text("BoatPrice", bs.BuyBoatsPanel, "");
		// With bFirstActive true only Boat0 (the Jon Boat) is active, and the description starts
		// as that boat's: "Jon Boat\nSpeed 3, 0% more fish".
		boats.boats = Make.Boats(boats.transform, true);
		boats.textDesc = Make.Text("BoatDesc", bs.BuyBoatsPanel, boats.boats[0].desc);

		bs.PersonalBestButtonScript = Make.Button("PersonalBest", inside, "Personal best");
		Transform best = Make.Panel("PersonalBestPanel", inside, false);
		bs.PersonalBestPanel = best;
		bs.ClosePersonalBestButtonScript = Make.Button("ClosePersonalBest", best, "Close");
		// These texts keep {0} placeholders that the shop's script fills in later.
		bs.GotFishTextMesh = Make.Text("BestFish", best, "Most fish in a round: {0}");
		bs.GotCoinsTextMesh = Make.Text("BestCoins", best, "Most coins in a round: {0}");
		bs.GotScoreTextMesh = Make.Text("BestScore", best, "Best score: {0}");
		bs.GotDistanceTextMesh = Make.Text("BestDistance", best, "Longest distance: {0} m");
		bs.TotalDistanceTextMesh = Make.Text("TotalDistance", best, "Total distance: {0} m");
		bs.TotalFishTextMesh = Make.Text("TotalFish", best, "Total fish: {0}");
		bs.TotalTimeTextMesh = Make.Text("TotalTime", best, "Time played: {0}");

		// The exit question hangs off the shop root, not the interior, so it can show while the
		// interior is hidden.
		bs.ExitGamePanel = Make.Panel("ExitGamePanel", t, false);
		Make.Text("ExitGameQuestion", bs.ExitGamePanel, "Exit the game?");
		bs.ExitGameYesButtonScript = Make.Button("ExitGameYes", bs.ExitGamePanel, "Yes");
		bs.ExitGameNoButtonScript = Make.Button("ExitGameNo", bs.ExitGamePanel, "No");

		// The options script sits on the panel object, so its transform is the panel the shop
		// opens and closes.
		bs.optionsPanelScript = Make.Options(t);
		bs.OptionsPanel = bs.optionsPanelScript.transform;
		bs.AchievementsPanel = Make.Achievements(t);
		LoginToGameCenterPromptScript prompt = Make.LoginPrompt(t);
		bs.LoginToGameCenterPrompt = prompt.transform;
		// Only the prompt's OK button is wired to the shop; the prompt script keeps its own
		// reference to it too.
		bs.LoginToGameCenterPromptOk = prompt.OkButton;

		// the coin packs, and the menu that offers them when coins run short
		Transform iap = Make.Panel("IapMenu", t, false);
		bs.IapMenuTransform = iap;
		IapMenuScript im = iap.gameObject.AddComponent<IapMenuScript>();
		Make.Text("IapTitle", iap, "Get more coins");
		im.ExitButton = Make.Button("IapExit", iap, "Exit");
		im.PurchasingScreen = Make.Obj("PurchasingScreen", iap, false);
		im.PurchaseScreenTextMesh = Make.Text("PurchaseScreenText", im.PurchasingScreen.transform, "");
		// The coin amounts and prices run in parallel with IapMenuScript.consumables: item 1 gives
		// 5000 coins for 3.99 and item 4 gives 300 for 0.99. The loop reads indices 0 to 3 of all
		// three.
		int[] coins = { 5000, 2500, 1000, 300 };
		float[] costs = { 3.99f, 2.99f, 1.99f, 0.99f };
		for (int i = 0; i < 4; i++)
		{
			// Names are numbered from 1, so the objects are IapItem1 to IapItem4.
			string n = (i + 1).ToString();
			// Each item is active, but it stays hidden while its parent menu is inactive.
			Transform item = Make.Panel("IapItem" + n, iap, true);
			IapItemScript it = item.gameObject.AddComponent<IapItemScript>();
			it.ProductID = IapMenuScript.consumables[i];
			it.iCoins = coins[i];
			it.fCost = costs[i];
			it.CoinsText = Make.Text("IapCoins" + n, item, "");
			it.CostText = Make.Text("IapCost" + n, item, "");
			it.DescriptionText = Make.Text("IapDescription" + n, item, "");
			// The connection warning starts inactive and is kept as a GameObject, so it can be
			// switched on and off as a whole.
			it.CheckInternetConnection = Make.Text("IapCheckConnection" + n, item, "Check your internet connection", false).gameObject;
			it.ButtonScript = Make.Button("IapBuy" + n, item, "Buy");
			// The items are added in the same order as the consumables, so Iaps[i] sells
			// consumables[i].
			im.Iaps.Add(it);
		}
		Transform more = Make.Panel("NotEnoughCoinsMenu", t, false);
		NotEnoughCoinsMenuScript nec = more.gameObject.AddComponent<NotEnoughCoinsMenuScript>();
		nec.NeedMoreCoinsTextMesh = Make.Text("NeedMoreCoinsText", more, "");
		nec.GetMoreCoinsButton = Make.Button("NecGetMoreCoins", more, "Get more coins");
		nec.MaybeLaterButton = Make.Button("NecMaybeLater", more, "Maybe later");
		// The not-enough-coins menu and the shop share this one IAP menu transform.
		nec.IapMenuTransform = iap;
		bs.NotEnoughCoinsMenuScriptInstance = nec;
	}

	static MenuButtonScript Upgrade(string name, Transform parent, out OutlinedTextScript label, params int[] costs)
	{
		// The caption is an empty string, not null, so Make.Button still adds a TextMesh; the
		// caption is left for the upgrade's own label.
		MenuButtonScript b = Make.Button(name, parent, "");
		WeaponUpgradeScript w = b.gameObject.AddComponent<WeaponUpgradeScript>();
		// The params array is copied into a new list, so each upgrade owns its list of costs.
		w.LevelCosts = new List<int>(costs);
		// The upgrade script is reached from the button through userData.
		b.userData = w;
		// The label is a second component on the button's own object, returned through out.
		label = b.gameObject.AddComponent<OutlinedTextScript>();
		return b;
	}

	// The fishing level. Its camera is wider than the menus' (orthographicSize 12, a 36 x 24 view):
	// GameCamera keeps the archer 5 units right of the view's centre, the fish jump 7 to 16 units
	// left of the boat and up to 20 units high, and the screen-edge colliders are well clear of
	// them. The HUD is scaled by 12 / 5, so its layout and buttons sit on screen as in the menus.
	const float fViewSize = 12f;

	static void Beginner()
	{
		Camera cam = Make.Begin(fViewSize, true);
		// SoundController exists only because Begin was asked for sound one line up; Find would
		// return null before that.
		SoundControllerScript sound = GameObject.Find("SoundController").GetComponent<SoundControllerScript>();
		// The half width follows the screen's aspect: at 1.5 it is 18, which gives the 36 x 24
		// view.
		float fHalfWidth = fViewSize * cam.aspect;
		// Begin placed the camera at the origin; this moves it so the player at x 0 starts 5 units
		// right of the view's centre, and the water at y -1.5 sits 8.5 units below it.
		cam.transform.position = new Vector3(-5, 7, -10);
		cam.gameObject.AddComponent<AudioSource>();
		GameCamera follow = cam.gameObject.AddComponent<GameCamera>();
		// Three edge triggers are made as children of the camera, so they move with it: top, left
		// and bottom.
		Edge("EdgeOfScreenTop", cam.transform, 0, fViewSize);
		Edge("EdgeOfScreenLeft", cam.transform, -fHalfWidth, 0);
		Edge("EdgeOfScreenBottom", cam.transform, 0, -fViewSize);
		// The HUD is built before anything else in the level, so its buttons take the first grid
		// cells of this scene.
		HUD(cam.transform);

		GameControllerScript gc = Make.Obj("GameController", null).AddComponent<GameControllerScript>();
		// A round lasts 60 seconds of play unless hits give time back.
		gc.fPlayTime = 60f;
		gc.levelEnd = false;
		gc.soundController = sound;
		gc.gameCamera = cam;

		// The water is a root object at y -1.5; the scroller and the game controller both refer to
		// it.
		GameObject water = Make.Obj("WaterPlane", null, new Vector3(0, -1.5f, 0));
		water.AddComponent<Renderer>();
		TextureScroll scroll = water.AddComponent<TextureScroll>();
		scroll.speed = 0.05f;
		scroll.gameController = gc;
		gc.waterPlane = water.transform;

		GameObject player = Make.Obj("PlayerPrefab", null, new Vector3(0, 0.5f, 0));
		follow.target = player.transform;
		// Mass 1 and gravity scale 0, so the player's body does not fall.
		Make.Body(player, 1f, 0f);
		PlayerControllerScript pc = player.AddComponent<PlayerControllerScript>();
		gc.PlayerScriptInstance = pc;
		GameObject boat = Make.Obj("BoatGamePrefab", player.transform);
		boat.AddComponent<AudioSource>();
		BoatControllerScript bc = boat.AddComponent<BoatControllerScript>();
		bc.soundController = sound;
		// bFirstActive is false here, so all three boats start inactive.
		bc.boats = Make.Boats(boat.transform, false);
		gc.boatController = bc;
		Character(player.transform);

		// backgrounds 40 units wide, laid end to end; PlayerControllerScript moves the first past the last
		for (int i = 0; i < 3; i++)
		{
			// The backgrounds sit at x -40, 0 and 40, at z 10 behind the play plane; their end and
			// start points meet, e.g. Background1 ends at -20 where Background2 starts.
			GameObject bg = Make.Obj("Background" + (i + 1), null, new Vector3(-40 + 40 * i, 5, 10));
			Make.Obj("AttachmentPointStart", bg.transform, new Vector3(-20, 0, 0));
			Make.Obj("AttachmentPointEnd", bg.transform, new Vector3(20, 0, 0));
			pc.backgrounds.Add(bg.transform);
		}

		// the level's end, far out: hits give time back, so a well-played round sails on past a mile
		// and a score of 150,000, which one run's achievements ask for, and only a round kept going
		// long enough ends here rather than by its timer
		GameObject end = Make.Obj("LevelEnd", null, new Vector3(10000, 0, 0));
		// At x 10000 a round must travel 10 km before it reaches this trigger of radius 20.
		end.AddComponent<LevelEndScript>();
		Make.Circle(end, 20f, true);
	}

	// A trigger circle of radius 1000 whose edge runs along the view's edge at (x, y) from its centre.
	static void Edge(string name, Transform cam, float x, float y)
	{
		// Mathf.Sign(0) is 1, so each part is multiplied by 0 when its offset is 0: for the left
		// edge, x = -fHalfWidth and y = 0 give dir = (-1, 0, 0).
		Vector3 dir = new Vector3(Mathf.Sign(x) * (x != 0 ? 1 : 0), Mathf.Sign(y) * (y != 0 ? 1 : 0), 0);
		// The centre lies 1000 units past the edge, so with radius 1000 the circle's near side
		// lands exactly on it; z 10 under a camera at z -10 is world z 0.
		Make.Circle(Make.Obj(name, cam, new Vector3(x, y, 10) + dir * 1000f), 1000f, true);
	}

	static void Character(Transform player)
	{
		// One unit above the player, so at world y 1.5 when the player is at 0.5.
		GameObject ch = Make.Obj("Character", player, new Vector3(0, 1, 0));
		Transform t = ch.transform;
		Animator animCharacter = ch.AddComponent<Animator>();
		// A solid circle of radius 0.8, not a trigger.
		Make.Circle(ch, 0.8f, false);
		CharacterControllerScript cc = ch.AddComponent<CharacterControllerScript>();
		HelmetScript helmet = ch.AddComponent<HelmetScript>();
		// The character, helmet and shoot scripts all sit on the same object, which is why the
		// events script below sends both its messages to ch.
		ShootAnimScript shootAnim = ch.AddComponent<ShootAnimScript>();
		cc.UpperBody = Make.Obj("UpperBody", t).transform;
		cc.Head = Make.Obj("Head", t).transform;
		cc.Arms = Make.Obj("Arms", t).transform;
		cc.Legs = Make.Obj("Legs", t).transform;
		helmet.NormalHelmet = Make.Obj("NormalHelmet", cc.Head).transform;
		helmet.CrackedHelmet = Make.Obj("CrackedHelmet", cc.Head).transform;
		// The stars are a particle emitter on the head, so they follow it.
		cc.stars = Make.Obj("Stars", cc.Head).AddComponent<ParticleEmitter>();
		cc.Bow1 = Make.Sprite("Bow1", cc.Arms);
		cc.Bow2 = Make.Sprite("Bow2", cc.Arms);
		cc.Bow3 = Make.Sprite("Bow3", cc.Arms);
		cc.Bow4 = Make.Sprite("Bow4", cc.Arms);
		cc.Bow5 = Make.Sprite("Bow5", cc.Arms);
		cc.Quiver = Make.Sprite("Quiver", cc.UpperBody);
		cc.FNE_Quiver = Make.Sprite("FNE_Quiver", cc.UpperBody);
		// The partner quiver is made like the plain one but starts inactive.
		cc.FNE_Quiver.gameObject.SetActive(false);

		GameObject weapon = Make.Obj("Weapon", t, new Vector3(0.4f, 0.4f, 0));
		Animator animBowArrow = weapon.AddComponent<Animator>();
		WeaponController wc = weapon.AddComponent<WeaponController>();
		// The same two Animators are shared by the weapon, shoot and character scripts through
		// chained assignment.
		wc.animCharacter = shootAnim.animCharacter = cc.animCharacter = animCharacter;
		wc.animBowArrow = shootAnim.animBowArrow = cc.animBowArrow = animBowArrow;
		cc.weapon = weapon;
		cc.weaponController = wc;
		wc.arrow = Make.Sprite("Arrow", weapon.transform);
		// These sprites are only named and held by the weapon controller; none is attached to a
		// renderer here.
		wc.arrow1 = new Sprite { name = "arrow1" };
		wc.arrow2 = new Sprite { name = "arrow2" };
		wc.arrow3 = new Sprite { name = "arrow3" };
		wc.fne_arrow1 = new Sprite { name = "fne_arrow1" };
		wc.fne_arrow2 = new Sprite { name = "fne_arrow2" };
		wc.fne_arrow3 = new Sprite { name = "fne_arrow3" };
		wc.ArrowLoadingGameObject = Make.Obj("ArrowLoading", weapon.transform);
		// The grenade loading object starts inactive while the plain one is active.
		wc.GrenadeArrowLoadingGameObject = Make.Obj("GrenadeArrowLoading", weapon.transform, false);
		ArrowPathScript path = Make.Obj("ArrowPath", weapon.transform).AddComponent<ArrowPathScript>();
		// The mass matches the arrow prefabs' body mass of 0.026 in Prefabs.
		path.fArrowMass = 0.026f;
		// Ten inactive children, Dot0 to Dot9, under the path object.
		for (int i = 0; i < 10; i++)
			Make.Obj("Dot" + i, path.transform, false);
		wc.arrowPathScriptInstance = path;

		CharacterAnimationEvents events = ch.AddComponent<CharacterAnimationEvents>();
		// The events script reads the character's Animator, not the bow's, for ReadyToShoot,
		// ReloadComplete and DrawComplete.
		events.anim = animCharacter;
		events.shootAnimObject = ch;
		events.characterObject = ch;
	}

	// The HUD, a child of the camera; its panels start hidden.
	static void HUD(Transform cam)
	{
		GameObject hudObj = Make.Obj("HUD", cam, new Vector3(0, 0, 10));
		// Scaling by 12 / 5 = 2.4 makes the HUD's 15 x 10 layout fill the 36 x 24 view.
		hudObj.transform.localScale = new Vector3(fViewSize / 5f, fViewSize / 5f, 1);
		Transform hud = hudObj.transform;
		HUDScript h = hudObj.AddComponent<HUDScript>();
		h.achievementSound = hudObj.AddComponent<AudioSource>();
		// Nine columns keep Make.Button to x -6.75 to 5.25, so the tenth column at x 6.75 is left
		// free for the right panel, whose buttons sit at 7.5 - 0.75 = 6.75.
		Make.Grid(9);

		// the left and right panels sit on the view's edges (HUDScript puts them there again)
		h.leftPanel = Make.Panel("LeftPanel", hud, true);
		// At -7.5 the panel's origin is the left edge of the 15-wide layout.
		h.leftPanel.localPosition = new Vector3(-7.5f, 0, 0);
		Make.Obj("scoreTarget", h.leftPanel, new Vector3(1, 4, 0));
		h.CoinsEarned = Make.Text("CoinsEarned", h.leftPanel, "0");
		h.FishKilled = Make.Text("FishKilled", h.leftPanel, "0");
		h.DistanceTraveled = Make.Text("DistanceTraveled", h.leftPanel, "0");
		h.CurrentScore = Make.Text("CurrentScore", h.leftPanel, "0");
		h.TimerMeter = Make.Obj("TimerMeter", h.leftPanel).AddComponent<MenuMeterScript>();
		h.reloadMeter = Make.Obj("ReloadMeter", h.leftPanel).AddComponent<MenuMeterScript>();

		// the right panel's buttons take the grid's last column, the other buttons the rest
		h.rightPanel = Make.Panel("RightPanel", hud, true);
		h.rightPanel.localPosition = new Vector3(7.5f, 0, 0);
		// Rows 0, 1 and 2 sit at y 4.5, 3.7 and 2.9, the heights of the grid's first three rows.
		h.PauseButton = RightButton<MenuButtonScript>("Pause", h.rightPanel, 0, "Pause");
		HelmetButton helmet = RightButton<HelmetButton>("HelmetButton", h.rightPanel, 1, "Helmet");
		helmet.CountText = Make.Text("HelmetCount", helmet.transform, "");
		GrenadeArrowButton grenade = RightButton<GrenadeArrowButton>("GrenadeArrowButton", h.rightPanel, 2, "Grenade arrow");
		grenade.CountText = Make.Text("GrenadeArrowCount", grenade.transform, "");

		// This panel, game over, achievements, options and the login prompt all start hidden, but
		// their buttons still take grid cells in the order they are made.
		h.PausePanel = Make.Panel("PausePanel", hud, false);
		Make.Text("PausedTitle", h.PausePanel, "Paused");
		h.ReturnToGameButton = Make.Button("Resume", h.PausePanel, "Resume");
		h.ReturnToBaitShopFromPauseButton = Make.Button("PauseReturnToBaitShop", h.PausePanel, "Bait shop");
		h.OptionsButton = Make.Button("HudOptions", h.PausePanel, "Options");
		h.AchievementsButtonScript = Make.Button("HudAchievements", h.PausePanel, "Achievements");
		h.LeaderboardsButton = Make.Button("HudLeaderboards", h.PausePanel, "Leaderboards");

		h.GameOverPanel = Make.Panel("GameOverPanel", hud, false);
		Transform over = h.GameOverPanel;
		Make.Text("GameOverTitle", over, "Game Over");
		h.GotFishText = Make.Text("GotFish", over, "Fish: {0}");
		h.GotCoinsText = Make.Text("GotCoins", over, "Coins: {0}");
		h.GotDistanceText = Make.Text("GotDistance", over, "Distance: {0} m");
		h.GotScoreText = Make.Text("GotScore", over, "Score: {0}");
		// The record stamps are kept as GameObjects and start active.
		h.FishRecordStamp = Make.Text("FishRecordStamp", over, "New record: fish").gameObject;
		h.CoinsRecordStamp = Make.Text("CoinsRecordStamp", over, "New record: coins").gameObject;
		h.DistanceRecordStamp = Make.Text("DistanceRecordStamp", over, "New record: distance").gameObject;
		h.ScoreRecordStamp = Make.Text("ScoreRecordStamp", over, "New record: score").gameObject;
		h.PlayAgainButton = Make.Button("PlayAgain", over, "Play again");
		h.ReturnToBaitShopButton = Make.Button("ReturnToBaitShop", over, "Bait shop");
		h.FacebookButton = Make.Button("FacebookShare", over, "Share");

		h.AchievementPanel = Make.Achievements(hud);
		h.OptionsPanel = Make.Options(hud).transform;
		h.LoginToGameCenterPrompt = Make.LoginPrompt(hud).transform;
		// The alert and the share-succeeded message are texts that start inactive and are kept as
		// transforms.
		h.AchievementAlert = Make.Text("AchievementAlert", hud, "", false).transform;
		h.FacebookPanel = Make.Panel("FacebookPanel", hud, false);
		Make.Text("FacebookText", h.FacebookPanel, "Share on Facebook");
		h.ShareSucceededPanel = Make.Text("ShareSucceededPanel", hud, "Shared!", false).transform;
	}

	static T RightButton<T>(string name, Transform panel, int iRow, string label) where T : MenuButtonScript
	{
		// These buttons are placed by hand, not on the grid, so they take no grid cell; the row
		// spacing of 0.8 matches the grid.
		GameObject go = Make.Obj(name, panel, new Vector3(-0.75f, 4.5f - 0.8f * iRow, 0));
		// 1.2 wide, the same size as a one-cell grid button (1.5 - 0.3).
		go.AddComponent<BoxCollider>().size = new Vector3(1.2f, 0.6f, 1f);
		go.AddComponent<TextMesh>().text = label;
		return go.AddComponent<T>();
	}
}
