// The prefabs a level loads or spawns: the hero ship, each enemy kind, projectiles, bonuses, HUD markers, the InGameUI.
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

/// <summary>
/// Register builds every level prefab once. The builders share the static effect, labels, markers,
/// bonuses and balls, so those must exist before any ship that references them.
/// </summary>
public static class LevelPrefabs
{
	/// <summary>The wave spawners' prefabs, indexed by NewShip.ShipType (the numbers the waves list).</summary>
	public static GameObject[] enemies;
	/// <summary>
	/// effect is the single generic effect prefab that every die, hit, crash and explosion slot
	/// below points at.
	/// </summary>
	public static GameObject hero, effect;

	/// <summary>
	/// These shared prefabs are filled by Register and read by the builders; they stay null until
	/// Register has run.
	/// </summary>
	static GameObject label, bonusLabel, goldBonus, scoreBonus, shipPoint, goldPoint, bossPoint, krakenPoint, enemyBall, heroBall;

	/// <summary>
	/// Builds in dependency order. First comes effect, which everything references, then the labels
	/// and markers read by Hull and Enemy, then the bonuses ShipGoods holds. Next come the two
	/// balls, since Cannon tells hero from enemy by comparing with heroBall, and only then the
	/// hero, the enemies and the in-game UI.
	/// </summary>
	public static void Register()
	{
		effect = Effect("Effect");
		// Damage labels live 1.5 and rise at 20, while bonus labels live 4 and rise at 1.
		label = DescrLabel("DamageLabel", 1.5f, 20f);
		bonusLabel = DescrLabel("BonusLabel", 4f, 1f);
		shipPoint = Marker("ShipPoint");
		goldPoint = Marker("GoldShipPoint");
		bossPoint = Marker("BossShipPoint");
		krakenPoint = Marker("KrakenPoint");
		// The gold bonus passes 0 scores, so it gets no Scores component, while the score bonus
		// gives 50.
		goldBonus = Bonus<GoldBonus>("GoldBonus", 0, 15f);
		scoreBonus = Bonus<Bonus>("ScoreBonus", 50, 10f);

		// Enemy barrels are level (their aim is a ray at the hero's hull), so their balls fly faster and flatter.
		enemyBall = Ball<Cannonball>("EnemyCannonball", 8f, 60f);
		// Mount sets downFactor to 1 for every Cannonball, so this lower value only holds because
		// it is assigned after Ball returns.
		enemyBall.GetComponent<Cannonball>().downFactor = 0.5f;
		heroBall = Ball<Cannonball>("Cannonball", 25f, 40f);
		hero = Hero();

		// Slots are indexed by casting ShipType, so every value used must be below 18, and slots
		// no builder fills stay null.
		enemies = new GameObject[18];
		enemies[(int)NewShip.ShipType.PIRATE] = Pirate("Pirate", NewShip.ShipType.PIRATE, 16f, 100f, 100, false);
		enemies[(int)NewShip.ShipType.PIRATEDEF] = Pirate("PirateDef", NewShip.ShipType.PIRATEDEF, 14f, 150f, 150, true);
		enemies[(int)NewShip.ShipType.PIRATEFAST] = Pirate("PirateFast", NewShip.ShipType.PIRATEFAST, 22f, 80f, 150, true);
		enemies[(int)NewShip.ShipType.THIEF] = Thief();
		enemies[(int)NewShip.ShipType.COMBO] = Combo();
		enemies[(int)NewShip.ShipType.BIGBOSS] = Boss();
		enemies[(int)NewShip.ShipType.DIVER] = Diver();
		enemies[(int)NewShip.ShipType.ICEBREAKER] = IceBreaker();
		enemies[(int)NewShip.ShipType.DRAGON] = Dragon();
		// global:: is needed because this class has a method named Kraken that would otherwise
		// hide the type. The five krakens differ here only in kind and health.
		enemies[(int)NewShip.ShipType.KRAKENPINK] = Kraken("KrakenPink", NewShip.ShipType.KRAKENPINK, global::Kraken.KrakenTypes.Pink, 300f);
		enemies[(int)NewShip.ShipType.KRAKENPURPLE] = Kraken("KrakenPurple", NewShip.ShipType.KRAKENPURPLE, global::Kraken.KrakenTypes.Purple, 400f);
		enemies[(int)NewShip.ShipType.KRAKENBLUE] = Kraken("KrakenBlue", NewShip.ShipType.KRAKENBLUE, global::Kraken.KrakenTypes.Blue, 500f);
		enemies[(int)NewShip.ShipType.KRAKENGREEN] = Kraken("KrakenGreen", NewShip.ShipType.KRAKENGREEN, global::Kraken.KrakenTypes.Green, 500f);
		enemies[(int)NewShip.ShipType.KRAKENPAPA] = Kraken("KrakenPapa", NewShip.ShipType.KRAKENPAPA, global::Kraken.KrakenTypes.Papa, 1500f);
		enemies[(int)NewShip.ShipType.KAMIKAZE] = Kamikaze();
		enemies[(int)NewShip.ShipType.SERPENTINE] = Serpent();

		GameObject ui = Engine.CreatePrefab("InGameUI");
		InGameUIController controller = Make<InGameUIController>("InGameUIController", ui.transform);
		controller.tag = "InGameUIController";
		// TutorialScreen is read right after Fill, so it must be set by then, or these lines
		// throw.
		Fill(controller);
		// The keyboard help a tutorial opens (ShowHelpScreen) until a key is pressed.
		controller.TutorialScreen.layer = NGUI;
		Label("HelpText", controller.TutorialScreen.transform, 0f, 0f, "Steer your ship, sink the enemy with your cannons and keep your gold safe.\nPress any key to sail.");
		controller.TutorialScreen.SetActive(false);
		// The controller and its help screen are built on the prefab first, and the prefab is
		// registered under InGameUI only at the end.
		Engine.RegisterPrefab("InGameUI", ui);
	}

