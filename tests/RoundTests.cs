/*
 * Exercises a full round of the Beginner scene. Each test picks a boat through saved data and
 * loads the scene. It then drives frames and touches, or places prefabs by hand, and checks
 * controller state, HUD text, saved stats and reported social progress. The static accessors look
 * up the controller, timer and player on every call, so they only work once Play has loaded the
 * scene. Kill and Spawns measure changes around the frames they run, so earlier play in the same
 * test does not skew what they return.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	/// <summary>
	/// These getters resolve the instance on each access rather than caching it.
	/// </summary>
	static GameControllerScript Gc { get { return GameControllerScript.Instance; } }
	static MenuMeterScript Timer { get { return HUDScript.Instance.TimerMeter; } }
	static Transform Player { get { return Find("PlayerPrefab").transform; } }

	static void Play(int iBoat = 0)
	{
		// Written before Load so the boat choice is already saved when the scene starts.
		SaveData.SetInt("SelectedBoat", iBoat);
		Load("Beginner");
	}

	// no random fish or power-ups: the spawn chance stays below zero
	static void Calm()
	{
		// Must run after Play, because the boat controller belongs to the loaded scene.
		Gc.boatController.fishJumpPercentIncrease = -200;
	}

	static GameObject Spawn(string sPath, Vector3 pos)
	{
		// sPath is relative to Prefabs inside a Resources folder.
		return (GameObject)Object.Instantiate(Resources.Load("Prefabs/" + sPath), pos, Quaternion.identity);
	}

	static GameObject Fish(Vector3 pos)
	{
		return Spawn("Fish/SilverKarpPrefab", pos);
	}

	static ArrowScript Arrow(string sName, Vector3 pos)
	{
		// The arrow is dropped straight onto its target instead of being shot, so no drag, aim or
		// reload is involved; SetWeapon ties it to the scene's Weapon object.
		ArrowScript a = Spawn("Weapons/" + sName, pos).GetComponent<ArrowScript>();
		a.SetWeapon(Find("Weapon"));
		return a;
	}

	// drags right of the bow, then waits for the arrow
	static GameObject Fire(string sName = "arrow1")
	{
		// Screen coordinates: the drag runs 100 px right and 50 px down from a point to the right
		// of the bow.
		Program.Drag(new Vector2(760, 200), new Vector2(860, 150));
		// Polls for up to 30 frames for the clone. A null result is what tests assert when no shot
		// should fire.
		for (int i = 0; i < 30 && !Find(sName + "(Clone)"); i++)
			Engine.Frame();
		return Find(sName + "(Clone)");
	}

	static Vector3 Ahead(GameObject arrow)
	{
		// One frame ahead at 60 fps. For example, a velocity of (-40, 0) gives an offset of about
		// (-0.667, 0).
		return arrow.transform.position + (Vector3)arrow.rigidbody2D.velocity / 60f;
	}

	static int Pref(string sKey)
	{
		return SaveData.GetInt(sKey);
	}

	// runs the frames, listing the fish and splashes born; returns the frames that spawned fish
	static int Spawns(int iFrames, List<string> born, out int iBurst)
	{
		// One set serves fish and splashes, so each object is recorded once however many frames it
		// lives.
		HashSet<Object> seen = new HashSet<Object>();
		int iEvents = 0;
		iBurst = 0;
		for (int i = 0; i < iFrames; i++)
		{
			Engine.Frame();
			int iNew = 0;
			foreach (FishControllerScript f in Object.FindObjectsOfType<FishControllerScript>())
				if (seen.Add(f)) { iNew++; born.Add(f.name); }
			foreach (SplashScript s in Object.FindObjectsOfType<SplashScript>())
				if (seen.Add(s)) born.Add(s.name);
			// A formation that appears in one frame counts once in the return value, while iBurst
			// keeps the largest number of fish born in any single frame.
			iBurst = System.Math.Max(iBurst, iNew);
			iEvents += iNew > 0 ? 1 : 0;
		}
		return iEvents;
	}

	// an arrow dropped on a fish at this offset from the archer: coins, score and time (s) it paid
	static float[] Kill(Vector3 offset)
	{
		// Score minus ten times the distance isolates the kill points, since sailing alone pays 10
		// per unit. The timer ratio times 60 is seconds; adding 1/60 restores the frame drained
		// during Engine.Frame. For example, a 0.4 s bonus moves the ratio by 0.4/60 − 1/3600, and
		// (that × 60) + 1/60 = 0.4.
		float fScore = Gc.fScore - Gc.fDistance * 10, fTime = Timer.fTargetRatio;
		int iCoins = Gc.iCoinsEarned;
		Arrow("arrow1", Fish(Find("Character").transform.position + offset).transform.position);
		Engine.Frame();
		return new float[] { Gc.iCoinsEarned - iCoins, Gc.fScore - Gc.fDistance * 10 - fScore, (Timer.fTargetRatio - fTime) * 60 + 1f / 60 };
	}

	[Fact]
	public void RoundSailsAtTheBoatSpeedUntilTheTimerEndsIt()
	{
		Play(0);
		// All the per-frame arithmetic in these tests assumes 60 frames per second.
		Assert.Equal(60, Application.targetFrameRate);
		Engine.RunSeconds(10f);
		// Boat 0 sails at 3 units/s, so 10 s covers about 30 units and scores about 300.
		Assert.Equal(3f, Player.rigidbody2D.velocity.x);
		Assert.InRange(Gc.fDistance, 29.5f, 30.5f);
		Assert.Equal(Gc.fDistance * 10, Gc.fScore, 1);
		Assert.InRange(int.Parse(Text("DistanceTraveled")), 29, 30);
		Assert.InRange(int.Parse(Text("CurrentScore")), 290, 300);
		// The timer starts full and drains over a 60 s round.
		Assert.Equal(1f - Time.time / 60, Timer.fTargetRatio, 3);
		Assert.Null(Find("GameOverPanel"));
		// 50.1 more seconds pushes the round past 60 s, so the timer ends it.
		Engine.RunSeconds(50.1f);
		Assert.True(Gc.levelEnd);
		Assert.True(Timer.fTargetRatio <= 0);
		Assert.Equal("Distance: " + (int)Gc.fDistance + " m", Text("GameOverPanel/GotDistance"));
		Engine.Frame();
		Assert.Equal(0f, Player.rigidbody2D.velocity.x);
	}

	[Fact]
	public void RoundKeptGoingEndsAtTheLevelEndWithGameOver()
	{
		Play(2);
		Calm();
		Engine.RunSeconds(1f);
		// a long round: the archer a few units before the end's near edge, hits keeping the timer up
		Player.position = new Vector3(9975, Player.position.y, Player.position.z);
		for (int i = 0; i < 10 && !Gc.levelEnd; i++)
		{
			// Adding a second each loop keeps the timer from running out, so only the level end
			// can stop the round.
			Gc.AddTime(1f);
			Engine.RunSeconds(1f);
		}
		Assert.True(Gc.levelEnd);
		float fRatio = Timer.fTargetRatio;
		Engine.Frame();
		// A ratio that is still positive and unchanged a frame later shows that the timer stops
		// once the level ends.
		Assert.True(fRatio > 0);
		Assert.Equal(fRatio, Timer.fTargetRatio);
		Assert.Equal(0f, Player.rigidbody2D.velocity.x);
		Assert.Equal("Distance: " + (int)Gc.fDistance + " m", Text("GameOverPanel/GotDistance"));
		Tap("ReturnToBaitShop");
		Assert.Equal("BaitShop", Application.loadedLevelName);
	}

	[Fact]
	public void FishOfEveryTypeAndFormationJumpSplashAndSink()
	{
		Play();
		List<string> born = new List<string>();
		int iBurst;
		Spawns(1800, born, out iBurst);
		// 1800 frames is 30 s of natural spawning. The largest single-frame burst is a four-fish
		// formation, and five distinct karp names appear.
		Assert.Equal(4, iBurst);
		Assert.Equal(5, born.Where(n => n.Contains("Karp")).Distinct().Count());
		Assert.InRange(Gc.iFishMissedCount, 1, born.Count(n => n.Contains("Karp")));
		// Each missed fish leaves at least two splashes.
		Assert.True(born.Count(n => n == "SplashPrefab(Clone)") >= 2 * Gc.iFishMissedCount);
		// Splashes clean themselves up, so no more than two are alive at the end.
		Assert.InRange(Object.FindObjectsOfType<SplashScript>().Length, 0, 2);

		GameObject kamikaze = Spawn("Fish/KamikazeKarpPrefab", Player.position + new Vector3(-8, -2, 0));
		// Launched from behind and below with an upward velocity; it has up to 3 s to reach the
		// archer.
		kamikaze.rigidbody2D.velocity = new Vector2(4, 12);
		FishControllerScript fish = kamikaze.GetComponent<FishControllerScript>();
		for (int i = 0; i < 180 && !fish.hitPlayer; i++)
			Engine.Frame();
		Assert.True(fish.hitPlayer);
	}

	[Fact]
	public void DragAimsAndReleaseFiresTheStackedArrowUnlessDazedOrEnded()
	{
		// Stack level 1 makes the shot an arrow2 clone, and bow level 9 is expected to run both
		// animations at speed 3.
		Inventory.Instance.AddArrowStackLevel(1);
		Inventory.Instance.AddBowLevel(9);
		Play();
		Engine.RunSeconds(1.2f);
		WeaponController wc = WeaponController.Instance;
		Assert.Equal(3f, wc.animCharacter.speed);
		Assert.Equal(3f, wc.animBowArrow.speed);
		Engine.TouchDown(0, new Vector2(760, 200));
		Engine.Frame();
		Engine.TouchMove(0, new Vector2(960, 100));
		Engine.RunFrames(2);
		// Expected aim angle, compared at one decimal place. The force points left (negative x)
		// and sits about 0.1 rad above that angle, with magnitude 25.
		double fAngle = System.Math.Atan2(84.0 / 640, 336.0 / 960);
		Assert.Equal(fAngle, wc.fCurrentAngle, 1);
		Vector2 vForce = wc.arrowPathScriptInstance.vForce;
		Assert.Equal(25f, vForce.magnitude, 2);
		Assert.Equal(fAngle + 0.1, System.Math.Atan2(vForce.y, -vForce.x), 1);
		// The dotted path exists while aiming and is removed after release.
		Assert.NotNull(Find("ArrowPath/Dot9"));
		Engine.TouchUp(0);
		Engine.RunSeconds(0.5f);
		Assert.Null(Find("ArrowPath/Dot9"));
		GameObject arrow = Find("arrow2(Clone)");
		Assert.NotNull(arrow);
		Object.Destroy(arrow);
		Engine.RunSeconds(1f);

		// A dazed archer cannot fire, and neither can anyone once the level has ended.
		Find("Character").GetComponent<CharacterControllerScript>().hitByFish = true;
		Assert.Null(Fire("arrow2"));
		Find("Character").GetComponent<CharacterControllerScript>().hitByFish = false;
		Gc.levelEnd = true;
		Assert.Null(Fire("arrow2"));
	}

	[Fact]
	public void HitPaysByDistanceAndTheTwentyFifthMissIsPoorAim()
	{
		Play();
		Calm();
		Engine.RunSeconds(1.2f);
		GameObject arrow = Fire();
		Engine.RunSeconds(1.4f);
		float fRatio = Timer.fTargetRatio;
		// A fish placed where the arrow will be on the next frame guarantees a hit.
		Fish(Ahead(arrow));
		Engine.Frame();
		Assert.Equal(1, Gc.iFishKilledCount);
		Assert.Equal(3, VirtualCurrencyManager.GetVirtualCurrency(0));
		Assert.Equal(150f, Gc.fScore - Gc.fDistance * 10, 1);
		// The hit adds 2 s of time, less one frame's drain of 1/3600.
		Assert.Equal(fRatio + 2f / 60 - 1f / 3600, Timer.fTargetRatio, 4);
		Assert.Equal("150", Find("FishScorePrefab(Clone)").GetComponent<TextMesh>().text);
		Assert.NotNull(Find("SplatPrefab(Clone)"));
		Assert.Equal(3, Find("CoinsPrefab(Clone)/CoinsParticle").particleSystem.maxParticles);
		Assert.Equal(1, Pref("stat_carp_shot"));
		Assert.Equal(1, Social.ReportedScores["LEADERBOARD_ID_KARP_SHOT"]);
		Assert.Equal(4, Pref("achievement_grp.heating_up_0128"));
		Assert.Equal(100, Pref("achievement_grp.dead_eye_0128"));
		Engine.Frame();
		Assert.Null(Find("arrow1(Clone)"));
		Assert.Equal("1", Text("FishKilled"));
		Assert.Equal("3", Text("CoinsEarned"));
		// A kill 3 units from the archer pays less than the long shot above: 2 coins, about 30
		// points and about 0.4 s.
		float[] near = Kill(new Vector3(-3, 0, 0));
		Assert.Equal(2f, near[0]);
		Assert.InRange(near[1], 28f, 31f);
		Assert.InRange(near[2], 0.35f, 0.45f);
		// A fish placed far behind and left for 30 frames counts as missed.
		Fish(Player.position + new Vector3(-10, -5, 0));
		Engine.RunFrames(30);
		Assert.Equal(1, Gc.iFishMissedCount);

		// Starting at 24 misses, one wasted shot reaches 25, which reports the missed-shots
		// achievement at 100 and resets the streak.
		Gc.iShotsMissedCount = 24;
		Fire();
		Engine.RunSeconds(4f);
		Assert.Equal(25, Gc.iShotsMissedCount);
		Assert.Equal(0, Gc.fishShotInARow);
		Assert.Equal(100, Social.ReportedProgress["ACHIEVEMENT_ID_SHOTS_MISSED"]);
	}

	[Fact]
	public void GrenadeArrowBlastKillsTheFishAroundItsFirstHit()
	{
		Play();
		Calm();
		Engine.RunSeconds(1.2f);
		// Tapping the button takes one grenade arrow from stock (5 becomes 4) and shows it
		// loading.
		Tap("GrenadeArrowButton");
		Assert.Equal(4, Inventory.Instance.GetGrenadeArrowCount());
		Assert.Equal("4", Text("GrenadeArrowCount"));
		Assert.NotNull(Find("GrenadeArrowLoading"));
		GameObject arrow = Fire("grenadeArrow");
		Assert.NotNull(Find("ArrowLoading"));
		Engine.RunSeconds(0.5f);
		Vector3 pos = Ahead(arrow);
		Fish(pos);
		// The second fish sits 3 units from the hit. The first frame kills only the fish hit
		// directly; the blast kills the other within 0.5 s.
		Fish(pos + new Vector3(-3, 0, 0));
		Engine.Frame();
		Assert.Equal(1, Gc.iFishKilledCount);
		Assert.False(arrow);
		Engine.RunSeconds(0.5f);
		Assert.Equal(2, Gc.iFishKilledCount);
		Assert.NotNull(Fire());
		// With the stock emptied, tapping the button loads nothing.
		Inventory.Instance.AddGrenadeArrow(-4);
		Tap("GrenadeArrowButton");
		Assert.Null(Find("GrenadeArrowLoading"));
		Assert.Equal("0", Text("GrenadeArrowCount"));
	}

	[Fact]
	public void PowerUpsGiveFrenzyTimeAndCoins()
	{
		Play();
		Calm();
		Engine.Frame();
		// Starting at half time keeps the time boost from being capped at full.
		Timer.fTargetRatio = 0.5f;
		Vector3 pos = Player.position + new Vector3(-10, 3, 0);
		string[] kinds = { "FrenzyPrefab", "TimeBoostPrefab", "CoinsRewardPrefab" };
		for (int i = 0; i < 3; i++)
			Arrow("arrow1", Spawn("Powerups/" + kinds[i], pos + new Vector3(-4 * i, 0, 0)).transform.position);
		Engine.Frame();
		Assert.Equal(10f, Gc.fFrenzyTime, 1);
		Assert.Equal(0.5f + 10f / 60, Timer.fTargetRatio, 2);
		Assert.Equal(25, Gc.iCoinsEarned);
		Assert.Equal(25, VirtualCurrencyManager.GetVirtualCurrency(0));
		Assert.Equal(25, Find("CoinsPrefab(Clone)/CoinsParticle").particleSystem.maxParticles);
		Engine.Frame();
		// Frenzy speeds the animations to 3 and gives new arrows a pierce count of 4.
		Assert.Equal(3f, WeaponController.Instance.animCharacter.speed);
		ArrowScript a = Arrow("arrow1", pos + new Vector3(10, 0, 0));
		Engine.Frame();
		Assert.Equal(4, a.iCanGoThroughFish);
	}

	[Fact]
	public void SceneFollowsTheBoatAndHitEffectsPlayOut()
	{
		Play(2);
		Engine.RunSeconds(9f);
		// The camera trails 5 units behind the player, and the water texture scrolls 0.25 per
		// second, wrapping at 1.
		Assert.Equal(Player.position.x - 5, Camera.main.transform.position.x, 3);
		Assert.Equal(Time.time * 0.25f % 1, Find("WaterPlane").renderer.material.mainTextureOffset.x, 3);
		float fRock = Player.rotation.z;
		Engine.Frame();
		Assert.NotEqual(fRock, Player.rotation.z);
		Assert.Equal(80f, Find("Background1").transform.position.x);

		Calm();
		// A kill is used to watch its effects: the splat grows, the score popup falls and a coin
		// splash appears; within 120 frames the popup is gone.
		Kill(new Vector3(-10, 2, 0));
		GameObject splat = Find("SplatPrefab(Clone)"), popup = Find("FishScorePrefab(Clone)");
		float fY = popup.transform.position.y;
		Engine.Frame();
		Assert.True(splat.transform.localScale.x > 1);
		Assert.True(popup.transform.position.y < fY);
		bool bCoinSplash = false;
		for (int i = 0; i < 120; i++, Engine.Frame())
			bCoinSplash |= Find("CoinSplashPrefab(Clone)");
		Assert.True(bCoinSplash);
		Assert.False(popup);
	}

	[Fact]
	public void ArrowPiercesItsCountAndGrenadesNeverPierce()
	{
		// A pierce count of 1 lets the arrow pass through one fish and die on the second, so the
		// third fish survives.
		Inventory.Instance.AddArrowCanGoThroughFish(1);
		Play();
		Calm();
		Vector3 pos = Player.position + new Vector3(-10, 5, 0);
		GameObject[] fish = { Fish(pos), Fish(pos + new Vector3(-3, 0, 0)), Fish(pos + new Vector3(-6, 0, 0)) };
		ArrowScript a = Arrow("arrow1", pos + new Vector3(5, 0, 0));
		Engine.Frame();
		foreach (GameObject f in fish)
		{
			// Unity's overloaded bool test is false once the arrow is destroyed.
			if (a)
				a.transform.position = f.transform.position;
			Engine.Frame();
		}
		Assert.Equal(2, Gc.iFishKilledCount);
		Assert.False(a);

		// Even with frenzy, a grenade arrow ends at its first hit, and its blast is left in the
		// scene unparented.
		Gc.AddFrenzyTime(5);
		// The edge arrow has no fish near it, yet it also ends in its first frame with its blast
		// active.
		ArrowScript g = Arrow("grenadeArrow", fish[2].transform.position), edge = Arrow("grenadeArrow", pos + new Vector3(5, 20, 0));
		GameObject blast = g.GrenadeExplosion;
		Engine.Frame();
		Assert.Equal(3, Gc.iFishKilledCount);
		Assert.False(g);
		Assert.True(blast.activeSelf && blast.transform.parent == null);
		Assert.False(edge);
		Assert.True(edge.GrenadeExplosion.activeSelf);
	}

	[Fact]
	public void OnlyAShotThatHitNothingBreaksTheStreak()
	{
		Inventory.Instance.AddArrowCanGoThroughFish(1);
		Play();
		Calm();
		Vector3 pos = Player.position + new Vector3(-8, 5, 0);
		ArrowScript hit = Arrow("arrow1", Fish(pos).transform.position);
		// The arrow pierces one fish and then flies on for 2 s. That counts as a hit that keeps
		// the streak, not as a missed shot.
		hit.rigidbody2D.velocity = new Vector2(-40, 0);
		Engine.RunSeconds(2f);
		Assert.False(hit);
		Assert.Equal(1, Gc.fishShotInARow);
		Assert.Equal(4, Pref("achievement_grp.heating_up_0128"));
		Assert.Equal(0, Gc.iShotsMissedCount);

		// An arrow that hits nothing breaks the streak and resets the streak achievements. A
		// single miss does not report the missed-shots achievement.
		Arrow("arrow1", pos).rigidbody2D.velocity = new Vector2(-40, 0);
		Engine.RunSeconds(2f);
		Assert.Equal(1, Gc.iShotsMissedCount);
		Assert.Equal(0, Gc.fishShotInARow);
		Assert.Equal(0, Pref("achievement_grp.heating_up_0128"));
		Assert.Equal(0, Pref("achievement_grp.on_fire_0128"));
		Assert.False(Social.ReportedProgress.ContainsKey("ACHIEVEMENT_ID_SHOTS_MISSED"));
	}

	[Fact]
	public void TimerRunsDownByPlayTimeAndBoostsCapAtFull()
	{
		Play();
		Engine.RunFrames(59);
		// The ratio drops 1/3600 per frame; by this point 60 frames have been drained.
		Assert.Equal(1f - 60f / 3600, Timer.fTargetRatio, 4);
		Gc.AddTime(0.5f);
		Assert.Equal(1f - 60f / 3600 + 0.5f / 60, Timer.fTargetRatio, 4);
		// A large boost caps the ratio at 1, and negative frenzy time clamps at 0.
		Gc.AddTime(30);
		Assert.Equal(1f, Timer.fTargetRatio);
		Gc.AddFrenzyTime(-5);
		Assert.Equal(0f, Gc.fFrenzyTime);
	}

	[Fact]
	public void FrenzyAndTheBoatBonusSpawnMoreFish()
	{
		int iBurst;
		Play();
		// Each run counts spawn frames over 20 s. Frenzy must beat three times the baseline, and
		// boat 2's spawn bonus must beat the baseline.
		int iBase = Spawns(1200, new List<string>(), out iBurst);
		Play();
		Gc.AddFrenzyTime(1000);
		Assert.True(Spawns(1200, new List<string>(), out iBurst) > 3 * iBase);
		Play(2);
		Assert.True(Spawns(1200, new List<string>(), out iBurst) > iBase);
	}
}
