/*
 * A collectible that rises out of the water, plays a splash when it crosses the water plane on the
 * way up and again on the way down, and grants a reward when an arrow hits it. Start launches it
 * upward and finds the water plane. Update then removes it once it falls below y = -10 and spawns
 * each splash at most once. OnTriggerEnter2D checks the reward fields in a fixed order and applies
 * only the first one that is positive: frenzy time, then time boost, then coins. It plays a
 * randomly chosen voice clip and destroys the object.
 */
using UnityEngine;

public class PowerupScript : MonoBehaviour {
	
	/// <summary>
	/// Reward amounts. If several are positive, only frenzy time is granted, because the reward
	/// branches are checked in order and the first positive one wins.
	/// </summary>
	public float fFrenzyTime;
	public float fTimeBoost;
	public int iCoins;
	
	private GameObject jumpSplash;
	private GameObject landSplash;
	/// <summary>
	/// These flags keep each splash to a single spawn and make the land splash wait until the jump
	/// splash has happened.
	/// </summary>
	bool jumpSplashSpawned = false;
	bool landSplashSpawned = false;
	
	private GameObject waterPlane;
	
	private Animator animSplash;
	
	// Use this for initialization
	void Start () {
		
		// Give it a kick starting up
		rigidbody2D.velocity = new Vector2(UnityEngine.Random.Range( -0.3f, 0.3f ), UnityEngine.Random.Range( 10.0f, 15.0f ));
		// The scene must contain an object named WaterPlane, because Update reads its transform
		// every frame until both splashes have spawned.
		waterPlane = GameObject.Find("WaterPlane");
	}
	
	// Update is called once per frame
	void Update () {
		
		// Off screen
		if(transform.position.y < -10)
		{
			// Destroy is deferred to the end of the frame, so the splash checks below still run
			// once more this frame.
			GameObject.Destroy(this.gameObject);
		}
		
		// Jump splash
		if(!jumpSplashSpawned)
		{
			// The position is converted into the water plane's local space, so the plane's own
			// rotation and scale are respected. A local y of zero or more means the object is at
			// or above the surface.
			Vector3 pos = waterPlane.transform.InverseTransformPoint(transform.position);
			if(pos.y >= 0)
			{
				// Instantiate splash
				jumpSplash = Instantiate(Resources.Load("Prefabs/Fish/SplashPrefab"), this.transform.position, this.transform.rotation) as GameObject;
				
				animSplash = jumpSplash.GetComponent<Animator>();
				animSplash.SetTrigger("JumpSplash");
				
				jumpSplashSpawned = true;
			}
		}
		
		// Land splash
		if(jumpSplashSpawned && !landSplashSpawned)
		{
			// If the local y is exactly 0 on the frame the jump splash spawns, this check also
			// passes, and both splashes appear in the same frame.
			Vector3 pos = waterPlane.transform.InverseTransformPoint(transform.position);
			if(pos.y <= 0)
			{
				// Instantiate splash
				landSplash = Instantiate(Resources.Load("Prefabs/Fish/SplashPrefab"), this.transform.position, this.transform.rotation) as GameObject;
				
				animSplash = landSplash.GetComponent<Animator>();
				animSplash.SetTrigger("LandSplash");
				
				landSplashSpawned = true;
			}
		}
	}
	
