using UnityEngine;
using System.Collections.Generic;

public class Generation : MonoBehaviour {

	public float minPlanetSize, maxPlanetSize; // Min and Max size of planets
	public float sizeScaling; // How fast they scale (math.clamp is used to prevent planets from being too large or small)
	public int planetDensity; // number of planets per chunk
	private int seed; // world seed
	private float chunkWidth; // How far away planets can generate (setup with camera)
	private Vector3 currChunk; // Which chunk the player is in
	private List<Vector3> chunkList = new List<Vector3>(); // List of chunks planets are (or are not) in
	private List<GameObject> planetList = new List<GameObject>(); // List of planets instantiated from this script
	public List <Vector3> visitedPlanets = new List<Vector3>(); // A list of planets already visited by player (stores coordinates)
	public int minNumEnemies, enemyIncreaseNum, baseEnemyHomeworldChunkDistance; // Variables stored for adjusting enemy difficulty
	private spaceUI spaceUIref; // reference to space UI to notify on planet updating

	// getter for the planet list
	public List<GameObject> PlanetList {
		get { return planetList; }
	}

	// Use this for initialization
	void Start () {
		// get cameras clipping plane for chunk distance
		chunkWidth = this.transform.FindChild("Main Camera").GetComponent<Camera>().farClipPlane*2;
		currChunk = Vector3.zero;
		// seeding
		seed = PlayerPrefs.GetInt("Seed");
		// A seed of zero would collapse every seed-based offset to the same point and make all
		// enemy homeworld terms zero, so it is bumped to one.
		if(seed == 0) {
			seed++;
		}
		spaceUIref = this.gameObject.GetComponent<spaceUI>();
		createChunkCoordinates();
	}
	
	// Update is called once per frame
	void Update () {
		CheckForChunkUpdate();
	}

	// Chunking system for object management that sets where the camera is and which chunk the player is in
	private void CheckForChunkUpdate(){
		// get distance from player object to centerPos (0,0,0) center origin
		float min = Vector3.Distance(this.transform.position, currChunk);
		// Only a chunk strictly closer than the current one moves the centre; the last such chunk
		// in the list wins, not necessarily the nearest.
		Vector3 centerPos = currChunk;
		// iterate through list of all possible chunks for the game
		foreach(Vector3 chunk in chunkList) {
			// if distance from player to a chunk is smaller than min distance from player origin to chunk currently in?
			if(Vector3.Distance(this.transform.position, chunk) < min) {
				centerPos = chunk;
			}
		}
		// once center position is calculated, recalculate the new chunks and remove and replace necessary chunks.
		if(centerPos != currChunk) {
			currChunk = centerPos;
			// Runs only when the centre changes, so chunk generation does not repeat every frame.
			createChunkCoordinates();
		}
	}

	// This creates the new chunks around the player AND which chunks are no longer necessary to be active.
	private void createChunkCoordinates () {

		List<Vector3> inRange = new List<Vector3>();
		// Triple iteration to get the 3x3x3 chunk grid with this chunk being the center
		for(int i = 0; i < 3; i++){
			for(int j = 0; j < 3; j++){
				for(int k = 0; k < 3; k++){
					Vector3 temp = currChunk;
					// Whatever the chunk width is, the chunks will only generate away from each other to no overlap the chunk bounds
					if(i != 0) {
						temp += (i == 1) ? Vector3.right*chunkWidth : -Vector3.right*chunkWidth;
					}
					if(j != 0) {
						temp += (j == 1) ? Vector3.up*chunkWidth : -Vector3.up*chunkWidth;
					}
					if(k != 0) {
						temp += (k == 1) ? Vector3.forward*chunkWidth : -Vector3.forward*chunkWidth;
					}
					inRange.Add(temp);
				}
			}
		}
		
		// Create chunks that are in range of the player and are not already instantiated (simple list check)
		List<Vector3> populateList = new List<Vector3>();
		// Only chunks absent from the previous active list are generated, so chunks kept between
		// moves are not duplicated.
		bool popCheck = true;
		foreach(Vector3 chunk in inRange) {
			popCheck = true;
			foreach(Vector3 activeChunk in chunkList) {
				if(chunk == activeChunk) {
					popCheck = false;
				}
			}
			if(popCheck) {
				populateList.Add(chunk);
			}
		}
		
		// Determine what chunks the player is no longer in and need to destroy all objects in that chunk
		List<Vector3> depopulateList = new List<Vector3>();
		foreach(Vector3 chunk in chunkList) {
			popCheck = true;
			foreach(Vector3 checkChunk in inRange) {
				if(chunk == checkChunk) {
					popCheck = false;
				}
			}
			if(popCheck) {
				depopulateList.Add(chunk);
			}
		}
		
		// Depopulate and Populate chunks.
		populateChunks(populateList);
		// Depopulation filters planetList by chunk, so the planets just added for new chunks are
		// never matched here.
		depopulateChunks(depopulateList);
		// Set list of active chunks to the list of new ones.
		chunkList = inRange;
	}