	// ---- art and small prefabs

	/// <summary>A blank mesh of the given size (so renderer bounds are real) and a renderer with its own material.</summary>
	static GameObject Art(GameObject go, Vector3 size)
	{
		Mesh mesh = Blank<Mesh>(go.name);
		// The two vertices are opposite corners, so the mesh bounds are exactly size, centred on
		// the object. For example, (10, 6, 30) gives bounds from (-5, -3, -15) to (5, 3, 15).
		mesh.vertices = new Vector3[] { -size / 2f, size / 2f };
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		// Each call makes a new Material, so tinting one renderer's sharedMaterial, as the enemy
		// lights do, leaves every other object unchanged.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		return go;
	}

	static GameObject Effect(string name)
	{
		GameObject go = Engine.CreatePrefab(name);
		go.AddComponent<AutoDestroy>().destroyTime = 1.5f;
		return go;
	}

	static GameObject DescrLabel(string name, float lifeTime, float upSpeed)
	{
		GameObject go = Engine.CreatePrefab(name);
		BonusDescr d = go.AddComponent<BonusDescr>();
		GameObject text = Obj("Text", go.transform);
		// BonusDescr drives a TextMesh on a child named Text, which that child's MeshRenderer
		// draws.
		d.textMesh = text.AddComponent<TextMesh>();
		text.AddComponent<MeshRenderer>();
		d.lifeTime = lifeTime;
		d.upSpeed = upSpeed;
		return go;
	}

	/// <summary>A HUD edge marker: a layer with an arrow.</summary>
	static GameObject Marker(string name)
	{
		GameObject go = Engine.CreatePrefab(name);
		// The arrow is a child view shrunk to 0.08. The UILayer sits on the marker root, and
		// ShipView and KrakenView take that component.
		Make<UIView>("Arrow", go.transform).transform.localScale = new Vector3(0.08f, 0.08f, 1f);
		go.AddComponent<UILayer>();
		return go;
	}

	static GameObject Bonus<T>(string name, int scores, float lifeTime) where T : Bonus
	{
		// Bonuses get 5-unit art, so their renderer has real bounds.
		GameObject go = Art(Engine.CreatePrefab(name), new Vector3(5f, 5f, 5f));
		T b = go.AddComponent<T>();
		b.lifeTime = lifeTime;
		b.takeEffect = effect;
		b.bonusDescr = bonusLabel;
		if (scores > 0)
		{
			b.scores = go.AddComponent<Scores>();
			b.scores.scores = scores;
		}
		return go;
	}

	static Hit NewHit(float damage, SoundManager.Clip sound)
	{
		// The same effect prefab serves as both the normal and the low effect of every hit.
		return new Hit { damage = damage, effect = effect, effectLow = effect, sound = sound };
	}

	/// <summary>damage is against ships; krakens and serpents take 4/5 of it, land nothing.</summary>
	static T Mount<T>(GameObject go, float damage, float speed) where T : Mount
	{
		T m = go.AddComponent<T>();
		m.speed = speed;
		m.startTime = 0.3f;
		// All four die and explosion slots get the one shared effect.
		m.dieEffect = m.dieEffectLow = m.explosionEffect = m.explosionEffectLow = effect;
		// Ground hits do no damage, and GreanMeat hits do 0.8 of the ship damage; for example, a
		// 25-damage hero ball hits a kraken for 20.
		m.hitList = new HitList
		{
			Default = NewHit(damage, SoundManager.Clip.HitShip),
			Ship = NewHit(damage, SoundManager.Clip.HitShip),
			GreanMeat = NewHit(damage * 0.8f, SoundManager.Clip.HitKraken),
			Ground = NewHit(0f, SoundManager.Clip.HitGround)
		};
		// Only mounts that are Cannonballs get downFactor 1 and rangeSpeed 2, while other kinds
		// keep their own values.
		Cannonball ball = m as Cannonball;
		if (ball != null)
		{
			ball.downFactor = 1f;
			ball.rangeSpeed = 2f;
		}
		return m;
	}

