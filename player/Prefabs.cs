// The prefabs the scripts load through Resources.Load, each built fresh for every Instantiate.
using UnityEngine;

public static class Prefabs
{
	public static void Register()
	{
		// Each fish gets a scale, coins, score and a kamikaze flag: the big karps give 2 coins and
		// 150 points, the small ones 1 and 100, and the kamikaze karp 3 and 250.
		Fish("BigheadKarpPrefab", 1.4f, 2, 150, false);
		Fish("BigheadSmallKarpPrefab", 1f, 1, 100, false);
		Fish("SilverKarpPrefab", 1.4f, 2, 150, false);
		Fish("SilverSmallKarpPrefab", 1f, 1, 100, false);
		Fish("KamikazeKarpPrefab", 1.2f, 3, 250, true);
		// Each powerup sets only one of its three values: frenzy seconds, time boost seconds or
		// coins.
		Powerup("FrenzyPrefab", 10f, 0f, 0);
		Powerup("TimeBoostPrefab", 0f, 10f, 0);
		Powerup("CoinsRewardPrefab", 0f, 0f, 25);
		for (int i = 1; i <= 3; i++)
		{
			// A C# for-loop variable is shared by all its iterations, so without this copy all
			// three lambdas would read i after the loop, which is 4.
			int iStack = i;
			Engine.RegisterPrefab("Prefabs/Weapons/arrow" + i, () => Arrow("arrow" + iStack, iStack, false));
		}
		// The grenade arrow is a single stack with the grenade flag set.
		Engine.RegisterPrefab("Prefabs/Weapons/grenadeArrow", () => Arrow("grenadeArrow", 1, true));
		Engine.RegisterPrefab("Prefabs/Fish/SplashPrefab", Splash);
		Engine.RegisterPrefab("Prefabs/CoinsPrefab", Coins);
		Engine.RegisterPrefab("Prefabs/FishScorePrefab", FishScore);
		Engine.RegisterPrefab("Prefabs/SplatPrefab", () => Root("SplatPrefab").AddComponent<SplatScript>().gameObject);
		// The coin splash has no script of its own; it is destroyed 1 s after it starts.
		Engine.RegisterPrefab("Prefabs/CoinSplashPrefab", () => WithLifetime(Root("CoinSplashPrefab"), 1f));
		Engine.RegisterPrefab("Prefabs/PlaySound", PlaySound);
	}

	static GameObject Root(string name)
	{
		return new GameObject(name);
	}

	static GameObject WithLifetime(GameObject go, float fSeconds)
	{
		go.AddComponent<Lifetime>().fSeconds = fSeconds;
		return go;
	}

	// A fish of mass 27: the spawn push of 18000 to 34000 makes it leap 6 to 22 units.
	static void Fish(string name, float fScale, int iCoins, int iScore, bool bKamikaze)
	{
		// The lambda keeps this call's name and values, so each fish path gets its own builder.
		Engine.RegisterPrefab("Prefabs/Fish/" + name, () =>
		{
			GameObject go = Root(name);
			go.transform.localScale = new Vector3(fScale, fScale, 1);
			// Gravity scale keeps its default of 1, so the fish falls back after its leap.
			Make.Body(go, 27f);
			// The radius is local, so the circle grows with the scale: 0.7 units for a scale of
			// 1.4.
			Make.Circle(go, 0.5f, false);
			go.AddComponent<AudioSource>();
			FishControllerScript fish = go.AddComponent<FishControllerScript>();
			fish.iCoins = iCoins;
			fish.iScore = iScore;
			fish.kamiKaziFish = bKamikaze;
			// The clip is loaded from Resources under sounds/; a missing clip leaves HitAudio null
			// through the as cast.
			fish.HitAudio = Make.Clip("fish hit");
			return go;
		});
	}

	static void Powerup(string name, float fFrenzyTime, float fTimeBoost, int iCoins)
	{
		Engine.RegisterPrefab("Prefabs/Powerups/" + name, () =>
		{
			GameObject go = Root(name);
			Make.Body(go, 1f);
			Make.Circle(go, 0.6f, false);
			PowerupScript p = go.AddComponent<PowerupScript>();
			p.fFrenzyTime = fFrenzyTime;
			p.fTimeBoost = fTimeBoost;
			p.iCoins = iCoins;
			return go;
		});
	}

	// A stack of more arrows has a taller hit circle.
	static GameObject Arrow(string name, int iStack, bool bGrenade)
	{
		GameObject go = Root(name);
		Make.Body(go, 0.026f);
		// The radius is 0.25 for one arrow, 0.4 for two and 0.55 for three.
		Make.Circle(go, 0.1f + 0.15f * iStack, true);
		go.AddComponent<AudioSource>();
		ArrowScript a = go.AddComponent<ArrowScript>();
		a.ArrowAudio = Make.Clip("arrow");
		a.arrow = Make.Obj("arrow", go.transform);
		// The partner arrow's object starts inactive beside the plain one.
		a.fne_arrow = Make.Obj("fne_arrow", go.transform, false);
		if (bGrenade)
		{
			a.IsGrenadeArrow = true;
			// The explosion starts inactive, with a trigger of radius 0.1.
			a.GrenadeExplosion = Make.Obj("GrenadeExplosion", go.transform, false);
			GrenadeExplosionScript ex = a.GrenadeExplosion.AddComponent<GrenadeExplosionScript>();
			ex.explosionCollider = Make.Circle(a.GrenadeExplosion, 0.1f, true);
		}
		return go;
	}

	static GameObject Splash()
	{
		GameObject go = Root("SplashPrefab");
		go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		SplashScript s = go.AddComponent<SplashScript>();
		s.jumpSplash = Make.Clip("splash jump");
		s.landSplash = Make.Clip("splash land");
		// The events script sits on the splash object itself, so its SendMessage calls reach
		// SplashScript.
		go.AddComponent<SplashAnimationEvents>();
		return go;
	}

	static GameObject Coins()
	{
		// The whole coins object, particle child included, is destroyed 3 s after it starts.
		GameObject go = WithLifetime(Root("CoinsPrefab"), 3f);
		GameObject particle = Make.Obj("CoinsParticle", go.transform);
		CoinsSplash cs = particle.AddComponent<CoinsSplash>();
		cs.ps = particle.AddComponent<ParticleSystem>();
		// WaterPlane is looked up when the prefab is built; in a scene without it, waterTransform
		// is left unset.
		GameObject water = GameObject.Find("WaterPlane");
		if (water != null)
			cs.waterTransform = water.transform;
		return go;
	}

	static GameObject FishScore()
	{
		GameObject go = Root("FishScorePrefab");
		FishScoreScript fs = go.AddComponent<FishScoreScript>();
		// The score text is on the prefab's own root object.
		fs.ScoreText = go.AddComponent<TextMesh>();
		return go;
	}

	static GameObject PlaySound()
	{
		GameObject go = Root("PlaySound");
		go.AddComponent<AudioSource>();
		go.AddComponent<PlaySoundScript>();
		return go;
	}
}
