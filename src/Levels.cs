// The start's levels: what the scenes held in the editor, built in code from the project's scripts.
// Art and sound are blank placeholders: textures and clips with names only.
using UnityEngine;

/// <summary>
/// Builds each level's objects in code and hands the builders to Engine by level number: 0 for the
/// menu, 1 for a three-player arena and 2 for a two-player arena.
/// </summary>
public static class Levels
{
	/// <summary>
	/// Player prefixes, hive spots and colours share the index i; Arena and Names read these arrays
	/// up to count - 1, so count can be at most 3.
	/// </summary>
	static readonly string[] players = { "P1", "P2", "P3" };
	static readonly Vector3[] hives = { new Vector3(-6, 0.5f, -4), new Vector3(6, 0.5f, -4), new Vector3(0, 0.5f, 7) };
	static readonly Color[] colours = { new Color(1, 0.8f, 0), new Color(0.2f, 0.6f, 1), new Color(1, 0.3f, 0.5f) };

	/// <summary>
	/// Must run before Engine.Load, which calls the builder stored under the level number. The
	/// lambdas put off building an arena until its level loads, and registering the same number
	/// again replaces the earlier builder.
	/// </summary>
	public static void Register()
	{
		Engine.Register(0, Menu);
		Engine.Register(1, () => Arena(3));
		Engine.Register(2, () => Arena(2));
	}

	/// <summary>
	/// The menu always gets three waiters, whichever arena follows. waiters[i], readyTextures[i],
	/// startStrings[i] and readyOrNot[i] all refer to player i.
	/// </summary>
	static void Menu()
	{
		MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
		menu.waiters = new GUITexture[players.Length];
		menu.readyTextures = new Texture[players.Length];
		for (int i = 0; i < players.Length; i++)
		{
			menu.waiters[i] = new GameObject("Waiter " + players[i]).AddComponent<GUITexture>();
			menu.waiters[i].texture = new Texture(players[i] + " waiting");
			menu.readyTextures[i] = new Texture(players[i] + " ready");
		}
		menu.startStrings = Names("_Start", players.Length);
		menu.readyOrNot = new bool[players.Length];
		menu.start2PTime = 3;
	}