	static GameObject Ball<T>(string name, float damage, float speed) where T : Mount
	{
		GameObject go = Engine.CreatePrefab(name);
		// The prefab holds only the mount, and callers that need art add it afterwards, as the
		// mine barrel does.
		Mount<T>(go, damage, speed);
		return go;
	}

	// ---- ships

	/// <summary>
	/// A broadside cannon: a weapon child of the ship root (so the shot knows its owner). The hero's is raised 10
	/// degrees (about 90 units' reach); an enemy's is level, 2 up, so its aim ray meets the hero's hull (about 80 units).
	/// </summary>
	static Weapon Cannon<T>(GameObject ship, string name, float side, GameObject ball, float cooldown) where T : Weapon
	{
		// A cannon counts as the hero's only when its ball is the heroBall prefab itself. The
		// turret's cannons do not use this builder.
		bool hero = ball == heroBall;
		// Side 1 places the cannon 3 units to the right and side -1 to the left, and the yaw of 90
		// * side turns it to face outward on that side.
		T w = Make<T>(name, ship.transform, new Vector3(3f * side, hero ? 3f : 2f, 0f));
		w.transform.localRotation = Quaternion.Euler(hero ? -10f : 0f, 90f * side, 0f);
		w.mount = ball;
		w.cooldown = cooldown;
		w.ammo = -1;
		// Only the height, pitch and shot sound differ between hero and enemy cannons; both get
		// ammo -1 and the cooldown passed in.
		w.shootSound = hero ? SoundManager.Clip.CannonPlayerShot : SoundManager.Clip.CannonEnemyShot;
		return w;
	}

	/// <summary>The parts of ShipView, ShipMove, Health and ShipTarget every ship has.</summary>
	static GameObject Hull(string name, float maxSpeed, float health, out ShipView view, out ShipTarget target, out Transform entity)
	{
		GameObject go = Engine.CreatePrefab(name);
		// Entity is the visible hull, 10 wide, 6 high and 30 long. The trail starts 15 back at its
		// stern, and the barrel anchor sits 20 back.
		entity = Art(Obj("Entity", go.transform), new Vector3(10f, 6f, 30f)).transform;
		GameObject trail = Obj("Trail", go.transform, new Vector3(0f, 0f, -15f));
		trail.AddComponent<TrailRenderer>();
		// Three emitters named Damage1 to Damage3 under the entity become ShipView's damages.
		GameObject[] damages = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			damages[i] = Obj("Damage" + (i + 1), entity);
			damages[i].AddComponent<ParticleEmitter>();
		}
		GameObject gold = Art(Obj("Gold", entity, new Vector3(0f, 4f, 0f)), Vector3.one * 3f);
		GameObject anchor = Art(Obj("BarrelAnchor", go.transform, new Vector3(0f, 0f, -20f)), Vector3.one * 3f);
		FadeScale freeze = Art(Obj("FreezePlane", go.transform), new Vector3(20f, 0.1f, 36f)).AddComponent<FadeScale>();
		freeze.scale = new Interval(0f, 1f);

