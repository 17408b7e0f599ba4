// Stand-in for the Unity engine, which does not run here: not Unity, and drawing nothing. It holds the
// members that the game's scripts call, run as Unity runs them (lifecycle, frames, coroutines,
// SendMessage, a simple 2D trigger physics, PlayerPrefs in a file), and what a host needs to drive
// it: Application.AddLevel, Engine.Frame and Engine.Roots, Input.SetKey and Application.quitCalled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}

	public enum KeyCode { Escape, Mouse0 }

	public static class Input {
		/// <summary>Set by the host; the camera stand-in maps it to the world unchanged.</summary>
		public static Vector3 mousePosition;
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>The host presses or lets go of a key; GetKeyDown and GetKeyUp see it for the next frame.</summary>
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Every name gives its one blank AudioClip, as an asset is one object.</summary>
	public static class Resources {
		static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		public static Object Load(string path) {
			if (!clips.ContainsKey(path)) clips[path] = new AudioClip { name = path };
			return clips[path];
		}
	}

	/// <summary>Kept in a plain text file in the working directory, one key=value a line.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, int>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							int split = line.LastIndexOf('=');
							prefs[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
						}
					}
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value;
			File.WriteAllLines(file, Prefs.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public enum RuntimePlatform { Android }

	public static class Application {
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string levelToLoad;
		public static string loadedLevelName;
		/// <summary>Set by Quit, for the host to stop on.</summary>
		public static bool quitCalled;
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>The host registers the builder that creates a level's objects, as a scene file would.</summary>
		public static void AddLevel(string name, Action build) { levels[name] = build; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { levelToLoad = name; }

		public static void Quit() { quitCalled = true; }

		internal static void LoadPendingLevel() {
			if (levelToLoad == null) return;
			string name = levelToLoad;
			levelToLoad = null;
			foreach (GameObject root in Engine.Roots().Where(o => !o.kept).ToList()) Object.Destroy(root);
			loadedLevelName = name;
			Engine.building = true;
			levels[name]();
			Engine.building = false;
			foreach (Component component in Engine.components.ToList()) Engine.Wake(component);
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		/// <summary>As in Unity, a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject o = target as GameObject;
			(ReferenceEquals(o, null) ? ((Component)target).gameObject : o).kept = true;
		}

		public static Object FindObjectOfType(Type type) {
			return Engine.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// Copies the object with its children and components: public fields copied, references into
		/// the copy pointed at the copy. The copy stands at the root, at the position, before it wakes.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position) where T : Object {
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null)) source = ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			bool building = Engine.building;
			Engine.building = true;
			GameObject copy = Copy(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					object value = field.GetValue(pair.Key);
					Object inner;
					if (value is Object && copies.TryGetValue((Object)value, out inner)) value = inner;
					field.SetValue(pair.Value, value);
				}
			}
			copy.transform.position = position;
			Engine.building = building;
			Engine.Activate(copy);
			return (T)copies[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach (Component component in source.components) {
				if (!(component is Transform)) copies[component] = copy.AddComponent(component.GetType());
			}
			foreach (Transform child in source.transform) Copy(child.gameObject, copy.transform, copies);
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public bool activeSelf { get; internal set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			Engine.objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public GameObject gameObject { get { return this; } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Engine.Activate(this);
			if (was && !activeInHierarchy) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Engine.components.Add(component);
			if (!Engine.building) Engine.Wake(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}

		/// <summary>Calls the method of that name, private ones too, on every component of this object.</summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component component in components.ToList()) {
				MethodInfo method = component.GetType().GetMethod(methodName, Engine.flags);
				if (method != null) method.Invoke(component, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}
	}

	public class Component : Object {
		internal bool awoken, enabledInScene, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		/// <summary>Runs to the first yield at once; the rest runs in the coroutine phase of later frames.</summary>
		public void StartCoroutine(IEnumerator routine) {
			Coroutine coroutine = new Coroutine { owner = this, body = routine, frame = Engine.frame };
			if (coroutine.Advance()) Engine.coroutines.Add(coroutine);
		}

		public void StartCoroutine(string methodName) {
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.flags).Invoke(this, null));
		}
	}

	class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator body;
		internal int frame;
		float wait;

		/// <summary>Runs to the next yield: null waits a frame, WaitForSeconds counts scaled time.</summary>
		internal bool Advance() {
			if (!body.MoveNext()) return false;
			WaitForSeconds seconds = body.Current as WaitForSeconds;
			wait = seconds == null ? 0 : seconds.seconds;
			return true;
		}

		internal bool Step() {
			wait -= Time.deltaTime;
			return wait > 1e-4f || Advance();
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 angles;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>The parent's position plus the local one; no rotation or scale is passed down.</summary>
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>Read back in 0 to 360, as Unity does.</summary>
		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float angle) {
			angle %= 360;
			if (angle < 0) angle += 360;
			return angle >= 360 ? 0 : angle;
		}

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		/// <summary>Moves in the object's own space, turned by its z angle.</summary>
		public void Translate(Vector3 translation) {
			double turn = angles.z * Math.PI / 180;
			float cos = (float)Math.Cos(turn), sin = (float)Math.Sin(turn);
			position += new Vector3(translation.x * cos - translation.y * sin, translation.x * sin + translation.y * cos, translation.z);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		/// <summary>The host types world points, so they come back unchanged.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class Rigidbody : Component {
		Vector3 speed;
		internal bool asleep;
		public Vector3 velocity {
			get { return speed; }
			set { speed = value; asleep = false; }
		}
		public void Sleep() { asleep = true; }
		public void WakeUp() { asleep = false; }
	}

	/// <summary>A box of the given size, centred on its object, always a trigger.</summary>
	public class Collider : Behaviour {
		public Vector3 size;
	}

	public class AudioClip : Object { }

	/// <summary>Stands in for the speaker: keeps its state and prints a line for each sound.</summary>
	public class AudioSource : Behaviour {
		public bool playOnAwake = true;
		public bool loop;
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Say("plays", clip);
		}

		public void Stop() {
			isPlaying = false;
			Say("stops", clip);
		}

		public void PlayOneShot(AudioClip clip) { Say("plays once", clip); }

		void Say(string what, AudioClip sound) {
			Console.WriteLine("audio: " + gameObject.name + " " + what + " " + (sound == null ? "nothing" : sound.name) + " at volume " + volume);
		}
	}

	/// <summary>The host's side of the stand-in: the objects in the scene and one frame at a time.</summary>
	public static class Engine {
		/// <summary>Seconds in a frame, before Time.timeScale.</summary>
		public static float frameTime = 0.02f;
		internal const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static int frame;

		/// <summary>The objects with no parent, in the order they were made.</summary>
		public static IEnumerable<GameObject> Roots() { return objects.Where(o => o.transform.parent == null); }

		/// <summary>
		/// Start for what has not started (again until none is left), physics, Update, coroutines,
		/// a level asked for, then the key flags clear.
		/// </summary>
		public static void Frame() {
			frame++;
			List<Component> waiting;
			while ((waiting = components.Where(c => Running(c) && !c.started).ToList()).Count > 0) {
				foreach (Component component in waiting) {
					if (!Running(component) || component.started) continue;
					component.started = true;
					Call(component, "Start");
				}
			}
			Physics();
			foreach (Component component in components.ToList()) {
				if (Running(component) && component.started) Call(component, "Update");
			}
			foreach (Coroutine coroutine in coroutines.ToList()) {
				if (coroutine.frame < frame && coroutines.Contains(coroutine) && !coroutine.Step()) coroutines.Remove(coroutine);
			}
			Application.LoadPendingLevel();
			Input.EndFrame();
		}

		static bool Running(Component component) {
			Behaviour behaviour = component as Behaviour;
			return component.enabledInScene && (ReferenceEquals(behaviour, null) || behaviour.enabled);
		}

		static void Call(Component component, string name) {
			MethodInfo method;
			(Type, string) key = (component.GetType(), name);
			if (!methods.TryGetValue(key, out method)) methods[key] = method = key.Item1.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (method != null) method.Invoke(component, null);
		}

		/// <summary>Awake the first time the component is active in the hierarchy, OnEnable every time.</summary>
		internal static void Wake(Component component) {
			if (component.destroyed || !component.gameObject.activeInHierarchy) return;
			if (!component.awoken) {
				component.awoken = true;
				Call(component, "Awake");
			}
			if (component.enabledInScene || component.destroyed || !component.gameObject.activeInHierarchy) return;
			component.enabledInScene = true;
			Call(component, "OnEnable");
		}

		internal static void Activate(GameObject o) {
			if (building || !o.activeInHierarchy) return;
			foreach (Component component in o.components.ToList()) Wake(component);
			foreach (Transform child in o.transform) Activate(child.gameObject);
		}

		/// <summary>Leaves the scene's running parts and stops the coroutines of its components.</summary>
		internal static void Deactivate(GameObject o) {
			foreach (Component component in o.components) component.enabledInScene = false;
			coroutines.RemoveAll(c => c.owner.gameObject == o);
			foreach (Transform child in o.transform) Deactivate(child.gameObject);
		}

		/// <summary>At once; a destroyed object keeps its components for code still running this frame.</summary>
		internal static void Destroy(Object obj) {
			Component component = obj as Component;
			if (!ReferenceEquals(component, null)) {
				component.destroyed = true;
				component.enabledInScene = false;
				component.gameObject.components.Remove(component);
				components.Remove(component);
				coroutines.RemoveAll(c => c.owner == component);
				return;
			}
			GameObject o = (GameObject)obj;
			foreach (Transform child in o.transform) Destroy(child.gameObject);
			Deactivate(o);
			o.destroyed = true;
			objects.Remove(o);
			foreach (Component part in o.components) {
				part.destroyed = true;
				components.Remove(part);
			}
			if (o.transform.parent != null) o.transform.parent.children.Remove(o.transform);
		}

		/// <summary>
		/// Moves the bodies that are awake, then sends OnTriggerEnter to both objects of each pair of
		/// enabled boxes, one with a Rigidbody, that overlap now and did not last frame.
		/// </summary>
		static void Physics() {
			foreach (Rigidbody body in components.OfType<Rigidbody>().ToList()) {
				if (body.enabledInScene && !body.asleep) body.transform.position += body.velocity * Time.deltaTime;
			}
			List<Collider> boxes = components.OfType<Collider>().Where(Running).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					Collider a = boxes[i], b = boxes[j];
					Vector3 gap = a.transform.position - b.transform.position;
					if ((a.rigidbody != null || b.rigidbody != null)
						&& Math.Abs(gap.x) * 2 < a.size.x + b.size.x && Math.Abs(gap.y) * 2 < a.size.y + b.size.y) {
						touching.Add((a, b));
					}
				}
			}
			foreach ((Collider a, Collider b) in touching) {
				if (contacts.Contains((a, b)) || !Running(a) || !Running(b)) continue;
				a.gameObject.SendMessage("OnTriggerEnter", b);
				b.gameObject.SendMessage("OnTriggerEnter", a);
			}
			contacts = touching;
		}
	}
}
