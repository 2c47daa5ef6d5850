/*
 * Drives the in-game heads-up display. It wires menu buttons to pause, options, leaderboard,
 * achievement and sharing actions. Every frame it refreshes the live counters from
 * GameControllerScript. At game over it builds a summary with record stamps and a random voice
 * clip. Achievement messages arrive through Achievement, wait in a queue, and Update shows them
 * one at a time for five seconds each. The share button runs a chain of SDK callbacks (init,
 * login, then ShareImage) that ends in a coroutine capturing the screen and posting it as a photo.
 * Start must run before ShowGameOver, because it caches the format templates that ShowGameOver
 * fills in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine.SocialPlatforms;

public class HUDScript : MonoBehaviour
{
	public Transform leftPanel;
	public Transform rightPanel;

	public Transform GameOverPanel;
	public Transform PausePanel;
	public Transform AchievementPanel;
	public Transform OptionsPanel;

	public Transform AchievementAlert;

	public Transform FacebookPanel;
	public Transform LoginToGameCenterPrompt;

	public Transform ShareSucceededPanel;

	public MenuMeterScript TimerMeter;

	public MenuButtonScript ReturnToBaitShopButton;
	public MenuButtonScript PlayAgainButton;

	public MenuButtonScript PauseButton;
	public MenuButtonScript ReturnToGameButton;
	public MenuButtonScript ReturnToBaitShopFromPauseButton;
	public MenuButtonScript LeaderboardsButton;
	public MenuButtonScript AchievementsButtonScript;
	public MenuButtonScript OptionsButton;
	public MenuButtonScript FacebookButton;

	public TextMesh GotFishText;
	public TextMesh GotCoinsText;
	public TextMesh GotScoreText;
	public TextMesh GotDistanceText;

	public TextMesh CoinsEarned;
	public TextMesh FishKilled;
	public TextMesh DistanceTraveled;
	public TextMesh CurrentScore;

	public GameObject FishRecordStamp;
	public GameObject CoinsRecordStamp;
	public GameObject DistanceRecordStamp;
	public GameObject ScoreRecordStamp;

	public MenuMeterScript reloadMeter;

	public AudioSource achievementSound;

	/// <summary>
	/// Set in Awake so other scripts can reach the HUD through this static before any Start runs; a
	/// later HUDScript instance replaces the earlier one.
	/// </summary>
	public static HUDScript Instance = null;

	/// <summary>
	/// Holds the Time.time at which the current alert appeared; Update hides the alert once more
	/// than five seconds have passed while achievementAlertShowing is true.
	/// </summary>
	private float achievementTimeShowing;
	private bool achievementAlertShowing;

	/// <summary>
	/// Format templates copied from the Got*Text meshes in Start. ShowGameOver passes them to
	/// string.Format, so each label's authored text must contain a {0} placeholder.
	/// </summary>
	private string fishText = string.Empty;
	private string coinsText = string.Empty;
	private string scoreText = string.Empty;
	private string distanceText = string.Empty;

	/// <summary>
	/// Pending alert strings in arrival order; Update dequeues at most one per frame, and only when
	/// no alert is on screen.
	/// </summary>
	private Queue<string> achievementsQueue = new Queue<string>();

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Stamps start hidden. ShowGameOver turns on the ones for records beaten this round, then
		// checks whether any is active to pick a celebratory clip.
		FishRecordStamp.SetActive(false);
		CoinsRecordStamp.SetActive(false);
		DistanceRecordStamp.SetActive(false);
		ScoreRecordStamp.SetActive(false);

		// Caches the templates before ShowGameOver overwrites the text, so formatting always
		// starts from the authored template rather than an already filled-in string.
		fishText = GotFishText.text;
		coinsText = GotCoinsText.text;
		scoreText = GotScoreText.text;
		distanceText = GotDistanceText.text;

		// Pins the side panels to the camera's horizontal edges. Dividing by this object's x scale
		// converts the edge distance into the HUD's local units: an edge at 8 with scale 2 puts
		// the right panel at local x 4.
		float camEdge = Utility.GetLocalPositionOfCameraEdge(transform.parent.camera);
		float zval = rightPanel.transform.position.z;
		rightPanel.localPosition = new Vector3(camEdge / transform.localScale.x, 0, zval);

		zval = leftPanel.transform.position.z;
		leftPanel.localPosition = new Vector3(-camEdge / transform.localScale.x, 0, zval);

		// Both return buttons share ReturnToBaitShop. Handlers receive the clicked button as
		// sender but none of them reads it, which is why Update can call them with null.
		ReturnToBaitShopButton.OnClick += ReturnToBaitShop;
		PlayAgainButton.OnClick += PlayAgain;

		PauseButton.OnClick += PauseGame;
		ReturnToGameButton.OnClick += UnPauseGame;
		ReturnToBaitShopFromPauseButton.OnClick += ReturnToBaitShop;
		LeaderboardsButton.OnClick += Leaderboards;
		OptionsButton.OnClick += Options;
		AchievementsButtonScript.OnClick += Achievements;
		FacebookButton.OnClick += RequestButtonClick;
	}

	/// <summary>
	/// Called once at game over. It writes the round's totals into the summary labels, compares
	/// each one against the stored single-round best and updates that best, then reports the stored
	/// bests to two leaderboards and picks a voice clip. Distance and score are truncated to int
	/// before display and comparison.
	/// </summary>
	public void ShowGameOver()
	{
		int iFishKilled = GameControllerScript.Instance.iFishKilledCount;
		int iCoinsEarned = GameControllerScript.Instance.iCoinsEarned;
		int iDistance = (int)GameControllerScript.Instance.fDistance;
		int iScore = (int)GameControllerScript.Instance.fScore;

		GotFishText.text = string.Format(fishText, GameControllerScript.Instance.iFishKilledCount);
		GotCoinsText.text = string.Format(coinsText, GameControllerScript.Instance.iCoinsEarned);
		GotDistanceText.text = string.Format(distanceText, (int)GameControllerScript.Instance.fDistance);
		GotScoreText.text = string.Format(scoreText, (int)GameControllerScript.Instance.fScore);

		int iHighestFish = StatsManager.HighestFishKilledInSingleRound;

		// A stored best of zero counts as no record yet, so the first round's value is saved
		// without a stamp. Later rounds show the stamp only for a strictly greater value; tying a
		// best of 40 with 40 changes nothing.
		if (iHighestFish == 0) {
			StatsManager.HighestFishKilledInSingleRound = iFishKilled;
		}
		else if (iFishKilled > iHighestFish) {
			FishRecordStamp.SetActive(true);
			StatsManager.HighestFishKilledInSingleRound = iFishKilled;
		}

		int iHighestCoins = StatsManager.HighestCoinsEarnedInSingleRound;
		if (iHighestCoins == 0) {
			StatsManager.HighestCoinsEarnedInSingleRound = iCoinsEarned;
		}
		else if (iCoinsEarned > iHighestCoins) {
			CoinsRecordStamp.SetActive(true);
			StatsManager.HighestCoinsEarnedInSingleRound = iCoinsEarned;
		}

		int iHighestDistance = StatsManager.HighestDistanceTraveledInSingleRound;

		if (iHighestDistance == 0) {
			StatsManager.HighestDistanceTraveledInSingleRound = iDistance;
		}
		else if (iDistance > iHighestDistance) {
			DistanceRecordStamp.SetActive(true);
			StatsManager.HighestDistanceTraveledInSingleRound = iDistance;
		}

		int iHighestScore = StatsManager.HighestScoreInSingleRound;

		if (iHighestScore == 0) {
			StatsManager.HighestScoreInSingleRound = iScore;
		}
		else if (iScore > iHighestScore) {
			ScoreRecordStamp.SetActive(true);
			StatsManager.HighestScoreInSingleRound = iScore;
		}

		// Reports the stored bests rather than this round's values, so a weaker round resubmits
		// the existing best.
		GameCenterManager.Instance.ReportLeaderboardScore(StatsManager.GetLeaderboardId("grp.kamikazi_karp_leaderboard_0128"),
		                                                  StatsManager.HighestScoreInSingleRound);
		GameCenterManager.Instance.ReportLeaderboardScore(StatsManager.GetLeaderboardId("grp.kamikazi_karp_distance_traveled_0128"),
		                                                  StatsManager.HighestDistanceTraveledInSingleRound);

		// Fires for any round scoring at least 150000, whether or not it is a record.
		if (iScore >= 150000) {
			StatsManager.Score150000();
		}

		// Spawns a sound object at the HUD. The clip is assigned right after Instantiate, which is
		// before the new object's Start runs.
		GameObject playSoundObj = Instantiate(Resources.Load(
		                "Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;

		// With any stamp lit, one of six clips is drawn. Random.Range(1,101) on ints yields 1 to
		// 100, so the first five ranges get 16 percent each and the last gets 20 percent; a roll
		// of 85 picks the last clip.
		if (ScoreRecordStamp.activeSelf || DistanceRecordStamp.activeSelf || FishRecordStamp.activeSelf || CoinsRecordStamp.activeSelf)
		{
		int iRand = Random.Range(1,101);
				if (iRand >= 1 && iRand <= 16) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/boo ya AGRO", typeof(AudioClip));
				}
				else if (iRand >= 17 && iRand <= 32) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/thaswhat im talkin about 2", typeof(AudioClip));
				}
				else if (iRand >= 33 && iRand <= 48) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/gotta love it", typeof(AudioClip));
				}
				else if (iRand >= 49 && iRand <= 64) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/Kama Kaze Kar", typeof(AudioClip));
				}
				else if (iRand >= 65 && iRand <= 80) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/kamakaze karp 2", typeof(AudioClip));
				}
				else if (iRand >= 81 && iRand <= 100) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/you gotta love it", typeof(AudioClip));
				}
			}
			else {
			// Without a record, five clips split the 1 to 100 roll evenly at 20 percent each.
			int iRand = Random.Range(1,101);
				if (iRand >= 1 && iRand <= 20) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/laugh 1", typeof(AudioClip));
				}
				else if (iRand >= 21 && iRand <= 40) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/laugh 2", typeof(AudioClip));
				}
				else if (iRand >= 41 && iRand <= 60) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/laugh 3", typeof(AudioClip));
				}
				else if (iRand >= 61 && iRand <= 80) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/Kama Kaze Kar", typeof(AudioClip));
				}
				else if (iRand >= 81 && iRand <= 100) {
					playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/kamakaze karp 2", typeof(AudioClip));
				}
			}

		// The panel is shown last, after all labels and stamps are set.
		GameOverPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resumes the game before loading, since this handler is reached from the pause panel as well
	/// as the game-over panel.
	/// </summary>
	void ReturnToBaitShop(MenuButtonScript sender)
	{
		GameControllerScript.Instance.UnPause();
		Utility.LoadLevel("BaitShop");
	}

	void PlayAgain(MenuButtonScript sender)
	{
		GameControllerScript.Instance.UnPause();
		Utility.LoadLevel("Beginner");
	}

	/// <summary>
	/// PauseGame and Options both pause, but UnPauseGame hides only PausePanel.
	/// </summary>
	void PauseGame(MenuButtonScript sender)
	{
		GameControllerScript.Instance.Pause();
		PausePanel.gameObject.SetActive(true);
	}

	void Options(MenuButtonScript sender)
	{
		GameControllerScript.Instance.Pause();
		OptionsPanel.gameObject.SetActive(true);
	}

	void UnPauseGame(MenuButtonScript sender)
	{
		GameControllerScript.Instance.UnPause();
		PausePanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the leaderboard UI only when the check reports the user signed in. Otherwise it shows
	/// the sign-in prompt, on iPhone only. Each branch records its own event through
	/// Utility.TrackEvent.
	/// </summary>
	void Leaderboards(MenuButtonScript sender)
	{
		GameCenterManager.Instance.EnsureUserIsAuthenticated();
		if(GameCenterManager.Instance.IsUserAuthenticated())
		{
			Utility.TrackEvent("User Is Logged Game Center");
			Social.ShowLeaderboardUI();
		}
		else
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				LoginToGameCenterPrompt.gameObject.SetActive(true);
			}
			Utility.TrackEvent("User Is Not Logged Game Center");
		}
	}

	/// <summary>
	/// Escape, which Unity also reports for the Android back key, closes the innermost open layer
	/// first. The order is credits, then game over (which leaves for the bait shop), then options
	/// over the pause panel, then the pause panel. With nothing open, it pauses.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// The credits panel is reached through the options panel's OptionsScript. It is
			// checked first so Escape closes it before anything underneath.
			GameObject credits = OptionsPanel.GetComponent<OptionsScript>().CreditsPanel.gameObject;
			if(credits.activeSelf)
			{
				credits.SetActive(false);
			}
			else if(GameOverPanel.gameObject.activeSelf)
			{
				ReturnToBaitShop(null);
			}
			else if(PausePanel.gameObject.activeSelf)
			{
				if(OptionsPanel.gameObject.activeSelf)
				{
					OptionsPanel.gameObject.SetActive(false);
				}
				else
				{
					UnPauseGame(null);
				}
			}
			else {
				PauseGame(null);
			}
		}

		// Counters are rewritten every frame from the controller with thousands separators.
		CoinsEarned.text = Utility.FormatNumberWithCommas(GameControllerScript.Instance.iCoinsEarned);
		FishKilled.text = Utility.FormatNumberWithCommas(GameControllerScript.Instance.iFishKilledCount);
		DistanceTraveled.text = Utility.FormatNumberWithCommas((int)GameControllerScript.Instance.fDistance);
		CurrentScore.text = Utility.FormatNumberWithCommas((int)GameControllerScript.Instance.fScore);

		// Shows the next queued message only when no alert is up, records the time and plays a
		// random cheer.
		if(achievementsQueue.Count > 0 && !achievementAlertShowing) {
			AchievementAlert.gameObject.SetActive(true);
			AchievementAlert.GetComponent<TextMesh>().text = achievementsQueue.Dequeue();
			achievementAlertShowing = true;
			achievementTimeShowing = Time.time;

			PlayAchievementAudio();
		}

		// Uses Time.time, so the five-second window is measured in scaled game time.
		if(Time.time - achievementTimeShowing > 5 && achievementAlertShowing) {
			AchievementAlert.gameObject.SetActive(false);
			achievementAlertShowing = false;
		}
	}

	/// <summary>
	/// Random.Range(1,9) on ints returns 1 to 8, so one of eight clips from "sounds/boo 1" to
	/// "sounds/boo 8" is loaded.
	/// </summary>
	void PlayAchievementAudio()
	{
		GameObject playSoundObj = Instantiate(Resources.Load(
		                "Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
		int iRand = Random.Range(1,9);
		playSoundObj.audio.clip = (AudioClip)Resources.Load("sounds/boo " + iRand, typeof(AudioClip));
	}

	/// <summary>
	/// Only queues the message. It appears on a later Update, after any alert already showing has
	/// had its five seconds.
	/// </summary>
	public void Achievement(string description)
	{
		achievementsQueue.Enqueue("Achievement " + description + " Completed");
	}

	/// <summary>
	/// Opening the achievements panel also plays a cheer.
	/// </summary>
	void Achievements(MenuButtonScript sender)
	{
		AchievementPanel.gameObject.SetActive(true);
		PlayAchievementAudio();
	}

	/// <summary>
	/// Callback for FB.Init: logs in with profile and publish permissions, and FBLogin then
	/// continues to sharing.
	/// </summary>
	void FBInit()
	{
		FB.Login("public_profile,publish_actions", FBLogin);
	}

	void LogCallback(FBResult response)
	{
		Debug.Log(response.Text);
	}

	/// <summary>
	/// Share button entry point. The first click only starts initialization, whose callback logs in
	/// and shares. Later clicks share directly when logged in, or log in first.
	/// </summary>
	void RequestButtonClick(MenuButtonScript sender)
	{
		if(!FB.isInitCalled)
		{
			FB.Init(FBInit);
			return;
		}

		if(FB.IsLoggedIn)
		{
			ShareImage();
		}
		else
		{
			FB.Login("public_profile,publish_actions", FBLogin);
		}
	}

	/// <summary>
	/// An error is only logged; sharing starts only if the SDK reports a logged-in session.
	/// </summary>
	void FBLogin(FBResult result)
	{
		if(result.Error != null)
			Debug.Log(result.Error);
		else if(FB.IsLoggedIn)
		{
			ShareImage();
		}
	}

	void ShareImage()
	{
		StartCoroutine(BeginShare());
	}

	/// <summary>
	/// Coroutine that uploads a screenshot. It waits for WaitForEndOfFrame because ReadPixels has
	/// to run after the frame has been rendered.
	/// </summary>
	IEnumerator BeginShare()
	{
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		// A full-screen RGB24 texture without mipmaps. Apply and then EncodeToPNG produce the
		// bytes, and the texture is destroyed straight after because only the bytes are needed.
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture

		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] screenshot = tex.EncodeToPNG();
		Destroy(tex);

		// Multipart form with a message field and the PNG under "source", posted to the Graph API
		// photos endpoint with the current access token in the query string.
		var wwwForm = new WWWForm();
		wwwForm.AddField("message", "Check out these scores!!!");
		wwwForm.AddBinaryData("source", screenshot, "screenShot.png", "image/png");
		string url = "https://graph.facebook.com/me/photos?access_token=" + FB.AccessToken;
		var www = new WWW(url, wwwForm);
		// Yielding the WWW suspends the coroutine until the request finishes. An empty error means
		// success, which shows the confirmation panel for three seconds through Invoker.
		yield return www;

		if(string.IsNullOrEmpty(www.error)){
			Debug.Log("Picture posted to facebook");
			ShareSucceededPanel.gameObject.SetActive(true);
			Invoker.InvokeDelayed(()=> {
				ShareSucceededPanel.gameObject.SetActive(false);
			},3.0f);
		}else {
			Debug.LogError(www.error);
		}


	}

	/// <summary>
	/// Parses the JSON reply of an app request. The "cancelled" key is checked before "request", so
	/// a reply containing both is logged as cancelled.
	/// </summary>
	void AppRequestCallback(FBResult result)
	{
		if(result != null)
		{
			object obj;
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			object recipients = null;

			if(dict.TryGetValue("to", out recipients))
			{
				var lst =  (List<object>)recipients;
				string friends = string.Empty;
				foreach(var x in lst)
				{
					if(friends != string.Empty)
						friends += ",";
					friends += (string)x;
				}
			}

			if(dict.TryGetValue("cancelled", out obj))
			{
				Debug.Log("Request cancelled");
			}
			else if(dict.TryGetValue("request", out obj))
			{
				Debug.Log("Request sent");
			}
		}
	}

}