	/// <summary>
	/// Builds the ground, the rules object and the prefabs, then a bee with fist and honey bar, a
	/// hive and two score texts for each of the first count players. Objects passed to
	/// Engine.Prefab leave the scene and serve only as templates.
	/// </summary>
	static void Arena(int count)
	{
		GameObject ground = new GameObject("Ground");
		ground.tag = "Ground";
		// The ground is centred 0.5 below zero with a height of 1, so its top face lies at y = 0,
		// and its 40 by 40 top covers all three hives.
		ground.transform.position = new Vector3(0, -0.5f, 0);
		// A solid box with no Rigidbody, so falling bodies that overlap it stop gaining downward
		// speed in Engine's physics.
		Box(ground, new Vector3(40, 1, 40), false);

		GameObject fsm = new GameObject("FSM");
		Rules rules = fsm.AddComponent<Rules>();
		rules.musicSource = fsm.AddComponent<AudioSource>();
		rules.countIn = new AudioClip("count-in", 3.5f);
		rules.normalMusic = new AudioClip("normal music", 16);
		rules.intenseMusic = new AudioClip("intense music", 12);
		rules.lastTenSecondsMusic = new AudioClip("last ten seconds music", 4);
		rules.victoryMusic = new AudioClip("victory music", 6);
		rules.howMuchIsNeededToWin = 10;
		rules.extractionRate = 0.5f;
		rules.timeOfMatch = 60;
		rules.countInTime = 3;
		rules.minTimeBetweenFlowerSpawn = 2;
		rules.maxTimeBetweenFlowersSpawn = 4;
		rules.spawnIncreaserIncreaser = 0.05f;
		rules.distanceFromCentreMax = 4;
		rules.maxFlowersOnScreen = 4;
		rules.startPlayingEndMusicWhenSomeoneScoresThis = 5;
		// Start names exist only for the players in play: count 2 gives P1_Start and P2_Start.
		rules.startStrings = Names("_Start", count);
		rules.timerText = Text("Timer");
		rules.winScreen = new GameObject("Win screen").AddComponent<GUITexture>();
		rules.winScreen.enabled = false;
		// There are four win textures whatever the count: one for each of the three players plus a
		// tie.
		rules.winScreens = new[] { new Texture("P1 wins"), new Texture("P2 wins"), new Texture("P3 wins"), new Texture("Tie") };
		rules.beeper = new GameObject("Beeper").AddComponent<BeeperScript>();
		rules.beeper.gameObject.AddComponent<AudioSource>().clip = new AudioClip("beep", 0.2f);
		rules.controller = new GameObject("Controller").AddComponent<ControllerSetter>();
		// This array, like maxScores and currentScores below, is sized to count and gets its
		// entries at the end of each pass of the player loop.
		rules.controller.playerList = new BeeScript[count];
		rules.controller.shootStrings = Names("_Shoot", count);
		rules.controller.punchStrings = Names("_Punch", count);
		rules.maxScores = new GameObject[count];
		rules.currentScores = new GameObject[count];

		GameObject shot = new GameObject("Shot");
		shot.tag = "Projectile";
		shot.AddComponent<ProjectileScript>().frameSpeed = 8;
		Box(shot, new Vector3(0.3f, 0.3f, 0.3f), false);
		// With gravity on, a shot falls until its 0.3 box overlaps the ground. The overlap needs
		// |y + 0.5| * 2 < 1.3, so falling stops once the shot's centre drops below y = 0.15.
		shot.AddComponent<Rigidbody>().useGravity = true;
		shot.AddComponent<Renderer>();
		// Taken out of the scene once complete; each bee keeps this object as its projectile.
		Engine.Prefab(shot);

		GameObject pollen = new GameObject("Pollen");
		pollen.tag = "Pollen";
		PollenScript pollenScript = pollen.AddComponent<PollenScript>();
		pollenScript.pollenValue = 0.25f;
		pollenScript.minAwakeTime = 10;
		pollenScript.maxAwakeTime = 15;
		// A trigger, so pollen raises trigger messages rather than collision messages; with
		// gravity on, it still settles on the solid ground.
		Box(pollen, new Vector3(0.3f, 0.3f, 0.3f), true);
		pollen.AddComponent<Rigidbody>().useGravity = true;
		pollen.AddComponent<ParticleSystem>();
		// The pick-up zone is a child centred on the pollen, and its 3 by 3 by 3 trigger reaches
		// 1.5 out on each side. Engine.Prefab and Instantiate carry children along with the
		// pollen.
		GameObject zone = Child(pollen, "Pick-up zone", Vector3.zero);
		zone.AddComponent<PickUpZone>().howFastToMoveTowards = 4;
		Box(zone, new Vector3(3, 3, 3), true);
		Engine.Prefab(pollen);

		// The two flower prefabs differ only in name and pollen amounts: the Daisy (i = 0) gets 3
		// to 6 and the Tulip (i = 1) gets 4 to 7.
		rules.flowerPrefab = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			rules.flowerPrefab[i] = new GameObject(i == 0 ? "Daisy" : "Tulip");
			FlowerScript flower = rules.flowerPrefab[i].AddComponent<FlowerScript>();
			// Each flower refers to the pollen prefab, which by now stands outside the scene.
			flower.pollenPrefab = pollen;
			flower.minPollenAmount = 3 + i;
			flower.maxPollenAmount = 6 + i;
			flower.minPollenForce = 1.5f;
			flower.maxPollenForce = 3;
			flower.timeToEject = 1;
			flower.howLongItsAroundForTime = 4;
			flower.spawnHere = new Vector3(0, 1, 0);
			flower.shrinkSpeed = new Vector3(-1, -1, -1);
			Engine.Prefab(rules.flowerPrefab[i]);
		}

		GameObject honeyFly = new GameObject("Honey fly");
		honeyFly.AddComponent<ParticleSystem>().startLifetime = 1;
		honeyFly.AddComponent<HoneyFlyParticlesScript>();
		Engine.Prefab(honeyFly);

