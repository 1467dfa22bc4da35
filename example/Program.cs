// The host's part, which Unity plays in the game: Level.Build makes one level's scene in code, and
// Main plays the player's part through the engine stand-in's frame loop, printing what the scripts do.
using System.Linq;
using UnityEngine;

public static class Level
{
	/// <summary>
	/// Every enemy model gets these clips. The first, Walk, is the default clip and the one playing
	/// at the start.
	/// </summary>
	private static readonly string[] EnemyClips = { "Walk", "Idle", "Run", "Crawling", "FrontRecover", "GetHit", "Attack1", "Attack2", "Death", "Firing" };

	/// <summary>
	/// The player at the origin; five enemies 30 units ahead, each with a 10-unit path toward it; a
	/// herd of two deer; a path follower.
	/// </summary>
	public static void Build()
	{
		// The player must exist before any enemy or deer is made, because MakeEnemy and the deer
		// loop look it up by GameConstants.SelectedWeaponName. Made later, that lookup returns
		// null and GetComponent throws.
		new GameObject(GameConstants.SelectedWeaponName).AddComponent<FPS>();
		new GameObject("playerFiringPoint").AddComponent<ManSwitchingOnFiring>();
		new GameObject("timer") { tag = "Timer" }.AddComponent<Timer>();
		new GameObject("fireTimer") { tag = "fireTimer" }.AddComponent<Timer>();
		// Only the child is hidden. GameObject.Find skips objects that are not active in the
		// hierarchy, so hiding HeadshotText2 itself would make the lookups by that name in Step
		// return null.
		Child(new GameObject("HeadshotText2"), "Headshot!").SetActive(false);

		// The enemies stand 5 units apart from x -10 to 10 at z 30. MakeEnemy gives each a
		// two-point path toward the origin, so Stand at (5, 0, 30) goes to (5, 0, 25) and then (5,
		// 0, 20).
		MakeEnemy("StandAndFire", Enemy.EnemyType.StandAndFire, new Vector3(-10, 0, 30), "Undead01");
		MakeEnemy("RunAndFire", Enemy.EnemyType.RunAndFire, new Vector3(-5, 0, 30), "Ghoul01");
		MakeEnemy("RunFireRun", Enemy.EnemyType.RunFireRun, new Vector3(0, 0, 30), "Mummy01");
		MakeEnemy("Stand", Enemy.EnemyType.Stand, new Vector3(5, 0, 30), "Skeleton03");
		Enemy firing = MakeEnemy("Firing", Enemy.EnemyType.Firing, new Vector3(10, 0, 30), "Rifle_Anims_Done");
		// The muzzle flash and fire audio are added after MakeEnemy, so they follow the model,
		// camera, body and enemyhealth children, and GetChild(0) is still the model.
		EnemyFiring fire = firing.gameObject.AddComponent<EnemyFiring>();
		fire.prefab_fireEffect = Child(firing.gameObject, "muzzle flash");
		fire.fireAudio = Child(firing.gameObject, "fire audio");
		fire.fireAudio.AddComponent<AudioSource>();

		GameObject herd = new GameObject("herd");
		herd.transform.position = new Vector3(0, 0, 50);
		DeerMovementScript movement = herd.AddComponent<DeerMovementScript>();
		movement.deers = new Transform[2];
		movement.movePos = new[] { new Vector3(-6, 0, 58), new Vector3(6, 0, 58) };
		for (int i = 0; i < 2; i++)
		{
			GameObject deer = new GameObject("deer" + i);
			// i * 12 - 6 puts deer0 at x -6 and deer1 at x 6, each 8 units short of its movePos
			// point at z 58. deers[i] and movePos[i] pair up by index.
			deer.transform.position = new Vector3(i * 12 - 6, 0, 50);
			GameObject model = Model(deer, "RedDeer model", "Run Loop", "Jump", "run_death");
			model.AddComponent<DeerAnimationScript>();
			model.AddComponent<DeerAnimator>();
			model.AddComponent<Rigidbody>();
			Child(model, "RedDeer").AddComponent<Renderer>();
			// Deer carry an Enemy of type none, so Step lists them and Main can call HitMe on
			// them.
			Enemy enemy = deer.AddComponent<Enemy>();
			enemy.enemyType = Enemy.EnemyType.none;
			enemy.SetPlayer(GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>());
			movement.deers[i] = deer.transform;
		}

		GameObject follower = new GameObject("follower");
		follower.AddComponent<CustomPath>().pathObject = Path("route", Vector3.zero, new Vector3(0, 0, 20), new Vector3(20, 0, 20)).gameObject;
	}

