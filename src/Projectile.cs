using UnityEngine;

public class Projectile : MonoBehaviour {
	
	private GameObject planet; // current planet targeted
	public float lifespan; // how long the weapon fires for
	public float projectileSpeed; // speed of projectile

	private ShipControl shipRef; // ship reference
	private PlayerUpgradeManager upgrades; // upgrade manager
	
	// Use this for initialization
	void Start () {

		// get reference to gameobjects, objects, and scripts
		shipRef = GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
		upgrades = shipRef.gameObject.GetComponent<PlayerUpgradeManager>();
		// Adding the ship's planet max speed keeps projectiles faster than the ship that fired
		// them.
		projectileSpeed += shipRef.shipPlanetMaxSpeed;
	}
	
	// Update is called once per frame
	void Update () {
		lifespan -= Time.deltaTime;
		// Boom destroys the object only at end of frame, so Locomotion still runs once this frame.
		if(lifespan < 0)
			Boom();

		// While the player is in planet state push the laser while landing projectile onto planets.
		if(shipRef.shipState == ShipControl.shipStates.planet) {
			Locomotion();
		}
	}

	//locomotion for the projectiles
	private void Locomotion(){
		// this follows the same ship planet methods for locomotion with some differences to work better with projectiles
		transform.position += transform.forward*Time.deltaTime*projectileSpeed;
		Vector3 upDir = transform.position - shipRef.currPlanet.transform.position;
		// Pointing up along the planet's radius keeps the projectile travelling tangent to the
		// surface.
		Quaternion alignToSurface = Quaternion.LookRotation(Vector3.Cross(transform.right, upDir), upDir);
		transform.rotation = alignToSurface;
		// Replacing the radius with LandingRValue while keeping both angles snaps the projectile
		// back onto the landing sphere each frame.
		transform.position = sphericalToCartesian(new Vector3(shipRef.LandingRValue, cartesianToSpherical(transform.position).y, cartesianToSpherical(transform.position).z));
	}

	// Collision detection for the projectile
	void OnCollisionEnter(Collision collision) {
		
		// check if its an enemy
		if(collision.gameObject.tag == "Enemy") {
			// based on damage calculated, if the damage is enough to destroy it, destroy did with them, explosion particle effects and sounds.
			if(collision.gameObject.GetComponent<Enemy>().takeDamage(upgrades.damageBase) <= 0) {
				shipRef.currOre += collision.gameObject.GetComponent<Enemy>().killingPrize;
				// The enemy is dropped from the current planet's list before being destroyed, so
				// generation code does not keep a reference to it.
				shipRef.currPlanet.GetComponent<EnemyGeneration>().enemies.Remove(collision.gameObject);
				Destroy(collision.gameObject);
				GameObject tempboom = Resources.Load("Explosions/SuiciderDeath") as GameObject;
				// This scales the loaded prefab asset itself, so the change applies to later
				// instantiations too.
				tempboom.transform.localScale = Vector3.one * 4;
				tempboom = Instantiate(tempboom, collision.transform.position + collision.transform.up*10, Quaternion.identity) as GameObject;
				tempboom.GetComponent<AudioSource>().Play();
			}

			// Call boom to destroy missile on de-spawn
			Boom();
		}
	}

	// on de-spawn this is called to play explosion and destroy missile
	void Boom() {
		GameObject tempboom = Resources.Load("Explosions/Rocket") as GameObject;
		tempboom = Instantiate(tempboom, transform.position, Quaternion.identity) as GameObject;
		tempboom.GetComponent<AudioSource>().Play();
		Destroy(this.gameObject);
	}

	// used to convert a local cartesian vector to spherical coordinates
	private Vector3 cartesianToSpherical(Vector3 cart) {
		//store temp direction vector
		Vector3 relPos = transform.position - shipRef.currPlanet.transform.position;
		// Avoids a division by zero in relPos.z/relPos.x below.
		if (relPos.x == 0)
			relPos = new Vector3(float.Epsilon, relPos.y, relPos.z); // guarantees non-zero value
		//make spherical.x = the radius by calulcating pythagorean theory
		float r = Mathf.Sqrt(relPos.x*relPos.x + relPos.y*relPos.y + relPos.z*relPos.z); 
		//theta is the vertical angle from the axis
		float theta = Mathf.Atan((relPos.z/relPos.x));
		//if X is < 0, the point is on the opposite side of the axis so rotation is shifted by pi
		if(relPos.x < 0)
			theta += Mathf.PI;
		//phi is the altitude angle
		float phi = Mathf.Asin(relPos.y/r);
		//return new spherical coordinate Vector3
		return new Vector3(r, theta, phi);
	}

	//used to convert a local spherical vector to cartesian coordinates
	private Vector3 sphericalToCartesian(Vector3 spherical){
		//get phi
		float rcosphi = spherical.x * Mathf.Cos(spherical.z);
		//get cartesian x
		float x = rcosphi * Mathf.Cos(spherical.y);
		//retrieve y
		float y = spherical.x * Mathf.Sin(spherical.z);
		//retrieve z
		float z = rcosphi * Mathf.Sin(spherical.y);
		// return result but must add the position of the relativity
		return new Vector3(x, y, z) + shipRef.currPlanet.transform.position;
	}
}
