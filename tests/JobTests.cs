/*
 * Plays each job of the game from end to end through the shared Play helper: load a scene, advance
 * the engine with Host.Frame or Host.Run, feed keys, axes, clicks or typed text through Input,
 * then assert on scene objects, the ship's fields and the texts that GUI recorded. Every test
 * starts by loading a scene, because Time.timeScale, PlayerPrefs, Input and the scene tree are
 * static and carry over from one test to the next. That shared state is also why Play turns off
 * parallel test runs. Times passed to Host.Run are in game seconds, so an assertion reached after
 * a run of a given length depends on the game's own timers.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job, through the scenes as the example builds them.
/// </summary>
public class JobTests
{
	[Fact]
	public void MenuPagesOpenAndGoBack()
	{
		Play.Menu();
		GUITexture pic = GameObject.Find("Poop").guiTexture;
		// Play.Click takes y from the top of the screen and flips it against Screen.height, so
		// these points are positions on the 2D layout.
		Play.Click(512, 277);
		Assert.Equal("credits", pic.texture.name);
		Assert.Equal(new List<string> { "Back" }, Play.Drawn("button"));
		Play.Click(960, 730);
		Assert.Contains("Start Game", Play.Drawn("button"));
		Assert.Equal(9001, pic.pixelInset.x);
		// From controls, each click at (960, 730) steps through the controls, HUD and objectives
		// pages before the last one returns to the main buttons.
		Play.Click(512, 337);
		Assert.Equal("controls", pic.texture.name);
		Play.Click(960, 730);
		Assert.Equal("HUD", pic.texture.name);
		Play.Click(960, 730);
		Assert.Equal("objectives", pic.texture.name);
		Play.Click(960, 730);
		Assert.Contains("Start Game", Play.Drawn("button"));
	}

	[Fact]
	public void StartGameSetsTheTypedSeedAndLoadsTheMainScene()
	{
		Play.Menu();
		Play.Click(700, 217);
		// The ten backspaces clear the field's default text before 4242 is typed, and the extra
		// frame lets the menu read inputString before the start button is clicked.
		Input.inputString = "\b\b\b\b\b\b\b\b\b\b4242";
		Host.Frame();
		Play.Click(512, 217);
		Assert.Equal(4242, PlayerPrefs.GetInt("Seed"));
		// The main scene appears only after a delay; 8.1 game seconds is enough for the intro to
		// exist and the menu to be gone.
		Host.Run(8.1F);
		Assert.NotNull(GameObject.Find("Intro"));
		Assert.Null(GameObject.Find("Menu"));
	}

	/// <summary>
	/// Each call reloads the scene and skips the intro. Identical lists for one seed mean the same
	/// planets in the same order, while a different seed must change the list.
	/// </summary>
	static List<Vector3> Universe(int seed)
	{
		Play.Start(seed);
		return GameObject.FindObjectsOfType<Planet>().ConvertAll(p => p.transform.position);
	}

	[Fact]
	public void IntroHandsOverToTheShipInAUniverseMadeFromTheSeed()
	{
		// Load does not run the intro. At 9.9 s there is still no player, the intro camera is live
		// and the story texture has faded to nearly clear; 0.3 s later, at the 10.2 s that
		// Play.Start waits, the intro has handed over to the ship.
		Play.Load(7);
		Host.Run(9.9F);
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		Assert.True(GameObject.Find("Intro").transform.FindChild("Camera").camera.enabled);
		Assert.InRange(GameObject.Find("Story").guiTexture.color.a, 0, 0.1F);
		Assert.Equal(0.5F, GameObject.Find("Story").guiTexture.color.r);
		Host.Run(0.3F);
		Assert.Null(GameObject.Find("Intro"));
		Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
		Assert.NotEmpty(GameObject.FindGameObjectsWithTag("SpaceStation"));
		List<Vector3> first = Universe(7);
		Assert.True(first.Count > 200);
		Assert.Equal(first, Universe(7));
		Assert.NotEqual(first, Universe(8));
	}

	[Fact]
	public void FlightTurnsRollsThrustsAndWarps()
	{
		ShipControl ship = Play.Start(3);
		Input.SetAxis("Mouse X", 0.5F);
		Host.Run(0.2F);
		Input.SetAxis("Mouse X", 0);
		Host.Run(1);
		// The mouse turn runs for only 0.2 s, yet after a further second the nose points well
		// toward +x.
		Assert.True(ship.transform.forward.x > 0.3F);
		Play.Hold(KeyCode.A, 1);
		Assert.True(Vector3.Dot(ship.transform.up, Vector3.up) < 0.999F);
		// Thrust burns about one unit of fuel a second: 3 s from 100 leaves 97. After C, one more
		// second costs 2, leaving 95.
		Play.Hold(KeyCode.W, 3);
		Assert.InRange(ship.currFuel, 96.9F, 97.1F);
		Assert.True(ship.rigidbody.velocity.magnitude > 800);
		Assert.True(ship.transform.FindChild("Main Camera").camera.fieldOfView > 60);
		Assert.True(GameObject.FindGameObjectWithTag("EngineLight").light.intensity > 0.5F);
		Play.Hold(KeyCode.C, 0.02F);
		Play.Hold(KeyCode.W, 1);
		Assert.InRange(ship.currFuel, 94.9F, 95.1F);
	}

	[Fact]
	public void SlowEntryLandsOnHomeworldAndFastEntryKills()
	{
		ShipControl ship = Play.Start(3);
		// Flying straight ahead from the start reaches the homeworld. Once landed, the ship sits
		// about 106 units from the planet's center.
		Play.Hold(KeyCode.W, 3);
		Host.Run(2);
		Assert.Equal(ShipControl.shipStates.planet, ship.shipState);
		Assert.Equal("Homeworld", ship.currPlanet.name);
		Assert.InRange(Vector3.Distance(ship.transform.position, ship.currPlanet.transform.position), 105.9F, 106.1F);

		ship = Play.Start(3);
		// Entering the atmosphere at speed 4000 instead of 100 kills the ship and hides its mesh.
		Play.Enter(ship, Play.Find("planet(Clone)", true), "Atmosphere", 4000);
		Assert.True(ship.currHealth <= 0);
		Assert.False(ship.transform.FindChild("Mesh").renderer.enabled);
	}

	[Fact]
	public void EnemiesSpawnOnAFirstVisit()
	{
		ShipControl ship = Play.Start(3);
		GameObject planet = Play.Find("planet(Clone)", true);
		Play.Land(ship, planet);
		List<GameObject> enemies = planet.GetComponent<EnemyGeneration>().enemies;
		// The enemy count grows with the planet's size: a planet with scale x 120 gets 3 +
		// (int)2.4 = 5 enemies.
		Assert.Equal(3 + (int)(planet.transform.localScale.x / 50), enemies.Count);
		Assert.Contains("Enemies remaining: " + enemies.Count, Play.Drawn("label"));
		Assert.Contains("blip", Play.Drawn("texture"));
	}

	[Fact]
	public void ProjectileKillsAnEnemyForOre()
	{
		ShipControl ship = Play.Start(3);
		Play.Land(ship, Play.Find("planet(Clone)", true));
		List<GameObject> enemies = ship.currPlanet.GetComponent<EnemyGeneration>().enemies;
		int count = enemies.Count;
		GameObject enemy = enemies[0];
		Play.Shoot(ship, enemy);
		Assert.Equal(count - 1, enemies.Count);
		Assert.DoesNotContain(enemy, GameObject.FindGameObjectsWithTag("Enemy"));
		// The ship starts with 100 ore, so one kill is worth 25.
		Assert.Equal(125, ship.currOre);
	}

	[Fact]
	public void SuiciderExplodesOnTheShipFor20()
	{
		ShipControl ship = Play.Start(3);
		Play.Land(ship, Play.Find("planet(Clone)", true));
		List<GameObject> enemies = ship.currPlanet.GetComponent<EnemyGeneration>().enemies;
		GameObject enemy = enemies[0];
		// Placing a suicider 4 units ahead makes it explode within 0.1 s, taking 20 of the 100
		// health and dropping out of the planet's enemy list.
		enemy.transform.position = ship.transform.position + ship.transform.forward * 4;
		Host.Run(0.1F);
		Assert.Equal(80, ship.currHealth);
		Assert.DoesNotContain(enemy, enemies);
		Assert.Contains("Health: 80/100", Play.Drawn("box"));
	}

	[Fact]
	public void LeavingAClearedPlanetMarksItConquered()
	{
		ShipControl ship = Play.Start(3);
		GameObject planet = Play.Find("planet(Clone)", true);
		Play.Land(ship, planet);
		// Pressing L while enemies remain leaves the ship on the planet. Only after KillAll does
		// Leave succeed and mark the planet as conquered and visited, and a later landing spawns
		// no enemies.
		Play.Hold(KeyCode.L, 0.02F);
		Host.Run(3);
		Assert.Equal(ShipControl.shipStates.planet, ship.shipState);
		Play.KillAll(ship);
		Play.Leave(ship);
		Assert.Equal("conqueredWorld", planet.GetComponent<Planet>().planetIcon.name);
		Assert.Contains(planet.transform.position, ship.GetComponent<Generation>().visitedPlanets);
		Assert.NotNull(GameObject.Find("conqueredWorld(Clone)"));
		Play.Land(ship, planet);
		Assert.Empty(planet.GetComponent<EnemyGeneration>().enemies);
	}

	[Fact]
	public void LeavingHomeworldRefuelsTheUpgradedTankAndHeals()
	{
		ShipControl ship = Play.Start(3);
		Play.Upgrade(ship, "Fuel");
		ship.currFuel = 10;
		ship.currHealth = 30;
		Play.Land(ship, GameObject.Find("Homeworld"));
		Play.Leave(ship);
		// One Fuel upgrade raises the tank from 100 to 125. Leaving the homeworld fills it and
		// restores health, and the camera ends about 10.4 units behind the ship (one decimal
		// place).
		Assert.Equal(125, ship.currFuel);
		Assert.Equal(100, ship.currHealth);
		Assert.Equal(10.4F, Vector3.Distance(ship.transform.FindChild("Main Camera").position, ship.transform.position), 1);
	}

	[Fact]
	public void DockingOpensTheShopAndBackLeavesByTheExit()
	{
		ShipControl ship = Play.Start(3);
		SpaceStation station = Play.Dock(ship);
		// While docked the game is paused and the station camera replaces the ship camera.
		Assert.Equal(0, Time.timeScale);
		Assert.True(station.transform.FindChild("Camera").camera.enabled);
		Assert.False(ship.transform.FindChild("Main Camera").camera.enabled);
		ship.currOre = 400;
		// One Health purchase costs 50 of the 400 ore and raises the base from 100 to 125. The
		// button then shows the next price, 75.
		Play.Buy("Health", 1);
		Assert.Equal(125, Play.Upgrades(ship).healthBase);
		Assert.Equal(350, ship.currOre);
		Assert.Contains("Health\n(75)", Play.Drawn("button"));
		Play.Buy("Rate of Fire", 4);
		Assert.Contains("Rate of Fire\n(MAXED)", Play.Drawn("button"));
		// Play.Buy puts row r at y = 35 + 60 * r, so hovering at y 155 sits on row 2, Damage, and
		// shows its tooltip.
		Input.mousePosition = new Vector3(960, Screen.height - 155, 0);
		Host.Frame();
		Assert.Contains("Upgrade Damage", Play.Drawn("box"));
		Assert.Contains("Increases the damage of the player by 5", Play.Drawn("label"));
		Play.Back();
		Assert.Equal(ShipControl.shipStates.space, ship.shipState);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Vector3.Distance(ship.transform.position, station.transform.FindChild("Exit").position) < 1);
		Assert.True(ship.transform.FindChild("Main Camera").camera.enabled);
		// Docking at the second station also leaves by that station's own Exit.
		station = Play.Dock(ship, 1);
		Play.Back();
		Assert.True(Vector3.Distance(ship.transform.position, station.transform.FindChild("Exit").position) < 1);
	}

	[Fact]
	public void AllUpgradesBringTheEnemyHomeworldWhichCanBeLeftOnceCleared()
	{
		ShipControl ship = Play.Start(3);
		Play.Dock(ship);
		ship.currOre = 1400;
		// The fourth health step goes past the max of 200.
		Play.Upgrades(ship).healthUpgradeIncrement = 30;
		foreach(string upgrade in new[] { "Health", "Rate of Fire", "Damage", "Fuel" })
		{
			// The enemy homeworld appears only after the last of the sixteen purchases, and it
			// holds 9 enemies.
			Assert.Null(GameObject.Find("enemyHomeworld(Clone)"));
			Play.Buy(upgrade, 4);
		}
		GameObject enemyHomeworld = GameObject.Find("enemyHomeworld(Clone)");
		Assert.NotNull(enemyHomeworld);
		Play.Back();
		Play.Land(ship, enemyHomeworld);
		Assert.Equal(9, enemyHomeworld.GetComponent<EnemyGeneration>().enemies.Count);
		Assert.Contains("Enemies remaining: 9", Play.Drawn("label"));
		Play.KillAll(ship);
		Assert.Contains("Enemies remaining: 0", Play.Drawn("label"));
		Play.Leave(ship);
	}

	[Fact]
	public void DeathOnAPlanetDowngradesKeepsAThirdOfTheOreAndRespawnsAsInSpace()
	{
		ShipControl ship = Play.Start(3);
		Play.Upgrade(ship, "Health");
		Assert.Equal(125, Play.Upgrades(ship).healthBase);
		Play.Land(ship, Play.Find("planet(Clone)", true));
		List<GameObject> enemies = ship.currPlanet.GetComponent<EnemyGeneration>().enemies;
		ship.currHealth = 10;
		// The ship is put at 10 health, so the suicider's 20 kills it. Death undoes the Health
		// upgrade, cuts the ore to 15 and clears the planet's enemies.
		enemies[0].transform.position = ship.transform.position + ship.transform.forward * 4;
		Host.Run(0.1F);
		Assert.Equal(100, Play.Upgrades(ship).healthBase);
		Assert.Equal(15, ship.currOre, 3);
		Assert.Empty(enemies);
		// Respawn comes about five seconds after death: not yet at 4.8 s, but done by 5.1 s. The
		// ship is back at the origin with full health, a visible mesh, space drag of 0.2 and the
		// landing icon shown.
		Host.Run(4.8F);
		Assert.NotEqual(Vector3.zero, ship.transform.position);
		Host.Run(0.3F);
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(100, ship.currHealth);
		Assert.True(ship.transform.FindChild("Mesh").renderer.enabled);
		Assert.True(GameObject.Find("canLand").guiTexture.enabled);
		Assert.Equal(0.2F, ship.rigidbody.drag);
		Play.Land(ship, GameObject.Find("Homeworld"));
		Assert.InRange(Vector3.Distance(ship.transform.position, ship.currPlanet.transform.position), 105.9F, 106.1F);
	}

	[Fact]
	public void RunningOutOfFuelRespawnsWithHalfTheOre()
	{
		ShipControl ship = Play.Start(3);
		ship.currFuel = 0.5F;
		// The half unit of fuel runs out during the first second of thrust. Five seconds later the
		// ship respawns at the origin with half of its 100 ore and a full tank of 100.
		Play.Hold(KeyCode.W, 1);
		Assert.True(ship.transform.position.z > 0);
		Host.Run(5);
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(50, ship.currOre);
		Assert.Equal(100, ship.currFuel);
	}

	[Fact]
	public void HudShowsHealthOreAndFuel()
	{
		ShipControl ship = Play.Start(3);
		Play.Hold(KeyCode.W, 1);
		List<string> boxes = Play.Drawn("box");
		// The HUD boxes are drawn in a fixed order: health, ore, then fuel, which has dropped into
		// the 99s after one second of thrust.
		Assert.Equal("Health: 100/100", boxes[0]);
		Assert.Equal("Ore: 100", boxes[1]);
		Assert.StartsWith("Fuel: 99", boxes[2]);
	}
}
