// Level scenes 9-39, and the level body the tutorial scenes 3-8 share: the objects and inspector values a level scene holds.
using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

public static class LevelScenes
{
	/// <summary>
	/// Waves by scene index: waves split by '|', each the ship types it spawns in turn (NewShip.ShipType values,
	/// which index the spawner's prefabs and ShipsCounter's kinds): 0 pirate, 1 defensive and 2 fast pirate
	/// (escorts), 3 thief, 4 combo, 5 big boss, 6 diver, 7 icebreaker, 8 dragon, 9-13 krakens (13 papa),
	/// 15 kamikaze, 17 serpent. Each chapter brings in the enemy its loading tip names; a last wave of four or more
	/// keeps Scenario's "three left and none in sight" shortcut from ending a level between waves.
	/// </summary>
	static readonly string[] waves =
	{
		"| 0 | 0 0 0 0", "0 | 3 0 3 0", "0 4 | 3 0 4 0", "0 | 3 0 0 3", "0 3 | 9 | 0 0 3 3", "0 0 | 3 3 0 0",   // 3-8 tutorials (Tutorial1: wave 1 is its bonus chain, no ships; wave 3 asks the steering)
		"0 0 | 0 3 | 0 0 3 0", "0 3 | 1 3 0 | 0 6 0 3", "0 6 | 3 1 3 | 6 0 6 3",   // chapter 1: the diver
		"1 3 6 | 4 0 | 6 6 3 0", "4 3 | 6 1 3 | 9 | 0 6 4 3", "2 3 6 | 4 4 6 | 5 0 0 6",
		"0 7 | 3 1 3 | 7 0 3 0", "7 3 | 4 6 7 | 0 0 3 7", "1 3 7 | 7 4 | 10 | 7 0 3 4",   // chapter 2: the icebreaker
		"2 3 3 | 7 7 6 | 4 0 7 3", "7 4 3 | 11 | 7 6 1 3", "7 7 0 | 4 3 1 | 5 7 0 3",
		"0 8 | 3 1 3 | 8 0 3 0", "8 3 | 4 7 8 | 0 6 3 8", "1 3 8 | 8 4 | 12 | 8 0 3 4",   // chapter 3: the dragon
		"2 3 8 | 7 6 8 | 4 4 0 8", "8 8 3 | 9 10 | 7 6 8 3", "8 4 3 | 1 3 8 | 5 8 7 3",
		"0 15 | 3 1 15 | 15 0 3 0", "15 3 | 4 15 6 | 17 0 15 3", "17 1 3 | 15 3 | 8 15 7 3",   // chapter 4: kamikaze, serpent
		"15 15 3 | 11 12 | 17 0 15 3", "4 15 6 | 7 8 15 | 17 | 5 15 3 0", "15 3 1 | 17 8 | 13 | 5 15 3 4",
		"0 0 0 | 9 10 | 5 0 3 0", "2 2 3 | 4 4 3 | 5 2 3 2", "6 6 | 7 7 | 8 8 6 7", "11 12 | 13 | 9 10 11 12",   // extras
		"15 15 15 | 17 | 5 15 3 0", "3 3 3 | 4 4 | 1 3 2 3", "5 6 7 8 | 13 | 17 5 15 3"
	};


	/// <summary>Island layouts, 9 x 9 blocks round block (20, 20): '#' land, 'P' a golden port thieves load at.</summary>
	static readonly string[][] islands =
	{
		new[] { ".........", "...PPP...", "..P###P..", ".P#####P.", ".P#####P.", ".P#####P.", "..P###P..", "...PPP...", "........." },
		new[] { ".........", "..P...P..", ".P##.##P.", ".P##.##P.", "...###...", ".P##.##P.", ".P##.##P.", "..P...P..", "........." },
		new[] { "....P....", "...P#P...", "..P###P..", "..P###P..", ".P#####P.", "..P###P..", "..P###P..", "...P#P...", "....P...." }
	};

	/// <summary>The map: 40 x 40 blocks of 20 units, so the island sits at (400, 0, 400) and ships spawn on a ring round it.</summary>
	public const int MAP_SIZE = 40;
	public static readonly Vector3 CENTER = new Vector3(400f, 0f, 400f);

	public static void Register()
	{
		LevelPrefabs.Register();
		for (int i = (int)Loader.Level.Level1; i <= (int)Loader.Level.LevelExtra7; i++)
		{
			int index = i;
			Engine.RegisterScene(index, () => BuildLevel(index, typeof(Scenario)));
		}
	}