	/// <summary>
	/// Child 0 the model, child 1 the camera (hidden), then a body with a Rigidbody and a
	/// SphereCollider, and enemyhealth; hoMove on its path, or for RunFireRun iMove and PathToMove.
	/// </summary>
	private static Enemy MakeEnemy(string name, Enemy.EnemyType type, Vector3 position, string model)
	{
		GameObject player = GameObject.Find(GameConstants.SelectedWeaponName);
		GameObject enemy = new GameObject(name);
		enemy.transform.position = position;
		// The model must be child 0 and the camera child 1, because Step, Main and the tests read
		// them by index.
		Model(enemy, model, EnemyClips);
		Child(enemy, "camera").SetActive(false);
		GameObject body = Child(enemy, "body");
		body.AddComponent<Rigidbody>();
		body.AddComponent<SphereCollider>();
		Child(enemy, "enemyhealth");
		enemy.AddComponent<AudioSource>();
		// The path is a root object, not a child of the enemy, so a moving enemy does not carry
		// its waypoints along with it.
		PathManager path = Path(name + " path", position + new Vector3(0, 0, -5), position + new Vector3(0, 0, -10));
		Enemy script = enemy.AddComponent<Enemy>();
		// Neither mover starts here. hoMove waits with next = -1 until StartMove, iMove waits
		// until SetPath is handed a PathManager, and the script only gets the path's GameObject.
		if (type == Enemy.EnemyType.RunFireRun)
		{
			enemy.AddComponent<iMove>();
			script.PathToMove = path.gameObject;
		}
		else
		{
			enemy.AddComponent<hoMove>().pathContainer = path;
		}
		script.enemyType = type;
		script.SetPlayer(player.GetComponent<FPS>());
		script.myFPS = player;
		script.target_fps = player.transform;
		script.playerFiringPoint = GameObject.Find("playerFiringPoint");
		return script;
	}

	/// <summary>
	/// A model playing its default clip, the first of clips; every clip lasts 1 s.
	/// </summary>
	private static GameObject Model(GameObject owner, string name, params string[] clips)
	{
		GameObject model = Child(owner, name);
		Animation animation = model.AddComponent<Animation>();
		foreach (string clip in clips)
		{
			animation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
		}
		// clips must hold at least one name, because clips[0] chooses both the default clip and
		// the one playing at the start.
		animation.clip = animation[clips[0]].clip;
		animation.Play(clips[0]);
		return model;
	}

	private static PathManager Path(string name, params Vector3[] points)
	{
		GameObject path = new GameObject(name);
		foreach (Vector3 point in points)
		{
			Child(path, "point").transform.position = point;
		}
		PathManager manager = path.AddComponent<PathManager>();
		// Waypoints are read back by child index, so their order is the order of the arguments.
		// This holds because the new path object has no other children.
		manager.waypoints = Enumerable.Range(0, points.Length).Select(path.transform.GetChild).ToArray();
		return manager;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Setting the parent keeps the world position, and the next line places the child on the
		// parent, so its local position is zero and it moves with the parent.
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position;
		return child;
	}
}

