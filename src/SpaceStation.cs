/*
 * Draws the upgrade shop for a docked ship: four upgrade buttons, a hover tooltip and a Back
 * button. ShipControl sets the buying state and calls toggle on docking; OnGUI draws only while
 * both hold. Back restores the space state, moves the ship to the Exit child's pose, refills
 * health and calls toggle again to restore the ship camera and time.
 */
using UnityEngine;

/// <summary>
/// Upgrade shop shown while the player ship is docked at this station, in the buying state. Its own
/// camera replaces the ship camera, and time is paused while docked.
/// </summary>
public class SpaceStation : MonoBehaviour {

	GameObject mainCam;
	Camera ssCam;
	ShipControl shipRef;
	PlayerUpgradeManager upgrades;
	string tooltipString = string.Empty, tooltipHeader = string.Empty;

	Transform exit;

	public GUIStyle spaceStationStyle;

	// Use this for initialization
	void Awake () 
	{
		ssCam = transform.FindChild("Camera").camera;
		ssCam.enabled = false;
		// Finds the player ship by its Player tag; the ship, its upgrades and its camera are all
		// reached through it.
		shipRef = GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
		upgrades = shipRef.gameObject.GetComponent<PlayerUpgradeManager>();
		mainCam = shipRef.gameObject.transform.FindChild("Main Camera").gameObject;
		exit = transform.FindChild("Exit");
	}
	
	void OnGUI()
	{
		// Only the station docked at has its camera on, so only it draws the shop.
		if(shipRef.shipState == ShipControl.shipStates.buying && ssCam.enabled) 
		{
			// At the cap, a plain MAXED button is drawn and its click is ignored.
			if(upgrades.healthBase < upgrades.healthMax)
			{
				if(GUI.Button(new Rect(Screen.width - 110, 10, 100, 50), "Health\n(" + upgrades.healthCostBase + ")", spaceStationStyle))
				{
					upgrades.upgradeHealth();
				}
			}
			else
			{
				GUI.Button(new Rect(Screen.width - 110, 10, 100, 50), "Health\n(MAXED)", spaceStationStyle);
			}
			// Rate of fire is a delay, where lower is better, so this upgrade stays available
			// while the value is above its maximum.
			if(upgrades.rateOfFireBase > upgrades.rateOfFireMax)
			{
				if(GUI.Button(new Rect(Screen.width - 110, 70, 100, 50), "Rate of Fire\n(" + upgrades.rateOfFireCostBase + ")", spaceStationStyle))
				{
					upgrades.upgradeROF();
				}
			}
			else
			{
				GUI.Button(new Rect(Screen.width - 110, 70, 100, 50), "Rate of Fire\n(MAXED)", spaceStationStyle);
			}
			if(upgrades.damageBase < upgrades.damageMax)
			{
				if(GUI.Button(new Rect(Screen.width - 110, 130, 100, 50), "Damage\n(" + upgrades.damageCostBase + ")", spaceStationStyle))
				{
					upgrades.upgradeDamage();
				}
			}
			else
			{
				GUI.Button(new Rect(Screen.width - 110, 130, 100, 50), "Damage\n(MAXED)", spaceStationStyle);
			}
			if(upgrades.fuelBase < upgrades.fuelMax)
			{
				if(GUI.Button(new Rect(Screen.width - 110, 190, 100, 50), "Fuel\n(" + upgrades.fuelCostBase + ")", spaceStationStyle))
				{
					upgrades.upgradeFuel();
				}
			}
			else
			{
				GUI.Button(new Rect(Screen.width - 110, 190, 100, 50), "Fuel\n(MAXED)", spaceStationStyle);
			}

			// The tooltip tests the same rects as the buttons; hovering elsewhere clears it.
			if(mouseInRect(new Rect(Screen.width - 110, 10, 100, 50)))
			{
				tooltipHeader = "Upgrade Health";
				tooltipString = "Increases the health of the player by " + upgrades.healthUpgradeIncrement;
			}
			else if(mouseInRect(new Rect(Screen.width - 110, 70, 100, 50)))
			{
				tooltipHeader = "Upgrade Rate of Fire";
				tooltipString = "Increases the rate of fire by " + upgrades.rateOfFireUpgradeIncrement + " seconds";
			}
			else if(mouseInRect(new Rect(Screen.width - 110, 130, 100, 50)))
			{
				tooltipHeader = "Upgrade Damage";
				tooltipString = "Increases the damage of the player by " + upgrades.damageUpgradeIncrement;
			}
			else if(mouseInRect(new Rect(Screen.width - 110, 190, 100, 50)))
			{
				tooltipHeader = "Upgrade Fuel";
				tooltipString = "Increases the fuel of the player by " + upgrades.fuelUpgradeIncrement;
			}
			else 
			{
				tooltipHeader = tooltipString = string.Empty;
			}
			if(GUI.Button(new Rect(0, 120, 100, 50), "Back", spaceStationStyle))
			{
				shipRef.shipState = ShipControl.shipStates.space;
				GameObject.FindGameObjectWithTag("Player").transform.position = exit.position;
				GameObject.FindGameObjectWithTag("Player").transform.rotation = exit.rotation;
				shipRef.activateSpaceGUI();
				// Leaving the station always refills health to the current healthBase.
				shipRef.currHealth = upgrades.healthBase;
				toggle();
			}

			if(tooltipString != string.Empty)
			{
				Rect hoverRect = new Rect(Screen.width/2 - 100, Screen.height - 300, 200, 70);
				GUI.Box(hoverRect, tooltipHeader);
				GUI.Label(new Rect(hoverRect.x + 20, hoverRect.y + 20, hoverRect.width - 40, hoverRect.height - 20), tooltipString);
			}
		}
	}

	private bool mouseInRect(Rect checkRect)
	{
		Vector2 mousePos;
		// Input.mousePosition has its origin at the bottom left and GUI rects at the top left, so
		// y is flipped; the strict comparisons exclude the edges.
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if(mousePos.x > checkRect.xMin && mousePos.x < checkRect.xMax)
		{
			return mousePos.y > checkRect.yMin && mousePos.y < checkRect.yMax;
		}
		return false;
	}
	
	/// <summary>
	/// On docking, with the main camera on, this camera turns on, the main camera turns off and
	/// time stops. On leaving, every station camera turns off, the main camera turns back on and
	/// time resumes.
	/// </summary>
	public void toggle()
	{
		bool state = mainCam.camera.enabled;
		ssCam.enabled = state;
		if(!state)
		{
			foreach(GameObject ss in GameObject.FindGameObjectsWithTag("SpaceStation"))
			{
				ss.transform.FindChild("Camera").camera.enabled = false;
			}
		}
		mainCam.camera.enabled = !state;
		// Flips timeScale between 0 and 1; any other nonzero scale becomes 0.
		Time.timeScale = (Time.timeScale == 0 ? 1 : 0);
	}
}