	// Based on the lists of chunk coordinates sent to this script, generate planets inside of them
	void populateChunks(List<Vector3> populateList){
		// reinitialize temp vectors
		List<Vector3> tempListPositions = new List<Vector3>();

		// iterate through the current chunks that need to be generated given the players position.
		for (int j = 0; j < populateList.Count; j++) {
			// Spiral Distribution Algorithm generates equidistant points far from eachother relative to a Vector3 center
			float increment = Mathf.PI * (3 - Mathf.Sqrt(5)); // more control over this variable effects the distribution.
			// planetDensity must be positive; zero gives an infinite offset and an empty loop, and
			// tempObjs[0] below would then throw.
			float offset = 2f / planetDensity;
			float z = 0, r;
			// With density 4 the offset is 0.5 and y runs 0.75, 0.25, -0.25, -0.75, spacing the
			// points evenly inside [-1,1].
			float y = 1 - offset / 2; // This skews the planet position to an even range of [-1,1] on the y axis

			for (int i = 0; i < planetDensity; ++i) {
				r = Mathf.Sqrt(1 - y*y); // positive variation of y to create distribution

				// set planet position, takes position of points from Spiral Distribution and multiplies them by values to clamp it to the chunk width.
				tempListPositions.Add(new Vector3(Mathf.Cos(z) * r, Mathf.Sin(z) * r, y)*(chunkWidth/2-maxPlanetSize*2) + populateList[j]);

				// Indexing tempListPositions[i] relies on the list being cleared at the end of
				// each chunk so indices restart at zero.
				y -= offset;
				z += increment;

				// Adds movement to the vectors according to their distance from seed-based points, wrapped by a multiple of the max planet size (pretty random movement)
				Vector3 movement = new Vector3(Vector3.Distance(tempListPositions[i], Vector3.one*seed)%(maxPlanetSize*5),Vector3.Distance(tempListPositions[i], Vector3.right*seed)%(maxPlanetSize*5),Vector3.Distance(tempListPositions[i], Vector3.forward*seed)%(maxPlanetSize*5));
				// apply said movement
				tempListPositions[i] += movement;
			}

			// Create temporary list of gameObjects
			List<GameObject> tempObjs = new List<GameObject>();

			// Create all the planets in the transform position[i] with a sudo random atmosphere
			// Shooting for chance of more than one planet but many small planets
			// instantiate list of game objects generated from placement vector positions
			for(int i = 0; i < tempListPositions.Count; i++) {
				// Roughly one position in fifty by distance becomes a space station; it gets its
				// chunk as a planet does, but no ID.
				if((int)(Vector3.Distance(tempListPositions[i], -Vector3.one*seed)%50) == 0){

					GameObject tempObj = Instantiate(Resources.Load("spaceStation"), tempListPositions[i], Quaternion.identity) as GameObject;
					tempObj.GetComponent<Planet>().chunk = populateList[j];
					Vector3 tempRot = new Vector3(Vector3.Distance(tempListPositions[i], -Vector3.one*seed)%360,Vector3.Distance(tempListPositions[i], -Vector3.right*seed)%360,Vector3.Distance(tempListPositions[i], -Vector3.forward*seed)%360);
					tempObj.transform.rotation = Quaternion.Euler(tempRot);
					tempObjs.Add(tempObj);
				}
				else {
					// Choose atmosphere to match planet based on 20 taxonomies (sudo random)
					int numberID = (int)(Vector3.Distance(tempListPositions[i], Vector3.one*seed)%20)+1; 
					// Instantiate planet and assign material with random texture number and random atmosphere with those two numbers.
					GameObject tempObj = Instantiate(Resources.Load("planet"), tempListPositions[i], Quaternion.identity) as GameObject;
					tempObj.renderer.material = Resources.Load("Materials/Planets/planet"+numberID) as Material;
					// The same numberID (1 to 20) picks both surface and atmosphere so each
					// planet's two materials always match.
					tempObj.transform.FindChild("Atmosphere").renderer.material  = Resources.Load("Materials/Atmospheres/atmosphere"+numberID) as Material;
					
					tempObj.GetComponent<Planet>().chunk = populateList[j];
					tempObj.GetComponent<Planet>().ID = i;
					// Give planets a uniform rotation to prevent random clutter in chunks.
					Vector3 tempRot = new Vector3(Vector3.Distance(tempListPositions[i], -Vector3.one*seed)%360,Vector3.Distance(tempListPositions[i], -Vector3.right*seed)%360,Vector3.Distance(tempListPositions[i], -Vector3.forward*seed)%360);
					tempObj.transform.rotation = Quaternion.Euler(tempRot);
					
					// Distance-Dependent planet sizes
					// This generates "furthest away caller" and then uses that distance to scale the planet size between 2 ranges.
					int extentPos = (int)(Vector3.Distance(tempListPositions[i], Vector3.zero)/chunkWidth) + 1;
					// The factor (d % 40 + 20)/40 lies in [0.5,1.5); e.g. minPlanetSize 1,
					// sizeScaling 2, extentPos 3, factor 1 gives size 7 before clamping.
					float tempSize = minPlanetSize + (sizeScaling * extentPos * minPlanetSize) * (Vector3.Distance(tempListPositions[i], -Vector3.one*seed) % 40+20)/40;
					// Clamp to prevent super massive sizes.
					tempSize = Mathf.Clamp(tempSize, minPlanetSize, maxPlanetSize);
					tempObj.transform.localScale = Vector3.one * tempSize;
					tempObjs.Add(tempObj);
				}
			}

			// Create a temporary Cube GameObject to parent the planets to and give it properties that make it unnoticeable.
			GameObject parentObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
			parentObject.renderer.enabled = false;
			parentObject.GetComponent<BoxCollider>().enabled = false;
			parentObject.transform.position = populateList[j];

			// Set parent of all planets in this chunk to the parentObject to rotate around it.
			for(int i = 0; i < tempObjs.Count; i++) {
				// Parenting then rotating the cube turns every object in the chunk around the
				// chunk centre by one shared rotation.
				tempObjs[i].transform.parent = parentObject.transform;
			}

			// Set chunk rotation to the planet rotation
			parentObject.transform.rotation = tempObjs[0].transform.rotation;

			// Set parent of all planets back to null to make transforms independent and calculated.
			for(int i = 0; i < tempObjs.Count; i++) {
				// Unparenting keeps the rotated world positions, so the cube can be destroyed
				// without taking the planets with it.
				tempObjs[i].transform.parent = null;
			}

			// Destroy temp chunk.
			Destroy(parentObject.gameObject);

			// add game object to list of planets that all other scripts can access via this one!
			foreach(GameObject obj in tempObjs) {
				planetList.Add(obj);
			}

			// Clear the list and dump.
			tempListPositions.Clear();
		}
	}

