/*
 * Each GUI pass draws a radar background in the corner chosen by mapLocation and stores that
 * corner's center in mapCenter. It then draws a 6x6 blip for each object tagged tagFilter that
 * lies within maxDist of centerObject. Corners are placed using the screenWidth and screenHeight
 * fields, not the live screen size.
 */
using UnityEngine;

public class Radar : MonoBehaviour {

	//Declare variables
	public Texture blip;
	public Texture radarBG;
	public Transform centerObject;
	public Vector2 mapCenter;
	public int mapLocation = 0; //0:=TopLeft, 1:=TopRight, 2:=BotLeft, 3:=BotRight
	public float mapScale = .8f;
	public float screenWidth = 1024;
	public float screenHeight = 768;
	public string tagFilter = "Enemy";
	public float maxDist = 200;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void OnGUI () {
		// Values outside 0 to 3 draw no background and keep the previous mapCenter.
		switch (mapLocation) {
		case 0:
			GUI.DrawTexture(new Rect(0,0,radarBG.width, radarBG.height), radarBG);
			mapCenter = new Vector2(radarBG.width/2, radarBG.height/2);
			break;
			
		case 1: //TopRight
			GUI.DrawTexture(new Rect(screenWidth-radarBG.width,0, radarBG.width,radarBG.height), radarBG);
			mapCenter = new Vector2(screenWidth - (radarBG.width/2), radarBG.height/2);
			break;
			
		case 2: //BotLeft
			GUI.DrawTexture(new Rect(0,screenHeight-radarBG.height, radarBG.width,radarBG.height), radarBG);
			mapCenter = new Vector2(radarBG.width/2, screenHeight-(radarBG.height/2));
			break;
			
		case 3: //BotRight
			GUI.DrawTexture(new Rect(screenWidth-radarBG.width,screenHeight-radarBG.height, radarBG.width,radarBG.height), radarBG); 
			mapCenter = new Vector2(screenWidth-(radarBG.width/2),screenHeight-(radarBG.height/2));
			break;
		}

		DrawBlipsFor(tagFilter);
	}

	void DrawBlipsFor (string tagName) {
		GameObject[] bObjs;
		bObjs = GameObject.FindGameObjectsWithTag(tagName);

		foreach (GameObject go in bObjs) {
			drawBlip (go, blip);
		}
	}

	void drawBlip (GameObject go, Texture tex) {
		Vector3 p = centerObject.position;
		Vector3 o = go.transform.position;

		
		// This 3D distance includes height, so vertical separation lengthens the blip radius and
		// counts toward maxDist.
		float distance = Vector3.Distance(p, o);

		float xOffset = p.x - o.x;
		float zOffset = p.z - o.z;

		// Example: an object 10 units ahead on +z of an unrotated center gives Atan2(0,-10)=180
		// and angle -90, so x=0 and z=-10. At the default scale it is drawn 8 pixels above
		// mapCenter.
		float angle = Mathf.Atan2(xOffset, zOffset) * Mathf.Rad2Deg - 270 - centerObject.eulerAngles.y;

		float x = (distance*Mathf.Cos(angle*Mathf.Deg2Rad));
		float z = (distance*Mathf.Sin(angle*Mathf.Deg2Rad));

		//factor in the map scale and draw it
		x *= mapScale;
		z *= mapScale;

		if (distance <= maxDist) {
			GUI.DrawTexture(new Rect(mapCenter.x + x, mapCenter.y + z, 6, 6), tex);
		}
	}

}
