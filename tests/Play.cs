using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes as the player would: frames, keys, clicks; setup moves the ship.
/// </summary>
static class Play
{
	static Play() { Scenes.Register(); }

	public static void Menu()
	{
		Time.timeScale = 1;
		Host.Load("MenuScene");
		Host.Frame();
	}

	public static void Load(int seed)
	{
		Time.timeScale = 1;
		Random.seed = seed;
		PlayerPrefs.SetInt("Seed", seed);
		Host.Load("MainScene");
	}

	// The main scene with this seed, past its intro.
	public static ShipControl Start(int seed)
	{
		Load(seed);
		Host.Run(10.2F);
		return GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
	}

	public static void Hold(KeyCode key, float seconds)
	{
		Input.Press(key);
		Host.Run(seconds);
		Input.Release(key);
		Host.Frame();
	}

	public static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		Input.SetMouseButton(true);
		Host.Frame();
		Input.SetMouseButton(false);
		Host.Frame();
	}

	public static List<string> Drawn(string kind)
	{
		List<string> texts = new List<string>();
		foreach(GUI.Drawn d in GUI.drawn)
			if(d.kind == kind)
				texts.Add(d.text);
		return texts;
	}

	public static GameObject Find(string name, bool inOriginChunk)
	{
		foreach(GameObject go in GameObject.FindObjectsOfType<Planet>().ConvertAll(p => p.gameObject))
			if(go.name == name && (!inOriginChunk || go.GetComponent<Planet>().chunk == Vector3.zero))
				return go;
		return null;
	}

	// Puts the ship just outside the body's trigger and moves it in at the given speed.
	public static void Enter(ShipControl ship, GameObject body, string child, float speed)
	{
		Transform trigger = child == null ? body.transform : body.transform.FindChild(child);
		float radius = trigger.GetComponent<SphereCollider>().radius * trigger.lossyScale.x;
		Vector3 side = new Vector3(1, 0.2F, 0).normalized;
		ship.transform.position = body.transform.position + side * (radius + 3);
		ship.rigidbody.velocity = Vector3.zero;
		Host.Frame();
		ship.rigidbody.velocity = -side * speed;
		Host.Frame();
	}

	public static void Land(ShipControl ship, GameObject planet)
	{
		Enter(ship, planet, "Atmosphere", 100);
		Host.Run(3);
		Assert.Equal(ShipControl.shipStates.planet, ship.shipState);
	}

	// Shoots each enemy in turn until all are dead.
	public static void KillAll(ShipControl ship)
	{
		List<GameObject> enemies = ship.currPlanet.GetComponent<EnemyGeneration>().enemies;
		for(int tries = 0; enemies.Count > 0 && tries < 40; tries++)
			Shoot(ship, enemies[0]);
		Assert.Empty(enemies);
	}

	// Brings the enemy in front of the ship and fires for a second.
	public static void Shoot(ShipControl ship, GameObject enemy)
	{
		enemy.transform.position = ship.transform.position + ship.transform.forward * 15;
		Hold(KeyCode.Space, 1.1F);
	}

	// Leaves the planet with L and waits until the ship is back in space.
	public static void Leave(ShipControl ship)
	{
		Hold(KeyCode.L, 0.02F);
		Host.Run(3);
		Assert.Equal(ShipControl.shipStates.space, ship.shipState);
	}

	// Flies into a space station, the first one found unless told, and checks that the shop is open.
	public static SpaceStation Dock(ShipControl ship, int which = 0)
	{
		GameObject station = GameObject.FindGameObjectsWithTag("SpaceStation")[which];
		Enter(ship, station, null, 100);
		Assert.Equal(ShipControl.shipStates.buying, ship.shipState);
		return station.GetComponent<SpaceStation>();
	}

	public static void Buy(string upgrade, int times)
	{
		int row = new List<string> { "Health", "Rate of Fire", "Damage", "Fuel" }.IndexOf(upgrade);
		for(int i = 0; i < times; i++)
			Click(960, 35 + 60 * row);
	}

	public static void Back() { Click(50, 145); }

	public static void Upgrade(ShipControl ship, string upgrade)
	{
		Dock(ship);
		Buy(upgrade, 1);
		Back();
	}

	public static PlayerUpgradeManager Upgrades(ShipControl ship) { return ship.GetComponent<PlayerUpgradeManager>(); }
}
