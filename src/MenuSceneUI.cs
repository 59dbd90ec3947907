/*
 * Runs the main menu as a small state machine drawn in OnGUI. The Information pages go controls,
 * HUD, objectives, then back to main, and each page shows its texture through the one shared
 * GUITexture pic. Start Game turns the text field into an int seed saved under the PlayerPrefs key
 * Seed and creates the fade overlay. From then on OnGUI only calls FadeOut, which darkens the
 * overlay and loads MainScene once it is opaque.
 */
using UnityEngine;

public class MenuSceneUI : MonoBehaviour{
	enum sceneState
	{
		main, credits, controls, HUD, objectives
	}
	public GUIStyle menuStyle;
	public GameObject fadeObj;
	float fadeNum;
	bool fading;
	
	public Texture controlsT;
	public Texture HUDT;
	public Texture objectivesT;
	public Texture creditsT;
	
	sceneState currState;
	GUITexture pic;
	string newSeed = "Enter seed";
	
	void Start()
	{
		currState = sceneState.main;
		fadeNum = 0;
		fading = false;
		pic = GameObject.Find("Poop").gameObject.guiTexture;
	}
	
	void OnGUI()
	{
		if(fading)
		{
			FadeOut();
		}
		else
		{
			switch(currState)
			{
				case sceneState.main:
					if(GUI.Button (new Rect (Screen.width / 2 - 100, Screen.height / 4, 200, 50), "Start Game", menuStyle))
					{
						fading = true;
						// The field now holds the spawned instance, so FadeOut colours that copy
						// and not the assigned prefab.
						fadeObj = Instantiate(fadeObj, Vector3.zero, Quaternion.identity) as GameObject;
						
						// Each non-digit becomes "6", so "ab1" gives "661". The field caps input
						// at 15 characters, past int range, so the number is read as a long and
						// folded into range; an empty field reads as 0, the default seed.
						string newnum = "0";
						foreach(char c in newSeed)
						{
							int newint = 0;
							if(int.TryParse(c.ToString(), out newint))
							{
								newnum += newint.ToString();
							}
							else
							{
								newnum += "6";
							}
						}
	
						Debug.Log(((int)(long.Parse(newnum) % int.MaxValue)).ToString() + " set to new seed!");
						// newnum holds only digits, so the long is non-negative and the modulo
						// keeps the seed within 0 to int.MaxValue - 1 before the cast.
						PlayerPrefs.SetInt("Seed", (int)(long.Parse(newnum) % int.MaxValue));
					}
					if(GUI.Button (new Rect (Screen.width / 2 - 75, Screen.height / 4 + 60, 150, 50), "Credits", menuStyle))
					{
						currState = sceneState.credits;
					}
					if(GUI.Button (new Rect (Screen.width / 2 - 100, Screen.height / 4 + 120, 200, 50), "Information", menuStyle))
					{
						currState = sceneState.controls;
					}
					// Drawn right of the Start button; GUI.TextField stops accepting input past 15
					// characters.
					newSeed = GUI.TextField(new Rect(Screen.width/2+110, Screen.height/4, 200, 50), newSeed, 15, menuStyle);
					break;
				case sceneState.credits:
					pic.texture = creditsT;
					// Picture height is 0.9 of screen height and its width three quarters of that,
					// e.g. 800 and 600 on a 1000-pixel-tall screen.
					pic.pixelInset = new Rect(0.5f, 0, Screen.height*0.9f, Screen.height*0.9f*.75f);
					if(GUI.Button(new Rect(Screen.width-110, Screen.height-60, 100, 50), "Back", menuStyle))
					{
						currState = sceneState.main;
						pic.pixelInset = new Rect(9001,9001,0,0);
					}
					break;
				case sceneState.controls:
					pic.texture = controlsT;
					pic.pixelInset = new Rect(0.5f, 0, Screen.height*0.9f, Screen.height*0.9f*.75f);
					if(GUI.Button(new Rect(Screen.width-110, Screen.height-60, 100, 50), "Next", menuStyle))
					{
						currState = sceneState.HUD;
					}
					break;
				case sceneState.HUD:
					pic.texture = HUDT;
					pic.pixelInset = new Rect(0.5f, 0, Screen.height*0.9f, Screen.height*0.9f*.75f);
					if(GUI.Button(new Rect(Screen.width-110, Screen.height-60, 100, 50), "Next", menuStyle))
					{
						currState = sceneState.objectives;
					}
					break;
				case sceneState.objectives:
					pic.texture = objectivesT;
					pic.pixelInset = new Rect(0.5f, 0, Screen.height*0.9f, Screen.height*0.9f*.75f);
					if(GUI.Button(new Rect(Screen.width-110, Screen.height-60, 100, 50), "Back", menuStyle))
					{
						currState = sceneState.main;
						pic.pixelInset = new Rect(9001,9001,0,0);
					}
					break;
				default:
					break;
			}
		}
	}
	
	void FadeOut()
	{
		// Loading is checked before the colour is set, so the scene loads on the first call after
		// alpha has been drawn at 1 or more.
		if(fadeNum >= 1f)
		{
			Application.LoadLevel("MainScene");
		}
		
		fadeObj.guiTexture.color = new Color(0,0,0,fadeNum);
		// This runs from OnGUI, which Unity may call more than once a frame, so deltaTime/8 is
		// added per call rather than per frame.
		fadeNum += Time.deltaTime/8f;
	}
}
