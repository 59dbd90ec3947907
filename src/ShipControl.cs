/*
 * Drives the player ship through a state machine of flying in space, descending to a planet,
 * driving on its surface, ascending and docking at a station. Update runs the behaviour for the
 * current state, then sets the engine lights, checks fuel and runs the five-second respawn.
 * Entering an atmosphere trigger sets currPlanet and starts the descent. Descend, PlanetMovement
 * and Ascend then move the ship in spherical coordinates around currPlanet, sharing landingRValue
 * as the surface radius and camT as the blend between the space and planet camera poses. A fatal
 * takeDamage calls Die, which clears enemies, downgrades one upgrade and flags the respawn.
 */
using UnityEngine;

public class ShipControl : MonoBehaviour {
	
	public enum shipStates { space, descend, planet, ascend, buying };
	[System.NonSerialized]
	public shipStates shipState;
	[System.NonSerialized]
	public GameObject currPlanet;
	public GameObject Bullet;

	public int spaceSpeedNormal, spaceSpeedWarp;
	private bool descendInit;
	private Quaternion prevTurn, descendTurn;
	/// <summary>
	/// descendT is the 0-to-1 progress of the descent rotation. landingRValue is the distance from
	/// the planet centre at which the ship is held on the surface; 0 marks it as not yet computed
	/// for the current landing.
	/// </summary>
	private float descendT, landingRValue;

	public float LandingRValue
	{
		get { return landingRValue; }
	}

	public float planetSpeed;
	/// <summary>
	/// Per-frame yaw in degrees, applied by transform.Rotate and decayed toward zero in
	/// PlanetMovement.
	/// </summary>
	private float currentTurn;
	public float CurrentTurn
	{
		get { return currentTurn; }
	}
	private Vector3 currentVelocity;
	public int shipPlanetAccel, shipPlanetMaxSpeed;

	public int distanceFromPlanet;

	/// <summary>
	/// Set by the L key; it blocks steering and thrust input and brakes the ship until the ascent
	/// can start.
	/// </summary>
	private bool preparingForAscension;

	public float baseOre;
	[System.NonSerialized]
	public float currOre, currHealth;
	public int bulletsFired;

	private float timeUntilNextAttack;

	private spaceUI spaceUIref;
	private Generation genRef;
	private Radar radar;

	private GameObject camObj;
	private Camera camRef;
	/// <summary>
	/// Local camera poses for the two views; camT 0 gives the space pose and 1 the planet pose.
	/// </summary>
	private Vector3 camPosSpace, camPosPlanet;
	private Quaternion camRotSpace, camRotPlanet;
	private float camT;

	public float drainPerSec;
	[System.NonSerialized]
	public float currFuel;

	private bool warping;

	// Actuall land stuffs
	private GUITexture canLand;
	private Texture canLandT, cannotLandT;
	private GameObject[] engineLights;


	private PlayerUpgradeManager upgrades;

	private bool gameWon;
	/// <summary>
	/// Taken from the ship's position in Start; every respawn returns the ship here.
	/// </summary>
	private Vector3 respawnPosition;
	private bool respawning, outOfFuel;
	private float respawnTimer;


	// Use this for initialization
	void Start () 
	{
		// Caps the spin that the mouse-driven torque in SpaceMovement can build up.
		rigidbody.maxAngularVelocity = 3.0F;
		timeUntilNextAttack = 0.0F;
		shipState = shipStates.space;
		descendInit = false;
		descendT = landingRValue = 0.0F;
		currentTurn = 0.0F;
		preparingForAscension = false;
		genRef = GetComponent<Generation>();
		warping = false;
		canLand = GameObject.Find("canLand").gameObject.GetComponent<GUITexture>();
		canLandT = Resources.Load("Materials/canLand") as Texture;
		cannotLandT = Resources.Load("Materials/cannotLand") as Texture;
		upgrades = gameObject.GetComponent<PlayerUpgradeManager>();
		currFuel = upgrades.fuelBase;
		radar = GetComponent<Radar>();
		radar.enabled = false;

		camObj = transform.FindChild("Main Camera").transform.gameObject;
		camRef = camObj.GetComponent<Camera>();
		// The camera's placement at start, expressed in ship space, becomes the space view pose.
		camPosSpace = transform.InverseTransformPoint(camObj.transform.position);
		camRotSpace = Quaternion.identity;
		camPosPlanet = new Vector3(0.0F, 0.28551F, -0.389F);
		camRotPlanet = Quaternion.Euler(new Vector3(35.2585F, 0.0F, 0.0F));
		camT = 0.0F;
		engineLights = GameObject.FindGameObjectsWithTag("EngineLight");
	
		currOre = baseOre;
		currHealth = upgrades.healthBase;
		spaceUIref = gameObject.GetComponent<spaceUI>();
		gameWon = respawning = false;
		respawnPosition = transform.position;
		respawnTimer = 0.0F;
	}

