// Stand-in for the Unity engine: objects and components. Nothing is rendered and no physics is
// simulated; the host (see Engine) moves objects, sets their speeds and reports collisions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		// As in Unity, a new object joins the level being built or played.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public IEnumerable<MonoBehaviour> behaviours => components.OfType<MonoBehaviour>();

		public void SendMessage(string methodName, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			bool received = false;
			foreach (MonoBehaviour b in behaviours.ToList())
				received |= Engine.Call(b, methodName, args);
			if (!received)
				Debug.Log($"error: SendMessage {methodName} has no receiver on {name}");
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Camera camera => GetComponent<Camera>();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Camera camera => gameObject.camera;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	// Children keep their place relative to the parent, so they travel with it.
	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;

		public Vector3 position
		{
			get => parentTransform ? parentTransform.position + parentTransform.rotation * localPosition : localPosition;
			set => localPosition = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position) : value;
		}

		public Quaternion rotation
		{
			get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
			set => localRotation = parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value;
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set { Vector3 p = position; Quaternion r = rotation; parentTransform = value; position = p; rotation = r; }
		}

		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public bool isKinematic;
	}

	// A box of the given size around the object's position.
	public class Collider : Component
	{
		public Vector3 size;
		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Camera : Behaviour { }

	public class AudioSource : Behaviour
	{
		public int plays;
		public void Play()
		{
			plays++;
			Debug.Log("sound: " + gameObject.name);
		}
	}

	// A screen-space picture; pixelInset is its rect in screen pixels, as touches report them.
	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Rect GetScreenRect() => pixelInset;
		public bool HitTest(Vector3 screenPosition) => enabled && pixelInset.Contains(new Vector2(screenPosition.x, screenPosition.y));
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Texture2D : Object { }

	public class GUISkin : Object { }

	public class HideInInspector : Attribute { }
}
