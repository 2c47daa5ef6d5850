// Small builders the levels and prefabs share: plain objects, buttons on a grid, texts, panels.
using System.Collections.Generic;
using UnityEngine;

public static class Make
{
	// Buttons go on a grid of 10 x 12 cells over a 15 x 10 layout (the view of a camera of
	// orthographicSize 5), each on a cell of its own, so no two buttons ever overlap on screen.
	static int iCell;
	static int iColumns = 10;

	public static void Grid(int iCols)
	{
		iCell = 0;
		iColumns = iCols;
	}

	static Vector3 NextCell(int iSpan)
	{
		int iCol = iCell % iColumns;
		if (iCol + iSpan > iColumns)
		{
			iCell += iColumns - iCol;
			iCol = 0;
		}
		int iRow = iCell / iColumns;
		iCell += iSpan;
		return new Vector3(-6.75f + 1.5f * iCol + 0.75f * (iSpan - 1), 4.5f - 0.8f * iRow, 0);
	}

	public static GameObject Obj(string name, Transform parent, Vector3 pos, bool bActive = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = pos;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		if (!bActive)
			go.SetActive(false);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, bool bActive = true)
	{
		return Obj(name, parent, Vector3.zero, bActive);
	}

	public static Transform Panel(string name, Transform parent, bool bActive)
	{
		return Obj(name, parent, bActive).transform;
	}

	public static TextMesh Text(string name, Transform parent, string text, bool bActive = true)
	{
		TextMesh tm = Obj(name, parent, bActive).AddComponent<TextMesh>();
		tm.text = text;
		return tm;
	}

	// A button on the next free grid cell (iSpan cells wide), with its caption as its text.
	public static T Button<T>(string name, Transform parent, string label, int iSpan = 1) where T : MenuButtonScript
	{
		GameObject go = Obj(name, parent, NextCell(iSpan));
		go.AddComponent<BoxCollider>().size = new Vector3(1.5f * iSpan - 0.3f, 0.6f, 1f);
		if (label != null)
			go.AddComponent<TextMesh>().text = label;
		return go.AddComponent<T>();
	}

	public static MenuButtonScript Button(string name, Transform parent, string label)
	{
		return Button<MenuButtonScript>(name, parent, label);
	}

	public static SpriteRenderer Sprite(string name, Transform parent, bool bEnabled = true)
	{
		SpriteRenderer sr = Obj(name, parent).AddComponent<SpriteRenderer>();
		sr.sprite = new Sprite();
		sr.enabled = bEnabled;
		return sr;
	}

	public static AudioClip Clip(string name)
	{
		return Resources.Load("sounds/" + name, typeof(AudioClip)) as AudioClip;
	}

	public static CircleCollider2D Circle(GameObject go, float fRadius, bool bTrigger)
	{
		CircleCollider2D c = go.AddComponent<CircleCollider2D>();
		c.radius = fRadius;
		c.isTrigger = bTrigger;
		return c;
	}

	public static Rigidbody2D Body(GameObject go, float fMass, float fGravityScale = 1f)
	{
		Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
		rb.mass = fMass;
		rb.gravityScale = fGravityScale;
		return rb;
	}

