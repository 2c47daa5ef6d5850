using UnityEngine;

/// <summary>
/// Script used for the explosion of a grenade.
/// </summary>
public class GrenadeExplosionScript : MonoBehaviour
{
	#region Components
	public CircleCollider2D explosionCollider;		// Collider for the explosion. Will kill fish when enabled during explosion lifetime.
	#endregion

	void Start ()
	{
	
	}
	
	// Grow the explosion until it reaches its full radius, then disable it.
	void Update ()
	{
		if(explosionCollider.radius < 5)
			explosionCollider.radius += 15 * Time.deltaTime;
		else
		{
			explosionCollider.enabled = false;
		}
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		FishControllerScript fish = other.transform.GetComponent<FishControllerScript>();
		if(fish)
		{
			fish.KillFish (true);
			GameControllerScript.Instance.fishShotInARow ++;
			StatsManager.OnFire(GameControllerScript.Instance.fishShotInARow);
			StatsManager.HeatingUp(GameControllerScript.Instance.fishShotInARow);
		}
	}
}
