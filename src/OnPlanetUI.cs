/*
 * Draws the ship's health, ore and fuel as text boxes each OnGUI, through ShipControl and
 * PlayerUpgradeManager found in Start. Health and fuel are clamped to 0 up to their upgrade
 * maxima.
 */
using UnityEngine;

public class OnPlanetUI : MonoBehaviour
{
	public GUIStyle healthBarStyle;
	public GUIStyle textStyle;
	
	ShipControl shipRef;
	PlayerUpgradeManager upgrades;
	
	public float healthBarLength;
	void Start ()
	{
		shipRef = GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
		upgrades = shipRef.gameObject.GetComponent<PlayerUpgradeManager>();
	}
	void Update ()
	{
	}
	
	void OnGUI()
	{
		GUI.Box(new Rect(10, 10, 200, 20), "Health: " + Mathf.Clamp(shipRef.currHealth, 0, upgrades.healthMax) + "/" + upgrades.healthBase, textStyle);
		GUI.Box(new Rect(10, 30, 200, 20), "Ore: " + shipRef.currOre, textStyle);
		GUI.Box(new Rect(10, 50, 200, 20), "Fuel: " + Mathf.Clamp(shipRef.currFuel, 0, upgrades.fuelMax), textStyle);
	}
	
	public void AdjustCurrentHealth()
	{
		// Fraction of half the screen width, e.g. width 800 and health 50 of 100 give 400 * 0.5 =
		// 200.
		healthBarLength = (Screen.width/2)*(shipRef.currHealth/upgrades.healthMax);
	}
}
