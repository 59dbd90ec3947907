using UnityEngine;

/// <summary>
/// Ore buys upgrades; each purchase raises the next price by its increment.
/// </summary>
public class PlayerUpgradeManager : MonoBehaviour {
	
	ShipControl shipRef;
	// Normal values
	public float healthBase;
	public float healthMax;			//These are 'Pascal' variables. They are the values that eventually all other values will become.
	public float healthUpgradeIncrement;
	public float healthCostBase;
	public float healthCostIncrement;
	
	/// <summary>
	/// Lower value means faster fire, so upgrades subtract from it.
	/// </summary>
	public float rateOfFireBase;	//Inverse ROF
	public float rateOfFireMax;		//Max ROF
	public float rateOfFireUpgradeIncrement;
	public float rateOfFireCostBase;
	public float rateOfFireCostIncrement;
	
	public float damageBase;
	public float damageMax;
	public float damageUpgradeIncrement;
	public float damageCostBase;
	public float damageCostIncrement;
	
	public float fuelBase;
	public float fuelMax;
	public float fuelUpgradeIncrement;
	public float fuelCostBase;
	public float fuelCostIncrement;
	
	[System.NonSerialized]
	public float startingHealth;
	[System.NonSerialized]
	public float startingROF;
	[System.NonSerialized]
	public float startingDamage;
	[System.NonSerialized]
	public float startingFuel;
	
	// Use this for initialization
	void Start () {
		shipRef = GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
		
		startingHealth = healthBase;
		startingROF = rateOfFireBase;
		startingDamage = damageBase;
		startingFuel = fuelBase;
	}
	
	public void upgradeHealth()
	{
		if(shipRef.currOre >= healthCostBase)
		{
			shipRef.currOre -= healthCostBase;
			healthBase += healthUpgradeIncrement;
			healthCostBase += healthCostIncrement;
			// Buying health also fully heals the ship to the new cap.
			shipRef.currHealth = healthBase;
			checkForMax();
		}
	}
	
	public void upgradeROF()
	{
		if(shipRef.currOre >= rateOfFireCostBase)
		{
			shipRef.currOre -= rateOfFireCostBase;
			rateOfFireBase -= rateOfFireUpgradeIncrement;
			rateOfFireCostBase += rateOfFireCostIncrement;
			checkForMax();
		}
	}
	
	public void upgradeDamage()
	{
		if(shipRef.currOre >= damageCostBase)
		{
			shipRef.currOre -= damageCostBase;
			damageBase += damageUpgradeIncrement;
			damageCostBase += damageCostIncrement;
			checkForMax();
		}
	}
	
	public void upgradeFuel()
	{
		if(shipRef.currOre >= fuelCostBase)
		{
			shipRef.currOre -= fuelCostBase;
			fuelBase += fuelUpgradeIncrement;
			fuelCostBase += fuelCostIncrement;
			checkForMax();
		}
	}
	
	void checkForMax()
	{
		// Each stat counts as maxed once it reaches or passes its max, as the shop shows it. When all
		// four are, the enemy homeworld is generated.
		if(healthBase >= healthMax && rateOfFireBase <= rateOfFireMax && damageBase >= damageMax && fuelBase >= fuelMax)
		{
			this.gameObject.GetComponent<Generation>().generateEnemyHomeworld();
		}
	}
}
