// A plain stand-in for the Unity engine, a host that can't run here: not Unity, only the members
// that src/ and example/ call, enough to run the scripts. Labels print "name: text" as the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { Space }

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 up => new Vector2(0, 1);
	public static Vector2 right => new Vector2(1, 0);
	public float magnitude => (float)Math.Sqrt(x * x + y * y);
	/// <summary>
	/// A zero vector gives NaN here, whereas Unity's normalized returns a zero vector.
	/// </summary>
	public Vector2 normalized => this * (1 / magnitude);
	public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
	public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	/// <summary>
	/// Unity's Vector3 text also shows z; this stub prints only x and y.
	/// </summary>
	public override string ToString() => $"({x:0.0}, {y:0.0})";
}

public struct Quaternion { public static Quaternion identity; }

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red => new Color(1, 0, 0, 1);
}

public class Object {
	internal bool destroyed;
	internal virtual bool alive => !destroyed;
	public static implicit operator bool(Object o) => o != null && o.alive;
	public int GetInstanceID() => GetHashCode();
	public static void DestroyObject(Object o) => Destroy(o);

	/// <summary>
	/// Destruction takes effect at once here, so the object tests false straight away; Unity delays
	/// it until after the current frame's update.
	/// </summary>
	public static void Destroy(Object o) {
		if (o is GameObject g) Engine.Unlist(g, true);
		if (o is Component c) {
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}
	}

	// Fields that pointed into the prefab point at the copies; the copy's behaviours are awake.
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		// The copy keeps the original's name and is always listed and awake. Unity appends (Clone)
		// to the name and leaves a copy of an inactive object inactive.
		var map = new Dictionary<object, object>();
		var copy = Clone((GameObject)original, null, map);
		foreach (var (from, to) in map) {
			for (var t = from.GetType(); from is not Transform && t.IsSubclassOf(typeof(Component)); t = t.BaseType) {
				foreach (var f in t.GetFields(Engine.members | BindingFlags.DeclaredOnly)) {
					var v = f.GetValue(from);
					f.SetValue(to, v != null && map.TryGetValue(v, out var copied) ? copied : v);
				}
			}
		}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (var b in map.Values.OfType<MonoBehaviour>()) Engine.Wake(b);
		return copy;
	}

	static GameObject Clone(GameObject g, Transform parent, Dictionary<object, object> map) {
		var n = new GameObject(g.name) { tag = g.tag, layer = g.layer };
		map[g] = n;
		n.transform.parent = parent;
		n.transform.localPosition = g.transform.localPosition;
		foreach (var c in g.components) map[c] = c is Transform ? n.transform : n.AddComponent(c.GetType());
		foreach (var child in g.transform.children) Clone(child.gameObject, n.transform, map);
		return n;
	}
}

public class GameObject : Object {
	public string name, tag = "Untagged";
	public int layer;
	public Transform transform;
	internal List<Component> components = new();

	public GameObject(string name) {
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public GameObject gameObject => this;
	public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
	public Collider2D collider2D => GetComponent<Collider2D>();
	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

	public Component AddComponent(Type type) {
		var c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		return c;
	}

	// false keeps a prefab, with its children, out of the scene.
	public void SetActive(bool value) {
		// SetActive(true) does nothing in this stub, unlike Unity, which activates the object
		// again.
		if (!value) Engine.Unlist(this, false);
	}

	public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);
	/// <summary>
	/// An unknown tag gives an empty array here, unlike Unity, which throws.
	/// </summary>
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag).ToArray();
}