	// Iterate through gameObject planets list and destroy all objects and remove them from list.
	void depopulateChunks(List<Vector3> depopulateList){
		foreach(Vector3 chunkCoord in depopulateList) {
			for(int i = 0; i < planetList.Count; i++) {
				if(planetList[i].GetComponent<Planet>().chunk == chunkCoord) {
						// Destroy is deferred to end of frame, but the list entry is removed at
						// once and i is stepped back so the shifted next element is not skipped.
						Destroy(planetList[i].gameObject);
						planetList.Remove(planetList[i]);
						i--;
				}
			}
		}
		// notify space ui
		spaceUIref.updatePlanetList(planetList);
	}

	public void generateEnemyHomeworld() {
		// Each axis offset is the base distance plus 0 to 9 chunk widths picked by the seed; an
		// odd seed flips the chunk-width terms negative.
		Vector3 newLocation = new Vector3(baseEnemyHomeworldChunkDistance + (seed*99%10) * chunkWidth*((seed%2 != 0)?-1:1), 
		                                  baseEnemyHomeworldChunkDistance + (seed*66%10) * chunkWidth*((seed%2 != 0)?-1:1), 
		                                  baseEnemyHomeworldChunkDistance + (seed*77%10) * chunkWidth*((seed%2 != 0)?-1:1));
		Quaternion tempRot = Quaternion.Euler(new Vector3((seed*123)%360,(seed*456)%360,(seed*789)%360));
		Instantiate(Resources.Load("enemyHomeworld"), newLocation, tempRot);
	}
}