	// Update is called once per frame
	void Update () 
	{
		switch(shipState) {
		case shipStates.space:	radar.enabled = false;
								SpaceMovement();
								// Shows whether speed is under the 3000 limit that OnTriggerEnter
								// uses to choose between landing and crashing.
								if(rigidbody.velocity.magnitude < 3000)
									canLand.texture = canLandT;
								else
									canLand.texture = cannotLandT;
								break;
		case shipStates.descend:	radar.enabled = false;
								// A dead ship is not moved, so it stays where it died for the
								// respawn countdown.
								if(currHealth > 0)
									Descend();
								canLand.enabled = false;
								break;
		case shipStates.planet:	radar.enabled = true;
								if(currHealth > 0)
									PlanetMovement();
								break;
		case shipStates.ascend:	radar.enabled = false;
								Ascend(); 
								canLand.enabled = true;
								break;
		case shipStates.buying:	radar.enabled = false;
								rigidbody.velocity = Vector3.zero;
								break;
		}
		Engines();
		// Checked in every state; outOfFuel marks the respawn so the ore penalty below applies.
		if(currFuel <= 0)
		{
			respawning = outOfFuel = true;
		}



		// Holds the ship still with the space camera for 5 seconds, then resets position, state
		// and stats.
		if(respawning)
		{
			spaceUIref.invisible = false;
			camObj.transform.localPosition = camPosSpace;
			camObj.transform.localRotation = camRotSpace;
			rigidbody.velocity = Vector3.zero;
			respawnTimer += Time.deltaTime;
			if(respawnTimer >= 5.0F)
			{
				transform.position = respawnPosition;
				transform.rotation = Quaternion.identity;
				transform.FindChild("Mesh").gameObject.renderer.enabled = true;
				shipState = shipStates.space;
				if(outOfFuel)
				{
					// Running out of fuel halves the ore at respawn, e.g. 100 becomes 50.
					currOre *= 0.5F;
					outOfFuel = false;
				}
				currHealth = upgrades.healthBase;
				currFuel = upgrades.fuelBase;
				// A death during a descent or on a planet leaves its landing values behind; the ship
				// is put back as it was before the descent.
				canLand.enabled = true;
				landingRValue = 0.0F;
				rigidbody.drag = 0.2F;
				camT = 0.0F;
				descendT = 0.0F;
				descendInit = false;
				respawnTimer = 0.0F;
				respawning = false;
			}
		}
	}
	
	private void SpaceMovement()
	{
		// Rotation keystrokes
		if(Input.GetKey(KeyCode.A))
		{
			rigidbody.AddTorque(transform.forward * Time.deltaTime * 40.0F);
		}
		if(Input.GetKey(KeyCode.D))
		{
			rigidbody.AddTorque(-transform.forward * Time.deltaTime * 40.0F);
		}
		if(Input.GetKey(KeyCode.W) && currFuel > 0.0F)
		{
			// Warp uses spaceSpeedWarp for thrust and drains fuel twice as fast.
			rigidbody.AddForce(transform.forward * Time.deltaTime * (!warping ? spaceSpeedNormal : spaceSpeedWarp));
			currFuel -= Time.deltaTime * drainPerSec * (!warping ? 1 : 2);
		}
		rigidbody.AddTorque(transform.up * Input.GetAxis("Mouse X") * Time.deltaTime * 500.0F);
		rigidbody.AddTorque(-transform.right * Input.GetAxis("Mouse Y") * Time.deltaTime * 500.0F);
	
		// GetKeyUp fires once per key release, so each press flips warp exactly once.
		if(Input.GetKeyUp(KeyCode.C))
			warping = !warping;
		// Widens the view with speed: at 800 or below the FOV is 60, at 3100 it is 70, and from
		// 10000 up it stays at the 100 cap.
		float zoomVal = (rigidbody.velocity.magnitude - 800.0F)/230;
		zoomVal = Mathf.Clamp(zoomVal, 0.0F, 40.0F);
		camRef.fieldOfView = 60 + zoomVal;
	}

