/*
 * Turns a touch drag into an arrow launch. While a touch is held, Update works out an aim angle
 * and a draw force from the drag and passes that force to the path preview. When the aiming
 * condition stops holding and a force is stored, it spawns an arrow prefab and pushes it with that
 * same force. Start must run first: it chooses the arrow sprite from the shop upgrades and finds
 * the character's controller, which Update reads every frame.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour {
	public bool automatic;
	public float shotsPerSecond = 1f;
	[HideInInspector]
	public float fCurrentAngle;
	public float weaponSpeed = 250f;
	[HideInInspector]
	public bool weaponLoaded;
	public ArrowPathScript arrowPathScriptInstance;
	[HideInInspector]public float fTimeSinceLastAttack;
	private GameObject character;
	private GameObject player;
	public Animator animCharacter;
	public Animator animBowArrow;
	public SpriteRenderer arrow;
	public Sprite arrow1;
	public Sprite arrow2;
	public Sprite arrow3;
	public Sprite fne_arrow1;
	public Sprite fne_arrow2;
	public Sprite fne_arrow3;
	public int iArrowStackLevel;
	public float fMaximumDraw = 0.1f;

	private Vector2 vForce = new Vector2(0,0);
	private CharacterControllerScript characterController;
	public static WeaponController Instance = null;
	/// <summary>
	/// Seconds left before a stored draw may be released; gives the draw animation time to play.
	/// </summary>
	private float PauseForDrawAnimToComplete;

	public GameObject ArrowLoadingGameObject;
	public GameObject GrenadeArrowLoadingGameObject;
	public TextMesh debugText;
	public bool bGrenadeArrowLoaded;

	// Use this for initialization
	void Start () {
		Instance = this;
		// The stack level is shifted by one so it matches the sprite numbers and the prefab names
		// "arrow1" to "arrow3"; any other level keeps the sprite set in the editor.
		iArrowStackLevel = Inventory.Instance.GetArrowStackLevel() + 1;
		if(Inventory.Instance.IsFNEArrowPurchased())
		{
			if(iArrowStackLevel == 1)
			{
				arrow.sprite = fne_arrow1;
			}
			else if(iArrowStackLevel == 2)
			{
				arrow.sprite = fne_arrow2;
			}
			else if(iArrowStackLevel == 3)
			{
				arrow.sprite = fne_arrow3;
			}
		}
		else
		{
			if(iArrowStackLevel == 1)
			{
				arrow.sprite = arrow1;
			}
			else if(iArrowStackLevel == 2)
			{
				arrow.sprite = arrow2;
			}
			else if(iArrowStackLevel == 3)
			{
				arrow.sprite = arrow3;
			}
		}

		player = GameObject.Find("PlayerPrefab");
		character = player.transform.FindChild("Character").gameObject;
		characterController = character.GetComponent<CharacterControllerScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// The attack timer stops while the character is hit by a fish.
		if(!characterController.hitByFish)
		{
			fTimeSinceLastAttack += Time.deltaTime;
		}
		if(PauseForDrawAnimToComplete > 0)
		{
			PauseForDrawAnimToComplete -= Time.deltaTime;
		}
		if(GuiManager.UnhandledTouches.Count > 0 && animCharacter.GetBool("ReadyToShoot") && !GameControllerScript.Instance.levelEnd && !characterController.hitByFish)
		{
			Vector3 pos =  Camera.main.WorldToViewportPoint(transform.position);
			pos.z = 0;
			Vector3 mousePosition = Camera.main.ScreenToViewportPoint(GuiManager.UnhandledTouches[0].GetPosition());
			// Aiming only counts while the touch is to the right of the bow in viewport space.
			if(mousePosition.x > pos.x)
			{
				Vector3 mouseInputDirection = pos - Camera.main.ScreenToViewportPoint(GuiManager.UnhandledTouches[0].GetPosition());
				Vector3 mouseInput = Camera.main.ScreenToViewportPoint(GuiManager.UnhandledTouches[0].vStartPosition) - Camera.main.ScreenToViewportPoint(GuiManager.UnhandledTouches[0].GetPosition());
				// The pause is set only on the first aiming frame, so a very quick tap cannot fire
				// before the draw animation has played.
				if(!animCharacter.GetBool("ReloadComplete"))
				{
					PauseForDrawAnimToComplete = 0.3f;
				}
					

				animCharacter.SetBool("ReloadComplete",true);
				animBowArrow.SetBool("ReloadComplete",true);
				// Gives the signed angle in degrees between the bow-to-touch pull and straight
				// left, clamped to -40..50. It is then turned into radians, and 0.1 radians are
				// added.
				fCurrentAngle = Vector3.Angle (mouseInputDirection, new Vector3(-1,0,0));
				fCurrentAngle *= Mathf.Sign (mouseInputDirection.y);
				fCurrentAngle = Mathf.Clamp(fCurrentAngle, -40, 50);
				// The force grows with the drag length, capped at fMaximumDraw. For example, a 0.2
				// drag is cut to 0.1, and 0.1 × 250 gives a force of 25, or 75 with the purchased
				// arrow.
				if(mouseInput.magnitude > fMaximumDraw)
				{
					mouseInput = mouseInput.normalized * fMaximumDraw;
				}
				//fMaximumDraw = extent of draw - don't change
				 
				//input from the IOS touch event but this could be a kinect event or keyboard
				fCurrentAngle *= Mathf.Deg2Rad;
				float angle = fCurrentAngle + 0.1f;
				vForce = new Vector2(-Mathf.Cos (angle),Mathf.Sin (angle));
				
				if(Inventory.Instance.IsFNEArrowPurchased())
				{
					vForce  = vForce.normalized * mouseInput.magnitude * (weaponSpeed + 500);
				}
				else{
					vForce  = vForce.normalized * mouseInput.magnitude * weaponSpeed;
				}
				arrowPathScriptInstance.fArrowMass = 0.026f;
				// The force is scaled by targetFrameRate/60, so at 30 fps the preview uses half
				// the force.
				arrowPathScriptInstance.vForce = vForce / 60 *  Application.targetFrameRate;
			}
		} else if(vForce.magnitude > 0 && Time.timeScale!=0 && PauseForDrawAnimToComplete <= 0){
			fTimeSinceLastAttack = 0;
			characterController.shoot = true;
			//create a new arrow to fire to start flying and rotate it to face the right direction
			GameObject arrow = null;
			Quaternion lookRotation = arrowPathScriptInstance.transform.rotation;
			string strArrowPrefab = "Prefabs/Weapons/arrow" + iArrowStackLevel.ToString();
			if(bGrenadeArrowLoaded)
			{
				// A loaded grenade replaces the normal arrow for one shot only, and the normal
				// loading visual comes back.
				strArrowPrefab = "Prefabs/Weapons/grenadeArrow";
				bGrenadeArrowLoaded = false;
				GrenadeArrowLoadingGameObject.SetActive(false);
				ArrowLoadingGameObject.SetActive(true);
			}

			arrow = Instantiate(Resources.Load(strArrowPrefab), arrowPathScriptInstance.transform.position, lookRotation) as GameObject;
			arrow.transform.right = vForce.normalized;
			//put the weapons script on the arrow and start the attack script here
			arrow.GetComponent<ArrowScript>().SetWeapon(gameObject);
			arrow.GetComponent<ArrowScript>().arrowVelocity = vForce.magnitude;
			arrow.rigidbody2D.AddForce(vForce / 60 * Application.targetFrameRate );
			vForce = new Vector2(0,0);
			arrowPathScriptInstance.vForce = vForce;
			fCurrentAngle = 0;
		}
	}

	public void LoadGrenadeArrow()
	{
		// Swaps the loading visuals; the next shot in Update uses up the grenade.
		bGrenadeArrowLoaded = true;
		ArrowLoadingGameObject.SetActive(false);
		GrenadeArrowLoadingGameObject.SetActive(true);
	}

	public void WeaponLoaded(){
		weaponLoaded = true;
		animCharacter.ResetTrigger("shoot");
	}
}