public class Component : Object {
	internal bool awake, started;
	public GameObject gameObject { get; internal set; }
	internal override bool alive => !destroyed && gameObject.alive;
	public Transform transform => gameObject.transform;
	public string tag => gameObject.tag;
	public Rigidbody2D rigidbody2D => gameObject.rigidbody2D;
	public GUIText guiText => GetComponent<GUIText>();
	public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class Transform : Component {
	Transform parentTransform;
	internal List<Transform> children = new();
	public Vector3 localPosition;
	public Quaternion rotation;

	public Vector3 position {
		get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
		set => localPosition = parentTransform == null ? value : value - parentTransform.position;
	}

	// Keeps the world position.
	public Transform parent {
		get => parentTransform;
		set {
			var p = position;
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
			position = p;
		}
	}

	/// <summary>
	/// Only direct children are matched here; Unity's Find also follows a slash-separated path.
	/// </summary>
	public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
}

public class MonoBehaviour : Component {
	public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
	public void InvokeRepeating(string method, float time, float repeatRate) => Engine.Later(this, method, null, time, repeatRate);
	public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Send(this, method));
	public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

public class WaitForSeconds {
	internal float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class Rigidbody2D : Component {
	public Vector2 velocity;
	public float mass = 1, gravityScale = 1, drag;
	public bool isKinematic;
	public void AddForce(Vector2 force) => velocity = velocity + force * (Engine.step / mass);
}

public class Collider2D : Component { public bool isTrigger; }
public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
public class SpriteRenderer : Component { public bool enabled = true; }
public class Material { public Color color; }

public class GUIText : Component {
	string shown;
	public bool enabled = true;
	public Material material = new();

	public string text {
		get => shown;
		set {
			if (value != shown) Debug.Log(gameObject.name + ": " + value);
			shown = value;
		}
	}
}

public static class Input {
	public static Dictionary<string, float> axes = new();
	public static HashSet<KeyCode> down = new(), up = new();
	/// <summary>
	/// Returns the stored value as it stands, without the smoothing Unity applies to keyboard axes.
	/// </summary>
	public static float GetAxis(string name) => axes.GetValueOrDefault(name);
	public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	public static bool GetKeyUp(KeyCode key) => up.Contains(key);
}

public static class Time { public static float time; }

public static class Mathf {
	public static int FloorToInt(float f) => (int)Math.Floor(f);
	public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

// A fixed seed, so that the same keys replay the same round.
public static class Random {
	static System.Random numbers = new(7);
	public static int Range(int min, int max) => numbers.Next(min, max);
	public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}

// Kept for the run.
public static class PlayerPrefs {
	static Dictionary<string, int> values = new();
	public static int GetInt(string key) => values.GetValueOrDefault(key);
	public static void SetInt(string key, int value) => values[key] = value;
}

public static class Application {
	public static void LoadLevel(string name) => Engine.pending = name;
}

public static class LayerMask {
	static Dictionary<string, int> layers = new();
	/// <summary>
	/// Unity returns -1 for an undefined layer name; here each new name gets the next number,
	/// starting at 1.
	/// </summary>
	public static int NameToLayer(string name) => layers.TryGetValue(name, out var n) ? n : layers[name] = layers.Count + 1;
}

public static class Physics2D {
	/// <summary>
	/// Returns a bool and tests box colliders only, where Unity returns a RaycastHit2D.
	/// </summary>
	public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Engine.Components<BoxCollider2D>().Any(c => {
		var p = c.transform.position;
		float t0 = 0, t1 = 1;
		return (layerMask & 1 << c.gameObject.layer) != 0 && Clip(start.x, end.x - start.x, p.x, c.size.x / 2, ref t0, ref t1)
			&& Clip(start.y, end.y - start.y, p.y, c.size.y / 2, ref t0, ref t1);
	});

	// Narrows [t0, t1] to the part of the line a + d * t inside the box on one axis (d = 0 gives
	// infinities, which work the same).
	static bool Clip(float a, float d, float centre, float half, ref float t0, ref float t1) {
		float ta = (centre - half - a) / d, tb = (centre + half - a) / d;
		t0 = Math.Max(t0, Math.Min(ta, tb));
		t1 = Math.Min(t1, Math.Max(ta, tb));
		return t0 <= t1;
	}
}

// The host's part: the scenes by name, and the frame that runs the scripts.
public static class Engine {
	public const float step = 0.02f;
	internal const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public static Dictionary<string, Action> scenes = new();
	public static string scene, pending;
	internal static List<GameObject> objects = new();
	static List<(MonoBehaviour owner, string method, IEnumerator routine, float time, float repeat)> calls = new();
	static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

