// The animation events Unity's animator would send, at plain times divided by the Animator's speed.
using UnityEngine;

// On the archer: the reload ends (ReloadComplete, WeaponLoaded) and the draw ends (DrawComplete).
public class CharacterAnimationEvents : MonoBehaviour
{
	public Animator anim;
	public GameObject shootAnimObject;		// holds ShootAnimScript
	public GameObject characterObject;		// holds CharacterControllerScript
	public float fReloadTime = 1f;
	public float fDrawTime = 0.2f;

	private float fReloadTimer;
	private float fDrawTimer;

	void Update()
	{
		float fSpeed = anim.speed > 0 ? anim.speed : 1f;

		if (!anim.GetBool("ReadyToShoot"))
		{
			fReloadTimer += Time.deltaTime;
			if (fReloadTimer >= fReloadTime / fSpeed)
			{
				fReloadTimer = 0;
				shootAnimObject.SendMessage("ReloadComplete");
				characterObject.SendMessage("WeaponLoaded");
			}
		}
		else
		{
			fReloadTimer = 0;
		}

		if (anim.GetBool("ReloadComplete") && !anim.GetBool("DrawComplete"))
		{
			fDrawTimer += Time.deltaTime;
			if (fDrawTimer >= fDrawTime / fSpeed)
			{
				fDrawTimer = 0;
				shootAnimObject.SendMessage("DrawComplete");
			}
		}
		else
		{
			fDrawTimer = 0;
		}
	}
}

// On a splash: its trigger plays the jump or land sound, and the splash ends after fKillTime.
public class SplashAnimationEvents : MonoBehaviour
{
	public float fKillTime = 0.5f;

	private float fKillTimer = -1;

	void Update()
	{
		Animator anim = GetComponent<Animator>();
		foreach (string splash in new string[] { "JumpSplash", "LandSplash" })
		{
			if (anim.GetBool(splash))
			{
				anim.ResetTrigger(splash);
				gameObject.SendMessage("Play" + splash);
				fKillTimer = 0;
			}
		}
		if (fKillTimer >= 0)
		{
			fKillTimer += Time.deltaTime;
			if (fKillTimer >= fKillTime / (anim.speed > 0 ? anim.speed : 1f))
			{
				fKillTimer = -1;
				gameObject.SendMessage("KillSplash");
			}
		}
	}
}

// Ends a particle effect's object, as the effect's own end would.
public class Lifetime : MonoBehaviour
{
	public float fSeconds = 1f;

	void Start()
	{
		Destroy(gameObject, fSeconds);
	}
}