	/// <summary>Builds level scene index with a scenario of scenarioType (Scenario, or a tutorial's) and returns it.</summary>
	public static Scenario BuildLevel(int index, Type scenarioType)
	{
		string[] waveList = waves[index - (int)Loader.Level.Tutorial1].Split('|');
		Scenario scenario = (Scenario)Obj("Scenario").AddComponent(scenarioType);
		scenario.OptimumFinishTimeSec = 40f * waveList.Length;

		// The world camera, then the HUD, scores and sounds: the Player, the ships and the bonuses find them when they wake.
		Camera cam = MainCamera();
		cam.transform.position = new Vector3(400f, 180f, 250f);
		cam.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
		PlayerCamera playerCamera = cam.gameObject.AddComponent<PlayerCamera>();
		playerCamera.area = Make<CameraArea>("CameraArea", null, new Vector3(390f, 0f, 390f));
		playerCamera.area.area = new Vector2(800f, 800f);
		LevelHud.Build(playerCamera);
		Make<ScoresController>("ScoresController");
		// A second track for the big boss and the papa kraken (AmbientSoundController.ChangeMusic(1)).
		AmbientSoundController ambient = Sounds().GetComponentInChildren<AmbientSoundController>();
		AudioSource boss = Make<AudioSource>("BossMusic", ambient.transform);
		boss.clip = Blank<AudioClip>("boss");
		boss.clip.length = 120f;
		ambient.musics.Add(boss);

		Map map = Make<Map>("Map");
		map.ports = new List<Block>();
		map.Resize(MAP_SIZE, MAP_SIZE);
		string[] island = islands[index % islands.Length];
		for (int r = 0; r < island.Length; r++)
			for (int c = 0; c < island[r].Length; c++)
			{
				Block b = map.GetBlock(16 + c, 24 - r);
				b.close = island[r][c] == '#';
				b.goldenPort = island[r][c] == 'P';
			}

		World world = Make<World>("World", null, CENTER);
		world.radius = 400f;
		world.ships = new List<Ship>();
		world.targets = new List<Target>();
		world.thiefTargets = new List<Target>();
		world.island = Obj("Island", world.transform);
		Target land = world.island.AddComponent<Target>();
		land.entity = world.island.transform;
		land.material = MaterialType.Type.Ground;
		world.island.AddComponent<Island>().radius = 30f;
		GoldChest chest = Make<GoldChest>("GoldChest", world.island.transform, new Vector3(0f, 2f, 0f));
		chest.scores = chest.gameObject.AddComponent<Scores>();
		chest.scores.scores = 10;
		scenario.goldChest = chest;

		world.playerSpawner = Make<HeroSpawner>("HeroSpawner", world.transform, new Vector3(0f, 0f, -150f));
		world.playerSpawner.objects = new GameObject[] { LevelPrefabs.hero };
		world.krakenSpawner = Make<KrakenSpawner>("KrakenSpawner", world.transform);
		world.krakenSpawner.radius = 50f;
		world.krakenSpawner.objects = new GameObject[] { LevelPrefabs.enemies[(int)NewShip.ShipType.KRAKENPINK] };
		world.krakenSpawner.spawnEffect = world.krakenSpawner.spawnEffectLow = LevelPrefabs.effect;

		Spawner spawner = Make<Spawner>("Spawner", world.transform);
		spawner.radius = 340f;
		spawner.objects = LevelPrefabs.enemies;
		scenario.waves = new List<Wave>();
		foreach (string line in waveList)
		{
			Wave wave = Make<Wave>("Wave" + (scenario.waves.Count + 1), world.transform);
			wave.index = scenario.waves.Count + 1;
			wave.shipsNrs = new List<int>();
			foreach (string nr in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
				wave.shipsNrs.Add(int.Parse(nr));
			wave.shipsCount = wave.shipsNrs.Count;
			wave.spawner = spawner;
			wave.duration = 20f + 5f * wave.shipsCount;
			scenario.waves.Add(wave);
		}
		scenario.wavesCount = scenario.waves.Count;

		ShipLight light = Make<ShipLight>("PlayerLight");
		light.bIsPlayer = true;
		light.firstPlane = Obj("LightPlane1", light.transform);
		light.secondPlane = Obj("LightPlane2", light.transform);
		foreach (GameObject plane in new[] { light.firstPlane, light.secondPlane })
			plane.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.6f, 0.8f, 1f, 0.5f));

		Player player = Make<Player>("Player");
		player.playerCamera = playerCamera;
		return scenario;
	}
}