	public static void Load(string name) {
		objects.Clear();
		calls.Clear();
		scene = name;
		pending = null;
		Debug.Log("Scene: " + name);
		scenes[name]();
	}

	/// <summary>
	/// FixedUpdate runs exactly once per frame here, and time always advances by the fixed step.
	/// Unity may run FixedUpdate several times in a frame or not at all.
	/// </summary>
	public static void Frame() {
		foreach (var b in Components<MonoBehaviour>()) if (!b.awake) Wake(b);
		foreach (var b in Components<MonoBehaviour>().Where(b => b && !b.started)) {
			b.started = true;
			Send(b, "Start");
		}
		foreach (var b in Components<MonoBehaviour>()) if (b) Send(b, "FixedUpdate");
		Physics();
		foreach (var b in Components<MonoBehaviour>()) if (b) Send(b, "Update");
		foreach (var c in calls.ToList()) {
			if (c.owner && c.time > Time.time) continue;
			calls.Remove(c);
			if (!c.owner) continue;
			if (c.routine != null) Resume(c.owner, c.routine); else Send(c.owner, c.method);
			if (c.repeat > 0) calls.Add((c.owner, c.method, null, c.time + c.repeat, c.repeat));
		}
		Time.time += step;
		Input.down.Clear();
		Input.up.Clear();
		if (pending != null) Load(pending);
	}

	internal static List<T> Components<T>() => objects.SelectMany(g => g.components).OfType<T>().ToList();
	internal static object Send(Component c, string method, params object[] args) => c.GetType().GetMethod(method, members)?.Invoke(c, args);
	internal static void Later(MonoBehaviour owner, string method, IEnumerator routine, float delay, float repeat) => calls.Add((owner, method, routine, Time.time + delay, repeat));

	internal static void Wake(Component c) {
		c.awake = true;
		Send(c, "Awake");
	}

	internal static void Resume(MonoBehaviour owner, IEnumerator routine) {
		if (routine.MoveNext()) Later(owner, null, routine, (routine.Current as WaitForSeconds)?.seconds ?? 0, 0);
	}

	internal static void Unlist(GameObject g, bool destroy) {
		objects.Remove(g);
		g.destroyed |= destroy;
		g.transform.children.ForEach(child => Unlist(child.gameObject, destroy));
	}

	// Boxes that begin to overlap, one of them a trigger, tell each other's behaviours.
	static void Physics() {
		foreach (var b in Components<Rigidbody2D>()) {
			if (b.isKinematic || !b) continue;
			b.velocity = (b.velocity + new Vector2(0, -9.81f * b.gravityScale * step)) * (1 - b.drag * step);
			Move(b, b.velocity.x * step, 0);
			Move(b, 0, b.velocity.y * step);
		}
		var boxes = Components<BoxCollider2D>();
		// Trigger pairs here need no Rigidbody2D, unlike Unity, which sends trigger messages only
		// when one of the pair has one.
		var now = boxes.SelectMany(a => boxes.Where(o => a != o && (a.isTrigger || o.isTrigger) && Overlap(a, o)).Select(o => (a, o))).ToHashSet();
		foreach (var (a, o) in now) {
			if (touching.Contains((a, o)) || !a || !o) continue;
			foreach (var b in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnTriggerEnter2D", o);
		}
		touching = now;
	}

	// Moves along one axis, unless that would overlap a solid box.
	static void Move(Rigidbody2D b, float dx, float dy) {
		var t = b.transform;
		t.position += new Vector3(dx, dy, 0);
		var me = b.GetComponent<BoxCollider2D>();
		if (me == null || me.isTrigger || !Components<BoxCollider2D>().Any(o => o != me && !o.isTrigger && Overlap(me, o))) return;
		t.position -= new Vector3(dx, dy, 0);
		b.velocity = dx != 0 ? new Vector2(0, b.velocity.y) : new Vector2(b.velocity.x, 0);
	}

	static bool Overlap(BoxCollider2D a, BoxCollider2D b) {
		Vector3 p = a.transform.position, q = b.transform.position;
		return Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 - 1e-4f && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2 - 1e-4f;
	}
}
