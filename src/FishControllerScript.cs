/*
 * Controls one jumping fish from spawn to removal. Update ages the fish, steers attacking fish at
 * the character after their jump peaks, counts the fish as missed once it falls below y -4, and
 * spawns one splash when it leaves the water and one when it re-enters. KillFish, called with true
 * by ArrowScript or with false from here, removes the fish from the game controller's fishArray.
 * On a hit it also pays coins, score and time scaled by the distance to the character, flings the
 * fish at the HUD score target and spawns feedback prefabs. Either way the object is destroyed two
 * seconds later.
 */
using UnityEngine;

public class FishControllerScript : MonoBehaviour
{

    public int iCoins = 1;
    public int iScore = 100;
    public float fTimeBonus = 2;

    public AudioClip HitAudio;

    private GameObject jumpSplash;
    private GameObject landSplash;

    private GameObject gameController;
    private GameObject scoreTarget;
    private GameObject waterPlane;
    private GameObject character;

    private GameControllerScript gameControllerScript;

    private Animator animSplash;
    private bool jumpSplashSpawned = false;
    private bool landSplashSpawned = false;
    
    public bool kamiKaziFish;
    [HideInInspector]
    public bool deadFish;
    [HideInInspector]
    public bool hitPlayer;

    private float fLifeTime;

    // Use this for initialization
    void Start()
    {
        // Multiplying keeps the sign of the x scale, which Update reads as the jump direction.
        transform.localScale *= Random.Range(0.75f, 1.25f);

        gameController = GameObject.Find("GameController");
        character = GameObject.Find("Character");
        gameControllerScript = gameController.GetComponent<GameControllerScript>();
        waterPlane = GameObject.Find("WaterPlane");
        scoreTarget = HUDScript.Instance.transform.FindChild("LeftPanel/scoreTarget").gameObject;
    }

    void LateUpdate()
    {

    }

    void FixedUpdate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        fLifeTime += Time.deltaTime;

        //if kamikazi fish

        if(kamiKaziFish && !deadFish)
        {
            //if the fish has hit it's peak of the jump
            if(rigidbody2D.velocity.y <= 1.0f)
            {
                //if the fish is still jumping from left to right and it hasn't hit the player yet
                if (transform.localScale.x > 0 && !hitPlayer && fLifeTime > 0.5f)
                {
                    //move the fish towards the player at a quick speed

                    rigidbody2D.velocity = (character.transform.position - transform.position).normalized * 20f;
                }
            }
        }


        // deadFish makes this fire only once, so a fish is counted as missed a single time, and
        // never for a fish that has been shot.
        if (transform.position.y < -4 && !deadFish)
        {
            deadFish = true;
            gameControllerScript.iFishMissedCount++;
            KillFish(false);
        }

        if (!jumpSplashSpawned)
        {
            
            // The jump splash needs the fish at or above the water surface in the plane's local
            // space. The land splash is checked only after that, so re-entering the water triggers
            // it once.
            if (waterPlane.transform.InverseTransformPoint(transform.position).y >= 0)
            {
                Vector3 position = new Vector3(transform.position.x, transform.position.y + 0.7f, transform.position.z);
                jumpSplash = Instantiate(Resources.Load("Prefabs/Fish/SplashPrefab"), position, transform.rotation) as GameObject;
                animSplash = jumpSplash.GetComponent<Animator>();
                animSplash.SetTrigger("JumpSplash");
                jumpSplashSpawned = true;
            }
        }
        if (jumpSplashSpawned && !landSplashSpawned)
        {
            if (waterPlane.transform.InverseTransformPoint(transform.position).y <= 0)
            {
                Vector3 position = new Vector3(transform.position.x, transform.position.y + 0.7f, transform.position.z);
                landSplash = Instantiate(Resources.Load("Prefabs/Fish/SplashPrefab"), position, transform.rotation) as GameObject;
                animSplash = landSplash.GetComponent<Animator>();
                animSplash.SetTrigger("LandSplash");
                landSplashSpawned = true;
            }
        }
    }

    //kills the fish, optionally flinging it towards the score target
    public void KillFish(bool sendToScore)
    {
        // Runs on both the hit and the miss path, so fishArray never keeps a fish that is about to
        // be destroyed.
        gameControllerScript.fishArray.Remove(transform);

        if (sendToScore)
        {
            PlayHitAudio();
            //compute variables for fling
            float distance = (transform.position - character.transform.position).magnitude;

            rigidbody2D.mass = 0;
            // Disabling the collider stops later arrows or the character from registering a fish
            // that has already been scored.
            collider2D.enabled = false;
            deadFish = true;
            Vector2 sp = new Vector2(scoreTarget.transform.position.x, scoreTarget.transform.position.y);
            Vector2 fp = new Vector2(transform.position.x, transform.position.y);
            Vector2 forceDirection = sp - fp;

            gameControllerScript.iFishKilledCount++;


            // Coins, score and time bonus all use the distance to the character, taken relative to
            // 0 to 15. Coins add that value to the base amount, while score and time multiply by
            // it, and the fields are overwritten with the results. The coin value is truncated to
            // an int.
            iCoins = (int)((iCoins * 1) + Utility.RatioInRange(distance, 0, 15));
            GameControllerScript.Instance.iCoinsEarned += iCoins;
            VirtualCurrencyManager.AddVirtualCurrency(iCoins, 0);

            iScore = (int)((iScore) * Utility.RatioInRange(distance, 0, 15));
            GameControllerScript.Instance.fScore += iScore;

            fTimeBonus = (fTimeBonus * Utility.RatioInRange(distance, 0, 15));
            GameControllerScript.Instance.AddTime(fTimeBonus);

            //do the fling

            rigidbody2D.AddForce(forceDirection);

            //spawn coins splat
            
            Vector3 pos = transform.position;
            // Placing the effects one unit beyond the water plane in z sets their depth relative
            // to the water.
            pos.z = GameControllerScript.Instance.waterPlane.position.z + 1;

            GameObject cs = Instantiate(Resources.Load("Prefabs/CoinsPrefab"), pos, Quaternion.identity) as GameObject;
            // One particle per coin earned, so the coin burst matches the reward.
            cs.transform.FindChild("CoinsParticle").particleSystem.maxParticles = iCoins;

            GameObject fscore = Instantiate(Resources.Load("Prefabs/FishScorePrefab"), pos, Quaternion.identity) as GameObject;
            FishScoreScript fss = fscore.GetComponent<FishScoreScript>();
            fss.ScoreText.text = Utility.FormatNumberWithCommas(iScore);

            //spawn ring
            GameObject RingSplat = Instantiate(Resources.Load("Prefabs/SplatPrefab"), pos, Quaternion.identity) as GameObject;
            Destroy(RingSplat, 0.75f);

            StatsManager.CarpShot();
            // DeadEye needs a shot from at least 20 units. LuckyShot means the land splash had
            // already fired, so the fish was hit after it returned to the water.
            if (distance >= 20f)
            {
                StatsManager.DeadEye();
            }
            if (landSplashSpawned)
            {
                StatsManager.LuckyShot();
            }
        }

        //destroy fish
        Destroy(transform.gameObject, 2);

    }
        
    private void PlayHitAudio()
    {
        if (!audio.isPlaying)
        {
            // Pitch varies at random between 0.65 and 1.35 on each hit.
            audio.pitch = 1.0f - Random.Range(-0.35f, 0.35f);
            audio.volume = 0.5f * SoundControllerScript.Instance.soundEffectsVolume;
            
            audio.clip = HitAudio;
            audio.Play();
        }
    }
}