	private void Descend() 
	{
		float fov;
		// Eases the speed zoom back to 60 at 40 degrees per second; the clamp only sets the lower
		// bound.
		if(camRef.fieldOfView > 60)
		{
			fov = camRef.fieldOfView;
			fov -= Time.deltaTime * 40.0F;
			fov = Mathf.Clamp(fov, 60.0F, fov);
			camRef.fieldOfView = fov;
		}

		// The first frame only records the start rotation and a target one whose up points away
		// from the planet centre; motion starts on the next frame.
		if(!descendInit)
		{
			prevTurn = transform.rotation;

			Vector3 upDir = transform.position - currPlanet.transform.position;
			upDir.Normalize();
			Vector3 sideDir = Vector3.Cross(upDir, Vector3.up);
			sideDir.Normalize();
			descendTurn = Quaternion.LookRotation(-sideDir, upDir);
			descendInit = true;
			spaceUIref.invisible = true;
		}
		else
		{
			// The rotation blend completes one second after the descent begins.
			descendT += Time.deltaTime;
			descendT = Mathf.Clamp01(descendT);
			transform.rotation = Quaternion.Slerp(prevTurn, descendTurn, descendT);
			// Lowers the radius by 15 * scale.x / 100 units per second, keeping the angles, e.g. a
			// planet of scale 200 gives 30 units per second.
			transform.position = sphericalToCartesian(new Vector3(cartesianToSpherical(transform.position).x - Time.deltaTime * 15.0F * currPlanet.transform.localScale.x/100, 
													 			  cartesianToSpherical(transform.position).y, 
													 			  cartesianToSpherical(transform.position).z));
			// Computed once per landing as the distance from the planet centre to its Surface
			// child plus twice distanceFromPlanet.
			if(landingRValue == 0.0F)
				landingRValue = Vector3.Distance(currPlanet.transform.position, currPlanet.transform.FindChild("Surface").position) + distanceFromPlanet*2;
			// The ship lands only once the rotation is finished and the radius has reached
			// landingRValue.
			if(descendT == 1)
			{
				if(cartesianToSpherical(transform.position).x <= landingRValue)
				{
					rigidbody.drag = 0.4F;
					rigidbody.angularDrag = 2.0F;
					shipState = shipStates.planet;
					descendT = 0.0F;
					descendInit = false;
				}
			}
		}

		// Blends the camera to the planet pose over 2 seconds.
		if(camT < 1) 
		{
			camT += Time.deltaTime/2;
			camT = Mathf.Clamp01(camT);
			Vector3 poss = Vector3.Lerp(camPosSpace, camPosPlanet, camT);
			Quaternion rott = Quaternion.Slerp(camRotSpace, camRotPlanet, camT);
			camObj.transform.localPosition = poss;
			camObj.transform.localRotation = rott;
		}
	}

	private void PlanetMovement()
	{
		if(!preparingForAscension)
		{
			currentTurn += Input.GetAxis("Mouse X") * Time.deltaTime * 4.0F;
		}
		// Turn decays by currentTurn * deltaTime each frame, e.g. about 1.7% per frame at 60 fps.
		currentTurn += 0.0F - currentTurn * Time.deltaTime;
		transform.Rotate(Vector3.up * currentTurn);
		if(!preparingForAscension)
		{
			// Accelerates at 1 unit per second squared while speed is at most 5; the last step can
			// carry it a little past 5.
			if(Input.GetKey(KeyCode.W) && currentVelocity.magnitude <= 5.0F)
			{
				currentVelocity += Time.deltaTime * transform.forward;
			}
			if(Input.GetKey(KeyCode.S) && currentVelocity.magnitude <= 5.0F)
			{
				currentVelocity -= Time.deltaTime * transform.forward;
			}
		}
		if(!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.S))
		{
			// With no thrust key held, coasting loses 1% of its speed per frame.
			currentVelocity *= 0.99F;
		}
		transform.position += currentVelocity * planetSpeed * Time.deltaTime;
		