	// The things every level starts with: the GuiManager first (its Update reads the touches before
	// any other script), then the SoundControllerScript when asked (its Start sets the Instance other
	// Starts read), then the main camera.
	public static Camera Begin(float fSize, bool bSound)
	{
		Grid(10);
		Obj("GuiManager", null).AddComponent<GuiManager>();
		if (bSound)
			Obj("SoundController", null).AddComponent<SoundControllerScript>();
		Camera cam = Obj("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = fSize;
		return cam;
	}

	// The sign-in prompt of the leaderboards; inactive until shown.
	public static LoginToGameCenterPromptScript LoginPrompt(Transform parent)
	{
		Transform panel = Panel("LoginToGameCenterPrompt", parent, false);
		LoginToGameCenterPromptScript s = panel.gameObject.AddComponent<LoginToGameCenterPromptScript>();
		s.text = Text("LoginPromptText", panel, "");
		s.OkButton = Button("LoginPromptOk", panel, "OK");
		return s;
	}

	// The options panel of the bait shop and of the HUD; inactive until opened.
	public static OptionsScript Options(Transform parent)
	{
		Transform panel = Panel("OptionsPanel", parent, false);
		OptionsScript os = panel.gameObject.AddComponent<OptionsScript>();
		os.audioSource = panel.gameObject.AddComponent<AudioSource>();
		Text("OptionsTitle", panel, "Options");
		os.BackButton = Button("OptionsBack", panel, "Back");
		os.soundEffectsSlider = Slider("SoundEffectsSlider", panel, "Sound effects");
		os.soundEffectsSliderButton = os.soundEffectsSlider.GetComponent<MenuButtonScript>();
		os.musicSlider = Slider("MusicSlider", panel, "Music");
		os.VibrateButton = Button("Vibrate", panel, "Vibrate when hit");
		os.VibrateButton.bToggleButton = true;
		os.CreditsButton = Button("Credits", panel, "Credits");
		os.ResetButton = Button("ResetGame", panel, "Reset game");
		os.CreditsPanel = Panel("CreditsPanel", panel, false);
		Text("CreditsText", os.CreditsPanel, "Credits\nThanks for playing");
		os.CloseCreditsButton = Button("CloseCredits", os.CreditsPanel, "Close");
		os.ResetAreYouSurePanel = Panel("ResetGameAreYouSure", panel, false);
		Text("ResetGameQuestion", os.ResetAreYouSurePanel, "Erase all progress?");
		os.ResetYesButton = Button("ResetGameYes", os.ResetAreYouSurePanel, "Yes");
		os.ResetNoButton = Button("ResetGameNo", os.ResetAreYouSurePanel, "No");
		return os;
	}

	// A slider two cells wide; its Thumb moves from local x -1.2 (0) to 1.2 (1).
	static SliderScript Slider(string name, Transform parent, string label)
	{
		MenuButtonScript b = Button<MenuButtonScript>(name, parent, label, 2);
		Obj("Thumb", b.transform);
		SliderScript s = b.gameObject.AddComponent<SliderScript>();
		s.fMinPos = -1.2f;
		s.fMaxPos = 1.2f;
		return s;
	}

	// The achievements panel of the bait shop and of the HUD; inactive until opened.
	public static Transform Achievements(Transform parent)
	{
		Transform panel = Panel("AchievementsPanel", parent, false);
		AchievementMenuScript am = panel.gameObject.AddComponent<AchievementMenuScript>();
		am.AchievementsPanel = panel;
		am.scrollList = Panel("AchievementsList", panel, true);
		am.achievementScrollListScript = am.scrollList.gameObject.AddComponent<MenuScrollListScript>();
		Transform list = am.scrollList;
		am.AchievementNoviceFisherman = Item("NoviceFisherman", list, false);
		am.AchievementKarpKiller = Item("KarpKiller", list, false);
		am.AchievementKarpSlayer = Item("KarpSlayer", list, false);
		am.AchievementDeadEye = Item("DeadEye", list, false);
		am.AchievementLuckyShot = Item("LuckyShot", list, true);
		am.AchievementShishKabob = Item("ShishKabob", list, true);
		am.AchievementHeatingUp = Item("HeatingUp", list, false);
		am.AchievementOnFire = Item("OnFire", list, false);
		am.AchievementOneMile = Item("OneMile", list, false);
		am.AchievementFiveHundredMeters = Item("FiveHundredMeters", list, false);
		am.AchievementFiveThousandMeters = Item("FiveThousandMeters", list, false);
		am.AchievementOverAchiever = Item("OverAchiever", list, false);
		am.AchievementThreeHourTour = Item("ThreeHourTour", list, false);
		am.AchievementMarathonAngler = Item("MarathonAngler", list, false);
		am.AchievementShotsMissed = Item("ShotsMissed", list, true);
		am.AchievementPocktFullofChange = Item("PocketFullOfChange", list, false);
		am.AchievementMoneyBags = Item("MoneyBags", list, false);
		am.CloseButton = Button("AchievementsClose", panel, "Close");
		am.ResetButton = Button("AchievementsReset", panel, "Reset");
		am.ResetAreYouSurePanel = Panel("AchievementsResetAreYouSure", panel, false);
		am.ResetYesButton = Button("AchievementsResetYes", am.ResetAreYouSurePanel, "Yes");
		am.ResetNoButton = Button("AchievementsResetNo", am.ResetAreYouSurePanel, "No");
		return panel;
	}

	static AchievementMenuItemScript Item(string name, Transform parent, bool bHidden)
	{
		Transform t = Panel(name, parent, true);
		AchievementMenuItemScript item = t.gameObject.AddComponent<AchievementMenuItemScript>();
		item.hiddenUntilComplete = bHidden;
		item.DescriptionTextMesh = Text(name + "Description", t, "");
		item.InstructionTextMesh = Text(name + "Instruction", t, "");
		item.AchievementMeter = Obj(name + "Meter", t).AddComponent<MenuMeterScript>();
		return item;
	}

	// The three boats of the shop and of the game: name, price, speed, fish-jump bonus.
	static readonly object[][] BoatData =
	{
		new object[] { "Jon Boat", 0, 3f, 0 },
		new object[] { "Bass Boat", 5000, 4f, 25 },
		new object[] { "Airboat", 15000, 5f, 50 },
	};

	public static List<Boats> Boats(Transform parent, bool bFirstActive)
	{
		List<Boats> boats = new List<Boats>();
		for (int i = 0; i < 3; i++)
		{
			object[] d = BoatData[i];
			Boats b = Obj("Boat" + i, parent, bFirstActive && i == 0).AddComponent<Boats>();
			b.gameObject.AddComponent<TextMesh>().text = (string)d[0];
			b.userPrefIndex = i;
			b.price = (int)d[1];
			b.speed = (float)d[2];
			b.fishJumpIncreasePercent = (int)d[3];
			b.desc = string.Format("{0}\nSpeed {1}, {2}% more fish", d[0], d[2], d[3]);
			boats.Add(b);
		}
		return boats;
	}
}
