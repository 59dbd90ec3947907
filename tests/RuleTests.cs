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
		Assert.Equal(616, SeedFrom("a1b"));
		Assert.Equal(6666666666 % int.MaxValue, SeedFrom(null));
		Assert.Equal(999999999999999 % int.MaxValue, SeedFrom("9999999999999999"));
	}

	[Fact]
	public void UpgradePriceRisesAndNeedsTheOre()
	{
		ShipControl ship = Play.Start(3);
		Play.Dock(ship);
		Play.Buy("Damage", 1);
		Assert.Equal(15, Play.Upgrades(ship).damageBase);
		Assert.Equal(75, Play.Upgrades(ship).damageCostBase);
		Assert.Equal(50, ship.currOre);
		Play.Buy("Damage", 1);
		Assert.Equal(15, Play.Upgrades(ship).damageBase);
		Assert.Equal(50, ship.currOre);
	}

	[Fact]
	public async Task DeathGivesBackOneRateOfFireStep()
	{
		ShipControl ship = Play.Start(3);
		GameObject planet = Play.Find("planet(Clone)", true);
		Play.Upgrade(ship, "Rate of Fire");
		Assert.Equal(0.4375F, Play.Upgrades(ship).rateOfFireBase);
		Task death = Task.Run(() => Play.Enter(ship, planet, "Atmosphere", 4000));
		Assert.Same(death, await Task.WhenAny(death, Task.Delay(5000)));
		Assert.Equal(0.5F, Play.Upgrades(ship).rateOfFireBase);
	}

	static Vector3 Chunk(GameObject go) { return go.GetComponent<Planet>().chunk; }

	[Fact]
	public void NewChunksKeepTheStationsOfTheChunksThatStay()
	{
		ShipControl ship = Play.Start(3);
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
	public void IconOutsideTheSideEdgesKeepsItsHeight()
	{
		ShipControl ship = Play.Start(3);
		Transform icon = GameObject.Find("homeworld(Clone)").transform;
		ship.transform.rotation = Quaternion.Euler(15, 60, 0);
		Host.Frame();
		Assert.True(icon.position.x < 0.1F);
		float left = icon.position.y;
		Assert.True(left > 0.5F);
		ship.transform.rotation = Quaternion.Euler(15, -60, 0);
		Host.Frame();
		Assert.True(icon.position.x > 0.9F);
		Assert.Equal(left, icon.position.y, 2);
	}
}
