/*
 * Options panel with sliders for music and sound effects, a vibrate toggle, credits and a two-step
 * reset. Slider values are pushed into SoundControllerScript every frame so changes are heard at
 * once. They are saved only when the back button closes the panel.
 */
using UnityEngine;

public class OptionsScript : MonoBehaviour {

	public static OptionsScript Instance = null;
	public MenuButtonScript BackButton;
	public MenuButtonScript soundEffectsSliderButton;
	public MenuButtonScript ResetButton;
	public MenuButtonScript ResetYesButton;
	public MenuButtonScript ResetNoButton;
	public MenuButtonScript VibrateButton;
	public MenuButtonScript CreditsButton;
	public MenuButtonScript CloseCreditsButton;

	public Transform CreditsPanel;
	public SliderScript soundEffectsSlider;
	public SliderScript musicSlider;
	public AudioSource audioSource;
	public Transform ResetAreYouSurePanel;

	private float soundEffectTimer;

	private float startTime;

	[HideInInspector]
	public bool optionsShowing;

	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		// Vibration counts as on when no value has been saved yet.
		VibrateButton.SetToggled(!SaveData.HasKey("vibrate_when_hit") || SaveData.GetBool("vibrate_when_hit"));

		musicSlider.fValue = SoundControllerScript.Instance.musicVolume;
		soundEffectsSlider.fValue = SoundControllerScript.Instance.soundEffectsVolume;
		BackButton.OnClick += CloseOptions;
		soundEffectsSliderButton.OnClick += PlaySoundEffect;
		startTime = Time.realtimeSinceStartup;

		ResetButton.OnClick += ResetGamePanel;
		ResetYesButton.OnClick += ResetYes;
		ResetNoButton.OnClick += ResetNo;

		// Bound to both press and click, so the stored flag follows the button's pressed state
		// after either event.
		VibrateButton.OnPress += ToggleVibrateWhenHit;
		VibrateButton.OnClick += ToggleVibrateWhenHit;
		CreditsButton.OnClick += Credits;
		CloseCreditsButton.OnClick += CloseCredits;
	}

	/// <summary>
	/// Saves both slider volumes on close; leaving the panel any other way keeps the live values
	/// without saving them.
	/// </summary>
	void CloseOptions(MenuButtonScript sender)
	{
		this.gameObject.SetActive(false);
		SaveData.SetFloat("SoundEffectsVolume", soundEffectsSlider.fValue);
		SaveData.SetFloat("MusicVolume", musicSlider.fValue);
		optionsShowing = false;
	}

	void ReturnToBaitShop(MenuButtonScript sender)
	{
		GameControllerScript.Instance.UnPause();
		Utility.LoadLevel("BaitShop");
	}
	
	void Update () {
		SoundControllerScript.Instance.soundEffectsVolume = soundEffectsSlider.fValue;
		SoundControllerScript.Instance.musicVolume = musicSlider.fValue;
		soundEffectTimer += Time.realtimeSinceStartup - startTime;
		audioSource.volume = SoundControllerScript.Instance.musicVolume;
	}

	void PlaySoundEffect(MenuButtonScript sender)
	{
		GameObject playSoundObj = Instantiate(Resources.Load(
			"Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
		playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/RegisterandCoins", typeof(AudioClip));
	}

	void ResetGamePanel(MenuButtonScript sender)
	{
		ResetAreYouSurePanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs only after confirmation. Stats, inventory and currencies are reset through their own
	/// managers first, then PlayerPrefs.DeleteAll clears every stored preference. Time scale is set
	/// back to 1 because Time.timeScale is global and survives the scene load.
	/// </summary>
	void ResetYes(MenuButtonScript sender)
	{
		StatsManager.ResetAchievementsAndStats();
		Inventory.Instance.ClearInventory();
		VirtualCurrencyManager.ClearCurrencies();
		PlayerPrefs.DeleteAll();
		ResetAreYouSurePanel.gameObject.SetActive(false);
		Time.timeScale = 1.0f;
		Utility.LoadLevel("BaitShop");
	}

	void ResetNo(MenuButtonScript sender)
	{
		ResetAreYouSurePanel.gameObject.SetActive(false);
	}

	void ToggleVibrateWhenHit(MenuButtonScript sender)
	{
		SaveData.SetBool("vibrate_when_hit", sender.GetPressed());
	}

	void Credits(MenuButtonScript sender)
	{
		CreditsPanel.gameObject.SetActive(true);
	}

	void CloseCredits(MenuButtonScript sender)
	{
		CreditsPanel.gameObject.SetActive(false);
	}

}