		Vector3 upDir = transform.position - currPlanet.transform.position;
		// Realigns up with the planet's radius after each move, then the next statement pins the
		// ship back to landingRValue so it stays on the sphere.
		Quaternion alignToSurface = Quaternion.LookRotation(Vector3.Cross(transform.right, upDir), upDir);
		transform.rotation = alignToSurface;

		// Pins the ship's radius back to landingRValue, keeping its angles, so it stays on the
		// sphere.
		transform.position = sphericalToCartesian(new Vector3(landingRValue, cartesianToSpherical(transform.position).y, cartesianToSpherical(transform.position).z));

		// L starts the ascent on an ordinary planet once its enemies are gone, and on Homeworld at
		// any time. On the enemy homeworld it needs the enemies cleared and also sets gameWon.
		if(Input.GetKeyDown(KeyCode.L))
		{
			if(currPlanet.name != "enemyHomeworld(Clone)") 
			{
				if(currPlanet.GetComponent<EnemyGeneration>().enemies.Count == 0 || currPlanet.name == "Homeworld")
				{
					preparingForAscension = true;
				}
			} 
			else if (currPlanet.name == "enemyHomeworld(Clone)") 
			{
				if(currPlanet.GetComponent<EnemyGeneration>().enemies.Count == 0)
				{
					preparingForAscension = true;
					gameWon = true;
				}
			}
		}

		if(preparingForAscension)
		{
			// Braking cuts speed by 10% per frame; the ascent begins once both turn and speed are
			// near zero.
			currentVelocity *= 0.9F;
			if(Mathf.Abs(currentTurn) <= 0.01F && currentVelocity.magnitude <= 0.5)
			{
				shipState = shipStates.ascend;
			}
		}
		
