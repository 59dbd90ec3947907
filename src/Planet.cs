using UnityEngine;

public class Planet : MonoBehaviour {

	public Vector3 chunk; // Chunk planet exists in for object management
	public int ID;
	public bool visited;
	public GameObject planetIcon; // Images to show up on the map

	private bool isPlanet;

	// Use this for initialization
	void Awake () {
		// isPlanet stays false for the homeworld, enemy homeworld and space stations, so
		// reinitialize only ever swaps icons on ordinary planets.
		visited = isPlanet = false;
		// Homeworld is only 1 instance that refers to where player starts
		if(name == "Homeworld"){
			planetIcon = Resources.Load("Materials/GUI/homeworld") as GameObject;
		} 
		// Enemy Homeworld is only 1 instance that refers to where enemies spawn
		else if (name == "enemyHomeworld(Clone)"){
			planetIcon = Resources.Load("Materials/GUI/enemyHomeworld") as GameObject;
		}
		// Space Station
		else if (name == "spaceStation(Clone)"){
			planetIcon = Resources.Load("Materials/GUI/spaceStation") as GameObject;
		}
		// Everything else is a planet
		else {
			isPlanet = true;
			bool isConquered = false;
			foreach (Vector3 visitedPos in GameObject.FindGameObjectWithTag("Player").GetComponent<Generation>().visitedPlanets) {
				// Exact Vector3 equality (approximate within Unity's tolerance) against recorded
				// positions, so a planet that has moved since being visited no longer counts as
				// conquered.
				if(visitedPos == this.transform.position) {
					isConquered = true;
				}
			}
			if(isConquered) {
				planetIcon = Resources.Load("Materials/GUI/conqueredWorld") as GameObject;
			} else {
				planetIcon = Resources.Load("Materials/GUI/unconqueredWorld") as GameObject;
			}
		}
	}

	// planet texture is based on visited status
	public void reinitialize () {
		// checks if planet is planet
		if(isPlanet) {
			bool isConquered = false;
			foreach (Vector3 visitedPos in GameObject.FindGameObjectWithTag("Player").GetComponent<Generation>().visitedPlanets) {
				if(visitedPos == this.transform.position) {
					isConquered = true;
				}
			}
			if(isConquered) {
				planetIcon = Resources.Load("Materials/GUI/conqueredWorld") as GameObject;
			} else {
				planetIcon = Resources.Load("Materials/GUI/unconqueredWorld") as GameObject;
			}
		}
	}
}
