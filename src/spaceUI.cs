/*
 * Shows a GUITexture icon for each planet in the current chunk, plus the homeworld and the enemy
 * homeworld when found. Start builds the four corner rays of the camera's view from half the
 * horizontal and vertical fields of view and marks far-clip points along them. Update sizes each
 * icon by distance and tests the planet against the four side planes. The icon then goes to the
 * planet's screen point or is pinned to the matching screen edge or corner, in 0..1 viewport
 * units. updatePlanetList must run to fill planets and planetIcons, which share indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class spaceUI : MonoBehaviour{	
    Camera cam;
	
    Generation genRef;
    private GameObject homeworld;
    public int minSize;
    public int maxSize;
    public int minDistance;
    public int maxDistance;
	
    Transform topLeft;
    Transform topRight;
    Transform botLeft;
    Transform botRight;
	
    Transform tLp;
    Transform tRp;
    Transform bLp;
    Transform bRp;
    Transform testPoint;

    float leftTest;
    float topTest;
    float rightTest;
    float bottomTest;
	
    float hFOV;

    [System.NonSerialized]
    public bool invisible;
	
    List<GameObject> planets = new List<GameObject>();
    List<GameObject> planetIcons = new List<GameObject>();

	void Start () {
        cam = transform.FindChild("Main Camera").GetComponent<Camera>();

        // Horizontal FOV from the vertical one: 2 * atan(aspect * tan(vFOV/2)), in degrees; 60
        // degrees at aspect 16/9 gives about 91.5.
        hFOV = (2 * Mathf.Atan(cam.aspect * Mathf.Tan(cam.fieldOfView / 2 * Mathf.PI / 180)) * 180) / Mathf.PI;
		
        topLeft = cam.transform.FindChild("TL");
        // Each corner child is turned sideways by half the horizontal FOV, then about its own
        // right axis by half the vertical FOV; signs pick left/right and top/bottom.
        topLeft.Rotate(transform.up * -hFOV / 2);
        topLeft.Rotate(topLeft.right * -cam.fieldOfView / 2);
		
        topRight = cam.transform.FindChild("TR");
        topRight.Rotate(transform.up * hFOV / 2); 
        topRight.Rotate(topRight.right * -cam.fieldOfView / 2);
		
        botLeft = cam.transform.FindChild("BL");
        botLeft.Rotate(transform.up * -hFOV / 2);
        botLeft.Rotate(botLeft.right * cam.fieldOfView / 2);
		
        botRight = cam.transform.FindChild("BR");
        botRight.Rotate(transform.up * hFOV / 2);
        botRight.Rotate(botRight.right * cam.fieldOfView / 2);
		
        tLp = cam.transform.FindChild("TLp");
        // Far points lie farClipPlane units along each corner ray; later code reads only their
        // camera-local coordinates.
        tLp.position = topLeft.forward * cam.farClipPlane;
        tRp = cam.transform.FindChild("TRp");
        tRp.position = topRight.forward * cam.farClipPlane;
        bLp = cam.transform.FindChild("BLp");
        bLp.position = botLeft.forward * cam.farClipPlane;
        bRp = cam.transform.FindChild("BRp");
        bRp.position = botRight.forward * cam.farClipPlane;
		
        testPoint = cam.transform.FindChild("TestPoint");
        invisible = false;
	}
	
	void Update () {
        for (int i = 0; i < planets.Count; i++)
        {
		// Size is maxSize at or inside minDistance and minSize at or beyond maxDistance, linear
		// between them. With min/max distance 100/1100 and sizes 20/60, a distance of 600 gives 60
		// - 0.5 * 40 = 40.
		if(Vector3.Distance(planets[i].transform.position, transform.position) <= minDistance)
		    planetIcons[i].guiTexture.pixelInset = new Rect(0, 0, maxSize, maxSize);
		else if(Vector3.Distance(planets[i].transform.position, transform.position) >= maxDistance)
		    planetIcons[i].guiTexture.pixelInset = new Rect(0, 0, minSize, minSize);
		else
		{
		    float dist = Vector3.Distance(planets[i].transform.position, transform.position) - minDistance;
		    dist = maxSize - (dist/(maxDistance - minDistance)) * (maxSize - minSize);
		    planetIcons[i].guiTexture.pixelInset = new Rect(0, 0, dist, dist);
		}

            // Each cross product of two neighbouring corner rays is a normal of one side plane; a
            // positive dot with the planet offset means the planet lies beyond that side, and
            // negative means it is on the inner side.
            leftTest = Vector3.Dot(-Vector3.Cross(topLeft.forward, botLeft.forward), planets[i].transform.position - cam.transform.position);
            topTest = Vector3.Dot(Vector3.Cross(topLeft.forward, topRight.forward), planets[i].transform.position - cam.transform.position);
            rightTest = Vector3.Dot(Vector3.Cross(topRight.forward, botRight.forward), planets[i].transform.position - cam.transform.position);
            bottomTest = Vector3.Dot(Vector3.Cross(botRight.forward, botLeft.forward), planets[i].transform.position - cam.transform.position);
            // Behind the camera both tests of a pair can be positive; the larger one names the side.
            if (leftTest > 0 && rightTest > 0)
            {
                if (leftTest > rightTest)
                    rightTest = -1;
                else
                    leftTest = -1;
            }
            if (topTest > 0 && bottomTest > 0)
            {
                if (topTest > bottomTest)
                    bottomTest = -1;
                else
                    topTest = -1;
            }
		
            // Inside all four planes: pixel screen coordinates divided by screen size give
            // viewport units; z 1 is the base layer.
            if (leftTest < 0 && topTest < 0 && rightTest < 0 && bottomTest < 0)
            {
		Vector3 scPos = cam.WorldToScreenPoint(planets[i].transform.position);
                    planetIcons[i].transform.position = new Vector3(scPos.x/Screen.width, scPos.y/Screen.height, 1f);
            }
            else if (leftTest > 0 && topTest > 0 && rightTest < 0 && bottomTest < 0)
            {
                // Top-left corner. The inset grows up and right from the position, so y is lowered
                // by the icon's height fraction to keep it on screen.
                planetIcons[i].transform.position = new Vector3(0, 1-planetIcons[i].guiTexture.pixelInset.height/Screen.height, 1f);
            }
            else if (leftTest < 0 && topTest > 0 && rightTest < 0 && bottomTest < 0)
            {
                // The planet point is carried into camera-local space, then its y and z are set to
                // the top far points', and only x is kept. xLerp is its fraction from tLp to tRp,
                // e.g. -100, 100 and 50 give 0.75.
                testPoint.position = planets[i].transform.position;
                testPoint.localPosition = new Vector3(testPoint.localPosition.x, tLp.localPosition.y, tLp.localPosition.z);
                float xLerp = (testPoint.localPosition.x - tLp.localPosition.x) / (tRp.localPosition.x - tLp.localPosition.x);
                planetIcons[i].transform.position = new Vector3(xLerp, 1-planetIcons[i].guiTexture.pixelInset.height/Screen.height, 1f);
            }
            else if (leftTest < 0 && topTest > 0 && rightTest > 0 && bottomTest < 0)
            {
                // Top-right corner: pulled in by both the icon's width and height fractions.
                planetIcons[i].transform.position = new Vector3(1-planetIcons[i].guiTexture.pixelInset.width/Screen.width, 1-planetIcons[i].guiTexture.pixelInset.height/Screen.height, 1f);
            }
            else if (leftTest < 0 && topTest < 0 && rightTest > 0 && bottomTest < 0)
            {
                testPoint.position = planets[i].transform.position;
                testPoint.localPosition = new Vector3(tRp.localPosition.x, testPoint.localPosition.y, tRp.localPosition.z);
                // Fraction up the right edge from bottom to top, as on the left edge.
                float yLerp = (testPoint.localPosition.y - bRp.localPosition.y) / (tRp.localPosition.y - bRp.localPosition.y);
                planetIcons[i].transform.position = new Vector3(1-planetIcons[i].guiTexture.pixelInset.height/Screen.width, yLerp, 1f);
            }
            else if (leftTest < 0 && topTest < 0 && rightTest > 0 && bottomTest > 0)
            {
                // Bottom-right corner: y 0, pulled in from the right by the icon width.
                planetIcons[i].transform.position = new Vector3(1-planetIcons[i].guiTexture.pixelInset.width/Screen.width, 0, 1f);
            }
            else if (leftTest < 0 && topTest < 0 && rightTest < 0 && bottomTest > 0)
            {
                testPoint.position = planets[i].transform.position;
                testPoint.localPosition = new Vector3(testPoint.localPosition.x, bLp.localPosition.y, bLp.localPosition.z);
                // Same fraction as on the top edge, measured between the bottom far points.
                float xLerp = (testPoint.localPosition.x - bLp.localPosition.x) / (bRp.localPosition.x - bLp.localPosition.x);
                planetIcons[i].transform.position = new Vector3(xLerp, planetIcons[i].guiTexture.pixelInset.height/Screen.height, 1f);
            }
            else if (leftTest > 0 && topTest < 0 && rightTest < 0 && bottomTest > 0)
            {
                // Bottom-left corner, at the viewport origin.
                planetIcons[i].transform.position = new Vector3(0, 0, 1);
            }
            else if (leftTest > 0 && topTest < 0 && rightTest < 0 && bottomTest < 0)
            {
                testPoint.position = planets[i].transform.position;
                testPoint.localPosition = new Vector3(bLp.localPosition.x, testPoint.localPosition.y, bLp.localPosition.z);
                // Fraction from bottom to top along the left edge; sign patterns not matched
                // above, such as a test of exactly 0, leave the icon where it was last frame.
                float yLerp = (testPoint.localPosition.y - bLp.localPosition.y) / (tLp.localPosition.y - bLp.localPosition.y);
                planetIcons[i].transform.position = new Vector3(planetIcons[i].guiTexture.pixelInset.height/Screen.width, yLerp, 1f);
            }

            //If statements within this loop change the Z value of the position of the planetIcons being created.
            //Keep these if statements after the rest of the loop so they, and only they, have power to change the Z value.
            if (planetIcons[i].name == "homeworld(Clone)" || planetIcons[i].name == "enemyHomeworld(Clone)" || planetIcons[i].name == "spaceStation(Clone)")
            {
                // GUITextures are layered by z, so these icons draw above ordinary ones at z 1.
                planetIcons[i].transform.position += Vector3.forward;
            }

            if (planetIcons[i].name == "enemyHomeworld(Clone)")
            {
            // The inset is reset by the distance code each frame, so this 1.3 factor applies once
            // and does not compound.
            planetIcons[i].guiTexture.pixelInset = new Rect(0, 0, planetIcons[i].guiTexture.pixelInset.width*1.3f, planetIcons[i].guiTexture.pixelInset.width*1.3f);
            }
			
            // Icons are still placed while invisible; only drawing is switched off.
            if (invisible)
                planetIcons[i].guiTexture.enabled = false;
            else
                planetIcons[i].guiTexture.enabled = true;
        }
	}
	
    /// <summary>
    /// Rebuilds both lists together: old icons are destroyed and a new icon is spawned from each
    /// planet's Planet.planetIcon in the same order, so index i pairs a planet with its icon. Every
    /// found object must carry a Planet component.
    /// </summary>
    public void updatePlanetList(List<GameObject> chunkPlanets)
    {
        planets.Clear();
        foreach (GameObject icon in planetIcons)
            Destroy(icon.gameObject);
        planetIcons.Clear();
		
        foreach (GameObject planet in chunkPlanets)
        {
            planets.Add(planet);
        }
        if (GameObject.Find("Homeworld") != null)
        {
            planets.Add(GameObject.Find("Homeworld"));
        }
        if (GameObject.Find("enemyHomeworld(Clone)") != null)
        {
            planets.Add(GameObject.Find("enemyHomeworld(Clone)"));
        }
		
        foreach (GameObject planet in planets)
            planetIcons.Add(Instantiate(planet.GetComponent<Planet>().planetIcon, Vector3.forward, Quaternion.identity) as GameObject);
    }
}
