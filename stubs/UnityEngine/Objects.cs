// A plain stand-in for the Unity engine (not Unity's code): objects, components, scripts and the transform hierarchy.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		static int lastId;
		internal int id = ++lastId;
		string ownName;

		public virtual string name { get { return ownName; } set { ownName = value; } }

		internal Object Copy() {
			Object copy = (Object)MemberwiseClone();
			copy.id = ++lastId;
			return copy;
		}

		/// <summary>
		/// Only a GameObject can be copied or destroyed here, and a component throws
		/// InvalidCastException; Unity accepts components in both calls.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj) {
			Engine.Destroy((GameObject)obj);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";

		// A new object stands in the scene; Engine.Prefab takes it out.
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add(this);
		}

		public Transform transform { get; internal set; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component component in components) {
				if (component is T found) {
					return found;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value) {
			Engine.Send(this, methodName, value);
		}

		public static GameObject Find(string name) {
			return Engine.Scene.Find(g => g.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName, object value) {
			gameObject.SendMessage(methodName, value);
		}

		// Called on the copy that Instantiate makes, after its fields point into the copied hierarchy.
		internal virtual void Copied() {
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) {
			Engine.Log("print " + message);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal N.Quaternion local = N.Quaternion.Identity;
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
			// Setting the parent keeps the local position, so the world position moves; Unity's
			// parent setter keeps the world position instead.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		internal N.Quaternion world { get { return parent == null ? local : parent.world * local; } }

		public Vector3 position {
			// Parent scale is left out of the world position, unlike Unity, where a scaled parent
			// stretches its children's offsets.
			get { return parent == null ? localPosition : parent.position + Vector3.From(N.Vector3.Transform(localPosition.numerics, parent.world)); }
			set { localPosition = parent == null ? value : Vector3.From(N.Vector3.Transform((value - parent.position).numerics, N.Quaternion.Inverse(parent.world))); }
		}

		public Quaternion rotation {
			get { return new Quaternion { numerics = world }; }
			set { local = parent == null ? value.numerics : N.Quaternion.Inverse(parent.world) * value.numerics; }
		}

		public Quaternion localRotation {
			get { return new Quaternion { numerics = local }; }
			set { local = value.numerics; }
		}

		public Vector3 lossyScale {
			get {
				if (parent == null) {
					return localScale;
				}
				Vector3 scale = parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		// Unity's order: Z, then X, then Y, in degrees from 0 to 360.
		public Vector3 localEulerAngles {
			get {
				N.Vector3 forward = N.Vector3.Transform(N.Vector3.UnitZ, local);
				float x = MathF.Asin(Math.Clamp(-forward.Y, -1, 1));
				float y = MathF.Atan2(forward.X, forward.Z);
				N.Vector3 right = N.Vector3.Transform(N.Vector3.UnitX, N.Quaternion.Inverse(N.Quaternion.CreateFromYawPitchRoll(y, x, 0)) * local);
				float z = MathF.Atan2(right.Y, right.X);
				return new Vector3(Degrees(x), Degrees(y), Degrees(z));
			}
		}

		static float Degrees(float radians) {
			float degrees = radians * 180 / MathF.PI % 360;
			return degrees < 0 ? degrees + 360 : degrees;
		}

		public void Rotate(Vector3 eulerAngles) {
			float toRadians = MathF.PI / 180;
			local = local * N.Quaternion.CreateFromYawPitchRoll(eulerAngles.y * toRadians, eulerAngles.x * toRadians, eulerAngles.z * toRadians);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}

		// Turns the object's forward (+z) toward the point, keeping it upright.
		public void LookAt(Vector3 worldPosition) {
			Vector3 toTarget = worldPosition - position;
			if (toTarget.magnitude > 1e-5f) {
				float yaw = MathF.Atan2(toTarget.x, toTarget.z);
				float pitch = -MathF.Asin(toTarget.y / toTarget.magnitude);
				rotation = new Quaternion { numerics = N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0) };
			}
		}
	}
}