		ShipMove move = go.AddComponent<ShipMove>();
		// Speed runs from 2 up to the given maxSpeed. Angle, acceleration and friction are the
		// same for every hull, until Hero changes them.
		move.config = new ShipMove.ShipMovingConfig
		{
			angle = new Interval(1f, 3f), speed = new Interval(2f, maxSpeed), acceleration = 2f, friction = 1f
		};
		view = go.AddComponent<ShipView>();
		view.shipEntity = entity;
		view.shipMesh = entity.gameObject;
		view.trail = trail;
		view.barrelAnchor = anchor;
		view.freezePlane = freeze;
		view.effects = new ShipView.ShipEffects { crash = effect, crashLow = effect, hit = effect, hitLow = effect, damages = damages, gold = gold };
		view.wavering = new ShipView.WaveringConfig();
		// ShipView takes the UILayer component of the shared marker prefabs, so Marker must have
		// run first.
		view.shipPoint = shipPoint.GetComponent<UILayer>();
		view.goldShipPoint = goldPoint.GetComponent<UILayer>();
		Health h = go.AddComponent<Health>();
		h.maxHealth = health;
		// Every target starts with Ship material, which Serpent then overwrites.
		target = go.AddComponent<ShipTarget>();
		target.entity = entity;
		target.material = MaterialType.Type.Ship;
		target.health = h;
		return go;
	}

	/// <summary>An enemy ship: NewShip with its parts, two broadside cannons, a navigator, a light and its drop.</summary>
	static GameObject Enemy(string name, NewShip.ShipType type, float maxSpeed, float health, int scores)
	{
		ShipView view;
		ShipTarget target;
		Transform entity;
		GameObject go = Hull(name, maxSpeed, health, out view, out target, out entity);
		// Hull leaves the target type unset, so each enemy gets its own here.
		target.type = type;
		ShipLight light = go.AddComponent<ShipLight>();
		light.firstPlane = Art(Obj("LightPlane1", go.transform), new Vector3(12f, 0.1f, 12f));
		light.secondPlane = Art(Obj("LightPlane2", go.transform), new Vector3(12f, 0.1f, 12f));
		// Both light planes are tinted warm at half alpha. Each has its own material from Art, so
		// the tint stays on this ship.
		light.firstPlane.renderer.sharedMaterial.SetColor("_TintColor", new Color(1f, 0.9f, 0.5f, 0.5f));
		light.secondPlane.renderer.sharedMaterial.SetColor("_TintColor", new Color(1f, 0.9f, 0.5f, 0.5f));
		ShipArsenal arsenal = go.AddComponent<ShipArsenal>();
		// Both enemy cannons fire the shared enemyBall every 2.5.
		arsenal.weapons = new List<Weapon> { Cannon<Weapon>(go, "CannonR", 1f, enemyBall, 2.5f), Cannon<Weapon>(go, "CannonL", -1f, enemyBall, 2.5f) };
		go.AddComponent<ShipNavigator>();
		ShipGoods goods = go.AddComponent<ShipGoods>();
		goods.GoldBonus = goldBonus;
		// Every enemy's goods hold the gold bonus and a one-entry bonus list with the score bonus.
		goods.bonuses = new GameObject[] { scoreBonus };
		go.AddComponent<Scores>().scores = scores;
		go.AddComponent<ShipDifficulty>();
		NewShip ship = go.AddComponent<NewShip>();
		ship.type = type;
		ship.materialType = MaterialType.Type.Ship;
		ship.hitSound = SoundManager.Clip.HitShip;
		ship.hitParticle = ship.hitParticleLow = effect;
		ship.damageTextLabel = label;
		return go;
	}

	static Fighter AddFighter(GameObject go, float aimRange)
	{
		Fighter f = go.AddComponent<Fighter>();
		// aimDelta runs from 0 to 20 for every fighter, and aimRange is 50 for pirates and combos
		// and 60 for the boss.
		f.aimRange = aimRange;
		f.aimDelta = new Interval(0f, 20f);
		return f;
	}

	static GameObject Pirate(string name, NewShip.ShipType type, float speed, float health, int scores, bool escort)
	{
		GameObject go = Enemy(name, type, speed, health, scores);
		AddFighter(go, 50f);
		// Only PirateDef and PirateFast pass escort, so the plain Pirate carries only the fighter.
		if (escort)
		{
			go.AddComponent<NewPirate>();
			go.AddComponent<Escorter>();
		}
		return go;
	}

	static GoldStealer AddStealer(GameObject go)
	{
		GoldStealer s = go.AddComponent<GoldStealer>();
		// Thief and combo both steal at intervals from 0.5 to 1.
		s.stealSpeedSecs = new Interval(0.5f, 1f);
		return s;
	}

	static GameObject Thief()
	{
		GameObject go = Enemy("Thief", NewShip.ShipType.THIEF, 16f, 80f, 150);
		AddStealer(go);
		go.AddComponent<NewThief>();
		return go;
	}

	static GameObject Combo()
	{
		GameObject go = Enemy("Combo", NewShip.ShipType.COMBO, 16f, 120f, 200);
		AddFighter(go, 50f);
		AddStealer(go);
		go.AddComponent<NewCombo>();
		return go;
	}

	static GameObject Boss()
	{
		GameObject go = Enemy("BigBoss", NewShip.ShipType.BIGBOSS, 12f, 600f, 1000);
		go.GetComponent<NewShip>().bIsBigBossPirate = true;
		go.GetComponent<ShipView>().bossShipPoint = bossPoint.GetComponent<UILayer>();
		// Enemy has already built the two 2.5 cannons this call works on. The boss also gets a
		// boss marker beside the normal ship markers.
		go.GetComponent<ShipArsenal>().ChangeWeaponsCoolDown(0.6f);
		AddFighter(go, 60f);
		return go;
	}

	static GameObject Diver()
	{
		GameObject go = Enemy("Diver", NewShip.ShipType.DIVER, 18f, 120f, 200);
		Diver d = go.AddComponent<Diver>();
		// Find relies on the child names Entity and Trail that Hull gives. If they are renamed
		// there, Find returns null and this line throws.
		d.entity = go.transform.Find("Entity").gameObject;
		d.shipTrail = go.transform.Find("Trail").gameObject;
		d.effectDown = d.effectDownLow = effect;
		return go;
	}

	static GameObject IceBreaker()
	{
		GameObject go = Enemy("IceBreaker", NewShip.ShipType.ICEBREAKER, 18f, 250f, 250);
		IceBreaker ib = go.AddComponent<IceBreaker>();
		// The cast holds because Art put a MeshRenderer on Entity.
		ib.shipRenderer = (MeshRenderer)go.transform.Find("Entity").renderer;
		ib.HeadDamage = 60f;
		ib.crashEffect = ib.plowHitEffect = effect;
		return go;
	}

	static ParticleEmitter Flames(GameObject go)
	{
		// The flamethrower sits 3 up and 20 forward, 5 units past the bow of a 30-long hull.
		GameObject f = Obj("Flamethrower", go.transform, new Vector3(0f, 3f, 20f));
		f.AddComponent<ParticleRenderer>();
		return f.AddComponent<ParticleEmitter>();
	}

	static GameObject Dragon()
	{
		GameObject go = Enemy("Dragon", NewShip.ShipType.DRAGON, 16f, 300f, 300);
		Dragon d = go.AddComponent<Dragon>();
		d.flamethrower = Flames(go);
		d.fireDamage = 1.5f;
		return go;
	}

	static GameObject Kamikaze()
	{
		GameObject go = Enemy("Kamikaze", NewShip.ShipType.KAMIKAZE, 18f, 60f, 150);
		KamikazeFighter k = go.AddComponent<KamikazeFighter>();
		k.shipRenderer = (MeshRenderer)go.transform.Find("Entity").renderer;
		k.explosionEffect = k.explosionEffectLow = effect;
		k.explosionSound = SoundManager.Clip.KamikazeExplode;
		return go;
	}

	static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string n in names)
		{
			// Each clip is a blank of the given length, added under its own name so the Animation
			// can be asked about it by that name.
			AnimationClip clip = Blank<AnimationClip>(n);
			clip.length = length;
			a.AddClip(clip, n);
		}
		return a;
	}

	static GameObject Kraken(string name, NewShip.ShipType type, global::Kraken.KrakenTypes kind, float health)
	{
		// Papa is the only kind built larger (60 by 20 by 60 against 30 by 12 by 30) and slower (4
		// against 6). It also scores 2000 against 500 and has a check radius of 40 against 25.
		bool papa = kind == global::Kraken.KrakenTypes.Papa;
		GameObject go = Engine.CreatePrefab(name);
		GameObject entity = Art(Obj("Entity", go.transform), papa ? new Vector3(60f, 20f, 60f) : new Vector3(30f, 12f, 30f));
		Clips(entity, 1f, "idle", "damage", "killed", "down", "up", "shoot", "hit");
		Weapon ball = Make<Weapon>("Mouth", go.transform, new Vector3(0f, 8f, 10f));
		ball.transform.localRotation = Quaternion.Euler(-20f, 0f, 0f);
		// Each kraken gets its own ball and hand prefabs named after it, for example
		// KrakenPinkBall and KrakenPinkHand; the hand's speed is 0.
		ball.mount = Ball<KrakenBall>(name + "Ball", 20f, 30f);
		ball.cooldown = 3f;
		Weapon hand = Make<Weapon>("Hand", go.transform, new Vector3(0f, 0f, 15f));
		hand.mount = Ball<KrakenHand>(name + "Hand", 30f, 0f);
		hand.cooldown = 4f;

		Health h = go.AddComponent<Health>();
		h.maxHealth = health;
		KrakenTarget target = go.AddComponent<KrakenTarget>();
		target.entity = entity.transform;
		target.material = MaterialType.Type.GreanMeat;
		target.type = type;
		target.health = h;
		go.AddComponent<BlockUpdater>().delay = 5;
		// Kraken's references to every part are assigned below, once all the components exist.
		global::Kraken k = go.AddComponent<global::Kraken>();
		KrakenArsenal arsenal = go.AddComponent<KrakenArsenal>();
		arsenal.weapons = new List<Weapon> { ball };
		arsenal.hands = new List<Weapon> { hand };
		KrakenView view = go.AddComponent<KrakenView>();
		view.krakenEntity = entity.transform;
		view.shipPoint = krakenPoint.GetComponent<UILayer>();
		view.bIsPapa = papa;
		view.damageSounds = new SoundManager.Clip[] { SoundManager.Clip.HitKraken2, SoundManager.Clip.HitKraken3, SoundManager.Clip.HitKraken4 };
		view.effectDie = view.effectDieLow = view.effectDown = view.effectDownLow = effect;
		view.wavering = new KrakenView.WaveringConfig();
		KrakenMove move = go.AddComponent<KrakenMove>();
		move.moveSpeed = papa ? 4f : 6f;
		move.rotateSpeed = 60f;
		Goods goods = go.AddComponent<Goods>();
		goods.bonuses = new GameObject[] { scoreBonus };
		KrakenScores scores = go.AddComponent<KrakenScores>();
		scores.scores = papa ? 2000 : 500;
		KrakenPhysics physics = go.AddComponent<KrakenPhysics>();
		physics.checkRadius = papa ? 40f : 25f;
		KrakenDifficulty difficulty = go.AddComponent<KrakenDifficulty>();
		k.KrakenType = kind;
		k.bIsMiniKraken = !papa;
		k.arsenal = arsenal;
		k.difficulty = difficulty;
		k.goods = goods;
		k.health = h;
		k.materialType = MaterialType.Type.GreanMeat;
		k.move = move;
		k.physics = physics;
		k.scores = scores;
		k.target = target;
		k.view = view;
		k.hitSound = SoundManager.Clip.HitKraken;
		k.hitParticle = k.hitParticleLow = effect;
		k.damageTextLabel = label;
		KrakenBot bot = go.AddComponent<KrakenBot>();
		bot.aimRange = 80f;
		bot.aimDelta = new Interval(0f, 20f);
		return go;
	}

	static GameObject Serpent()
	{
		ShipView view;
		ShipTarget target;
		Transform entity;
		// Reuses Hull with a max speed of 0 and health 800, then turns it into a GreanMeat target
		// with no gold marker.
		GameObject go = Hull("Serpent", 0f, 800f, out view, out target, out entity);
		target.type = NewShip.ShipType.SERPENTINE;
		target.material = MaterialType.Type.GreanMeat;
		view.goldShipPoint = null;
		Animation anim = Clips(entity.gameObject, 2f, "Serpent_Idle", "Serpent_Dive", "Serpent_DiveAttack", "Serpent_Attack01", "Serpent_Attack02", "Serpent_Die", "Serpent_Surface", "Serpent_DieIdle");
		entity.gameObject.AddComponent<SerpentAnimEvents>();
		// The clips' events: the model's animations hand the serpent's state machine on.
		ClipEvents events = entity.gameObject.AddComponent<ClipEvents>();
		// Each event fires once per play of its clip. Attack01 checks the head hit at 1 and
		// returns to IDLE at 2, and DiveAttack checks the head hit at 1 and sets SURFACE at 2.
		// Surface returns to IDLE at 0.1, and Die plays its sound at once and sets DIE at 2.
		events.Add("Serpent_Attack01", 1f, "CheckHeadHit").Add("Serpent_Attack01", 2f, "SetState", SerpentStates.IDLE)
			.Add("Serpent_Attack02", 2f, "SetState", SerpentStates.IDLE)
			.Add("Serpent_DiveAttack", 1f, "CheckHeadHit").Add("Serpent_DiveAttack", 2f, "SetState", SerpentStates.SURFACE)
			.Add("Serpent_Surface", 0.1f, "SetState", SerpentStates.IDLE)
			.Add("Serpent_Die", 0f, "PlayDieSound").Add("Serpent_Die", 2f, "SetState", SerpentStates.DIE);
		GameObject ring = Obj("SurfacedEffect", go.transform);
		ring.AddComponent<ParticleEmitter>();
		go.AddComponent<BlockUpdater>().delay = 5;
		go.AddComponent<Serpent>().SerpentEntity = entity;
		SerpentBot bot = go.AddComponent<SerpentBot>();
		bot.flamethrower = Flames(go);
		bot.surfacedEffect = ring;
		bot.hitParticle = bot.hitParticleLow = bot.hitWaterSplash = effect;
		bot.fireDamage = 1f;
		bot.headDamage = 40f;
		bot.headTransform = Obj("Head", go.transform, new Vector3(0f, 10f, 20f)).transform;
		bot.serpentEntity = entity.gameObject;
		bot.damageLabel = label;
		// order lists the states in the same sequence as the clip names given to Clips.
		SerpentStates[] order = { SerpentStates.IDLE, SerpentStates.DIVE, SerpentStates.DIVE_ATTACK, SerpentStates.ATTACK_01, SerpentStates.ATTACK_02, SerpentStates.DIE, SerpentStates.SURFACE, SerpentStates.DIE_IDLE };
		List<AnimStates> states = new List<AnimStates>();
		int i = 0;
		// Each state the Animation enumerates is paired with the entry of order at the same
		// position, so the pairing follows the enumeration order.
		foreach (AnimationState s in anim)
			states.Add(new AnimStates { animation = s.clip, state = order[i++] });
		bot.states = states.ToArray();
		return go;
	}

	// ---- the hero

	static GameObject Hero()
	{
		ShipView view;
		ShipTarget target;
		Transform entity;
		// The hero hull has top speed 30 and health 200.
		GameObject go = Hull("Hero", 30f, 200f, out view, out target, out entity);
		target.type = NewShip.ShipType.HERO;
		view.goldShipPoint = null;
		Ship ship = go.AddComponent<Ship>();
		ship.type = NewShip.ShipType.HERO;
		ship.bIsPlayer = true;
		ship.materialType = MaterialType.Type.Ship;
		ship.hitSound = SoundManager.Clip.HitShip;
		ship.hitParticle = ship.hitParticleLow = effect;
		ship.move = go.GetComponent<ShipMove>();
		ship.move.IsPlayerControlled = true;
		// The Player moves the hero itself; ShipMove's speed stays at its minimum, which sets the island's shore push.
		ship.move.config.speed.min = 20f;
		ship.move.config.acceleration = 0.5f;
		ship.view = view;
		ship.health = go.GetComponent<Health>();
		ship.target = target;
		ship.goods = go.AddComponent<ShipGoods>();
		ship.goods.GoldBonus = goldBonus;
		// The hero's goods hold the gold bonus but an empty bonus list.
		ship.goods.bonuses = new GameObject[0];
		ship.physics = go.AddComponent<ShipPhysics>();
		ship.collisionChecker = go.AddComponent<CollisionChecker>();
		ship.collisionChecker.delay = 5;
		ship.difficulty = go.AddComponent<PlayerDifficulty>();

		// Slots by WeaponType: the broadsides take the four cannonball kinds, each special slot its own projectile.
		CannonWeapon right = (CannonWeapon)Cannon<CannonWeapon>(go, "RightCannon", 1f, heroBall, 1f);
		CannonWeapon left = (CannonWeapon)Cannon<CannonWeapon>(go, "LeftCannon", -1f, heroBall, 1f);
		GameObject steel = Ball<Cannonball>("SteelBall", 45f, 40f);
		GameObject freeze = Ball<Freezeball>("Freezeball", 15f, 40f);
		GameObject fire = Ball<Fireball>("Fireball", 20f, 40f);
		right.balls = left.balls = new GameObject[] { heroBall, steel, freeze, fire };
		// List position is the slot. Slots 0 and 1 are the broadsides, then come ten specials in
		// the order added, then the fire, ice and steel element cannons, fifteen weapons in all.
		List<Weapon> weapons = new List<Weapon> { right, left };
		weapons.Add(Special<Weapon>(go, "HomingRockets", Ball<HomingRocket>("HomingRocket", 60f, 30f)));
		GameObject cluster = Ball<Clasterball>("ClusterBomb", 30f, 30f);
		// The burst's bomblets have no owner (Clasterball does not give them one): Fireball counts such shots as the hero's.
		GameObject pieces = Engine.CreatePrefab("ClusterPieces");
		// i = -1, 0 and 1 names the pieces Piece1 to Piece3 and turns them to yaw -20, 0 and 20, a
		// fan of three 30-damage Fireball mounts.
		for (int i = -1; i <= 1; i++)
			Mount<Fireball>(Obj("Piece" + (i + 2), pieces.transform), 30f, 20f).transform.localRotation = Quaternion.Euler(0f, 20f * i, 0f);
		cluster.GetComponent<Clasterball>().subWeapon = pieces;
		cluster.GetComponent<Clasterball>().damageRadius = 20f;
		weapons.Add(Special<Weapon>(go, "ClusterBomb", cluster));
		GameObject human = Engine.CreatePrefab("Human");
		// The human mount does no damage and gets a 2-unit art entity.
		Mount<Human>(human, 0f, 30f).entity = Art(Obj("Entity", human.transform), Vector3.one * 2f);
		weapons.Add(Special<Weapon>(go, "HumanCatapult", human));
		weapons.Add(Special<Weapon>(go, "TheNet", Ball<Net>("Net", 5f, 30f)));
		weapons.Add(Special<Weapon>(go, "SlowdownHarpoon", Ball<Harpoon>("Harpoon", 20f, 40f)));
		// The mine barrel gets 3-unit art after Ball, because Ball builds no renderer.
		weapons.Add(Special<Weapon>(go, "MineBarrels", Art(Ball<MineBarrel>("MineBarrel", 100f, 0f), Vector3.one * 3f)));
		weapons.Add(Special<Weapon>(go, "FartBomb", Ball<FartBomb>("FartBomb", 2f, 0f)));
		GameObject mortar = Ball<Mortar>("Mortar", 80f, 25f);
		mortar.GetComponent<Mortar>().damageRadius = 25f;
		weapons.Add(Special<Weapon>(go, "Mortar", mortar));
		weapons.Add(Special<Weapon>(go, "FloatingTurret", Turret()));
		// The vortex mine does no direct damage, and its bubble radius is 30.
		GameObject vortex = Ball<VortexMine>("VortexMine", 0f, 0f);
		vortex.GetComponent<VortexMine>().bubbleRadius = 30f;
		weapons.Add(Special<Weapon>(go, "VortexMine", vortex));
		// Element cannons reuse the fire, freeze and steel ball prefabs the broadsides carry.
		weapons.Add(Element(go, "CannonFire", CannonWeapon.BallType.Type.Fire, fire));
		weapons.Add(Element(go, "CannonIce", CannonWeapon.BallType.Type.Freeze, freeze));
		weapons.Add(Element(go, "CannonSteel", CannonWeapon.BallType.Type.Steel, steel));
		ship.arsenal = go.AddComponent<PlayerShipArsenal>();
		ship.arsenal.weapons = weapons;
		return go;
	}

	static Weapon Special<T>(GameObject ship, string name, GameObject mount) where T : Weapon
	{
		// Specials sit 4 up and 10 back, turned 180 to face astern and pitched by -20. Each starts
		// with 3 ammo and a cooldown of 1.
		T w = Make<T>(name, ship.transform, new Vector3(0f, 4f, -10f));
		w.transform.localRotation = Quaternion.Euler(-20f, 180f, 0f);
		w.mount = mount;
		w.cooldown = 1f;
		w.ammo = 3;
		return w;
	}

	static Weapon Element(GameObject ship, string name, CannonWeapon.BallType.Type type, GameObject ball)
	{
		ElementCannonWeapon w = (ElementCannonWeapon)Special<ElementCannonWeapon>(ship, name, ball);
		w.ballType = type;
		// Element cannons start with 0 ammo, overriding the 3 that Special gives.
		w.ammo = 0;
		return w;
	}

	/// <summary>A floating turret: four cannons round it, on the player's side.</summary>
	static GameObject Turret()
	{
		GameObject go = Art(Engine.CreatePrefab("FloatingTurret"), new Vector3(8f, 4f, 8f));
		List<Weapon> weapons = new List<Weapon>();
		for (int i = 0; i < 4; i++)
		{
			Weapon w = Make<Weapon>("Cannon" + i, go.transform, new Vector3(0f, 3f, 0f));
			// A yaw of 90 i points the four cannons at 0, 90, 180 and 270 degrees, each firing
			// heroBall every 1.5.
			w.transform.localRotation = Quaternion.Euler(-10f, 90f * i, 0f);
			w.mount = heroBall;
			w.cooldown = 1.5f;
			weapons.Add(w);
		}
		go.AddComponent<ShipArsenal>().weapons = weapons;
		ShipTarget target = go.AddComponent<ShipTarget>();
		target.type = NewShip.ShipType.FLOATING_TURRET;
		target.entity = go.transform;
		target.health = go.AddComponent<Health>();
		// Mount adds the FloatingTurret component with zero damage and speed, so every entry in
		// its hit list does no damage.
		Mount<FloatingTurret>(go, 0f, 0f);
		return go;
	}
}

