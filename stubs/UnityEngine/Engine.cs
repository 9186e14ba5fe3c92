// A plain stand-in for the Unity engine (not Unity's code): the frame loop, script messages, prefabs,
// box physics, levels, timed input and the log on standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		/// <summary>
		/// Every frame lasts 0.02 s, where Unity's deltaTime varies with the frame rate, so
		/// Time.time is the frame count times 0.02.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	// Axes and buttons alike are named values that the start sets between frames.
	public static class Input {
		static Dictionary<string, float> values = new Dictionary<string, float>();
		static Dictionary<string, int> pressedInFrame = new Dictionary<string, int>();

		/// <summary>
		/// A name that was never set gives 0 here, where Unity throws for an axis that its input
		/// settings do not define.
		/// </summary>
		public static float GetAxis(string axisName) {
			return values.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static bool GetButtonDown(string buttonName) {
			return pressedInFrame.TryGetValue(buttonName, out int frame) && frame == Engine.frame;
		}

		public static void Set(string name, float value) {
			if (GetAxis(name) == 0 && value != 0) {
				pressedInFrame[name] = Engine.frame + 1;
			}
			values[name] = value;
		}

		internal static void Clear() {
			values.Clear();
			pressedInFrame.Clear();
		}
	}

	public static class Application {
		public static void LoadLevel(int index) {
			Engine.pendingLevel = index;
		}
	}

	public static class Engine {
		internal static int frame;
		internal static int? pendingLevel;
		// The live scene objects, children included; prefabs stand outside it.
		public static readonly List<GameObject> Scene = new List<GameObject>();
		static Dictionary<int, Action> builders = new Dictionary<int, Action>();
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<GameObject> doomed = new List<GameObject>();
		static Dictionary<(int, int), (Collider, Collider)> overlaps = new Dictionary<(int, int), (Collider, Collider)>();

		public static void Register(int level, Action build) {
			builders[level] = build;
		}

		// A fresh start at time 0: empty scene, no input, the random seed again.
		public static void Reset() {
			frame = 0;
			pendingLevel = null;
			Input.Clear();
			Random.generator = new System.Random(1);
			Scene.Clear();
		}

		// Empties the scene and builds the level with its registered builder.
		public static void Load(int level) {
			Log("load level " + level);
			Scene.Clear();
			started.Clear();
			doomed.Clear();
			overlaps.Clear();
			builders[level]();
		}

		// Takes an object and its children out of the scene, to serve as a prefab.
		public static void Prefab(GameObject prefab) {
			Remove(prefab);
		}

		public static void RunUntil(float seconds) {
			while ((frame + 1) * Time.deltaTime <= seconds + 0.001f) {
				Step();
			}
		}

		public static void Step() {
			frame++;
			// Start reaches every script once, enabled or not, and only Start, Update and contact
			// messages are sent. Unity skips Start on a disabled script and also sends Awake,
			// FixedUpdate and LateUpdate.
			foreach (MonoBehaviour script in Scripts()) {
				if (started.Add(script)) {
					Send(script, "Start", null);
				}
			}
			Physics();
			foreach (MonoBehaviour script in Scripts()) {
				if (script.enabled && started.Contains(script)) {
					Send(script, "Update", null);
				}
			}
			foreach (GameObject gone in doomed) {
				if (Scene.Contains(gone)) {
					Log("destroy " + gone.name + " at " + gone.transform.position);
					gone.transform.parent = null;
					Remove(gone);
				}
			}
			doomed.Clear();
			if (pendingLevel is int level) {
				pendingLevel = null;
				Load(level);
			}
		}

		internal static void Log(string line) {
			Console.WriteLine(Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " " + line);
		}

		static List<MonoBehaviour> Scripts() {
			return Scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Remove(GameObject gone) {
			Scene.Remove(gone);
			foreach (Transform child in gone.transform.children) {
				Remove(child.gameObject);
			}
		}

		internal static void Destroy(GameObject gone) {
			doomed.Add(gone);
		}

		// Reaches a method of that name, private ones included, on every script of the object.
		internal static void Send(GameObject target, string methodName, object value) {
			foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList()) {
				Send(script, methodName, value);
			}
		}

		/// <summary>
		/// A script without the method is passed over silently, where Unity's SendMessage by
		/// default logs an error for a message that has no receiver.
		/// </summary>
		static void Send(MonoBehaviour script, string methodName, object value) {
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) {
				object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
				method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			}
		}

		// Copies the object, its components (fields pointing into the copy follow it) and its children into the scene.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, copies);
			foreach (Component component in copies.Values.OfType<Component>()) {
				Relink(component, copies);
			}
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.rotation = rotation;
			Log("instantiate " + copy.name + " at " + position);
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> copies) {
			GameObject copy = (GameObject)original.Copy();
			copies[original] = copy;
			copy.components = original.components.Select(c => { Component cc = (Component)c.Copy(); copies[c] = cc; return cc; }).ToList();
			copy.transform = (Transform)copies[original.transform];
			copy.transform.children = original.transform.children.Select(child => Copy(child.gameObject, copies).transform).ToList();
			Scene.Add(copy);
			return copy;
		}

		static void Relink(Component component, Dictionary<Object, Object> copies) {
			for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = field.GetValue(component);
					if (value is Object reference && copies.TryGetValue(reference, out Object copy)) {
						field.SetValue(component, copy);
					}
					else if (value is Array array) {
						Array own = (Array)array.Clone();
						for (int i = 0; i < own.Length; i++) {
							if (own.GetValue(i) is Object element && copies.TryGetValue(element, out Object elementCopy)) {
								own.SetValue(elementCopy, i);
							}
						}
						field.SetValue(component, own);
					}
				}
			}
			component.Copied();
		}

		/// <summary>
		/// Bodies move by velocity alone and pass through one another: unlike in Unity, no contact
		/// pushes them apart, and neither an exit message nor a collision stay message is ever
		/// sent.
		/// </summary>
		static void Physics() {
			float dt = Time.deltaTime;
			List<Collider> colliders = Scene.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
			foreach (GameObject body in Scene) {
				Rigidbody rigidbody = body.rigidbody;
				if (rigidbody == null) {
					continue;
				}
				Collider own = body.collider;
				// A body resting on a fixed solid collider, such as the ground, does not fall.
				if (rigidbody.useGravity && !(own != null && colliders.Any(c => c != own && !c.isTrigger && c.rigidbody == null && Overlap(own, c)))) {
					rigidbody.velocity.y -= 9.81f * dt;
				}
				rigidbody.velocity = rigidbody.velocity * Math.Max(0, 1 - rigidbody.drag * dt);
				body.transform.position = body.transform.position + rigidbody.velocity * dt;
			}

			Dictionary<(int, int), (Collider, Collider)> now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (Overlap(a, b)) {
						now[a.id < b.id ? (a.id, b.id) : (b.id, a.id)] = (a, b);
					}
				}
			}
			Dictionary<(int, int), (Collider, Collider)> before = overlaps;
			overlaps = now;
			foreach (KeyValuePair<(int, int), (Collider a, Collider b)> pair in now) {
				Collider a = pair.Value.a, b = pair.Value.b;
				bool trigger = a.isTrigger || b.isTrigger;
				if (!before.ContainsKey(pair.Key)) {
					Send(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision { collider = b });
					Send(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision { collider = a });
				}
				else if (trigger) {
					Send(a.gameObject, "OnTriggerStay", b);
					Send(b.gameObject, "OnTriggerStay", a);
				}
			}
		}

		static bool Overlap(Collider a, Collider b) {
			Vector3 p = a.transform.position, q = b.transform.position;
			return Math.Abs(p.x - q.x) * 2 < a.size.x + b.size.x
				&& Math.Abs(p.y - q.y) * 2 < a.size.y + b.size.y
				&& Math.Abs(p.z - q.z) * 2 < a.size.z + b.size.z;
		}
	}
}
