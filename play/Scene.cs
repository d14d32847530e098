// Does the engine's part: builds the game's scene in code, as Unity would load it, and turns typed
// commands into the taps and devices that Unity would deliver.
using System;
using System.Globalization;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

public static class Scene
{
	public static GameObject player, cam, world;
	static UILabel ammo;

	/// <summary>
	/// Starts from an empty engine, so a second call gives a fresh scene; PlayerPrefs are kept, so
	/// a saved best score and currency carry over.
	/// </summary>
	public static void Build(bool gyroscope)
	{
		Engine.Clear();
		// Must follow Engine.Clear, which resets it to false.
		SystemInfo.supportsGyroscope = gyroscope;

		// AddComponent runs no Awake here. The frame at the end wakes the active behaviours once
		// all fields below are set, which is why SoundPlayer can find the AudioSource added after
		// it.
		GameObject main = new GameObject("Game");
		GGGame game = main.AddComponent<GGGame>();
		GGSelect select = main.AddComponent<GGSelect>();
		GyroChecker checker = main.AddComponent<GyroChecker>();
		main.AddComponent<SoundPlayer>();
		main.AddComponent<AudioSource>();
		BestScore best = main.AddComponent<BestScore>();
		main.AddComponent<RewardedVideoController>();
		game.startLeftTime = 60;

		select.selectContainer = new GameObject("Select");
		// Indexes match gameItems below, so item 1 brings out gameItems[1] in the tests.
		select.selectItems = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			select.selectItems[i] = Child(select.selectContainer, "Item", Vector3.zero);
			select.selectItems[i].SetActive(false);
		}
		select.controlContainer = new GameObject("Controls");
		checker.gyroObject = Child(select.controlContainer, "Gyro", Vector3.zero);
		// Run's gyro command refuses taps while this Collider is disabled.
		checker.gyroObject.AddComponent<Collider>();
		checker.gyroLabel = Child(select.controlContainer, "GyroLabel", Vector3.zero);
		checker.gyroLabel.SetActive(false);
		select.gameContainer = new GameObject("GameUI");
		game.timerLabel = Label(select.gameContainer);
		game.scoreLabel = Label(select.gameContainer);
		ammo = Label(select.gameContainer);
		best.bestLabel = Label(select.gameContainer);
		best.scoreLabels = new UILabel[] { game.scoreLabel };
		select.endGameContainer = new GameObject("EndGame");
		select.endGameContainer.SetActive(false);
		select.JoyStick = new GameObject("JoyStick");

		player = new GameObject("Player");
		player.tag = "Player";
		// At y 1 its 2-high box ends at the ground's top, y 0, which Overlaps doesn't count, so
		// standing sends no trigger.
		player.transform.position = new Vector3(0, 1, 0);
		Box(player, new Vector3(1, 2, 1)).isTrigger = true;
		player.AddComponent<Rigidbody>();
		game.player = player;
		// World height 1.6; with shot points 0.5 ahead, the muzzle sits at (0, 1.6, 0.5).
		cam = Child(player, "Camera", new Vector3(0, 0.6f, 0));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		checker.touchScript = cam.AddComponent<TouchPad>();
		checker.touchScript.enabled = false;
		checker.gyroScript = cam.AddComponent<GyroController>();
		checker.gyroScript.enabled = false;

		GameObject fire = new GameObject("Fire");
		// A prefab is skipped by Update, physics and searches; only its Instantiate copies act.
		Engine.Prefab(fire);
		fire.AddComponent<Fire>().maxSize = 2;
		fire.AddComponent<ParticleSystem>();
		GameObject bullet = new GameObject("Bullet");
		Engine.Prefab(bullet);
		Bullet shot = bullet.AddComponent<Bullet>();
		shot.newScale = 2;
		shot.lifeTime = 4;
		shot.slimeSound = new AudioClip { name = "slime", length = 1 };
		shot.firePrefab = fire;
		shot.lavaMesh = Child(bullet, "Lava", Vector3.zero);
		// The ground test expects x and z to grow about 0.5 a second from here while y stays 0.1.
		shot.lavaMesh.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		bullet.AddComponent<Rigidbody>();
		Box(bullet, new Vector3(0.2f, 0.2f, 0.2f));