/// <summary>
/// Stand-in for the events a model's animation clips carry (Unity sends them from the clip as it plays): when a clip
/// playing on this object's Animation passes an event's time, or ends past it, the message goes to this object.
/// </summary>
public class ClipEvents : MonoBehaviour
{
	/// <summary>
	/// A scheduled message, sent once its clip has played for time. withState chooses the
	/// SendMessage call that passes state along with it.
	/// </summary>
	[System.Serializable]
	public class Event
	{
		public string clip, message;
		public float time;
		public bool withState;
		public SerpentStates state;
	}

	/// <summary>
	/// events is the schedule. started holds when each clip was first seen playing, and sent holds
	/// the events already delivered during that clip's current play.
	/// </summary>
	public List<Event> events = new List<Event>();
	Dictionary<string, float> started = new Dictionary<string, float>();
	List<Event> sent = new List<Event>();

	/// <summary>
	/// Returns this so calls chain, as Serpent's setup does.
	/// </summary>
	public ClipEvents Add(string clip, float time, string message)
	{
		events.Add(new Event { clip = clip, time = time, message = message });
		return this;
	}

	public ClipEvents Add(string clip, float time, string message, SerpentStates state)
	{
		events.Add(new Event { clip = clip, time = time, message = message, withState = true, state = state });
		return this;
	}

