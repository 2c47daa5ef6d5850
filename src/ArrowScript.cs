/*
 * Drives one fired arrow from spawn to despawn. Start decides how many fish it may pierce (frenzy,
 * the inventory upgrade, or zero for a grenade) and swaps in the purchased arrow art. Update turns
 * it along its velocity, spawns one water splash and despawns it once it is more than 50 units
 * from the weapon. OnTriggerEnter2D kills fish and spends the pierce count, and grenades detonate
 * on their first fish or on a screen edge. The hit streak and miss counters live on
 * GameControllerScript and are shared by all arrows. SetWeapon must be called before the first
 * Update, because Update reads the weapon's position.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {

    public AudioClip ArrowAudio;

    /// <summary>
    /// Number of fish this arrow may still pass through after the current one. With 2 it kills a
    /// first and a second fish (2→1→0) and is destroyed on the third.
    /// </summary>
    public int iCanGoThroughFish;

    public float arrowVelocity;

    public GameObject arrow;
    public GameObject fne_arrow;

    public bool IsGrenadeArrow;
    public GameObject GrenadeExplosion;

    private GameObject weapon;
    private GameObject waterPlane;
    private GameObject landSplash;
    private bool bSplashSpawned;
    private Animator animSplash;

    private GameObject gameController;
    private GameControllerScript gameControllerScript;

    private int fishShotWithArrow;
    /// <summary>
    /// Set by any fish or power-up hit. If it is still false when the arrow despawns, the shot
    /// counts as a miss.
    /// </summary>
    private bool atLeastOneKarpShotOrPowerUp;
    
    // Use this for initialization
    void Start () {
        if(Inventory.Instance.IsFNEArrowPurchased()){
            arrow.SetActive(false);
            fne_arrow.SetActive(true);
        }
        // Frenzy overrides the upgrade with 4, so one arrow can kill five fish, which reaches the
        // ShishKabob threshold below.
        if (GameControllerScript.Instance.fFrenzyTime > 0f)
        {
            iCanGoThroughFish = 4;
        }
        else
        {
            iCanGoThroughFish = Inventory.Instance.GetArrowCanGoThroughFish();
        }

        // Grenade arrows never pierce, so the first fish hit ends the arrow and detonates it. This
        // runs after the frenzy branch, so it wins over it.
        if (IsGrenadeArrow)
        {
            iCanGoThroughFish = 0;
        }
        gameController = GameObject.Find("GameController");
        gameControllerScript = gameController.GetComponent<GameControllerScript>();

        waterPlane = GameObject.Find("WaterPlane");

        PlayArrowAudio();
    }
	
	// Update is called once per frame
	void Update () {
        //set the rotation of the arrow per frame
        transform.right = rigidbody2D.velocity;

        // Set again every frame so the grenade stays non-piercing even if the count is changed
        // after Start.
        if (IsGrenadeArrow)
        {
            iCanGoThroughFish = 0;
        }

        //check if arrow is beyond a certain distance from weapon
        //if so, despawn it
        if((transform.position - weapon.transform.position).magnitude > 50)
        {
            // Only a shot that hit nothing breaks the streaks: the saved streak achievements,
            // their stats and fishShotInARow all go back to zero.
            if (!atLeastOneKarpShotOrPowerUp)
            {
                SaveData.SetInt("achievement_grp.on_fire_0128", 0);
                SaveData.SetInt("achievement_grp.heating_up_0128", 0);
                StatsManager.OnFire(0);
                StatsManager.HeatingUp(0);
                gameControllerScript.fishShotInARow = 0;

                gameControllerScript.iShotsMissedCount++;
                // Equality fires ShotsMissed once, on the 25th miss, not on every later one.
                if (gameControllerScript.iShotsMissedCount == 25)
                {
                    StatsManager.ShotsMissed();
                }

                // Integer Random.Range excludes its upper bound, so roll is 1 to 100 and the clip
                // plays on about 5 percent of misses.
                int roll = Random.Range(1, 101);
                if (roll >= 1 && roll <= 5)
                {
                    GameObject go = Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
                    go.audio.clip = (AudioClip)Resources.Load("sounds/i cant believe it got away", typeof(AudioClip));
                }
            }

            Destroy(gameObject);
        }

        //generates a splash when arrow hits the surface of the water
        if (!bSplashSpawned)
        {
            
            // Converting into the water plane's local space turns this into a plain y test against
            // its surface. The flag limits it to one splash per arrow.
            if (waterPlane.transform.InverseTransformPoint(transform.position).y <= 0)
            {
                landSplash = Instantiate(Resources.Load("Prefabs/Fish/SplashPrefab"), transform.position, transform.rotation) as GameObject;
                animSplash = landSplash.GetComponent<Animator>();
                animSplash.SetTrigger("LandSplash");
                bSplashSpawned = true;
            
            }
        }

    }

    //sets the weapon the arrow's travel distance is measured from
    public void SetWeapon(GameObject weaponObject)
    {
        weapon = weaponObject;
    }

    //handle arrow colisions
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only grenades react to screen edges. Normal arrows fly on until the distance check in
        // Update removes them.
        if (other.name == "EdgeOfScreenTop" ||
            other.name == "EdgeOfScreenLeft" ||
            other.name == "EdgeOfScreenBottom")
        {
            
            if (IsGrenadeArrow)
            {
                // The bottom edge is treated as underwater, which selects the lower pitch range in
                // DetonateGrenade.
                if (other.name == "EdgeOfScreenBottom")
                {
                    DetonateGrenade(true);
                }
                else
                {
                    DetonateGrenade(false);
                }

                Destroy(gameObject);
            }
        }

        FishControllerScript fish = other.transform.GetComponent<FishControllerScript>();
        if (fish)
        {
            // Passing true scores the fish and disables its collider, so a piercing arrow cannot
            // hit the same fish twice.
            fish.KillFish(true);
            fishShotWithArrow++;
            gameControllerScript.fishShotInARow++;
            StatsManager.OnFire(gameControllerScript.fishShotInARow);
            StatsManager.HeatingUp(gameControllerScript.fishShotInARow);
            atLeastOneKarpShotOrPowerUp = true;

            // Counts fish for this arrow only, unlike fishShotInARow, which carries across arrows.
            if (fishShotWithArrow >= 5)
            {
                StatsManager.ShishKabob();
            }

            if(iCanGoThroughFish <= 0)
            {
                if (IsGrenadeArrow)
                {
                    DetonateGrenade();
                }

                Destroy(gameObject);
            }
            else
            {
                iCanGoThroughFish--;
            }
        }
        else
        {
            PowerupScript powerup = other.transform.GetComponent<PowerupScript>();
            if(powerup)
            {
                atLeastOneKarpShotOrPowerUp = true;
            }
        }
    }

    private void DetonateGrenade(bool underWater = false)
    {
        GrenadeExplosion.SetActive(true);
        // Unparenting lets the explosion outlive the arrow, which is destroyed right after this
        // call. The explosion is then removed after one second.
        GrenadeExplosion.transform.parent = null;

        GameObject go = Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
        int roll = Random.Range(1, 3);
        // Underwater blasts use a pitch of 0.2 to 0.3, blasts in the air 0.4 to 0.8.
        if (underWater)
        {
            go.audio.pitch = Random.Range(0.2f, 0.3f);
        }
        else
        {
            go.audio.pitch = Random.Range(0.4f, 0.8f);
        }
        go.audio.clip = (AudioClip)Resources.Load("sounds/Grenade_" + roll, typeof(AudioClip));

        Destroy(GrenadeExplosion, 1f);
    }

    void PlayArrowAudio()
    {
        // Pitch follows the launch speed taken relative to the range 1 to 75. A clip that is
        // already playing is not restarted.
        if (!audio.isPlaying)
        {
            audio.pitch = Utility.RatioInRange(arrowVelocity, 1f, 75f);
            audio.volume = SoundControllerScript.Instance.soundEffectsVolume;
            audio.clip = ArrowAudio;
            audio.Play();
        }
    }
}
