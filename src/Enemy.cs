/*
 * Moves one enemy over a planet and handles its crash into the player. Initialize must run first,
 * as it sets the planet, the player references and the shell radius that every Update relies on.
 * Each frame the suicider steers toward the player and moves forward. It then turns its up axis
 * away from the planet centre and is snapped back to that radius through the two spherical
 * conversion helpers.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	enum enemyType{suicider, shooter, bomber}
	/// <summary>
	/// Starts as suicider, the enum's zero value, so a name that matches no case still moves and
	/// collides as a suicider.
	/// </summary>
	enemyType type;
	GameObject planet;
	float currentSpeed = 0;
	float currentTurn = 0;
	public int enemyPlanetAccel = 0;
	public int enemyPlanetMaxSpeed = 0;
	public int enemyDistanceFromPlanet = 0;
	float landingRValue;
	public float maxHealth = 0;
	float health = 0;
	
	public float killingPrize = 0;
	
	GameObject player;
	ShipControl shipref;
	
	public Transform target;
	
	// Use this for initialization
	public void Initialize (GameObject planetRef, Generation gen) {
		health = maxHealth;
		shipref = GameObject.FindGameObjectWithTag("Player").GetComponent<ShipControl>();
		switch(name)
		{
			case "suicider":
				type = enemyType.suicider;
				break;
			default:
				break;
		}
		planet = planetRef;
		// Shell radius is the centre-to-Surface distance plus twice enemyDistanceFromPlanet; with
		// the surface 50 away and a distance of 5 this is 60.
		landingRValue = Vector3.Distance(planet.transform.position, planet.transform.FindChild("Surface").position) + enemyDistanceFromPlanet*2;
		player = GameObject.FindGameObjectWithTag("Player").gameObject;
	}
	
	void Update()
	{
		switch(type)
		{
			case enemyType.suicider:
				SuiciderLocomotion();
				break;
			default:
				break;
		}
	}
	
	void SuiciderLocomotion()
	{	
		if(player != null)
		{
			// Beyond 100 units the player's point is flattened onto the enemy's own local XZ
			// plane, and only half of the turn toward it is applied; within 100 it turns straight
			// at the player.
			if(Vector3.Distance(player.transform.position, transform.position) > 100)
			{
				Transform target = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
				target.gameObject.collider.enabled = false;
				target.gameObject.renderer.enabled = false;
				target.parent = transform;
				target.position = player.transform.position;
				
				target.position = transform.InverseTransformPoint(target.position);
				target.position = new Vector3(target.position.x, 0, target.position.z);
				target.position = transform.TransformPoint(target.position);
				
				Vector3 directionToTarget = target.transform.position - transform.position;
				directionToTarget.Normalize();
				
				target.transform.parent = null;
				// The rotation from before LookAt is kept for the halfway blend.
				Quaternion oldRotation = transform.rotation;
				transform.LookAt(target.transform.position);
				transform.rotation = Quaternion.Slerp(oldRotation, transform.rotation, 0.5f);
				
				Destroy(target.gameObject);
			}
			else
				transform.LookAt(player.transform.position);
		}
		
		currentSpeed += Time.deltaTime * enemyPlanetAccel;
		currentSpeed = Mathf.Clamp(currentSpeed, 0, enemyPlanetMaxSpeed);
		// The drag is taken after the clamp, so a frame ends at most half its duration below
		// enemyPlanetMaxSpeed.
		currentSpeed -= Time.deltaTime/2;
		
		transform.position+=transform.forward * currentSpeed * Time.deltaTime;
		
		Vector3 toCenter = transform.position - planet.transform.position;
		// Up becomes the outward direction from the planet centre and forward the cross of the
		// current right with it, so the heading carries over while the enemy stands on the sphere.
		Quaternion targetRotation = Quaternion.LookRotation(Vector3.Cross(transform.right, toCenter), toCenter);
		transform.rotation = targetRotation;
		
		transform.position = sphericalToCartesian(new Vector3(landingRValue,(cartesianToSpherical(transform.position)).y,(cartesianToSpherical(transform.position)).z));
	}
	
	public float takeDamage(float damage)
	{
		health -= damage;
		return health;
	}
	void OnCollisionEnter(Collision collision)
	{
		switch(type)
		{
		case enemyType.suicider:
			if(collision.transform.tag == "Player" && shipref.currHealth > 0)
			{
				GameObject obj = Resources.Load("Explosions/SuiciderDeath") as GameObject;
				obj = Instantiate(obj, transform.position, Quaternion.identity) as GameObject;
				obj.transform.localScale = Vector3.one*8;
				obj.GetComponent<AudioSource>().Play();
				// Removes itself from its own planet's list.
				planet.GetComponent<EnemyGeneration>().enemies.Remove(this.gameObject);
				// Destroy takes effect at the end of the frame, so the damage call below still
				// runs.
				Destroy(this.gameObject);
				shipref.takeDamage(20);
			}
			break;
		default:
			break;
		}
	}
	
	Vector3 cartesianToSpherical(Vector3 cart)
	{
		Vector3 position = (transform.position - planet.transform.position);
		// A zero x is replaced so that z / x never divides by zero.
		if (position.x == 0.0F) position.x = float.Epsilon;
		
		float rad = Mathf.Sqrt((position.x * position.x) + (position.y * position.y) + (position.z * position.z));
		float azimuth = Mathf.Atan(position.z / position.x);
		// Atan spans only half a circle, and adding PI for negative x covers the rest: offset (-1,
		// 0, 1) gives -PI/4 + PI = 3PI/4, radius sqrt 2, zenith 0.
		if (position.x < 0.0F) azimuth += Mathf.PI;
		float zenith = Mathf.Asin(position.y / rad);
		return (new Vector3(rad, azimuth, zenith));
	}
	
	Vector3 sphericalToCartesian(Vector3 spherical)
	{
		// Inverse of the above with y as up; (sqrt 2, 3PI/4, 0) gives (-1, 0, 1) before the planet
		// position is added back.
		float hyp = spherical.x * Mathf.Cos(spherical.z);
		float x = hyp * Mathf.Cos(spherical.y);
		float y = spherical.x * Mathf.Sin(spherical.z);
		float z = hyp * Mathf.Sin(spherical.y);
		return (new Vector3(x, y, z) + planet.transform.position);
	}
}