	/// <summary>
	/// Each frame, a clip seen playing without a start time gets one now, and its sent events are
	/// cleared so they fire again on every new play. For example, a clip starting at 10 sends its
	/// 1-second event on the first frame at or after 11.
	/// </summary>
	void Update()
	{
		foreach (Event e in events)
		{
			float start;
			bool was = started.TryGetValue(e.clip, out start);
			bool playing = animation.IsPlaying(e.clip);
			if (playing && !was)
			{
				started[e.clip] = start = Time.time;
				sent.RemoveAll(x => x.clip == e.clip);
			}
			// The was test lets an event still fire on the frame its clip stops, as long as its
			// time has been reached then. The loop below then forgets the start, so an event whose
			// time is not reached in a play is not sent for that play.
			if ((playing || was) && !sent.Contains(e) && Time.time - start >= e.time)
			{
				sent.Add(e);
				// Unity's SendMessage reaches every component on this object with that method
				// name, and by default logs an error when none has it.
				if (e.withState) gameObject.SendMessage(e.message, e.state);
				else gameObject.SendMessage(e.message);
			}
		}
		// This runs after every event has been checked, so all events of a clip that stopped see
		// the same start during this frame.
		foreach (Event e in events)
			if (!animation.IsPlaying(e.clip))
				started.Remove(e.clip);
	}
}
