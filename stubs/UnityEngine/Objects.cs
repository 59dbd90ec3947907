// Stand-in for the Unity engine, which is not rebuilt here: the object tree of game objects, their
// components and transforms.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Cube }

	public class Object
	{
		static int nextId;
		internal readonly int id = ++nextId;

		public virtual string name { get; set; }

		/// <summary>
		/// Unity's Instantiate also takes a component and clones its game object; this stub casts
		/// to GameObject, so passing a component throws InvalidCastException.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Instantiate((GameObject)original, position, rotation);
		}

		// Done at the end of the frame, children with it.
		public static void Destroy(Object obj) { Host.Destroy(obj); }

		// The components of type T on active scene objects.
		public static List<T> FindObjectsOfType<T>() where T : Component
		{
			// Unity returns an array here, not a List.
			List<T> found = new List<T>();
			foreach(GameObject go in Host.SceneObjects())
				if(go.activeInHierarchy)
					foreach(Component c in go.components)
						if(c is T)
							found.Add((T)c);
			return found;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool activeSelf = true, inScene;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		// A new object joins the scene.
		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			Attach(ownTransform);
			Host.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return ownTransform; } }
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach(Component c in components)
				if(c is T)
					return (T)c;
			return null;
		}

		// Sets this object and all below it; an object that becomes active wakes.
		public void SetActiveRecursively(bool state)
		{
			activeSelf = state;
			foreach(Transform child in transform.children.ToArray())
				child.gameObject.SetActiveRecursively(state);
			if(state)
				Host.Awaken(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>
		/// Unity's GameObject.Find also accepts a path such as "a/b"; this stub only matches the
		/// whole name.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Host.SceneObjects())
				if(go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// <summary>
		/// A tag that was never defined gives null or an empty array in this stub, unlike Unity,
		/// which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach(GameObject go in Host.SceneObjects())
				if(go.tag == tag && go.activeInHierarchy)
					found.Add(go);
			return found.ToArray();
		}

		/// <summary>
		/// Unity's cube also gets a MeshFilter and a MeshRenderer; this stub adds only a
		/// BoxCollider and a plain Renderer.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<BoxCollider>();
			go.AddComponent<Renderer>();
			return go;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken, started;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return owner.camera; } }
		public Light light { get { return owner.light; } }
		public GUITexture guiTexture { get { return owner.guiTexture; } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	// Local position, rotation and scale under a parent.
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentLocal(value);
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
				position = pos;
				rotation = rot;
			}
		}

		// Parents without moving the local pose, as a loaded scene or a clone does.
		internal void SetParentLocal(Transform value)
		{
			if(parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if(value != null)
				value.children.Add(this);
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		// In local space.
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

		// Among the direct children, active or not.
		public Transform FindChild(string name)
		{
			foreach(Transform child in children)
				if(child.name == name)
					return child;
			return null;
		}
	}
}
