// Stand-in for the Unity engine's scene objects: game objects, their components and the resources Tenis loads.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Object {
		public string name = "";
		// Copies a game object's place and the colour of its renderer, into a material of the copy's own.
		public static Object Instantiate(Object original) {
			GameObject o = (GameObject)original, copy = new GameObject(o.name);
			copy.transform.position = o.transform.position;
			copy.transform.rotation = o.transform.rotation;
			if (o.GetComponent<Renderer>() != null)
				copy.AddComponent<Renderer>().material.color = o.GetComponent<Renderer>().material.color;
			return copy;
		}
	}

	public enum PrimitiveType { Cube }

	public class GameObject : Object {
		List<Component> components = new List<Component>();
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
		}
		public static GameObject CreatePrimitive(PrimitiveType type) {
			GameObject o = new GameObject(type.ToString());
			o.AddComponent<Renderer>();
			return o;
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour)
				Engine.behaviours.Add(c as MonoBehaviour);
			return c;
		}
		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class Camera : Component {
		public float fieldOfView = 60;
		// A screen point (pixels from the bottom-left corner, z the distance in front of the camera) seen through the perspective.
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float h = p.z * (float)System.Math.Tan(fieldOfView * Mathf.PI / 360);
			Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * h, p.z);
			return transform.position + transform.rotation * local;
		}
		// The inverse, for the host that shows where things are on the screen.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Quaternion q = transform.rotation;
			Vector3 local = new Quaternion(-q.x, -q.y, -q.z, q.w) * (p - transform.position);
			float h = local.z * (float)System.Math.Tan(fieldOfView * Mathf.PI / 360);
			return new Vector3((local.x / h * Screen.height / Screen.width + 1) * Screen.width / 2, (local.y / h + 1) * Screen.height / 2, local.z);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Engine.events.Add("sound " + clip.name);
		}
	}

	public class Texture2D : Object {
		public int width, height;
		Color[] pixels;
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public void Apply() {
		}
	}

	public static class Resources {
		// The images are blank placeholders; a texture takes the size that the PNG header gives.
		public static Object Load(string path) {
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			byte[] png = File.ReadAllBytes(file);
			return new Texture2D(png[18] << 8 | png[19], png[22] << 8 | png[23]) { name = path };
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine(IEnumerator routine) {
			Engine.Step(routine);
		}
	}
}