public static class Program
{
	public static void Main()
	{
		// Each Step runs its seconds and then prints, so the times add up: the first two steps end
		// at 3 s and 6 s, and the other swat member's step ends at 12 s.
		Level.Build();
		FPS player = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
		Step("The level starts: the herd moves, the path follower travels", 3f);
		player.playerisfiring = true;
		Step("The player fires: RunAndFire crawls, StandAndFire recovers, RunFireRun follows its path", 3f);
		GameObject.Find("playerFiringPoint").GetComponent<ManSwitchingOnFiring>().otherSwatMember = true;
		Step("The other swat member fires: Stand walks; StandAndFire walks from 6.4 s", 6f);
		// A body hit takes SelectedWeaponKillPower, 2, from StandAndFire's health of 6, leaving 4.
		Find("StandAndFire").decreaseHealth();
		Step("StandAndFire is hit in the body", 0.5f);
		Step("StandAndFire recovers", 6f);
		// Each flag is set before the call whose branch it selects. wasHeadShot makes Stand's
		// decreaseHealth empty its health.
		Find("Stand").isHitInHead = true;
		GameConstants.wasHeadShot = true;
		Find("Stand").decreaseHealth();
		Find("Stand").HitMe();
		Find("RunAndFire").isHitInBody = true;
		Find("RunAndFire").HitMe();
		Find("RunFireRun").killByBlast = true;
		Find("RunFireRun").HitMe();
		Step("Stand is killed by a headshot, RunAndFire by a body shot, RunFireRun by a blast", 0.5f);
		Step("One second later", 1f);
		Step("Three seconds later", 2f);
		Find("deer0").HitMe();
		Step("deer0 is shot in the body", 1f);
		Transform deerModel = Find("deer0").transform.GetChild(0);
		System.Console.WriteLine("   deer0's model: x scale " + deerModel.localScale.x + ", texture " + deerModel.FindChild("RedDeer").renderer.material.mainTexture.name);
		Find("deer0").transform.GetChild(0).GetComponent<DeerAnimationScript>().DeerAnimationEvent(0);
		Step("deer0's death run ends with its animation event", 1.1f);
		GameConstants.isGamePaused = true;
		Step("The game is paused", 0.5f);
		GameConstants.isGamePaused = false;
		Step("The game is resumed", 0.1f);
		GameConstants.isGamePaused = true;
		Step("The game is paused again", 0.5f);
		// resumeAnimations is called while the game is still paused, before the flag is cleared.
		Enemy.resumeAnimations();
		GameConstants.isGamePaused = false;
		Step("Enemy.resumeAnimations()", 0);
		// Health is read before each second and compared after it, so a second with any drop
		// prints once with the new value. The loop ends once DoDamage sets isGameOver, after ten
		// 10-point hits from 100.
		for (float health = player.health; !GameConstants.isGameOver; health = player.health)
		{
			Engine.Run(1f);
			if (player.health < health)
			{
				System.Console.WriteLine("t = " + Time.time + " s: the Firing enemy hits the player, whose health is now " + player.health);
			}
		}
		Step("The player has no health left: the game is over", 10f);
	}

	private static Enemy Find(string name)
	{
		return GameObject.Find(name).GetComponent<Enemy>();
	}

	private static void Step(string what, float seconds)
	{
		// Run rounds the seconds to whole 1/64 s frames: 0.5 s is 32 frames and 1.1 s is 70
		// frames, or 1.09375 s. A step of 0 s runs no frames and only prints.
		Engine.Run(seconds);
		System.Console.WriteLine("== t = " + Time.time + " s: " + what);
		foreach (Enemy enemy in Object.FindObjectsOfType(typeof(Enemy)))
		{
			Transform model = enemy.transform.GetChild(0);
			// One state plays at a time, so this lists at most one name, with its speed, which the
			// pause tests expect to be 0 while the game is paused.
			string playing = string.Join(", ", model.animation.Cast<AnimationState>().Where(s => model.animation.IsPlaying(s.name)).Select(s => s.name + " x" + s.speed));
			System.Console.WriteLine("   " + enemy.gameObject.name + " at " + enemy.transform.position + ", model at " + model.position + ", facing " + enemy.transform.forward + ", playing [" + playing + "], health " + enemy.GetHealth());
		}
		FPS player = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
		System.Console.WriteLine("   player health " + player.health + ", kills " + player.totalKills + ", headshot text " + (GameObject.Find("HeadshotText2").transform.GetChild(0).gameObject.activeSelf ? "shown" : "hidden") + ", follower at " + GameObject.Find("follower").transform.position + ", game over " + GameConstants.isGameOver);
	}
}
