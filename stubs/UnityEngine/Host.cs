// Stand-in for the Unity engine, which is not rebuilt here: the scenes, the frame loop with its
// messages, physics and end of frame, and Instantiate and Destroy. The host (the example or a test)
// registers the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static string pendingLevel;

		public const float frameTime = 0.02F;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Every scene object goes, the scene is built, and what it holds wakes.
		public static void Load(string name)
		{
			scene.Clear();
			touching.Clear();
			GUI.Reset();
			scenes[name]();
			foreach(GameObject go in SceneObjects())
				if(go.transform.parent == null)
					Awaken(go);
		}

		// A prefab or asset: outside the scene, seen by no Find and sent no message.
		public static GameObject Asset(GameObject go)
		{
			Remove(go);
			return go;
		}

		public static void Run(float seconds)
		{
			for(int i = (int)Math.Round(seconds / frameTime); i > 0; i--)
				Frame();
		}

		// Start, physics, Update, OnGUI, then the end of the frame.
		public static void Frame()
		{
			foreach(MonoBehaviour mb in Behaviours(false))
			{
				mb.started = true;
				Send(mb, "Start");
			}
			Physics();
			foreach(MonoBehaviour mb in Behaviours(true))
				Send(mb, "Update");
			GUI.Begin();
			foreach(MonoBehaviour mb in Behaviours(true))
				Send(mb, "OnGUI");
			foreach(GameObject go in pendingDestroy)
			{
				Remove(go);
				go.transform.SetParentLocal(null);
			}
			pendingDestroy.Clear();
			if(pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			Input.EndFrame();
		}

		internal static void LoadLevel(string name) { pendingLevel = name; }

		internal static void Add(GameObject go)
		{
			go.inScene = true;
			scene.Add(go);
		}

		// Takes the object and all below it out of the scene.
		static void Remove(GameObject root)
		{
			foreach(GameObject part in Tree(root))
			{
				part.inScene = false;
				scene.Remove(part);
			}
		}

		internal static GameObject[] SceneObjects() { return scene.ToArray(); }

		static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> all = new List<GameObject> { root };
			for(int i = 0; i < all.Count; i++)
				foreach(Transform child in all[i].transform.children)
					all.Add(child.gameObject);
			return all;
		}

		// Enabled behaviours on active objects: those started, or those still to start.
		static List<MonoBehaviour> Behaviours(bool started)
		{
			return Object.FindObjectsOfType<MonoBehaviour>().FindAll(mb => mb.enabled && mb.started == started);
		}

		// Awake, once, for each component of the active scene objects from root down.
		internal static void Awaken(GameObject root)
		{
			foreach(GameObject go in Tree(root))
				if(go.inScene && go.activeInHierarchy)
					foreach(Component c in go.components.ToArray())
						if(!c.awoken)
						{
							c.awoken = true;
							Send(c, "Awake");
						}
		}

		// A message is found by name, public or not; an exception in it is printed and the frame goes on.
		static void Send(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + message;
			MethodInfo method;
			if(!messages.TryGetValue(key, out method))
				messages[key] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null)
				return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
			}
			catch(TargetInvocationException e)
			{
				Console.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}

		static void SendAll(GameObject go, string message, object arg)
		{
			foreach(Component c in go.components.ToArray())
				if(c is MonoBehaviour)
					Send(c, message, arg);
		}

		// Moves the bodies, then sends the enter messages of each pair that starts to overlap, where
		// one side has a Rigidbody.
		static void Physics()
		{
			foreach(Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
				body.Step(Time.deltaTime);
			List<Collider> colliders = Object.FindObjectsOfType<Collider>().FindAll(c => c.enabled);
			Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			Vector3[] centres = colliders.ConvertAll(c => c.transform.position).ToArray();
			float[] radii = colliders.ConvertAll(c => c.worldRadius).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for(int i = 0; i < colliders.Count; i++)
			{
				if(bodies[i] == null)
					continue;
				for(int j = 0; j < colliders.Count; j++)
				{
					if(j == i || bodies[j] == bodies[i] || (bodies[j] != null && j < i))
						continue;
					if(Vector3.Distance(centres[i], centres[j]) > radii[i] + radii[j])
						continue;
					(Collider, Collider) pair = colliders[i].id < colliders[j].id ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]);
					now.Add(pair);
					if(!touching.Contains(pair))
						entered.Add(pair);
				}
			}
			touching = now;
			foreach((Collider a, Collider b) in entered)
			{
				if(a.isTrigger || b.isTrigger)
				{
					SendAll(a.gameObject, "OnTriggerEnter", b);
					SendAll(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					SendAll(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
					SendAll(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if(obj is GameObject && !pendingDestroy.Contains((GameObject)obj))
				pendingDestroy.Add((GameObject)obj);
		}

		// Clones the object with its children and components, joins the scene active and wakes.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Clone(original, null);
			clone.name = original.name + "(Clone)";
			clone.activeSelf = true;
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Awaken(clone);
			return clone;
		}

		// Each component a new instance whose public fields that are not [NonSerialized] are copied,
		// lists copied, not shared; private fields keep their initial values.
		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.activeSelf = original.activeSelf;
			copy.transform.SetParentLocal(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach(Component c in original.components)
			{
				if(c is Transform)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType());
				foreach(FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					if(field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					object value = field.GetValue(c);
					if(value is IList && value.GetType().IsGenericType)
						value = Activator.CreateInstance(value.GetType(), value);
					field.SetValue(made, value);
				}
				copy.Attach(made);
			}
			foreach(Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform);
			return copy;
		}
	}

	public static class Application
	{
		// At the end of the frame.
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// The host registers an asset under its path; its name is the last part of the path.
		public static void Register(string path, Object asset)
		{
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			if(asset is GameObject)
				Host.Asset((GameObject)asset);
			assets[path] = asset;
		}

		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}
	}

	// Kept for the process's life.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get { return Host.frameTime * timeScale; } }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("log: " + message); }
	}

	public static class Random
	{
		static System.Random source = new System.Random();

		public static int seed { set { source = new System.Random(value); } }
		public static float value { get { return (float)source.NextDouble(); } }
	}
}
