/*
 * Checks the smaller rules that the jobs depend on: how the typed seed text becomes an int,
 * upgrade prices and their ore check, what death undoes, respawn during a descent, which chunks
 * and stations survive a move, and where off-screen planet icons are placed. Each test drives the
 * game through Play and Host, just as the job tests do, and reads the resulting state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	static int SeedFrom(string typed)
	{
		Play.Menu();
		// Writing -1 first ensures that the value read back was stored by this start click.
		// Passing null leaves the field's default text untouched.
		PlayerPrefs.SetInt("Seed", -1);
		if(typed != null)
		{
			Play.Click(700, 217);
			Input.inputString = new string('\b', 10) + typed;
			Host.Frame();
		}
		Play.Click(512, 217);
		return PlayerPrefs.GetInt("Seed");
	}

	[Fact]
	public void SeedTextBecomesAnIntSeed()
	{
		// Text with letters still yields a number and empty text yields 0. Sixteen typed nines
		// give the value of fifteen nines, reduced modulo int.MaxValue.
		Assert.Equal(616, SeedFrom("a1b"));
		Assert.Equal(0, SeedFrom(""));
		Assert.Equal(6666666666 % int.MaxValue, SeedFrom(null));
		Assert.Equal(999999999999999 % int.MaxValue, SeedFrom("9999999999999999"));
	}

	[Fact]
	public void UpgradePriceRisesAndNeedsTheOre()
	{
		ShipControl ship = Play.Start(3);
		Play.Dock(ship);
		Play.Buy("Damage", 1);
		// The first Damage purchase costs 50, leaving 100 - 50 = 50 ore, and raises the next price
		// to 75. The second click cannot pay 75 and changes nothing.
		Assert.Equal(15, Play.Upgrades(ship).damageBase);
		Assert.Equal(75, Play.Upgrades(ship).damageCostBase);
		Assert.Equal(50, ship.currOre);
		Play.Buy("Damage", 1);
		Assert.Equal(15, Play.Upgrades(ship).damageBase);
		Assert.Equal(50, ship.currOre);
	}

	// 0.7 - 0.09 + 0.09 rounds to just above 0.7, which no downgrade can lower.
	[Fact]
	public async Task DeathGivesBackOneRateOfFireStepAndThenFindsNoneToDowngrade()
	{
		ShipControl ship = Play.Start(3);
		GameObject planet = Play.Find("planet(Clone)", true);
		PlayerUpgradeManager upgrades = Play.Upgrades(ship);
		upgrades.rateOfFireBase = upgrades.startingROF = 0.7F;
		upgrades.rateOfFireUpgradeIncrement = 0.09F;
		Play.Upgrade(ship, "Rate of Fire");
		Assert.Equal(0.61F, upgrades.rateOfFireBase);
		for(int death = 0; death < 2; death++)
		{
			// Each death runs on a separate task with a five-second limit, so if a downgrade never
			// returns the test fails instead of blocking.
			Task dying = Task.Run(() => { Play.Enter(ship, planet, "Atmosphere", 4000); Host.Run(5.1F); });
			Assert.Same(dying, await Task.WhenAny(dying, Task.Delay(5000)));
			Assert.Equal(0.7F, upgrades.rateOfFireBase, 5);
		}
	}

	[Fact]
	public void DeathDuringADescentRespawnsAndTheNextDescentStartsAfresh()
	{
		ShipControl ship = Play.Start(3);
		GameObject planet = Play.Find("planet(Clone)", true);
		Play.Enter(ship, planet, "Atmosphere", 100);
		Host.Run(0.5F);
		List<GameObject> enemies = planet.GetComponent<EnemyGeneration>().enemies;
		ship.currHealth = 10;
		enemies[0].transform.position = ship.transform.position;
		Host.Run(0.1F);
		// Dying during the descent keeps the descend state and clears the enemies. About five
		// seconds later the ship is back in space at the origin, and the next landing works
		// normally.
		Assert.Equal(ShipControl.shipStates.descend, ship.shipState);
		Assert.Empty(enemies);
		Host.Run(5);
		Assert.Equal(ShipControl.shipStates.space, ship.shipState);
		Assert.Equal(Vector3.zero, ship.transform.position);
		Play.Land(ship, GameObject.Find("Homeworld"));
		Assert.False(GameObject.Find("homeworld(Clone)").guiTexture.enabled);
	}

	static Vector3 Chunk(GameObject go) { return go.GetComponent<Planet>().chunk; }

	[Fact]
	public void NewChunksKeepTheStationsOfTheChunksThatStay()
	{
		ShipControl ship = Play.Start(3);
		// After the ship steps to x 10000 and then 20000, the stations of the chunks at 10000 must
		// survive, and every station must lie in the chunks from 10000 to 30000.
		List<GameObject> staying = new List<GameObject>(GameObject.FindGameObjectsWithTag("SpaceStation")).FindAll(s => Chunk(s).x == 10000);
		Assert.NotEmpty(staying);
		ship.transform.position = new Vector3(10000, 0, 0);
		Host.Frame();
		ship.transform.position = new Vector3(20000, 0, 0);
		Host.Frame();
		GameObject[] stations = GameObject.FindGameObjectsWithTag("SpaceStation");
		foreach(GameObject station in staying)
			Assert.Contains(station, stations);
		foreach(GameObject station in stations)
			Assert.InRange(Chunk(station).x, 10000, 30000);
	}

	[Fact]
	public void IconOutsideTheSideEdgesKeepsItsHeightAndBehindTakesItsSide()
	{
		ShipControl ship = Play.Start(3);
		Transform icon = GameObject.Find("homeworld(Clone)").transform;
		// Turning the ship 60 degrees either way pushes the homeworld's icon to a side edge at the
		// same height. With the planet behind, the icon takes its side and a z of 2.
		ship.transform.rotation = Quaternion.Euler(15, 60, 0);
		Host.Frame();
		Assert.True(icon.position.x < 0.1F);
		float left = icon.position.y;
		Assert.True(left > 0.5F);
		ship.transform.rotation = Quaternion.Euler(15, -60, 0);
		Host.Frame();
		Assert.True(icon.position.x > 0.9F);
		Assert.Equal(left, icon.position.y, 2);
		ship.transform.rotation = Quaternion.Euler(0, 150, 0);
		Host.Run(0.5F);
		Assert.True(icon.position.x < 0.1F);
		Assert.Equal(2, icon.position.z);
	}
}