	void OnTriggerEnter2D( Collider2D other )
	{	
		// A missing component converts to false through Unity's object bool operator, so colliders
		// without ArrowScript leave the powerup untouched.
		ArrowScript arrow = other.transform.GetComponent<ArrowScript>();
		
		if( arrow )
		{
			if(fFrenzyTime > 0)
			{
				GameObject soundEffect = Instantiate(Resources.Load("Prefabs/PlaySound"), this.transform.position, this.transform.rotation) as GameObject;
				// The integer overload excludes its upper bound, so iRand is 1 to 100. Eleven
				// clips get 8 values each (8%), and WooHoo gets 89 to 100 (12%).
				int iRand = Random.Range(1,101);
				if(iRand >= 1 && iRand <= 8)
					soundEffect.audio.clip = Resources.Load("sounds/fish frenzy SHORT", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 9 && iRand <= 16)
					soundEffect.audio.clip = Resources.Load("sounds/dude i just shot the frenzy fish", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 17 && iRand <= 24)
					soundEffect.audio.clip = Resources.Load("sounds/Fish on 1.1", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 25 && iRand <= 32)
					soundEffect.audio.clip = Resources.Load("sounds/Fish on 1", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 33 && iRand <= 40)
					soundEffect.audio.clip = Resources.Load("sounds/Fish on 3", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 41 && iRand <= 48)
					soundEffect.audio.clip = Resources.Load("sounds/Fish on 4", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 49 && iRand <= 56)
					soundEffect.audio.clip = Resources.Load("sounds/Fish on 5", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 57 && iRand <= 64)
					soundEffect.audio.clip = Resources.Load("sounds/fish frenzy LONG", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 65 && iRand <= 72)
					soundEffect.audio.clip = Resources.Load("sounds/fish on LONG DLR", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 73 && iRand <= 80)
					soundEffect.audio.clip = Resources.Load("sounds/fish on LONG", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 81 && iRand <= 88)
					soundEffect.audio.clip = Resources.Load("sounds/fish on QUIC", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 89 && iRand <= 100)
					soundEffect.audio.clip = Resources.Load("sounds/WooHoo", typeof(AudioClip)) as AudioClip;
				
				// add a delay for the sound
				Invoke("FrenzyFishStarting",1.0f);
				
				// The frenzy time is handed to the game controller at once, while the delayed
				// Invoke above runs one second later.
				GameControllerScript.Instance.AddFrenzyTime(fFrenzyTime);
			}
			else if(fTimeBoost > 0)
			{
				GameObject soundEffect = Instantiate(Resources.Load("Prefabs/PlaySound"), this.transform.position, this.transform.rotation) as GameObject;
				int iRand = Random.Range(1,101);
				// An even 50/50 split between the two clips.
				if(iRand >= 1 && iRand <= 50)
					soundEffect.audio.clip = Resources.Load("sounds/yes", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 51 && iRand <= 100)
					soundEffect.audio.clip = Resources.Load("sounds/thas what im talkin about", typeof(AudioClip)) as AudioClip;

				// The time boost is added on the game controller.
				GameControllerScript.Instance.AddTime(fTimeBoost);
			}
			else if(iCoins > 0)
			{
				// play pickup sound
				GameObject soundEffect2 = Instantiate(Resources.Load("Prefabs/PlaySound"), this.transform.position, this.transform.rotation) as GameObject;
				// This sound object keeps the coin clip.
				soundEffect2.audio.clip = Resources.Load("sounds/Coins", typeof(AudioClip)) as AudioClip;
				
				GameObject soundEffect = Instantiate(Resources.Load("Prefabs/PlaySound"), this.transform.position, this.transform.rotation) as GameObject;
				// This clip is always replaced by the roll below, since the three ranges together
				// cover every value from 1 to 100.
				soundEffect.audio.clip = Resources.Load("sounds/Coins", typeof(AudioClip)) as AudioClip;
				
				int iRand = Random.Range(1,101);
				// The three clips split the roll 33, 33 and 34 percent.
				if(iRand >= 1 && iRand <= 33)
					soundEffect.audio.clip = Resources.Load("sounds/yes", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 34 && iRand <= 66)
					soundEffect.audio.clip = Resources.Load("sounds/thas what im talkin about", typeof(AudioClip)) as AudioClip;
				else if(iRand >= 67 && iRand <= 100)
					soundEffect.audio.clip = Resources.Load("sounds/that ones money baby", typeof(AudioClip)) as AudioClip;
				
				// instantiate coin effect
				Vector3 position = this.transform.position;
				// The effect is placed one unit further along z than the water plane, while
				// keeping the powerup's x and y.
				position.z = GameControllerScript.Instance.waterPlane.position.z+1;
				GameObject particle = Instantiate(Resources.Load("Prefabs/CoinsPrefab"), position, Quaternion.identity) as GameObject;
				// The particle cap equals the coin count, so a 5-coin powerup shows at most 5 coin
				// particles.
				particle.transform.FindChild("CoinsParticle").particleSystem.maxParticles = iCoins;
				
				// Add coins
				GameControllerScript.Instance.iCoinsEarned += iCoins;
			
				// The coins are added both to the current round's total and to the virtual
				// currency balance.
				VirtualCurrencyManager.AddVirtualCurrency(iCoins, 0);
			}
			
			// destroy this powerup
			Destroy(this.gameObject);
		}
	}
}
