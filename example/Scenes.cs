/*
 * Builds the assets and both scenes the game runs on. Register files textures, materials and the
 * planet, station, enemy and explosion prefabs under the paths they are loaded from, and makes the
 * fade and bullet prefabs. It then registers the MenuScene and MainScene builders, which Host.Load
 * runs after clearing the scene. Those builders read the two prefab fields, so Register must run
 * before any Load.
 */
using System;
using UnityEngine;

/// <summary>
/// The editor's part: the resources and prefabs that the scripts load, and the two scenes with the
/// settings their inspectors hold. Every Material and Texture is a blank placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set once by Register and handed to script fields in each scene build; they are null until
	/// Register has run.
	/// </summary>
	static GameObject fadePrefab, bulletPrefab;

	public static void Register()
	{
		Resources.Register("Materials/canLand", Blank("canLand", 64));
		Resources.Register("Materials/cannotLand", Blank("cannotLand", 64));
		for(int i = 1; i <= 20; i++)
		{
			Resources.Register("Materials/Planets/planet" + i, new Material());
			Resources.Register("Materials/Atmospheres/atmosphere" + i, new Material());
		}
		foreach(string icon in new[] { "homeworld", "enemyHomeworld", "spaceStation", "conqueredWorld", "unconqueredWorld" })
			Resources.Register("Materials/GUI/" + icon, Picture(icon, 0, 0, 0, 0));
		// The plain planet prefab has scale 1 and the enemy homeworld scale 300, which also scales
		// its atmosphere trigger: 0.75 × 300 gives a world radius of 225.
		Resources.Register("planet", Planet("planet", 1));
		Resources.Register("enemyHomeworld", Planet("enemyHomeworld", 300));
		Resources.Register("spaceStation", Station());
		Resources.Register("Enemies/suicider", Suicider());
		foreach(string explosion in new[] { "SuiciderDeath", "Rocket", "PlayerDeath" })
		{
			GameObject boom = new GameObject(explosion);
			boom.AddComponent<AudioSource>();
			boom.AddComponent<Renderer>();
			Resources.Register("Explosions/" + explosion, boom);
		}

		// Covers the whole 1024 × 768 screen; the next line makes its colour black with alpha 0,
		// so it starts fully transparent.
		fadePrefab = Host.Asset(Picture("Fade", 0, 0, Screen.width, Screen.height));
		fadePrefab.guiTexture.color = new Color(0, 0, 0, 0);
		bulletPrefab = new GameObject("Bullet");
		Projectile projectile = bulletPrefab.AddComponent<Projectile>();
		projectile.lifespan = 2;
		projectile.projectileSpeed = 30;
		bulletPrefab.AddComponent<Rigidbody>();
		bulletPrefab.AddComponent<SphereCollider>().radius = 1;
		bulletPrefab.AddComponent<Renderer>();
		// This one stays outside the scene; Instantiate copies its public fields, so each clone's
		// Projectile gets lifespan 2 and speed 30.
		Host.Asset(bulletPrefab);

		Host.RegisterScene("MenuScene", () => { Console.WriteLine("scene: MenuScene"); MenuScene(); });
		Host.RegisterScene("MainScene", () => { Console.WriteLine("scene: MainScene"); MainScene(); });
	}

	static Texture Blank(string name, int size) { return new Texture { name = name, width = size, height = size }; }

	/// <summary>
	/// A GUITexture is drawn at its transform position read as viewport coordinates, offset by the
	/// pixel inset. The object stays at the origin here, so x and y are plain pixels from the
	/// bottom left unless the caller moves it.
	/// </summary>
	static GameObject Picture(string name, float x, float y, float width, float height)
	{
		GameObject go = new GameObject(name);
		GUITexture picture = go.AddComponent<GUITexture>();
		picture.texture = Blank(name, 64);
		picture.pixelInset = new Rect(x, y, width, height);
		return go;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		// The parent is set first, so the local position, rotation and scale below are relative to
		// the parent and the child follows it.
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		return child;
	}

	static GameObject Planet(string name, float scale)
	{
		GameObject planet = new GameObject(name);
		planet.AddComponent<Planet>();
		planet.AddComponent<EnemyGeneration>();
		planet.AddComponent<Renderer>();
		GameObject atmosphere = Child(planet, "Atmosphere", Vector3.zero);
		atmosphere.tag = "Atmosphere";
		atmosphere.AddComponent<Renderer>();
		SphereCollider air = atmosphere.AddComponent<SphereCollider>();
		air.isTrigger = true;
		air.radius = 0.75F;
		// Surface sits half a unit up in local space, which is half the planet's scale in world
		// units: 100 for the Homeworld at scale 200.
		Child(planet, "Surface", new Vector3(0, 0.5F, 0));
		planet.transform.localScale = Vector3.one * scale;
		return planet;
	}

	static GameObject Station()
	{
		GameObject station = new GameObject("spaceStation");
		station.tag = "SpaceStation";
		station.AddComponent<Planet>();
		station.AddComponent<SpaceStation>().spaceStationStyle = new GUIStyle();
		SphereCollider dock = station.AddComponent<SphereCollider>();
		dock.isTrigger = true;
		// Docking trigger of radius 60. The station has no Rigidbody, so the trigger only fires
		// against an object that has one, such as the player.
		dock.radius = 60;
		station.AddComponent<Renderer>();
		Child(station, "Camera", new Vector3(0, 0, -200)).AddComponent<Camera>().enabled = false;
		Child(station, "Exit", new Vector3(0, 0, 150));
		return station;
	}

	static GameObject Suicider()
	{
		GameObject suicider = new GameObject("suicider");
		suicider.tag = "Enemy";
		Enemy enemy = suicider.AddComponent<Enemy>();
		enemy.enemyPlanetAccel = 5;
		enemy.enemyPlanetMaxSpeed = 10;
		enemy.enemyDistanceFromPlanet = 3;
		enemy.maxHealth = 20;
		enemy.killingPrize = 25;
		suicider.AddComponent<Rigidbody>();
		suicider.AddComponent<SphereCollider>().radius = 3;
		suicider.AddComponent<Renderer>();
		return suicider;
	}

	static void MenuScene()
	{
		new GameObject("Camera").AddComponent<Camera>();
		// A zero-size picture at 9001, 9001, beyond the 1024 × 768 screen, so it covers no visible
		// pixels.
		Picture("Poop", 9001, 9001, 0, 0);
		MenuSceneUI menu = new GameObject("Menu").AddComponent<MenuSceneUI>();
		menu.menuStyle = new GUIStyle();
		menu.fadeObj = fadePrefab;
		menu.controlsT = Blank("controls", 64);
		menu.HUDT = Blank("HUD", 64);
		menu.objectivesT = Blank("objectives", 64);
		menu.creditsT = Blank("credits", 64);
	}

	static void MainScene()
	{
		// The player is built inactive, so the Awaken pass of this Load skips it, along with its
		// camera and scripts.
		GameObject player = Player();

		GameObject intro = new GameObject("Intro");
		intro.AddComponent<Intro>().player = player;
		Child(intro, "Fade", Vector3.zero).AddComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Child(intro, "Story", Vector3.zero).AddComponent<GUITexture>().pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Child(intro, "Camera", Vector3.zero).AddComponent<Camera>();

		GameObject canLand = Picture("canLand", -32, 0, 64, 64);
		// Viewport position 0.5, 0.05 with an inset of -32 centres the 64-pixel icon: x = 512 − 32
		// = 480 and y = 0.05 × 768 = 38.4 from the bottom.
		canLand.transform.position = new Vector3(0.5F, 0.05F, 0);

		GameObject homeworld = Planet("Homeworld", 200);
		homeworld.transform.position = new Vector3(0, 0, 1500);
	}

	static GameObject Player()
	{
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		Rigidbody body = player.AddComponent<Rigidbody>();
		body.drag = 0.2F;
		body.angularDrag = 2;
		player.AddComponent<SphereCollider>().radius = 2;

		ShipControl ship = player.AddComponent<ShipControl>();
		ship.Bullet = bulletPrefab;
		ship.spaceSpeedNormal = 20000;
		ship.spaceSpeedWarp = 60000;
		ship.planetSpeed = 4;
		ship.shipPlanetAccel = 5;
		ship.shipPlanetMaxSpeed = 20;
		ship.distanceFromPlanet = 3;
		ship.baseOre = 100;
		ship.drainPerSec = 1;

		Generation generation = player.AddComponent<Generation>();
		generation.minPlanetSize = 100;
		generation.maxPlanetSize = 300;
		generation.sizeScaling = 0.5F;
		generation.planetDensity = 10;
		generation.minNumEnemies = 3;
		generation.enemyIncreaseNum = 50;
		generation.baseEnemyHomeworldChunkDistance = 5000;

		spaceUI ui = player.AddComponent<spaceUI>();
		ui.minSize = 16;
		ui.maxSize = 48;
		ui.minDistance = 500;
		ui.maxDistance = 10000;

		PlayerUpgradeManager upgrades = player.AddComponent<PlayerUpgradeManager>();
		// Each stat spans four increments between base and max: health and fuel (200 − 100) / 25,
		// damage (30 − 10) / 5, and rate of fire (0.5 − 0.25) / 0.0625.
		upgrades.healthBase = 100;
		upgrades.healthMax = 200;
		upgrades.healthUpgradeIncrement = 25;
		upgrades.rateOfFireBase = 0.5F;
		upgrades.rateOfFireMax = 0.25F;
		upgrades.rateOfFireUpgradeIncrement = 0.0625F;
		upgrades.damageBase = 10;
		upgrades.damageMax = 30;
		upgrades.damageUpgradeIncrement = 5;
		upgrades.fuelBase = 100;
		upgrades.fuelMax = 200;
		upgrades.fuelUpgradeIncrement = 25;
		// The chained assignment gives all four upgrade costs a base of 50 and a step of 25.
		upgrades.healthCostBase = upgrades.rateOfFireCostBase = upgrades.damageCostBase = upgrades.fuelCostBase = 50;
		upgrades.healthCostIncrement = upgrades.rateOfFireCostIncrement = upgrades.damageCostIncrement = upgrades.fuelCostIncrement = 25;

		Radar radar = player.AddComponent<Radar>();
		radar.centerObject = player.transform;
		radar.blip = Blank("blip", 6);
		radar.radarBG = Blank("radar", 128);
		radar.mapScale = 0.2F;
		radar.maxDist = 300;

		OnPlanetUI hud = player.AddComponent<OnPlanetUI>();
		hud.healthBarStyle = hud.textStyle = new GUIStyle();

		// The main camera rides 3 units up and 10 behind the ship; the nine corner markers under
		// it all sit at the camera's own position.
		GameObject camera = Child(player, "Main Camera", new Vector3(0, 3, -10));
		camera.AddComponent<Camera>().farClipPlane = 5000;
		foreach(string corner in new[] { "TL", "TR", "BL", "BR", "TLp", "TRp", "BLp", "BRp", "TestPoint" })
			Child(camera, corner, Vector3.zero);
		Child(player, "Mesh", Vector3.zero).AddComponent<Renderer>();
		GameObject engine = Child(player, "Engine", new Vector3(0, 0, -2));
		engine.tag = "EngineLight";
		engine.AddComponent<Light>();

		player.SetActiveRecursively(false);
		return player;
	}
}
