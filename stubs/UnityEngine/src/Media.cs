// Stands in for Unity's rendering, audio, physics, particle, animation and GUI members: they keep what is set and draw or play nothing.
namespace UnityEngine {

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Texture2D : Texture {
	}

	public class Material : Object {
		public Color color;

		public void SetTextureScale(string propertyName, Vector2 scale) {
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
		}
	}

	public class Renderer : Component {
		Material mat;

		public bool enabled = true;

		public Material material {
			get {
				if (mat == null) {
					mat = new Material();
				}
				return mat;
			}
			set { mat = value; }
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize;
		public float depth;

		// the first enabled camera of the live objects
		public static Camera main {
			get {
				// Any enabled camera counts here, while Unity returns the first enabled camera
				// tagged MainCamera.
				foreach (GameObject go in GameObject.all) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) {
						return c;
					}
				}
				return null;
			}
		}

		// Nothing is projected: the point comes back as it is.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			return position;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 size;
		public Vector3 center;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play() {
		}

		public void Pause() {
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
		}
	}

	public enum AnimationPlayMode {
		Stop = 0,
		Queue = 1,
		Mix = 2,
	}

	public class Animation : Behaviour {
		string playing;

		public bool IsPlaying(string name) {
			// A played name stays playing until another is played, while Unity's IsPlaying turns
			// false once a clip ends.
			return playing == name;
		}

		public bool Play(string animation, AnimationPlayMode mode) {
			playing = animation;
			return true;
		}
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class GUIText : Behaviour {
		public string text;
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public static class GUI {
		// no clicks here
		public static bool Button(Rect position, string text) {
			return false;
		}

		public static void Label(Rect position, string text) {
		}
	}
}
