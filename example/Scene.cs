/*
 * Builds the one scene that Program and the tests play. Engine.Reset first clears whatever the
 * last build left. Then each input axis gets a negative and a positive key, and the explosion,
 * puff, missile and enemy objects are made as prefabs that stay out of the scene until a script
 * instantiates them. The Enemies container, terrain, player and camera are placed, and the rest
 * sets the fields that the scripts read, so Build must finish before the first frame runs Awake
 * and Start.
 */
using UnityEngine;

/// <summary>
/// The host's part: builds the scene that Unity's scene file would hold, with src/'s scripts, the
/// inspector values they read, the prefabs, blank placeholder textures and the input axes.
/// </summary>
public static class Scene
{
	/// <summary>missile picks the class on the missile prefab: missile, uplift or itano.</summary>
	public static void Build(string missile)
	{
		Engine.Reset();
		Input.axes["Horizontal"] = new[] { KeyCode.A, KeyCode.D };
		Input.axes["Vertical"] = new[] { KeyCode.S, KeyCode.W };
		Input.axes["Jump"] = new[] { KeyCode.F, KeyCode.R };
		Input.axes["Roll"] = new[] { KeyCode.Q, KeyCode.E };
		// Stop and Fire1 use KeyCode.None as their negative key, so GetButton for them turns on
		// only with Z or Mouse0, unless None itself is typed.
		Input.axes["Stop"] = new[] { KeyCode.None, KeyCode.Z };
		Input.axes["Fire1"] = new[] { KeyCode.None, KeyCode.Mouse0 };
		// Names in mouseAxes are looked up before the key table, so GetAxis for them returns the
		// value that Program.Play sets each frame.
		Input.mouseAxes["Mouse X"] = Input.mouseAxes["Mouse Y"] = 0;

		var explosion = new GameObject("Explosion", true);
		explosion.AddComponent<ParticleEmitter>();
		var puff = new GameObject("Puff", true).AddComponent<ParticleEmitter>();
		var missileOne = Body("Missile", true, 5, Vector3.zero);
		// Any other name, the default included, gives a plain WeaponMissile with only an explosion
		// and a damage set.
		if (missile == "uplift")
		{
			var m = missileOne.AddComponent<UpliftMissile>();
			m.explosion = explosion;
			m.damage = 50;
			m.speed = 1000;
			m.uplift = 100;
		}
		else if (missile == "itano")
		{
			var m = missileOne.AddComponent<WeaponItanoMissile>();
			m.explosion = explosion;
			m.damage = 50;
			m.speed = 1000;
			m.uplift = 100;
			m.randomTrajectoryScale = 100;
		}
		else
		{
			var m = missileOne.AddComponent<WeaponMissile>();
			m.explosion = explosion;
			m.damage = 50;
		}

		var enemies = new GameObject("Enemies");
		enemies.transform.position = new Vector3(0, 50, 1000);
		var world = enemies.AddComponent<WorldObjects>();
		// The cube and cylinder have radius 0 and a size, so they are boxes; the sphere has a zero
		// size and radius 100.
		world.testCube = Enemy("Cube", 0, new Vector3(200, 200, 200), explosion, enemies);
		world.testCylinder = Enemy("Cylinder", 0, new Vector3(100, 400, 100), explosion, enemies);
		world.testSphere = Enemy("Sphere", 100, Vector3.zero, explosion, enemies);

		var terrain = new GameObject("Terrain");
		terrain.transform.position = new Vector3(0, -1000, 0);
		// A slab 100000 wide and 10 thick, 1000 below the origin, for downward rays to hit.
		terrain.AddComponent<Collider>().size = new Vector3(100000, 10, 100000);

		var player = Body("Player Character", false, 50, Vector3.zero);
		var cam = new GameObject("Main Camera");
		cam.transform.parent = player.transform;
		cam.AddComponent<Camera>();
		var move = player.AddComponent<PlayerMovement>();
		// Set after parenting, so the camera sits at PlayerMovement's default offset from the
		// player.
		cam.transform.localPosition = move.defaultCameraPosition;
		move.playerVehicle = player.rigidbody;
		move.mainCamTransform = cam.transform;
		move.topSpeed = 500;
		move.superSpeed = 1500;
		move.playerDrag = 3;
		move.sensitivityX = move.sensitivityY = move.sensitivityRoll = 20;
		move.senseFactor = 5;
		var weapons = player.AddComponent<PlayerWeaponUse>();
		weapons.weaponOne = player.AddComponent<ParticleEmitter>();
		weapons.puffOne = puff;
		weapons.missileOne = missileOne;
		weapons.weaponOneDamage = 25;
		var hud = player.AddComponent<HudGui>();
		hud.vehicleBody = player.rigidbody;
		hud.crosshairs = Art("crosshairs");
		hud.crosshairsHighlight = Art("crosshairsHighlight");
		hud.crosshairsLock = Art("crosshairsLock");
		var markers = cam.AddComponent<HudMarkers>();
		markers.mainCam = cam.GetComponent<Camera>();
		markers.playerCharacter = player.transform;
		markers.targetMarker = Art("targetMarker");
		markers.artificialHorizon = Art("artificialHorizon");
		markers.healthFiller = Art("healthFiller");
	}

	static Texture Art(string name) { return new Texture { name = name }; }

	/// <summary>An object with a Rigidbody and a Collider: a box of size when it is set, else a sphere.</summary>
	static GameObject Body(string name, bool prefab, float radius, Vector3 size)
	{
		var o = new GameObject(name, prefab);
		o.AddComponent<Rigidbody>();
		var shape = o.AddComponent<Collider>();
		shape.radius = radius;
		shape.size = size;
		return o;
	}

	static GameObject Enemy(string name, float radius, Vector3 size, GameObject explosion, GameObject enemies)
	{
		// Enemies are prefabs too, so only their clones join the scene.
		var o = Body(name, true, radius, size);
		var stats = o.AddComponent<EnemyStats>();
		stats.health = stats.maxHealth = 100;
		stats.explosion = explosion;
		var movement = o.AddComponent<EnemyMovement>();
		movement.container = enemies.transform;
		movement.wanderRate = 2;
		return o;
	}
}
