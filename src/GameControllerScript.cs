/*
 * Runs one timed round: Awake sets the frame rate and physics step from the quality level, Start
 * caches the player, boat and lifetime stats, and Update spawns fish and powerups by a random roll
 * each frame. Update also drains the HUD timer meter and the frenzy timer, adds distance and
 * score, and pushes stats to StatsManager about every three seconds. FixedUpdate drives the player
 * sideways at the boat's speed. The levelEnd, gameOverShowing and fFrenzyTime fields are shared by
 * all of these. Game over runs once, when the timer ratio reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Script that controls the game logic and spawns enemies.
/// </summary>
public class GameControllerScript : MonoBehaviour
{
    public bool godMode;							// Used for debugging purposes.
	
	/// <summary>
	/// Seconds for the timer meter to drain from 1 to 0: Update subtracts deltaTime / fPlayTime
	/// each frame, so with 5 a full bar lasts 5 seconds of unpaused play.
	/// </summary>
	public float fPlayTime = 5f;					// How long the game lasts.
	/// <summary>
	/// Seconds of frenzy left; while above zero it raises the fish spawn chance, raises the boat
	/// pitch, stops powerups and turns kamikaze rolls into silver fish.
	/// </summary>
	public float fFrenzyTime;						// Used to determine when the fish frenzy is active and for how long.
	/// <summary>
	/// Added straight to the per-frame spawn probability during a frenzy, so 0.05 adds five
	/// percentage points every frame.
	/// </summary>
	public float fFrenzyModifier = 0.05f;			// Percentage increase for the fish frenzy to happen.
	
	public Transform waterPlane;					// The water surface.
	
	public BoatControllerScript boatController;		// Controls the boat.
	public SoundControllerScript soundController;	// Used for background music.
	public PlayerControllerScript PlayerScriptInstance;
	
	// Stats tracking
	[HideInInspector]
	public int iFishKilledCount;
	[HideInInspector]
	public int iShotsMissedCount;
	[HideInInspector]
	public int iFishMissedCount;
	
	// Instances
	[HideInInspector]
	public List<Transform> fishArray;
	[HideInInspector]
	public int fishShotInARow;
	
	public float fScore;
	public int iCoinsEarned;
	public float fDistance;
	
	private float totalDistanceTraveled;
	private float totalTimePlayed;
	
	/// <summary>
	/// Counts seconds and is reset after passing 3; once game over is showing, Update returns
	/// before the reset, so it keeps growing.
	/// </summary>
	private float fStatsUpdatetimer = 0;
	
    /// <summary>
    /// Assigned in Start rather than Awake, so it is still null for any script reading it before
    /// this Start runs.
    /// </summary>
    [HideInInspector]
    public static GameControllerScript Instance = null;
	
	public Camera gameCamera;
	
	// Related to spawning
	private List<GameObject> fishInstances = new List<GameObject>();
	private GameObject player;
	private GameObject boat;
	[HideInInspector]
	public bool levelEnd = true;
	
	/// <summary>
	/// Makes the game-over screen and the fish cleanup run once; after that, Update returns early
	/// every frame.
	/// </summary>
	private bool gameOverShowing;
	/// <summary>
	/// Frenzy voice flags: both are armed while fFrenzyTime is above 8.5, then each fires once.
	/// </summary>
	private bool bPlayFishFrenzyStartingSound;
	private bool bPlayFishFrenzyOverSound;
	
	// Awake
	// Use for initialization
	void Awake()
	{
		// High quality gets 60 fps, anything lower gets 30.
		if(LodManager.Instance.lodLevel >= LodManager.QualityProperties.AccuracyLevels.high)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 30;
		
		// Slow down motion when framerate drops
		// This allows more consistency, but may not be necessary..
		Time.maximumDeltaTime = 1f/ Application.targetFrameRate;
		// Ties the physics step to the frame time, so physics steps once per target frame: 1/60 s
		// at high quality, 1/30 s otherwise.
		Time.fixedDeltaTime = 1f/ Application.targetFrameRate;
		
		Debug.Log(Time.fixedDeltaTime);
		
		GameCenterManager.Instance.IsUserAuthenticated();
	}
	
	// Use this for initialization
	void Start () 
	{
		Instance = this;
		
		fishArray = new List<Transform>();
		
		// Needs a scene object named PlayerPrefab with a child BoatGamePrefab; if either is
		// missing, the following lines throw.
		player = GameObject.Find("PlayerPrefab");
		boat = player.transform.FindChild("BoatGamePrefab").gameObject;
		
		boatController = boat.GetComponent<BoatControllerScript> ();
		
		// The round starts with a full timer bar.
		HUDScript.Instance.TimerMeter.fTargetRatio = 1f;
		
		// Lifetime totals default to 0 when unsaved; Update adds this session's distance and time
		// to them before passing them to StatsManager.
		totalDistanceTraveled = SaveData.GetFloat("stat_distance_traveled", 0f);
		totalTimePlayed = SaveData.GetFloat("stat_total_time_played", 0f);
	}
	
	private void SpawnPlayer()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Advances even while paused or after the level ends.
		fStatsUpdatetimer += Time.deltaTime;
		
		// Lifetime play time only grows while the game is unpaused and the level is running.
		if(Time.timeScale != 0f && !levelEnd)
		{
			gameCamera.GetComponent<AudioSource>().volume = .5f * SoundControllerScript.Instance.soundEffectsVolume;
			totalTimePlayed += Time.deltaTime;
			
			if(fStatsUpdatetimer > 3)
				StatsManager.ThreeHourTour(totalTimePlayed);
		}
		else
		if(levelEnd)
			gameCamera.GetComponent<AudioSource>().volume = 0f;
		
		// Once game over is showing, nothing below runs: no spawning, scoring, timers or stats.
		if(levelEnd && gameOverShowing)
			return;
		
		SpawnFish();
		
		// Powerups can only appear while no frenzy is active.
		if(fFrenzyTime == 0f)
			SpawnPowerup();
		
		if(fFrenzyTime > 0f)
		{
			boatController.audio.pitch = 1.6f;
		}
		else
		{
			boatController.audio.pitch = 1.0f;
		}
		// Start Fish Frenzy
		if(fFrenzyTime > 8.5f)
		{
			// Example: a 10 s frenzy keeps both flags armed until the timer drops to 8.5. The next
			// frame plays the start voice through the second branch, since anything at or below
			// 8.5 is under 9. The over voice plays when AddFrenzyTime clamps the timer to exactly
			// 0. A frenzy that never goes above 8.5 plays neither voice.
			bPlayFishFrenzyStartingSound = true;
			bPlayFishFrenzyOverSound = true;
		}
		else
		if(fFrenzyTime < 9f && bPlayFishFrenzyStartingSound)
		{
			FrenzyFishStarting();
			bPlayFishFrenzyStartingSound = false;
		}
		else
		if(fFrenzyTime == 0f && bPlayFishFrenzyOverSound)
		{
			// The exact zero test works because AddFrenzyTime clamps negative results to 0.
			FrenzyFishOver();
			bPlayFishFrenzyOverSound = false;
		}
		
		// Distance is speed times frame time, and score grows by 10 per unit moved.
		float moveDistance = player.rigidbody2D.velocity.magnitude * Time.deltaTime;
		fDistance += moveDistance;
		fScore += moveDistance * 10;
		
		totalDistanceTraveled += moveDistance;
		
		// Update total stat timer
		if(fStatsUpdatetimer > 3)
		{
			StatsManager.DistanceTraveled(totalDistanceTraveled);
			StatsManager.CoinsCollected(GameControllerScript.Instance.iCoinsEarned);
			fStatsUpdatetimer = 0;
		}
		
		// Time
		HUDScript.Instance.TimerMeter.fTargetRatio -= Time.deltaTime / fPlayTime;
		
		// Drains the frenzy by real frame time through the clamp, so it stops at 0.
		AddFrenzyTime(-Time.deltaTime);
		
		// Player ran out of time
		if(HUDScript.Instance.TimerMeter.fTargetRatio <= 0)
			levelEnd = true;
		
		// Level finished
		if(levelEnd && !gameOverShowing)
		{
			// Shows the game-over UI and destroys every tracked fish, then clears the list so no
			// destroyed transforms stay in it.
			HUDScript.Instance.ShowGameOver();
			foreach(Transform transform in fishArray)
			{
				Destroy(transform.gameObject);
			}
			fishArray.Clear();
			gameOverShowing = true;
		}
	}
	
	// Add to the time left, ie. time boost powerup
	public void AddTime(float fTime)
	{
		// Converts seconds into a share of the bar: with fPlayTime 5, AddTime(2) adds 0.4, and the
		// result is capped at a full bar of 1.
		HUDScript.Instance.TimerMeter.fTargetRatio += fTime / fPlayTime;
		if(HUDScript.Instance.TimerMeter.fTargetRatio > 1)
			HUDScript.Instance.TimerMeter.fTargetRatio = 1;
	}
	
	// Add to the fish frenzy timer
	public void AddFrenzyTime(float fTime)
	{
		// A negative fTime drains the timer; the clamp keeps it at exactly 0 rather than below.
		fFrenzyTime += fTime;
		fFrenzyTime = Mathf.Max(fFrenzyTime, 0);
	}
	
	void LateUpdate()
	{
	}
	
	void FixedUpdate()
	{
		if(!levelEnd)
		{
			// Replaces only the x velocity each physics step, so gravity and jumps still act on y.
			player.rigidbody2D.velocity = new Vector2(boatController.speed, player.rigidbody2D.velocity.y);
		}
		else
		{
			// After the level ends, forward motion stops and vertical motion carries on.
			player.rigidbody2D.velocity = new Vector2(0, player.rigidbody2D.velocity.y);
		}
	}
	
	// Spawn normal fish, not part of wave
	private void SpawnFish()
	{
		// Time.deltaTime = seconds since last frame
		// At 60fps, this fish spawning equation will be called 60 times/second. A 0.01 chance will roll 0.01 * 60 = 0.6f, or 60% chance every second to trigger.
		float spawnFish = 0.01f * (1 + boatController.fishJumpPercentIncrease / 100f) + 0.0001f * (PlayerScriptInstance.fTimeElapsed);
		// Example: with a 20% jump increase and 30 s elapsed, the chance is 0.01 * 1.2 + 0.0001 *
		// 30 = 0.015 per frame. A frenzy adds fFrenzyModifier, giving 0.065.
		if(fFrenzyTime > 0)
			spawnFish += fFrenzyModifier;
		
		// UnityEngine.Random.value = between 0 and 1, inclusive
		if(UnityEngine.Random.value < spawnFish && !levelEnd && Time.timeScale != 0f)
		{
			// Position to spawn
			Vector3 position = new Vector3(UnityEngine.Random.Range(7,14), 4, UnityEngine.Random.Range(-2,2));
			// Integer Random.Range excludes its maximum, so the offset is x 7 to 13 and z -2 to 1.
			// Subtracting it puts the fish at a lower x than the boat and 4 units lower.
			position = boat.transform.position - position;
			
			// Spawn
			Quaternion rotation = player.transform.rotation;
			
			// Rolls 1 to 100. Rolls 1 to 72 pick one of four fish at 18% each, 73 to 79 a kamikaze
			// fish (7%), 80 to 86 a group of four (7%), and 87 to 100 nothing (14%).
			int iRandomFishType = UnityEngine.Random.Range(1,101);
			fishInstances.Clear();
			
			if(iRandomFishType >= 1 && iRandomFishType <= 18)
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadKarpPrefab"), position, rotation) as GameObject);
			else
			if(iRandomFishType >= 19 && iRandomFishType <= 36)
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadSmallKarpPrefab"), position, rotation) as GameObject);
			else
			if(iRandomFishType >= 37 && iRandomFishType <= 54)
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position, rotation) as GameObject);
			else
			if(iRandomFishType >= 55 && iRandomFishType <= 72)
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverSmallKarpPrefab"), position, rotation) as GameObject);
			else
			if(iRandomFishType >= 73 && iRandomFishType <= 79 && fFrenzyTime <= 0)
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/KamikazeKarpPrefab"), position, rotation) as GameObject);
			else
			if(iRandomFishType >= 80 && iRandomFishType <= 86)
			{
				// A group's x is fixed 7 units below the boat's x; the four offsets below step up
				// by 3 in x and 1 in y, forming a diagonal line.
				position.x = boat.transform.position.x - 7;
				// Gives 1 to 4, so exactly one of the four group branches always runs.
				int randomFormation = UnityEngine.Random.Range(1, 5);
				if(randomFormation == 1)
				{
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadKarpPrefab"), position + new Vector3(-9,-1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadKarpPrefab"), position + new Vector3(-6,0,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadKarpPrefab"), position + new Vector3(-3,1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadKarpPrefab"), position + new Vector3(0,2,0), rotation) as GameObject);
				}
				else
				if(randomFormation == 2)
				{
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position + new Vector3(-9,-1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position + new Vector3(-6,0,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position + new Vector3(-3,1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position + new Vector3(0,2,0), rotation) as GameObject);
				}
				else
				if(randomFormation == 3)
				{
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverSmallKarpPrefab"), position + new Vector3(-9,-1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverSmallKarpPrefab"), position + new Vector3(-6,0,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverSmallKarpPrefab"), position + new Vector3(-3,1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverSmallKarpPrefab"), position + new Vector3(0,2,0), rotation) as GameObject);
				}
				else
				if(randomFormation == 4)
				{
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadSmallKarpPrefab"), position + new Vector3(-9,-1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadSmallKarpPrefab"), position + new Vector3(-6,0,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadSmallKarpPrefab"), position + new Vector3(-3,1,0), rotation) as GameObject);
					fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/BigheadSmallKarpPrefab"), position + new Vector3(0,2,0), rotation) as GameObject);
				}
			}
			else
			if(iRandomFishType >= 87 && iRandomFishType <= 100)
			{
				// Leaves without spawning; fishInstances has already been cleared.
				return;
			}
			else
			{
				// Only reached for rolls 73 to 79 during a frenzy, so a frenzy turns kamikaze
				// rolls into silver fish.
				fishInstances.Add(Instantiate(Resources.Load("Prefabs/Fish/SilverKarpPrefab"), position, rotation) as GameObject);
			}
			
			// Move
			FishControllerScript fish = fishInstances[0].GetComponent<FishControllerScript>();
			if(fish != null)
			{
				// The integer Range(-1, 1) gives -1 or 0, and Split maps these to -1 or 1, an even
				// split; kamikaze fish always use 1.
				float fXDir = fish.kamiKaziFish ? 1 : Split(UnityEngine.Random.Range(-1, 1), -1f, 1f);
				
				// Horizontal force is 1000 to 3000 for negative-direction fish and kamikaze fish,
				// and 3000 to 8000 for other fish moving in the positive direction.
				float fXForce;
				if(fXDir < 0)
				{
					fXForce = UnityEngine.Random.Range(fXDir * 1000f, fXDir * 3000f);
				}
				else
				if(fish.kamiKaziFish)
				{
					fXForce = UnityEngine.Random.Range(fXDir * 1000f, fXDir * 3000f);
				}
				else
				{
					fXForce = UnityEngine.Random.Range(fXDir * 3000f, fXDir * 8000f);
				}
				
				float fYForce;
				// Groups get a stronger upward push, 28000 to 34000, than single fish.
				if(fishInstances.Count > 1)
				{
					fYForce = UnityEngine.Random.Range(28000, 34000);
				}
				else
				{
					fYForce = fish.kamiKaziFish ? UnityEngine.Random.Range(24000, 28000) : UnityEngine.Random.Range(18000, 28000);
				}
				
				// Negative step: each later fish in a group gets i times this much less upward
				// force, so the line spreads out in the air.
				int YDistance = UnityEngine.Random.Range(-1500, -2500);
				
				for(int i = 0; i < fishInstances.Count; i++)
				{
					// The default force mode acts over one fixed step, and that step is longer at
					// 30 fps. Scaling by targetFrameRate / 60 halves the force at 30 fps, so the
					// launch impulse matches 60 fps.
					fishInstances[i].rigidbody2D.AddForce(new Vector2(fXForce, fYForce + i * YDistance) / 60 * Application.targetFrameRate);
					// Flips the x scale to match the direction, so negative-direction fish are
					// mirrored.
					fishInstances[i].transform.localScale = new Vector3(fXDir * fishInstances[i].transform.localScale.x, fishInstances[i].transform.localScale.y, fishInstances[i].transform.localScale.z);
					// Tracked so game over can destroy it.
					fishArray.Add(fishInstances[i].transform);
				}
			}
		}
	}
	
	// Spawn random powerup
	private void SpawnPowerup()
	{
		// 0.1% chance per frame
		float spawnPowerup = 0.001f;
		
		// UnityEngine.Random.value = between 0 and 1, inclusive
		if(UnityEngine.Random.value < spawnPowerup && !levelEnd && Time.timeScale != 0f)
		{
			// Position to spawn
			Vector3 position = new Vector3(UnityEngine.Random.Range(6,20), 4, UnityEngine.Random.Range(-2,2));
			// x offset is 6 to 19 because the maximum is excluded; the powerup is placed below and
			// at a lower x than the boat.
			position = boat.transform.position - position;
			
			// Type of powerup
			int iRandomPowerupType = UnityEngine.Random.Range(1, 4);
			
			if(iRandomPowerupType == 1)
				Instantiate(Resources.Load("Prefabs/Powerups/FrenzyPrefab"), position, Quaternion.identity);
			else
			if(iRandomPowerupType == 2)
				Instantiate(Resources.Load("Prefabs/Powerups/TimeBoostPrefab"), position, Quaternion.identity);
			else
			if(iRandomPowerupType == 3)
				Instantiate(Resources.Load("Prefabs/Powerups/CoinsRewardPrefab"), position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Snaps a value in [lowValue, highValue] to the nearer end, with the exact midpoint going to
	/// highValue. Values outside the range are returned unchanged. Example: with -1 and 1 the
	/// midpoint is 0, so -1 maps to -1 and 0 maps to 1.
	/// </summary>
	public float Split(float referenceValue, float lowValue, float highValue)
	{
		if(referenceValue < lowValue || referenceValue > highValue)
			return referenceValue;
		
		float half = (highValue - lowValue) / 2.0f + lowValue;
        if (referenceValue < half)
			return lowValue;
		else
			return highValue;
	}
	
	// Pause/Unpause Controls
	public void Pause()
	{
		// A timeScale of 0 makes deltaTime zero, which freezes the timer, the frenzy, scoring and
		// the spawn rolls.
		Time.timeScale = 0;
		boatController.audio.volume = 0;
		gameCamera.GetComponent<AudioSource>().volume = 0f;
	}
	
	public void UnPause()
	{
		// Update sets the camera volume again on the next running frame.
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	// Play vocal sounds
	private void FrenzyFishStarting()
	{
		// Spawns a PlaySound prefab and gives it a clip; playing the clip is left to that prefab.
		GameObject soundObj = Instantiate(Resources.Load ("Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
		// Nine clips: the first eight get 11 values each and the last gets 12.
		int randomnumber = UnityEngine.Random.Range(1,101);
		if(randomnumber >= 1 && randomnumber <= 11)
			soundObj.audio.clip = Resources.Load ("sounds/get ready here they come", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 12 && randomnumber <= 22)
			soundObj.audio.clip = Resources.Load ("sounds/get ready", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 23 && randomnumber <= 33)
			soundObj.audio.clip = Resources.Load ("sounds/get you some", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 34 && randomnumber <= 44)
			soundObj.audio.clip = Resources.Load ("sounds/getcha some'a that", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 45 && randomnumber <= 55)
			soundObj.audio.clip = Resources.Load ("sounds/get'em get'em get'em get'em shoot shoot", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 56 && randomnumber <= 66)
			soundObj.audio.clip = Resources.Load ("sounds/lets shoot'em up boys", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 67 && randomnumber <= 77)
			soundObj.audio.clip = Resources.Load ("sounds/look at'em all shoot'em", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 78 && randomnumber <= 88)
			soundObj.audio.clip = Resources.Load ("sounds/SHOOT EM", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 89 && randomnumber <= 100)
			soundObj.audio.clip = Resources.Load ("sounds/here they come", typeof(AudioClip)) as AudioClip;
	}
	private void FrenzyFishOver()
	{
		// Two clips, each picked on half of the 1 to 100 roll.
		GameObject soundObj = Instantiate(Resources.Load ("Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
		int randomnumber = UnityEngine.Random.Range(1,101);
		if(randomnumber >= 1 && randomnumber <= 50)
			soundObj.audio.clip = Resources.Load ("sounds/aint nuthin cooler than that", typeof(AudioClip)) as AudioClip;
		else
		if(randomnumber >= 51 && randomnumber <= 100)
			soundObj.audio.clip = Resources.Load ("sounds/aint nuthin safe", typeof(AudioClip)) as AudioClip;
	}
}