		game.gameItems = new GameObject[3];
		GunType[] types = { GunType.automate, GunType.shootgun, GunType.lavagun };
		int[] rounds = { 30, 6, 0 };
		float[] bursts = { 0.1f, 0.05f, 0.2f }, spreads = { 0, 5, 0 };
		for (int i = 0; i < 3; i++)
		{
			game.gameItems[i] = Child(cam, types[i].ToString(), Vector3.zero);
			game.gameItems[i].SetActive(false);
			Weapon weapon = game.gameItems[i].AddComponent<Weapon>();
			weapon.gunType = types[i];
			weapon.shotPoint = Child(game.gameItems[i], "ShotPoint", new Vector3(0, 0, 0.5f));
			weapon.bulletPrefabs = new GameObject[] { bullet };
			weapon.bulletSpeed = 2500;
			weapon.maxMagazineAmmo = rounds[i];
			weapon.burstRate = bursts[i];
			weapon.randomSpreadX = weapon.randomSpreadY = spreads[i];
			weapon.shotSound = new AudioClip { name = "shot", length = 0.1f };
			weapon.reloadSound = new AudioClip { name = "reload", length = 1.5f };
			// All three guns share the label that Status reports as ammo.
			weapon.ammoLabel = ammo;
		}

		world = new GameObject("World");
		// Hidden until play, so nothing under it wakes, collides or is hit by a ray before then.
		world.SetActive(false);
		game.gameWorld = world;
		Box(Child(world, "Ground", new Vector3(0, -0.5f, 0)), new Vector3(100, 1, 100));
		for (int i = 0; i < 3; i++)
		{
			// x is -5, 0 and 5; the middle box spans heights 0.5 to 2.5, straight down the
			// camera's line at 1.6.
			GameObject model = Child(world, "Target", new Vector3(i * 5 - 5, 1.5f, 15));
			model.tag = "Target";
			Box(model, new Vector3(2, 2, 2)).isTrigger = true;
			Target target = model.AddComponent<Target>();
			target.SR = model.AddComponent<SpriteRenderer>();
			target.enemy = new Sprite[] { new Sprite(), new Sprite() };
			target.peace = new Sprite[] { new Sprite(), new Sprite() };
			target.TS = Child(world, "TargetSpawn", model.transform.position).AddComponent<TargetSpawn>();
			target.TS.targetModel = model;
			target.TS.target = target;
			target.TS.timeToRespawn = 3;
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject border = Child(world, "Border", Vector3.zero);
			border.transform.eulerAngles = new Vector3(0, i * 90, 0);
			// Yaw 0, 90, 180 and 270 put the walls at z -40, x -40, z 40 and x 40.
			border.transform.position = border.transform.forward * -40;
			Box(border, i % 2 == 0 ? new Vector3(100, 10, 1) : new Vector3(1, 10, 100)).isTrigger = true;
			// The tests expect a walk of 40 along x into the wall at x 40 to end at x 30.
			border.AddComponent<PlayerRespawner>().respDistanceFromBorder = 10;
		}
		Engine.Frame(0.02f);
	}

	static GameObject Child(GameObject parent, string name, Vector3 position)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.position = parent.transform.position + position;
		return child;
	}

	static Collider Box(GameObject owner, Vector3 size)
	{
		Collider box = owner.AddComponent<Collider>();
		box.size = size;
		return box;
	}

	static UILabel Label(GameObject container)
	{
		return Child(container, "Label", Vector3.zero).AddComponent<UILabel>();
	}

	// Runs one typed command; returns a line to show instead of the status where it can't be done.
	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			// An empty line falls through to unknown command.
			switch (words.Length == 0 ? "" : words[0])
			{
				case "left": GGSelect.Instance.SwitchLeft(); break;
				case "right": GGSelect.Instance.SwitchRight(); break;
				case "next": GGSelect.Instance.ShowSelectControls(); break;
				case "touch": GyroChecker.Instance.SelectTouch(); break;
				case "gyro":
					if (!GyroChecker.Instance.gyroObject.GetComponent<Collider>().enabled)
						return "the gyro option takes no taps: this device has no gyroscope";
					GyroChecker.Instance.SelectGyro();
					break;
				case "play": GGSelect.Instance.LoadGame(); break;
				case "fire": GGGame.Instance.Fire(); break;
				case "release": GGGame.Instance.StopFire(); break;
				// Yaw first, pitch second, roll reset: aim 0 30 sets (30, 0, 0), looking 30
				// degrees down.
				case "aim": cam.transform.eulerAngles = new Vector3(Number(words, 2), Number(words, 1), 0); break;
				case "walk": Walk(new Vector3(Number(words, 1), 0, Number(words, 2))); break;
				// Radians a second, kept until changed: tilt 0.5 -1 held for a second turns the
				// camera to about (-28.65, 57.3).
				case "tilt": Input.gyro.rotationRateUnbiased = new Vector3(Number(words, 1), Number(words, 2), 0); break;
				case "wait":
					// Fifty frames of 0.02 seconds for each second, rounded: wait 0.5 runs 25
					// frames, and wait 0.001 or a negative time runs none.
					for (int i = (int)Math.Round(Number(words, 1) * 50); i > 0; i--)
						Engine.Frame(0.02f);
					break;
				default: return "unknown command: " + line;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return words[0] + " needs a number";
		}
		return null;
	}

	static float Number(string[] words, int index)
	{
		// Invariant culture, so 0.5 parses with a dot under any locale.
		return float.Parse(words[index], CultureInfo.InvariantCulture);
	}

	// As the joystick would: 5 units a second, a frame at a time.
	static void Walk(Vector3 way)
	{
		// Ten frames a unit plus one: walk 3 4 covers 5 units in 51 frames, which is 1.02 seconds.
		int frames = (int)(way.magnitude * 10) + 1;
		for (int i = 0; i < frames; i++)
		{
			// Moves the transform, not the body, so the border triggers are checked at every step.
			player.transform.position += way * (1f / frames);
			Engine.Frame(0.02f);
		}
	}

	public static string Status()
	{
		GGSelect select = GGSelect.Instance;
		// The first active container wins, in the order over, game, controls, select.
		string screen = select.endGameContainer.activeSelf ? "over" : select.gameContainer.activeSelf ? "game" : select.controlContainer.activeSelf ? "controls" : "select";
		int flying = 0;
		float puddle = 0;
		// Only active copies count, not the prefab; puddle is the widest lava scale, or 0 with no
		// bullets.
		foreach (Bullet bullet in Object.FindObjectsOfType<Bullet>())
		{
			if (bullet.GetComponent<Rigidbody>().velocity.magnitude > 0)
				flying++;
			puddle = Math.Max(puddle, bullet.lavaMesh.transform.localScale.x);
		}
		AudioSource audio = SoundPlayer.Instance.GetComponent<AudioSource>();
		string sounds = "";
		foreach (AudioClip clip in audio.played)
			sounds += " " + clip.name;
		// Clearing makes each status list only the sounds since the last one, and it empties the
		// list that the tests read.
		audio.played.Clear();
		return string.Format(CultureInfo.InvariantCulture, "screen={0} item={1} timer={2} score={3} ammo={4} best={5} currency={6} targets={7} bullets={8} puddle={9:0.00} fires={10} player={11} camera={12} gyro={13} sounds:{14}",
			screen, select.itemIndex, GGGame.Instance.timerLabel.text, GGGame.Instance.scoreLabel.text, ammo.text,
			BestScore.Instance.bestLabel.text, PlayerPrefs.GetInt("Currency"), Object.FindObjectsOfType<Target>().Length, flying, puddle,
			Object.FindObjectsOfType<Fire>().Length, player.transform.position, cam.transform.eulerAngles, Input.gyro.enabled ? "on" : "off", sounds);
	}
}
