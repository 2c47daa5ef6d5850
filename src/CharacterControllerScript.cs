/*
 * Animates the archer and handles fish hitting them. Start picks the bow sprite and quiver from
 * the inventory upgrades and sets the animation speed from the bow level. Update raises that speed
 * during frenzy, resets the draw animation flags after a shot and tilts the body parts to the
 * weapon's angle. Collisions with attacking fish go to HelmetScript first, and only an unabsorbed
 * hit dazes the player for hitByFishDazedTime seconds. LateUpdate ends the daze by zeroing the
 * weapon's attack timer.
 */
using UnityEngine;

public class CharacterControllerScript : MonoBehaviour {

    public GameObject weapon;
    public Animator animCharacter;
    public Animator animBowArrow;
    public SpriteRenderer Bow1, Bow2, Bow3, Bow4, Bow5;
    public SpriteRenderer Quiver;
    public SpriteRenderer FNE_Quiver;

    public Transform UpperBody;
    public Transform Head;
    public Transform Arms;
    public Transform Legs;

    public WeaponController weaponController;

    [HideInInspector]
    public bool shoot = false;
    [HideInInspector]
    public GameObject character;
    [HideInInspector]
    public bool weaponLoaded = false;
    [HideInInspector]
    public GameObject player;
    public bool hitByFish = false;
    public ParticleEmitter stars;
    public float hitByFishTimer;
    public float hitByFishDazedTime = 5f;

    // Use this for initialization
    void Start () 
    {
        weapon = transform.FindChild("Weapon").gameObject;
        weaponController = weapon.GetComponent<WeaponController>();

        player = GameObject.Find("PlayerPrefab");
        character = player.transform.FindChild("Character").gameObject;
        Bow1.enabled = false;
        Bow2.enabled = false;
        Bow3.enabled = false;
        Bow4.enabled = false;
        Bow5.enabled = false;

        // One sprite for each pierce level from 1 to 5. Any other value, such as 0, falls back to
        // Bow1.
        if (Inventory.Instance.GetArrowCanGoThroughFish() == 1)
        {
            Bow1.enabled = true;
        }
        else if (Inventory.Instance.GetArrowCanGoThroughFish() == 2)
        {
            Bow2.enabled = true;
        }
        else if (Inventory.Instance.GetArrowCanGoThroughFish() == 3)
        {
            Bow3.enabled = true;
        }
        else if (Inventory.Instance.GetArrowCanGoThroughFish() == 4)
        {
            Bow4.enabled = true;
        }
        else if (Inventory.Instance.GetArrowCanGoThroughFish() == 5)
        {
            Bow5.enabled = true;
        }
        else
        {
            Bow1.enabled = true;
        }

        if(Inventory.Instance.IsFNEArrowPurchased())
        {
            FNE_Quiver.gameObject.SetActive(true);
            Quiver.gameObject.SetActive(false);
        }




        // The bow level, taken relative to 0 to 9, is passed to Utility.Blend with 1 and 3. Update
        // repeats this formula, so the speed returns to it when frenzy ends.
        float ratio = Utility.RatioInRange(Inventory.Instance.GetBowLevel(), 0f, 9f);
        float result = Utility.Blend(ratio, 1f, 3f);
        
        animCharacter.speed = result;
        animBowArrow.speed = result;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (GameControllerScript.Instance.fFrenzyTime > 0)
        {
            // Frenzy fixes both animators at 3, the upper bound given to Blend.
            animCharacter.speed = 3;
            animBowArrow.speed = 3;
        }
        else
        {
            float ratio = Utility.RatioInRange(Inventory.Instance.GetBowLevel(), 0f, 9f);
            float result = Utility.Blend(ratio, 1f, 3f);
            
            animCharacter.speed = result;
            animBowArrow.speed = result;
        }

        // shoot is a one-frame request: when it is set, the draw, reload and ready flags are reset
        // and idle is marked complete on both animators, and the weapon is marked unloaded on both
        // objects. The flag is cleared below whether or not it was set.
        if (shoot)
        {
            animCharacter.SetBool("DrawComplete", false);
            animBowArrow.SetBool("DrawComplete", false);
            animCharacter.SetBool("ReloadComplete", false);
            animBowArrow.SetBool("ReloadComplete", false);
            animCharacter.SetBool("IdleComplete",true);
            animBowArrow.SetBool("IdleComplete", true);
            animCharacter.SetBool("ReadyToShoot", false);
            animBowArrow.SetBool("ReadyToShoot", false);
            weaponController.weaponLoaded = false;
            weaponLoaded = false;
        }
        shoot = false;

        if (hitByFish)
        {
            hitByFishTimer += Time.deltaTime;
        }

        Quaternion UpperBodyRotation = UpperBody.localRotation;
        // These lines write the quaternion's raw z component, not an Euler angle. Upper body and
        // head follow the weapon angle at -0.46, the arms at -0.08.
        UpperBodyRotation.z = weaponController.fCurrentAngle * -0.46f;
        UpperBody.localRotation = UpperBodyRotation;

        Quaternion HeadRotation = Head.localRotation;
        HeadRotation.z = weaponController.fCurrentAngle * -0.46f;
        Head.localRotation = HeadRotation;

        Quaternion ArmsRotation = Arms.localRotation;
        ArmsRotation.z = weaponController.fCurrentAngle * -0.08f;
        Arms.localRotation = ArmsRotation;
	}

    void LateUpdate()
    {
        if (hitByFishTimer > hitByFishDazedTime)
        {
            // Runs after Update, so it sees the time added this frame. The attack timer is zeroed
            // only on the frame the daze ends.
            stars.particleEmitter.emit = false;
            if (hitByFish == true)
            {
                weaponController.fTimeSinceLastAttack = 0;
            }
            hitByFish = false;
        }
    }

    public void WeaponLoaded()
    {
        weaponLoaded = true;
        weaponController.WeaponLoaded();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        FishControllerScript fish = collision.gameObject.GetComponent<FishControllerScript>();
        // Only fish flagged kamiKaziFish can daze the player. Setting hitPlayer stops that fish's
        // homing in FishControllerScript.
        if (fish != null && fish.kamiKaziFish)
        {
            fish.hitPlayer = true;

            if (!HelmetScript.Instance.AbsorbHit())
            {
                // Vibration is on by default: it is skipped only when the setting exists and is
                // saved as false.
                if (!Utility.HasKey("vibrate_when_hit") || SaveData.GetBool("vibrate_when_hit"))
                {
                    Debug.Log("Buzzzzz");
                    Handheld.Vibrate();
                }

                hitByFish = true;
                stars.particleEmitter.emit = true;
                // Restarts the daze timer, so a second hit while dazed extends the daze to a full
                // hitByFishDazedTime from now.
                hitByFishTimer = 0;

                GameObject go = Instantiate(Resources.Load("Prefabs/PlaySound"), transform.position, transform.rotation) as GameObject;
                // The integer range gives 1 to 19, which picks one of the numbered hit clips.
                int roll = Random.Range(1, 20);
                go.audio.clip = (AudioClip)Resources.Load("sounds/hit " + roll, typeof(AudioClip));
            }
        }
    }
}
