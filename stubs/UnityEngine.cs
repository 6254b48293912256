// Stand-in for the game engine (UnityEngine, UnityEngine.UI, UnityEngine.AI). The engine can't run
// here, so this plain replacement holds only the members that src/ and the start call: objects and a
// transform hierarchy, a frame loop (Host), sphere physics, straight-line navigation, timed clips,
// touches, buttons and a text-file PlayerPrefs. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return MathF.Sqrt(Dot(this, this)); } }
		/// <summary>
		/// This divides by the magnitude, so a zero vector gives NaN components here; Unity returns
		/// the zero vector for a vector that short.
		/// </summary>
		public Vector3 normalized { get { return this * (1 / magnitude); } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
	}

	/// <summary>Rotations in the engine's conventions: left-handed, +Z forward, +Y up, degrees.</summary>
	public struct Quaternion {
		const float Deg = 180 / MathF.PI;
		N.Quaternion q;
		Quaternion(N.Quaternion q) { this.q = q; }
		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }
		static N.Quaternion Axis(float x, float y, float z, float degrees) {
			return N.Quaternion.CreateFromAxisAngle(new N.Vector3(x, y, z), degrees / Deg);
		}
		// Z is applied first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion(Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z));
		}
		/// <summary>
		/// A zero forward gives NaN angles here; Unity logs that the viewing vector is zero and
		/// returns the identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward) {
			return Euler(-MathF.Asin(forward.y / forward.magnitude) * Deg, MathF.Atan2(forward.x, forward.z) * Deg, 0);
		}
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				return new Vector3(Wrap(-MathF.Asin(Math.Clamp(f.y, -1, 1))), Wrap(MathF.Atan2(f.x, f.z)), Wrap(MathF.Atan2(r.y, u.y)));
			}
		}
		static float Wrap(float radians) { return (radians * Deg + 360) % 360; }
		internal Quaternion inverse { get { return new Quaternion(N.Quaternion.Inverse(q)); } }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion a, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(r.X, r.Y, r.Z);
		}
	}

	public class Object {
		public string name;
		internal bool destroyed;
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		/// <summary>A copy of the object with its components' fields and its children, put in the scene.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only a GameObject can be copied here, and any other original fails the cast; Unity
			// also takes a component, clones its object and returns the copied component.
			GameObject copy = ((GameObject)(Object)original).Copy(original.name + "(Clone)", null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}
		/// <summary>The object leaves the scene at the end of the frame.</summary>
		public static void Destroy(Object o) { Host.dying.Add((GameObject)o); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool active = true;
		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.Enter(this);
		}
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// This only sets the flag, so an object activated here gets Awake at the next Host.Frame
		/// and never gets OnEnable; Unity calls both at once.
		/// </summary>
		public void SetActive(bool value) { active = value; }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			components.Add(c);
			if (inScene && activeInHierarchy) Host.Awake(c);
			return c;
		}
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		/// <summary>This object's component, else the first in its active children.</summary>
		public T GetComponentInChildren<T>() where T : class {
			return GetComponent<T>() ?? transform.children.Where(c => c.gameObject.active)
				.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Host.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
		internal GameObject Copy(string copyName, Transform parent) {
			GameObject g = new GameObject(copyName) { tag = tag, active = active };
			g.transform.SetParent(parent);
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			foreach (Component c in components) {
				Component copy = c.Clone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			foreach (Transform child in transform.children.ToList()) child.gameObject.Copy(child.gameObject.name, g.transform);
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public bool enabled = true;
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		internal Component Clone() {
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component { }

	public class Transform : Component {
		public Transform parent { get; private set; }
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : parent.rotation.inverse * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
		/// <summary>Keeps the world pose.</summary>
		public void SetParent(Transform newParent) {
			Vector3 p = position;
			Quaternion r = rotation;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = p;
			rotation = r;
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time;
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 1280 by 720, where Unity reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input {
		public static int touchCount { get { return Host.touches.Count; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
	}

	/// <summary>Kept in a small text file of key=value lines.</summary>
	public static class PlayerPrefs {
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> Load() {
			return File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}
		public static int GetInt(string key) { return Load().TryGetValue(key, out string v) ? int.Parse(v) : 0; }
		public static void SetInt(string key, int value) {
			Dictionary<string, string> all = Load();
			all[key] = value.ToString();
			File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class GUILayout {
		public static void BeginVertical(string style) { }
		public static void EndVertical() { }
		/// <summary>True in the pass in which the host pressed this label.</summary>
		public static bool Button(string text) {
			Host.drawn.Add(text);
			return text == Host.pressed;
		}
	}

	public class Clip : Object {
		public float length;
	}

	public class AnimationClip : Clip { }

	public class AudioClip : Clip { }

	/// <summary>What plays stops by itself after its clip's length of game time.</summary>
	public class Playback<TClip> : Component where TClip : Clip {
		public TClip clip;
		float end;
		public bool isPlaying { get { return Time.time < end; } }
		public void Play() { if (clip != null) end = Time.time + clip.length; }
		public void Stop() { end = 0; }
	}

	public class Animation : Playback<AnimationClip> { }

	public class AudioSource : Playback<AudioClip> { }

	public struct AnimatorStateInfo {
		internal string state;
		/// <summary>
		/// Only the layer-qualified name matches here; Unity's IsName also accepts the bare state
		/// name.
		/// </summary>
		public bool IsName(string name) { return name == "Base Layer." + state; }
	}

	/// <summary>Holds the parameters and the current state; transitions belong to an animator controller, which is art.</summary>
	public class Animator : Component {
		public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		string state;
		/// <summary>
		/// Any name is stored here; Unity warns that a parameter that does not exist isn't in the
		/// controller.
		/// </summary>
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }
	}

	public class Camera : Component { }

	public class MeshRenderer : Component { }

	public class Sprite : Object { }

	public class RectTransform {
		public Vector2 anchoredPosition;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;
		public bool isTrigger;
		internal Vector3 worldCenter { get { return transform.position + transform.rotation * center; } }
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		internal Vector3? last;
		public void AddForce(Vector3 force) { velocity = velocity + force * (Physics.Step / mass); }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		internal const float Step = 0.02f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The nearest enabled sphere that the ray enters; a sphere that holds the origin is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (SphereCollider s in Host.Live().OfType<SphereCollider>()) {
				Vector3 oc = origin - s.worldCenter;
				float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.radius * s.radius;
				if (c <= 0 || b > 0 || b * b < c) continue;
				float t = -b - MathF.Sqrt(b * b - c);
				if (t < hit.distance) hit = new RaycastHit { collider = s, point = origin + d * t, distance = t };
			}
			return hit.collider != null;
		}

		internal static void Simulate() {
			List<Component> live = Host.Live();
			foreach (UnityEngine.AI.NavMeshAgent agent in live.OfType<UnityEngine.AI.NavMeshAgent>()) agent.Move();
			foreach (Rigidbody body in live.OfType<Rigidbody>()) {
				if (body.useGravity) body.velocity.y -= 9.81f * Step;
				Vector3 p = body.transform.position + body.velocity * Step;
				if (body.useGravity && p.y < 0) {
					p.y = 0;
					body.velocity.y = 0;
				}
				body.transform.position = p;
			}
			// A body's sphere is swept from where it was at the last step, so nothing fast passes through.
			// Destroy waits for the frame's end, so a body destroyed in OnTriggerEnter still gets this step's other contacts.
			List<SphereCollider> spheres = live.OfType<SphereCollider>().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in live.OfType<Rigidbody>()) {
				SphereCollider a = body.GetComponent<SphereCollider>();
				if (a == null || !a.enabled) continue;
				Vector3 to = a.worldCenter, from = body.last ?? to;
				body.last = to;
				foreach (SphereCollider b in spheres) {
					if (b.gameObject == a.gameObject) continue;
					if (Distance(from, to, b.worldCenter) > a.radius + b.radius) continue;
					if (!touching.Contains((a, b)) && !touching.Contains((b, a)) && !now.Contains((b, a))) {
						// OnTriggerEnter is sent for any overlap here, even when neither sphere is
						// a trigger; Unity sends OnCollisionEnter for two solid colliders.
						Host.Send(a.gameObject, "OnTriggerEnter", b);
						Host.Send(b.gameObject, "OnTriggerEnter", a);
					}
					now.Add((a, b));
				}
			}
			touching = now;
		}

		static float Distance(Vector3 from, Vector3 to, Vector3 point) {
			Vector3 d = to - from;
			float len2 = Vector3.Dot(d, d);
			float t = len2 == 0 ? 0 : Math.Clamp(Vector3.Dot(point - from, d) / len2, 0, 1);
			return (from + d * t - point).magnitude;
		}

		internal static void Clear() { touching.Clear(); }
	}

	/// <summary>
	/// The host's part: the scene, one frame at a time, the touches and the pressed button.
	/// </summary>
	public static class Host {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly List<Touch> touches = new List<Touch>();
		/// <summary>The label that the next OnGUI pass finds pressed, and the labels drawn in the last pass.</summary>
		public static string pressed;
		public static readonly List<string> drawn = new List<string>();
		internal static readonly List<GameObject> dying = new List<GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		internal static void Enter(GameObject g) {
			g.inScene = true;
			scene.Add(g);
		}

		/// <summary>Keeps the object and its children out of the scene: only their copies get messages.</summary>
		public static void Prefab(GameObject g) {
			g.inScene = false;
			scene.Remove(g);
			foreach (Transform child in g.transform.children) Prefab(child.gameObject);
		}

		public static void Clear() {
			scene.Clear();
			touches.Clear();
			dying.Clear();
			drawn.Clear();
			pressed = null;
			Physics.Clear();
			Time.timeScale = 1;
			Time.time = 0;
		}

		/// <summary>One frame of 0.02 s of game time.</summary>
		public static void Frame() {
			Time.deltaTime = Physics.Step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Component c in Live()) {
				if (!c.awoken) Awake(c);
				if (!c.started) {
					c.started = true;
					Send(c, "Start");
				}
			}
			if (Time.timeScale != 0) {
				// FixedUpdate runs exactly once per frame here; Unity may run it zero or several
				// times per frame at its fixed step.
				Broadcast("FixedUpdate");
				Physics.Simulate();
			}
			Broadcast("Update");
			Broadcast("LateUpdate");
			drawn.Clear();
			Broadcast("OnGUI");
			pressed = null;
			foreach (GameObject g in dying) Remove(g);
			dying.Clear();
		}

		static void Remove(GameObject g) {
			g.destroyed = true;
			scene.Remove(g);
			foreach (Transform child in g.transform.children) Remove(child.gameObject);
		}

		/// <summary>The enabled components of the active objects in the scene.</summary>
		internal static List<Component> Live() {
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => c.enabled).ToList();
		}

		static void Broadcast(string message) {
			foreach (Component c in Live()) if (c.started) Send(c, message);
		}

		internal static void Awake(Component c) {
			c.awoken = true;
			Send(c, "Awake");
		}

		internal static void Send(GameObject g, string message, object arg) {
			foreach (Component c in g.components.ToList()) Send(c, message, arg);
		}

		/// <summary>Message methods are found by name, private or public; an exception is logged and the frame goes on.</summary>
		internal static void Send(Component c, string message, params object[] args) {
			if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m)) {
				m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(c.GetType(), message)] = m;
			}
			try {
				m?.Invoke(c, args);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(c.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Component {
		public Sprite sprite;
		public readonly RectTransform rectTransform = new RectTransform();
	}

	public class Text : Component {
		public string text;
	}
}

namespace UnityEngine.AI {
	/// <summary>Walks its object straight toward the destination, speed units a second.</summary>
	public class NavMeshAgent : Component {
		public float speed = 3.5f;
		Vector3? destination;
		/// <summary>
		/// This always returns true, and Move walks straight with no navmesh, acceleration or
		/// obstacles, where Unity's agent follows a planned path.
		/// </summary>
		public bool SetDestination(Vector3 target) {
			destination = target;
			return true;
		}
		internal void Move() {
			if (destination == null) return;
			Vector3 to = destination.Value - transform.position;
			float step = speed * Physics.Step;
			transform.position = to.magnitude <= step ? destination.Value : transform.position + to.normalized * step;
		}
	}
}
