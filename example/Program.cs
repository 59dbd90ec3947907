/*
 * Drives a headless run of the game from standard input. It registers the scenes, loads the menu
 * and runs one frame, then turns each input line into input changes around one or more frames.
 * Keys, mouse axes and the button are set before those frames and put back after them. "look"
 * prints the GUI calls recorded in the last frame, then the enabled icons, the cameras and the
 * renderers nearest the eye.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the host's part: loads the menu, then runs the frames that the player's commands on standard
/// input ask for, one a line, and prints the screen on "look".
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Host.Load("MenuScene");
		Host.Frame();
		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;
			try
			{
				Play(words, line.Trim());
			}
			catch(Exception e) when(e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("cannot read: " + line.Trim());
			}
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void Play(string[] words, string line)
	{
		switch(words[0])
		{
		case "wait":
			Host.Run(Number(words[1]));
			break;
		case "hold":
		case "press":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
			// The key stays held across at least one frame, so scripts see GetKeyDown there and
			// GetKeyUp in the frame after release; "hold W 1" runs round(1 / 0.02) = 50 frames.
			Input.Press(key);
			if(words[0] == "hold")
				Host.Run(Number(words[2]));
			else
				Host.Frame();
			Input.Release(key);
			Host.Frame();
			break;
		case "mouse":
			Input.SetAxis("Mouse X", Number(words[1]));
			Input.SetAxis("Mouse Y", Number(words[2]));
			Host.Run(Number(words[3]));
			Input.SetAxis("Mouse X", 0);
			Input.SetAxis("Mouse Y", 0);
			break;
		case "click":
		case "point":
			// Commands give y from the top of the screen and Input counts from the bottom, so
			// "click 100 50" puts the cursor at 100, 718 on the 768-pixel screen.
			Input.mousePosition = new Vector3(Number(words[1]), Screen.height - Number(words[2]), 0);
			Input.SetMouseButton(words[0] == "click");
			Host.Frame();
			Input.SetMouseButton(false);
			if(words[0] == "click")
				Host.Frame();
			break;
		case "type":
			// Drops the word "type" and turns each written \b into a backspace character, which a
			// focused text field reads as deleting one character.
			Input.inputString = line.Substring(4).Trim().Replace("\\b", "\b");
			Host.Frame();
			break;
		case "look":
			Look();
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	static string N(float value) { return value.ToString("0.#", CultureInfo.InvariantCulture); }

	static void Look()
	{
		foreach(GUI.Drawn d in GUI.drawn)
			Console.WriteLine(d.kind + " \"" + d.text.Replace("\n", " ") + "\" at " + N(d.rect.x) + "," + N(d.rect.y) + " size " + N(d.rect.width) + "x" + N(d.rect.height));
		foreach(GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>())
			if(t.enabled)
			{
				Vector3 p = t.transform.position;
				Console.WriteLine("icon " + t.name + " at " + N(p.x * Screen.width + t.pixelInset.x) + "," + N(p.y * Screen.height + t.pixelInset.y) + " size " + N(t.pixelInset.width) + "x" + N(t.pixelInset.height) + (t.texture == null ? "" : " showing " + t.texture.name));
			}
		// With several enabled cameras the last one found sets the eye; with none, distances are
		// measured from the origin.
		Vector3 eye = Vector3.zero;
		foreach(Camera c in UnityEngine.Object.FindObjectsOfType<Camera>())
			if(c.enabled)
			{
				eye = c.transform.position;
				Console.WriteLine("camera " + c.name + " at " + eye + " looking " + c.transform.forward + " fov " + N(c.fieldOfView));
			}
		List<Renderer> shown = UnityEngine.Object.FindObjectsOfType<Renderer>().FindAll(r => r.enabled);
		shown.Sort((a, b) => Vector3.Distance(a.transform.position, eye).CompareTo(Vector3.Distance(b.transform.position, eye)));
		foreach(Renderer r in shown.GetRange(0, Math.Min(20, shown.Count)))
			Console.WriteLine("object " + r.name + " tag " + r.tag + " at " + r.transform.position + " distance " + N(Vector3.Distance(r.transform.position, eye)));
	}
}