		// A shot resets the cooldown to rateOfFireBase and spawns a bullet 5 units ahead of the
		// ship.
		if(timeUntilNextAttack <= 0f)
		{
			if(Input.GetButton("Fire1") || Input.GetButton("Jump"))
			{
				timeUntilNextAttack = upgrades.rateOfFireBase;
				Vector3 bulletOffset = transform.position;
				bulletOffset += gameObject.transform.forward * 5.0F;
				Instantiate(Bullet, bulletOffset, transform.rotation);
			}
		}
		timeUntilNextAttack -= Time.deltaTime;
	}

	private void Ascend()
	{
		// Raises the radius at the same rate the descent lowered it.
		transform.position = sphericalToCartesian(new Vector3(cartesianToSpherical(transform.position).x	+ Time.deltaTime * 
																								15.0F * currPlanet.transform.localScale.x/100, 
													 			  							  cartesianToSpherical(transform.position).y, 
													 			  							  cartesianToSpherical(transform.position).z));

 		// The ship leaves at 110% of the landing radius, e.g. 500 gives 550.
 		if(cartesianToSpherical(transform.position).x >= landingRValue * 1.1F)
		{
			rigidbody.drag = 0.2F;
			rigidbody.angularDrag = 2.0F;
			shipState = shipStates.space;
			preparingForAscension = false;

			currPlanet.GetComponent<Planet>().planetIcon = Resources.Load("Materials/GUI/conqueredWorld") as GameObject;
			bool contains = false;
			// Visited planets are matched by position.
			foreach(Vector3 pos in genRef.visitedPlanets)
			{
				if(pos == currPlanet.transform.position)
					contains = true;
			}
			// The first departure from an ordinary planet records it, calls reinitialize and
			// refreshes the UI's planet list; the two homeworlds are never recorded.
			if(!contains && (currPlanet.name != "Homeworld" && currPlanet.name != "enemyHomeworld(Clone)"))
			{
				genRef.visitedPlanets.Add(currPlanet.transform.position);
				currPlanet.GetComponent<Planet>().reinitialize();
				spaceUIref.updatePlanetList(genRef.PlanetList);
			}
			// Leaving Homeworld refills fuel and health.
			if(currPlanet.name == "Homeworld")
			{
				currFuel = upgrades.fuelBase;
				currHealth = upgrades.healthBase;
			}
			// Clearing currPlanet and landingRValue makes the next descent compute a fresh radius.
			currPlanet = null;
			landingRValue = 0.0F;
			spaceUIref.invisible = false;
			// The ascent is shorter than the camera's ease back, so the space pose is set here.
			camT = 0.0F;
			camObj.transform.localPosition = camPosSpace;
			camObj.transform.localRotation = camRotSpace;
		}

		// On frames before the exit, blends the camera back toward the space pose at the rate the
		// descent used.
		if(camT > 0) 
		{
			camT -= Time.deltaTime/2;
			camT = Mathf.Clamp01(camT);
			Vector3 poss = Vector3.Lerp(camPosSpace, camPosPlanet, camT);
			Quaternion rott = Quaternion.Slerp(camRotSpace, camRotPlanet, camT);
			camObj.transform.localPosition = poss;
			camObj.transform.localRotation = rott;
		}
	}

	void OnTriggerEnter(Collider hit)
	{
		switch(shipState)
		{
		// Collisions are handled only in the space state.
		case shipStates.space:	if(hit.tag == "Atmosphere")
								{ 
									currPlanet = hit.transform.parent.gameObject; 
									// Entering at 3000 or more deals 9001 damage. Slower entry
									// lands only with fuel left; otherwise only currPlanet is set.
									if(rigidbody.velocity.magnitude >= 3000) 
									{
										// PAIN!!!!! 
										takeDamage(9001);
									} else if(rigidbody.velocity.magnitude < 3000 && currFuel > 0.0F)
									{
										// Velocity is zeroed so that Descend alone sets the
										// position.
										rigidbody.velocity = Vector3.zero;
										shipState = shipStates.descend;

										// Enemies are generated on the first visit to an ordinary
										// planet, every time on the enemy homeworld, and never on
										// Homeworld.
										if(currPlanet.name != "Homeworld" && currPlanet.name != "enemyHomeworld(Clone)") 
										{
											bool contains = false;
											foreach(Vector3 pos in genRef.visitedPlanets)
											{
												if(pos == currPlanet.transform.position)
													contains = true;
											}
											if(!contains)
											{
												currPlanet.transform.GetComponent<EnemyGeneration>().Initialize();
											}
										}
										if(currPlanet.name == "enemyHomeworld(Clone)" ) 
										{
											currPlanet.GetComponent<EnemyGeneration>().Initialize();
										}
									}
								}
								
								// Docking sets the buying state first; toggle then swaps to the
								// station camera and pauses time.
								if(hit.tag == "SpaceStation")
								{
									shipState = shipStates.buying;
									hit.GetComponent<SpaceStation>().toggle();
									spaceUIref.invisible = true;
								}
								break;
		case shipStates.descend:	break;
		case shipStates.planet:	break;
		case shipStates.ascend:	break;
		}
		
	}

	public void takeDamage(int damage)
	{
		currHealth -= damage;
		if(currHealth <= 0.0F)
		{
			// The explosion prefab is scaled up sixfold before it is spawned at the ship.
			GameObject explodeObj = Resources.Load("Explosions/PlayerDeath") as GameObject;
			explodeObj.transform.localScale = Vector3.one * 6;
			Instantiate(explodeObj, transform.position, Quaternion.identity);
			// The mesh stays hidden until the respawn turns it back on.
			transform.FindChild("Mesh").gameObject.renderer.enabled = false;
			rigidbody.velocity = Vector3.zero;
			Die ();
		}
	}

	private void Die()
	{ // Destroy() all the enemies!
		// Enemies are cleared only when death happens during a descent or on a planet, the states
		// that use currPlanet's enemies.
		if(shipState == shipStates.planet || shipState == shipStates.descend)
		{
			foreach(GameObject enemy in currPlanet.GetComponent<EnemyGeneration>().enemies)
			{
				Destroy(enemy.gameObject);
			}
			currPlanet.GetComponent<EnemyGeneration>().enemies.Clear();
		}
		
		currPlanet = null;



		// Die needs at least one stat better than its starting value, as the cases below test it;
		// otherwise the random loop below would never end.
		if(upgrades.healthBase <= upgrades.startingHealth && upgrades.rateOfFireBase >= upgrades.startingROF && 
		   upgrades.damageBase <= upgrades.startingDamage && upgrades.fuelBase <= upgrades.startingFuel)
		{
			Debug.Log("No upgrades can be downgraded!");
		}
		else
		{
			bool downgraded = false;
			while(!downgraded)
			{
				// Random.value is in [0, 1], so this picks 0 to 3; the loop retries until it picks
				// a stat above its starting value. Rate of fire counts as better when lower.
				int randInt = (int)(Random.value*666) % 4;
				switch(randInt)
				{
				case 0: 	if(upgrades.healthBase > upgrades.startingHealth) 
							{
									upgrades.healthBase -= upgrades.healthUpgradeIncrement; 
									downgraded = true; 
								}
								break;
				case 1:		if(upgrades.rateOfFireBase < upgrades.startingROF) 
							{
									upgrades.rateOfFireBase += upgrades.rateOfFireUpgradeIncrement; 
									downgraded = true; 
								}
								break;
				case 2:		if(upgrades.damageBase > upgrades.startingDamage) 
							{
									upgrades.damageBase -= upgrades.damageUpgradeIncrement; 
									downgraded = true; 
								}
								break;
				case 3:		if(upgrades.fuelBase > upgrades.startingFuel)
							{
									upgrades.fuelBase -= upgrades.fuelUpgradeIncrement; 
									downgraded = true;
								}
								break;
				default:	break;
				}
			}
		}
		// Dying keeps 30% of the ore, e.g. 100 becomes 30.
		currOre *= 0.3F;
		respawning = true;
	}

	void OnGUI () 
	{
		if(shipState == shipStates.planet && currHealth > 0)
		{
			GUI.Label(new Rect(Screen.width - 100, 0, 100, 50), "Enemies remaining: " + currPlanet.GetComponent<EnemyGeneration>().enemies.Count);
		}
	}

	/// <summary>
	/// Returns (r, theta, phi) for the ship relative to currPlanet's centre: the distance, the
	/// azimuth in the xz plane and the elevation from that plane in [-pi/2, pi/2].
	/// </summary>
	private Vector3 cartesianToSpherical(Vector3 cart)
	{
		Vector3 shipRelPlanPos = transform.position - currPlanet.transform.position;
		// A zero x is replaced by float.Epsilon so the division in Atan cannot be by zero.
		if (shipRelPlanPos.x == 0)
			shipRelPlanPos = new Vector3(float.Epsilon, shipRelPlanPos.y, shipRelPlanPos.z);
		float r = Mathf.Sqrt(shipRelPlanPos.x * shipRelPlanPos.x  + shipRelPlanPos.y * shipRelPlanPos.y + shipRelPlanPos.z * shipRelPlanPos.z);
		float theta = Mathf.Atan(shipRelPlanPos.z / shipRelPlanPos.x);
		// Atan only covers (-pi/2, pi/2), so adding pi for negative x recovers the other half. For
		// example, relative (-1, 0, 0) gives theta pi, which maps back to x = -1.
		if (shipRelPlanPos.x < 0)
			theta += Mathf.PI;
		float phi = Mathf.Asin(shipRelPlanPos.y / r);
		return new Vector3(r, theta, phi);
	}
	
	/// <summary>
	/// Inverse of cartesianToSpherical: x = r cos(phi) cos(theta), y = r sin(phi), z = r cos(phi)
	/// sin(theta), then offset by the planet centre.
	/// </summary>
	private Vector3 sphericalToCartesian(Vector3 spherical)
	{
		float rcosphi = spherical.x * Mathf.Cos(spherical.z);
		float x = rcosphi * Mathf.Cos(spherical.y);
		float y = spherical.x * Mathf.Sin(spherical.z);
		float z = rcosphi * Mathf.Sin(spherical.y);
		return new Vector3(x, y, z) + currPlanet.transform.position;
	}

	private void Engines()
	{
		// Maps speeds from 800 to 4480 onto 0 to 1, clamped up to 2.5. For example, a speed of
		// 2640 gives an intensity of 1.0.
		float light = (rigidbody.velocity.magnitude - 800.0F)/(4480 - 800);
		light = Mathf.Clamp(light, 0.0F, 2.5F);
		foreach(GameObject go in engineLights)
		{
			go.light.intensity = 0.5F + light;
		}
	}

	/// <summary>
	/// SpaceStation calls this when the ship leaves the shop.
	/// </summary>
	public void activateSpaceGUI()
	{
		spaceUIref.invisible = false;
	}
}