		for (int i = 0; i < count; i++)
		{
			string player = players[i];
			GameObject bee = new GameObject("Bee " + player);
			bee.tag = "Bee";
			// Each bee starts halfway from the centre toward its hive on x and z: P1's hive at
			// (-6, 0.5, -4) puts P1's bee at (-3, 0.5, -2).
			bee.transform.position = new Vector3(hives[i].x / 2, 0.5f, hives[i].z / 2);
			BeeScript beeScript = bee.AddComponent<BeeScript>();
			bee.AddComponent<Rigidbody>();
			// Gravity is not switched on for the bee, as it is for the shot and the pollen. At y =
			// 0.5 the bee's 0.8-high box misses the ground, since |0.5 + 0.5| * 2 = 2 is not below
			// 0.8 + 1 = 1.8.
			Box(bee, new Vector3(1.2f, 0.8f, 1.2f), false);
			beeScript.animator = bee.AddComponent<Animator>();
			beeScript.myID = i;
			beeScript.normalSpeed = 6;
			beeScript.speedWhenStraffing = 3;
			beeScript.projectile = shot;
			beeScript.shootForce = 12;
			beeScript.betweenShotsTime = 0.5f;
			beeScript.costOfShooting = -0.5f;
			beeScript.stickDrag = 40;
			beeScript.stickTime = 3;
			beeScript.unstickSpeedOnInput = 0.5f;
			beeScript.squashAmount = new Vector3(0.8f, 0.8f, 1.3f);
			beeScript.squashSpeed = 0.2f;
			beeScript.pollenPrefab = pollen;
			beeScript.minPollenForce = 2;
			beeScript.maxPollenForce = 4;
			beeScript.pollenSpawnThisFarAwayFromPlayer = 0.5f;
			// The shot flies out behind the bee (-z), so the spot sits there, clear of the bee's box.
			beeScript.shootingSpot = Child(bee, "Shooting spot " + player, new Vector3(0, 0.5f, -1.2f)).transform;
			beeScript.messMesh = Child(bee, "Mess " + player, Vector3.zero).AddComponent<SkinnedMeshRenderer>();
			beeScript.messMesh.enabled = false;

			// The fist sits 1.2 ahead of the bee on +z, opposite the shooting spot.
			beeScript.myFist = Child(bee, "Fist " + player, new Vector3(0, 0, 1.2f));
			FistScript fist = beeScript.myFist.AddComponent<FistScript>();
			fist.myBee = beeScript;
			fist.howLongEnabledTime = 0.3f;
			fist.punchForce = -1;
			fist.punchSounds = new[] { new AudioClip("punch 1", 0.3f), new AudioClip("punch 2", 0.3f), new AudioClip("punch 3", 0.3f) };
			beeScript.myFist.AddComponent<AudioSource>();
			// The fist's trigger starts disabled, and Engine's physics takes in only enabled
			// colliders, so the fist meets nothing until it is enabled.
			Box(beeScript.myFist, new Vector3(1.2f, 1, 1.2f), true).enabled = false;

			// Each player gets a bar with its own chunk prefabs, named after the player and taken
			// out of the scene as templates.
			HoneyBarScript bar = new GameObject("Honey bar " + player).AddComponent<HoneyBarScript>();
			bar.gameObject.AddComponent<AudioSource>().clip = new AudioClip("chunk filled", 0.3f);
			bar.totalChunks = 5;
			bar.chunkPrefab = new GameObject(player + " chunk");
			bar.chunkPrefab.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 16, 32);
			bar.overChunkPrefab = new GameObject(player + " chunk light");
			bar.overChunkPrefab.AddComponent<GUITexture>();
			Engine.Prefab(bar.chunkPrefab);
			Engine.Prefab(bar.overChunkPrefab);
			// The bars sit side by side near the top: x starts at 0.1, 0.45 and 0.8 for P1, P2 and
			// P3.
			bar.chunkPosStart = new Vector3(0.1f + 0.35f * i, 0.9f, 0);
			bar.spacing = new Vector2(0.03f, 0.06f);
			bar.unlit = new Texture("unlit");
			bar.lit = new Texture("lit");
			bar.shrinkSpeed = 0.2f;
			beeScript.myHoneyBar = bar;

			GameObject hive = new GameObject("Hive " + player);
			hive.transform.position = hives[i];
			BaseScript hiveScript = hive.AddComponent<BaseScript>();
			hive.AddComponent<AudioSource>().clip = new AudioClip("honey in", 0.3f);
			Box(hive, new Vector3(3, 3, 3), true);
			// The hive links back to the rules object and to its own bee, and takes the player's
			// colour by the same index.
			hiveScript.FSM = rules;
			hiveScript.myBee = bee;
			hiveScript.hiveModel = Child(hive, "Hive model " + player, Vector3.zero);
			hiveScript.minSize = 0.1f;
			hiveScript.maxSize = 2;
			hiveScript.scaleSpeed = 0.1f;
			hiveScript.startUpGrowTime = 1;
			hiveScript.minStartUpGrowSpeed = 0.5f;
			hiveScript.maxStartUpGrowSpeed = 1;
			hiveScript.honeyFlyParticles = honeyFly;
			hiveScript.theColour = colours[i];

			// Fills slot i of the count-sized arrays, so every slot is set by the end of the loop.
			rules.controller.playerList[i] = beeScript;
			rules.maxScores[i] = Text("Hive " + player + " max");
			rules.currentScores[i] = Text("Hive " + player + " score");
		}
	}

	/// <summary>
	/// Gives one name per player in order, prefix plus suffix, so Names("_Shoot", 2) gives P1_Shoot
	/// and P2_Shoot. A count above 3 runs past players and throws.
	/// </summary>
	static string[] Names(string suffix, int count)
	{
		string[] names = new string[count];
		for (int i = 0; i < count; i++)
		{
			names[i] = players[i] + suffix;
		}
		return names;
	}

	/// <summary>
	/// Returns the object rather than its GUIText, so callers store the object and reach the text
	/// through it.
	/// </summary>
	static GameObject Text(string name)
	{
		GameObject text = new GameObject(name);
		text.AddComponent<GUIText>();
		return text;
	}

	/// <summary>
	/// The parent is set before the local position, so the offset is measured from the parent.
	/// Joining the parent's children list is what lets Engine.Prefab and Instantiate take the child
	/// along.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	/// <summary>
	/// Adds a box collider of the given full size, centred on the owner's position, and returns it
	/// so a caller can adjust it further, as the fist does.
	/// </summary>
	static Collider Box(GameObject owner, Vector3 size, bool isTrigger)
	{
		Collider box = owner.AddComponent<Collider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}
}
