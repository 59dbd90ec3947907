using UnityEngine;

public class Intro : MonoBehaviour {
	
	private GameObject fade;
	private GameObject story;
	
	private float fadeTimer;
	
	public GameObject player;
	
	void Awake ()
	{
		fade = transform.FindChild("Fade").gameObject;
		story = transform.FindChild("Story").gameObject;
		fadeTimer = 0;
		
		// Starts fully black so the story fades in over it.
		fade.guiTexture.color = new Color(0, 0, 0, 1);
	}
	
	// Update is called once per frame
	void Update () {
		if(fadeTimer > 8)
		{
			// Between 8 and 10 s both alpha values go from 1 to 0. A GUITexture shows 0.5 gray as
			// the texture's own colours.
			story.guiTexture.color = new Color(0.5F, 0.5F, 0.5F, (10-fadeTimer)/2);
			fade.guiTexture.color = new Color(0, 0, 0, (10-fadeTimer)/2);
		}
		else
		{
			// Story alpha reaches 1 after 4 s and holds until 8 s.
			story.guiTexture.color = new Color(0.5F, 0.5F, 0.5F, fadeTimer/4);
		}
		
		if(fadeTimer > 10)
		{
			Destroy(transform.FindChild("Camera").gameObject);
			// After 10 s the intro camera is removed and the player hierarchy is activated.
			player.SetActiveRecursively(true);
			Destroy(gameObject);
		}
		
		fadeTimer += Time.deltaTime;
	}	
}
