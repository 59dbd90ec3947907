// Stand-in for the Unity engine, which is not rebuilt here: the built-in components and assets.
// Their settings are public fields, so that Instantiate copies them as it copies a script's.
namespace UnityEngine
{
	public class Material : Object { }

	public class Texture : Object
	{
		public int width = 64, height = 64;
	}

	public class GUIStyle { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	// There is no sound device: playing does nothing.
	public class AudioSource : Behaviour
	{
		public void Play() { }
	}

	// Drawn at its transform.position read as viewport coordinates 0..1, offset by pixelInset.
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, farClipPlane = 1000;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Perspective through the camera's transform, in pixels from the bottom left; z is the depth.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad);
			return new Vector3((p.x / (p.z * tan * aspect) + 1) / 2 * Screen.width, (p.y / (p.z * tan) + 1) / 2 * Screen.height, p.z);
		}
	}

	// No gravity and no collision response; forces and torques wait for the next physics step.
	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
		public Vector3 velocity, angularVelocity;
		Vector3 force, torque;

		public void AddForce(Vector3 f) { force += f; }
		public void AddTorque(Vector3 t) { torque += t; }

		internal void Step(float dt)
		{
			velocity += force / mass * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			if(angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			transform.position += velocity * dt;
			velocity *= System.Math.Max(0, 1 - drag * dt);
			float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
			if(turn > 0)
				transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
			angularVelocity *= System.Math.Max(0, 1 - angularDrag * dt);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true, isTrigger;

		// The Rigidbody on this object or a parent.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; t != null; t = t.parent)
					if(t.GetComponent<Rigidbody>() != null)
						return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		internal abstract float worldRadius { get; }

		internal float LargestScale()
		{
			Vector3 s = transform.lossyScale;
			return System.Math.Max(Mathf.Abs(s.x), System.Math.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float worldRadius { get { return radius * LargestScale(); } }
	}

	// Counted as the sphere around the box.
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float worldRadius { get { return Vector3.Scale(size, transform.lossyScale).magnitude / 2; } }
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
