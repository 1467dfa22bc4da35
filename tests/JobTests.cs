/*
 * Builds the level with Level.Build before each test, drives it with Engine.Run and asserts
 * positions, animations, health and kill counts. The scene, the clock and GameConstants are
 * static, so the constructor resets the scene, the clock and the GameConstants flags the tests
 * change, and parallel runs are switched off. The helpers read an object's model from child 0,
 * compare vectors within 0.05 units and count muzzle-flash frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene afresh and runs it with the engine stand-in's frame loop.
/// </summary>
public class JobTests
{
	private readonly FPS player;

	public JobTests()
	{
		// Clear comes before Build, so objects left by an earlier test are gone before
		// GameObject.Find looks for the new ones by name.
		Engine.Clear();
		GameConstants.totalKills = 0;
		// levelNo, isGamePaused and isGameOver are reset because tests below set them, and any of
		// them left set would change how the next level plays.
		GameConstants.levelNo = 1;
		GameConstants.isFireEnabled = true;
		GameConstants.isGamePaused = false;
		GameConstants.isGameOver = false;
		GameConstants.wasHeadShot = false;
		Level.Build();
		player = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
	}

	private static Enemy Find(string name)
	{
		return GameObject.Find(name).GetComponent<Enemy>();
	}

	private static Animation Model(string name)
	{
		return GameObject.Find(name).transform.GetChild(0).animation;
	}

	/// <summary>
	/// Movers step a whole frame at a time and stop only on a target point, so a midway position
	/// seldom lands exactly on the expected one.
	/// </summary>
	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.05f, "expected " + expected + ", was " + actual);
	}

	private void FacesPlayer(string name)
	{
		Transform enemy = GameObject.Find(name).transform;
		// LookAt stores forward as the normalized direction to the target, so an enemy facing the
		// player has exactly this vector.
		Near((player.transform.position - enemy.position).normalized, enemy.forward);
	}

	/// <summary>
	/// Frames of the next seconds in which the Firing enemy's muzzle flash shows: one a shot.
	/// </summary>
	private static int Shots(float seconds)
	{
		GameObject flash = Find("Firing").GetComponent<EnemyFiring>().prefab_fireEffect;
		int shots = 0;
		// Each pass is one 1/64 s frame: 5.5 s is 352 frames, and a muzzle flash that shows for
		// one frame a shot counts once.
		for (int frame = 0; frame < seconds * 64; frame++)
		{
			Engine.Run(1f / 64);
			shots += flash.activeSelf ? 1 : 0;
		}
		return shots;
	}

	private static void SwatMemberFires()
	{
		GameObject.Find("playerFiringPoint").GetComponent<ManSwitchingOnFiring>().otherSwatMember = true;
	}

	[Fact]
	public void PathFollowerKeepsItsProgressAlongTheChildPointsToTheLast()
	{
		Transform follower = GameObject.Find("follower").transform;
		// 10 units in 0.25 s is 40 units a second. By 2.25 s the whole 40-unit route is covered,
		// and past its end MoveOnPath keeps the follower on the last point.
		Engine.Run(0.25f);
		Assert.Equal(new[] { Vector3.zero, new Vector3(0, 0, 20), new Vector3(20, 0, 20) }, follower.GetComponent<CustomPath>().paths);
		Near(new Vector3(0, 0, 10), follower.position);
		Engine.Run(2f);
		Near(new Vector3(20, 0, 20), follower.position);
	}

	[Fact]
	public void HerdStopsItsAnimationAndEachDeerMovesToItsPointAtTwoUnitsASecond()
	{
		Engine.Run(2f / 64);
		Assert.False(Model("deer0").IsPlaying("Run Loop"));
		// iTween's speed is distance over time, 8 units in 4 s, so 2 units a second. deer0 is near
		// z 55 at about 2.5 s, and deer1 reaches z 58 at about 4 s.
		Engine.Run(2.5f);
		Near(new Vector3(-6, 0, 55), GameObject.Find("deer0").transform.position);
		Engine.Run(1.5f);
		Near(new Vector3(6, 0, 58), GameObject.Find("deer1").transform.position);
	}

	[Fact]
	public void DeerAnimatorMakesItsRigidbodyKinematic()
	{
		// This object is made outside the level, and the one frame that follows is enough to run
		// its Start.
		GameObject deer = new GameObject("deer");
		Rigidbody body = deer.AddComponent<Rigidbody>();
		deer.AddComponent<DeerAnimator>();
		Engine.Run(1f / 64);
		Assert.True(body.isKinematic);
	}

	[Fact]
	public void DeerAnimationEventRemovesTheDeerOneSecondLater()
	{
		Engine.Run(0.1f);
		Model("deer0").GetComponent<DeerAnimationScript>().DeerAnimationEvent(0);
		// Destroy removes an object on the first frame at or after its due time. The event fires
		// at 0.1 s, so deer0 is still present at 1.0 s and gone by 1.2 s.
		Engine.Run(0.9f);
		Assert.NotNull(GameObject.Find("deer0"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("deer0"));
	}

	[Fact]
	public void EnemyStartSetsItselfUp()
	{
		Engine.Run(0.1f);
		Enemy enemy = Find("Stand");
		// Health starts at 6, and each body hit takes SelectedWeaponKillPower, 2, so three body
		// hits empty it.
		Assert.Equal(6f, enemy.GetHealth());
		Assert.Same(player.gameObject, enemy.weapon);
		Assert.Same(GameObject.Find("HeadshotText2"), enemy.headText);
		Assert.All(enemy.GetComponentsInChildren<Rigidbody>(), body => Assert.True(body.isKinematic));
		Assert.Equal("Walk", enemy.animationName);
	}

	[Fact]
	public void WoundedEnemyPausesForItsHitThenWalksOnAndAHeadshotEmptiesHealth()
	{
		Enemy stand = Find("Stand");
		SwatMemberFires();
		Engine.Run(0.5f);
		stand.decreaseHealth();
		Vector3 at = stand.transform.position;
		// A Stand enemy stays still while the 1 s GetHit clip plays, then walks again.
		// RunFireRun's iMove speed drops to 0 on a hit and is back at 2 about 1.2 s later.
		Engine.Run(1f);
		Assert.Equal(4f, stand.GetHealth());
		Assert.Equal(at, stand.transform.position);
		Assert.True(Model("Stand").IsPlaying("GetHit"));
		Engine.Run(0.2f);
		Assert.True(Model("Stand").IsPlaying("Walk"));
		Assert.NotEqual(at, stand.transform.position);

		iMove mover = Find("RunFireRun").GetComponent<iMove>();
		player.playerisfiring = true;
		Engine.Run(0.5f);
		Find("RunFireRun").decreaseHealth();
		Assert.Equal(0f, mover.speed);
		Engine.Run(1.2f);
		Assert.Equal(2f, mover.speed);

		// wasHeadShot makes the next decreaseHealth empty the health at once, not just take 2.
		GameConstants.wasHeadShot = true;
		stand.decreaseHealth();
		Assert.Equal(0f, stand.GetHealth());
	}

	[Fact]
	public void HeadshotCountsTheKillShowsTheTextAndRemovesTheEnemy()
	{
		Enemy stand = Find("Stand");
		SwatMemberFires();
		Engine.Run(0.5f);
		stand.isHitInHead = true;
		GameConstants.wasHeadShot = true;
		stand.HitMe();
		Assert.Equal(1, GameConstants.totalKills);
		Assert.Equal(1, player.totalKills);
		// PlayerPrefs.Save writes key=value lines to PlayerPrefs.txt beside the program, so the
		// kill count is checked on disk.
		Assert.Contains("TotalKills=1", File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
		Assert.False(GameConstants.wasHeadShot);
		Assert.True(Model("Stand").IsPlaying("Death"));
		Assert.Equal(0.3f, Model("Stand")["Death"].speed);
		GameObject text = GameObject.Find("HeadshotText2").transform.GetChild(0).gameObject;
		Assert.True(text.activeSelf);
		Vector3 at = stand.transform.position;
		// The headshot text hides within 1.1 s and the dead enemy does not move. The object itself
		// is removed within about 3 s of the hit.
		Engine.Run(1.1f);
		Assert.False(text.activeSelf);
		Assert.Equal(at, stand.transform.position);
		Engine.Run(2f);
		Assert.Null(GameObject.Find("Stand"));
	}

	[Fact]
	public void DeerShotInTheBodyRunsItsMirroredDeathWoundedWhereItFell()
	{
		Engine.Run(1f);
		Enemy deer = Find("deer0");
		Transform model = deer.transform.GetChild(0);
		deer.HitMe();
		Vector3 fell = model.position;
		Engine.Run(1f);
		Assert.True(model.animation.IsPlaying("run_death"));
		Assert.Equal(-1f, model.localScale.x);
		// Resources.Load returns null unless a file named deerwounded.* is in the Resources folder
		// beside the program, so this check needs that asset to be copied there.
		Assert.Equal("deerwounded", model.FindChild("RedDeer").renderer.material.mainTexture.name);
		// The model keeps its world position where it fell while its parent, the deer object, runs
		// on more than 1 unit along z.
		Near(fell, model.position);
		Assert.True(deer.transform.position.z > fell.z + 1);
	}

	[Fact]
	public void EnemiesReactToThePlayersFireAndAttackAtTheEndOfTheirPaths()
	{
		Vector3 standAt = GameObject.Find("Stand").transform.position;
		player.playerisfiring = true;
		Engine.Run(1f);
		Assert.True(Model("RunAndFire").IsPlaying("Crawling"));
		Assert.True(Model("StandAndFire").IsPlaying("FrontRecover"));
		Assert.Equal(iMove.LoopType.none, Find("RunFireRun").GetComponent<iMove>().looptype);
		// By 3 s RunAndFire runs at 3.5 and StandAndFire crawls, but Stand has not moved, because
		// it waits for the other swat member. After 9 more seconds every mover stands at its
		// path's second waypoint, child 1, and attacks.
		Engine.Run(2f);
		Assert.True(Model("RunAndFire").IsPlaying("Run"));
		Assert.Equal(3.5f, Find("RunAndFire").GetComponent<hoMove>().speed);
		Assert.True(Model("StandAndFire").IsPlaying("Crawling"));
		Assert.Equal(standAt, GameObject.Find("Stand").transform.position);
		SwatMemberFires();
		Engine.Run(9f);
		Assert.Equal(2f, Find("StandAndFire").GetComponent<hoMove>().speed);
		foreach (string name in new[] { "StandAndFire", "RunAndFire", "RunFireRun", "Stand" })
		{
			Near(GameObject.Find(name + " path").transform.GetChild(1).position, GameObject.Find(name).transform.position);
			Assert.True(Model(name).IsPlaying(name == "RunAndFire" ? "Attack2" : "Attack1"), name);
		}
		FacesPlayer("RunAndFire");
		FacesPlayer("RunFireRun");
		FacesPlayer("Stand");
	}

	[Fact]
	public void PauseStopsEveryAnimationAndResumingOrResumeAnimationsRestartsThem()
	{
		Engine.Run(0.1f);
		GameConstants.isGamePaused = true;
		Engine.Run(0.1f);
		Assert.All(Model("Stand").Cast<AnimationState>(), state => Assert.Equal(0f, state.speed));
		GameConstants.isGamePaused = false;
		// One unpaused frame is enough to bring speeds back to 1. resumeAnimations does the same
		// while the pause flag is still set, for enemies and deer alike.
		Engine.Run(1f / 64);
		Assert.All(Model("Stand").Cast<AnimationState>(), state => Assert.Equal(1f, state.speed));
		GameConstants.isGamePaused = true;
		Engine.Run(0.1f);
		Enemy.resumeAnimations();
		foreach (string name in new[] { "Stand", "Firing", "deer1" })
		{
			Assert.All(Model(name).Cast<AnimationState>(), state => Assert.Equal(1f, state.speed));
		}
	}

	[Fact]
	public void PauseLeavesLevelsNineAndTenAlone()
	{
		// On levels 9 and 10 the pause flag leaves every speed at 1.
		foreach (int level in new[] { 9, 10 })
		{
			GameConstants.levelNo = level;
			GameConstants.isGamePaused = true;
			Engine.Run(0.1f);
			Assert.All(Model("Stand").Cast<AnimationState>(), state => Assert.Equal(1f, state.speed));
		}
	}

	[Fact]
	public void FiringEnemyFiresBurstsAtThePlayerAndSometimesDamagesIt()
	{
		Assert.Equal(0, Shots(5.5f));
		Assert.True(Model("Firing").IsPlaying("Firing"));
		FacesPlayer("Firing");
		// No flash shows in the first 5.5 s, then one shot a second for 11 s, then 10 s of
		// silence, then another shot. The long run uses 1/16 s frames to save time, and because
		// hits are random only a range of 10-point hits is asserted.
		Assert.Equal(11, Shots(11f));
		Assert.Equal(0, Shots(10f));
		Assert.Equal(1, Shots(1f));
		Engine.Run(420f, 1f / 16);
		Assert.InRange((100f - player.health) / 10, 1, 20);
	}

	[Fact]
	public void NoDamageWhileFireIsDisabledAndADeadEnemyStopsFiringAtOnce()
	{
		GameConstants.isFireEnabled = false;
		// Shots still come while isFireEnabled is false, but none of them lowers health. Once the
		// Firing enemy is hit, no flash shows for 30 s.
		Engine.Run(406f, 1f / 16);
		Assert.Equal(100f, player.health);
		Assert.True(Shots(1f) > 0);
		Find("Firing").HitMe();
		Assert.Equal(0, Shots(30f));
	}

	[Fact]
	public void PlayerDamagedUntilNoHealthIsLeftEndsTheGameAndEnemiesStop()
	{
		Engine.Run(0.1f);
		// Ten 10-point hits bring health from 100 to 0. After that the player's fire no longer
		// makes RunAndFire crawl, and it keeps walking.
		player.DoDamage();
		Assert.Equal(90f, player.health);
		Assert.False(GameConstants.isGameOver);
		for (int i = 0; i < 9; i++)
		{
			player.DoDamage();
		}
		Assert.True(GameConstants.isGameOver);
		player.playerisfiring = true;
		Engine.Run(3f);
		Assert.True(Model("RunAndFire").IsPlaying("Walk"));
	}

	[Fact]
	public void EnableEnemyCameraShowsChildOne()
	{
		Engine.Run(0.1f);
		Find("Stand").EnableEnemyCamera();
		Assert.True(GameObject.Find("Stand").transform.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void KillsCountOnceAndEachFlagTakesItsOwnBranch()
	{
		Engine.Run(0.1f);
		// Each enemy gets one flag: body, blast, head, or none for Firing. A second HitMe on each
		// adds no kill, so the count stays at 4. Only the blast hides enemyhealth, and Firing, hit
		// with no flag, keeps walking and is still present after 3.1 s.
		Enemy body = Find("RunAndFire"), blast = Find("StandAndFire"), head = Find("Stand"), none = Find("Firing");
		body.isHitInBody = true;
		blast.killByBlast = true;
		head.isHitInHead = true;
		body.HitMe();
		blast.HitMe();
		Assert.False(GameObject.Find("HeadshotText2").transform.GetChild(0).gameObject.activeSelf);
		head.HitMe();
		Assert.True(GameObject.Find("HeadshotText2").transform.GetChild(0).gameObject.activeSelf);
		none.HitMe();
		foreach (Enemy enemy in new[] { body, blast, head, none })
		{
			enemy.HitMe();
		}
		Assert.Equal(4, GameConstants.totalKills);
		Assert.False(blast.transform.Find("enemyhealth").gameObject.activeSelf);
		Assert.True(body.transform.Find("enemyhealth").gameObject.activeSelf);
		Assert.True(Model("RunAndFire").IsPlaying("Death"));
		Assert.True(Model("Firing").IsPlaying("Walk"));
		Engine.Run(3.1f);
		Assert.Null(GameObject.Find("RunAndFire"));
		Assert.Null(GameObject.Find("StandAndFire"));
		Assert.Null(GameObject.Find("Stand"));
		Assert.NotNull(GameObject.Find("Firing"));
	}
}
