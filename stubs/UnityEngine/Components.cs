// A plain stand-in for the Unity engine (not Unity's code): physics, sound, animation and GUI components.
// What a player would see or hear changing is written to the log.
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode { Impulse, VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		public bool useGravity;

		// Every body has a mass of 1, so an impulse and a change of velocity add the same.
		public void AddForce(Vector3 force, ForceMode mode) {
			velocity = velocity + force;
		}

		public void AddForce(float x, float y, float z, ForceMode mode) {
			AddForce(new Vector3(x, y, z), mode);
		}
	}

	// A box of the given size around the object's world position.
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision {
		public Collider collider { get; internal set; }
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component {
		public AudioClip clip;
		float playingUntil;

		public bool isPlaying { get { return clip != null && Time.time < playingUntil; } }

		public void Play() {
			if (clip != null) {
				playingUntil = Time.time + clip.length;
				Engine.Log("play " + name + ": " + clip.name);
			}
		}
	}

	public class Animator : Component {
		Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) {
			Set(name, value, false);
		}

		public void SetInteger(string name, int value) {
			Set(name, value, 0);
		}

		/// <summary>
		/// Any parameter name is accepted and stored, where Unity warns about a parameter that the
		/// controller does not define.
		/// </summary>
		void Set(string parameter, object value, object unset) {
			if (!value.Equals(values.TryGetValue(parameter, out object old) ? old : unset)) {
				values[parameter] = value;
				Engine.Log("animator " + name + ": " + parameter + " = " + value);
			}
		}
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	public class ParticleSystem : Component {
		public Color startColor;
		public float startLifetime;
		float bornAt = Time.time;

		/// <summary>
		/// Playing lasts only startLifetime seconds from creation or copying; Unity's isPlaying
		/// follows the system's duration and looping instead.
		/// </summary>
		public bool isPlaying { get { return Time.time < bornAt + startLifetime; } }

		internal override void Copied() {
			bornAt = Time.time;
		}
	}

	public class Texture : Object {
		public Texture(string name) {
			this.name = name;
		}
	}

	public class GUITexture : Component {
		Texture shown;
		bool on = true;
		public Rect pixelInset;
		public RectOffset border = new RectOffset();

		public Texture texture {
			get { return shown; }
			set {
				if (value != shown) {
					shown = value;
					Engine.Log("texture " + name + ": " + value?.name);
				}
			}
		}

		public bool enabled {
			get { return on; }
			set {
				if (value != on) {
					on = value;
					Engine.Log("enabled " + name + ": " + value);
				}
			}
		}
	}

	public class GUIText : Component {
		string shown;

		public string text {
			get { return shown; }
			set {
				if (value != shown) {
					shown = value;
					Engine.Log("text " + name + ": " + value);
				}
			}
		}
	}
}
