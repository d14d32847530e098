// Stand-in for the Unity engine, which can't run here: only what the game's scripts call, with the
// plain behaviour they rely on, and a frame loop (Engine) for the start and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public class HeaderAttribute : Attribute
{
	public HeaderAttribute(string header)
	{
	}
}

public static class Mathf
{
	public const float Rad2Deg = 57.29578f;
}

public struct Vector3
{
	public float x, y, z;
	public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1), forward = new Vector3(0, 0, 1);

	public Vector3(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	/// <summary>
	/// Any index but 0 or 1 gives z in this stub, where Unity throws for an index outside 0 to 2.
	/// </summary>
	public float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { return this * (1 / magnitude); } }

	public static Vector3 operator +(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator -(Vector3 a, Vector3 b)
	{
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator *(Vector3 a, float d)
	{
		return new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public override string ToString()
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}
}

// Carries just the Euler angles.
public struct Quaternion
{
	public Vector3 eulerAngles;
	public static Quaternion identity { get { return new Quaternion(); } }
}

public static class Time
{
	public static float deltaTime, timeScale = 1f;
}

public static class Screen
{
	public static int sleepTimeout;
}

public static class SleepTimeout
{
	public const int NeverSleep = -1;
}

public static class Random
{
	static System.Random random = new System.Random();

	public static void InitState(int seed)
	{
		random = new System.Random(seed);
	}

	public static int Range(int min, int max)
	{
		return random.Next(min, max);
	}

	public static float Range(float min, float max)
	{
		return min + (float)random.NextDouble() * (max - min);
	}
}

// The device: settable, with no gyroscope by default.
public static class SystemInfo
{
	public static bool supportsGyroscope;
}

public class Gyroscope
{
	public bool enabled;
	public Vector3 rotationRateUnbiased;
}

public static class Input
{
	public static Gyroscope gyro = new Gyroscope();
}

// Kept in a file beside the program, so that they last between runs.
public static class PlayerPrefs
{
	static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
	static Dictionary<string, int> prefs;

	static Dictionary<string, int> Prefs()
	{
		if (prefs == null)
		{
			prefs = new Dictionary<string, int>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
					prefs[line.Split('=')[0]] = int.Parse(line.Split('=')[1]);
		}
		return prefs;
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		int value;
		return Prefs().TryGetValue(key, out value) ? value : defaultValue;
	}

	/// <summary>
	/// Unsaved values are lost on exit here; Unity also writes them when the application quits.
	/// </summary>
	public static void SetInt(string key, int value)
	{
		Prefs()[key] = value;
	}

	public static void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, int> pref in Prefs())
			lines.Add(pref.Key + "=" + pref.Value);
		File.WriteAllLines(path, lines);
	}

	public static void DeleteAll()
	{
		prefs = new Dictionary<string, int>();
		File.Delete(path);
	}
}

/// <summary>
/// No == overload here, so a destroyed object still differs from null, unlike Unity, where it
/// equals null.
/// </summary>
public class Object
{
	public string name;

	/// <summary>
	/// Takes only whole GameObjects and sends no OnDisable or OnDestroy; a component throws on the
	/// cast, where Unity would remove just that component.
	/// </summary>
	public static void Destroy(Object obj, float t = 0f)
	{
		Engine.doomed[(GameObject)obj] = t;
	}

	// Copies the object with its children and components; references inside the copy point to the copy.
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
	{
		// The copy keeps the original's name, where Unity adds (Clone), and its behaviours wake
		// even when inactive, which Unity leaves until activation.
		Dictionary<object, object> map = new Dictionary<object, object>();
		GameObject copy = Engine.Copy((GameObject)(Object)original, map);
		foreach (object clone in map.Values)
			for (Type type = clone.GetType(); clone is Component && type != null; type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(clone);
					if (value != null && map.ContainsKey(value))
						field.SetValue(clone, map[value]);
				}
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (object clone in map.Values)
			if (clone is MonoBehaviour)
				Engine.Wake((MonoBehaviour)clone);
		return (T)(Object)copy;
	}

	// The components of type T on active objects in the scene.
	public static T[] FindObjectsOfType<T>()
	{
		List<T> found = new List<T>();
		foreach (GameObject g in Engine.objects)
			if (g.activeInHierarchy)
				foreach (Component c in g.components)
					if (c is T)
						found.Add((T)(object)c);
		return found.ToArray();
	}
}

public class GameObject : Object
{
	public string tag = "Untagged";
	public Transform transform;
	internal bool active = true, prefab, destroyed;
	internal List<Component> components = new List<Component>();

	public GameObject(string name)
	{
		this.name = name;
		transform = AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy { get { return active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

	/// <summary>
	/// A tag with no match gives null here; Unity throws for a tag that isn't defined.
	/// </summary>
	public static GameObject FindWithTag(string tag)
	{
		foreach (GameObject g in Engine.objects)
			if (g.activeInHierarchy && g.tag == tag)
				return g;
		return null;
	}

	/// <summary>
	/// Runs no Awake, unlike Unity, which wakes a component at once on an active object; here
	/// Engine.Frame or Instantiate does it.
	/// </summary>
	public T AddComponent<T>() where T : Component, new()
	{
		T component = new T();
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public T GetComponent<T>()
	{
		foreach (Component c in components)
			if (c is T)
				return (T)(object)c;
		return default(T);
	}

	public bool CompareTag(string tag)
	{
		return this.tag == tag;
	}

	/// <summary>
	/// Turning an object on sends no OnEnable, unlike Unity.
	/// </summary>
	public void SetActive(bool value)
	{
		if (!value && activeInHierarchy)
			Engine.Disable(this);
		active = value;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform { get { return gameObject.transform; } }

	public T GetComponent<T>()
	{
		return gameObject.GetComponent<T>();
	}

	public bool CompareTag(string tag)
	{
		return gameObject.CompareTag(tag);
	}

	internal Component Clone()
	{
		return (Component)MemberwiseClone();
	}
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	internal bool awoken, started;

	public void StartCoroutine(IEnumerator routine)
	{
		Engine.Step(new Engine.Routine { owner = this, routine = routine });
	}
}

public class WaitForSeconds
{
	internal float seconds;

	public WaitForSeconds(float seconds)
	{
		this.seconds = seconds;
	}
}

public class WaitForEndOfFrame
{
}

// Keeps Euler angles: x is pitch (positive looks down), y is yaw.
public class Transform : Component
{
	Vector3 localPosition;
	Transform parentTransform;
	internal List<Transform> children = new List<Transform>();
	/// <summary>
	/// eulerAngles are kept as summed, such as -28.65, where Unity reports angles within 0 to 360.
	/// </summary>
	public Vector3 localScale = Vector3.one, eulerAngles;

	public Vector3 position
	{
		// Only the parent's position counts; unlike Unity, the parent's rotation and scale don't
		// move the child.
		get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
		set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
	}

	public Transform parent
	{
		get { return parentTransform; }
		set
		{
			Vector3 keep = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
			position = keep;
		}
	}

	public Quaternion rotation
	{
		get { return new Quaternion { eulerAngles = eulerAngles }; }
		set { eulerAngles = value.eulerAngles; }
	}

	public Vector3 forward { get { return TransformDirection(Vector3.forward); } }

	public Vector3 TransformDirection(Vector3 v)
	{
		double pitch = eulerAngles.x / Mathf.Rad2Deg, yaw = eulerAngles.y / Mathf.Rad2Deg;
		double y = v.y * Math.Cos(pitch) - v.z * Math.Sin(pitch), z = v.y * Math.Sin(pitch) + v.z * Math.Cos(pitch);
		return new Vector3((float)(v.x * Math.Cos(yaw) + z * Math.Sin(yaw)), (float)y, (float)(z * Math.Cos(yaw) - v.x * Math.Sin(yaw)));
	}

	public void LookAt(Vector3 point)
	{
		Vector3 d = point - position;
		eulerAngles = new Vector3((float)-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
	}

	public void LookAt(Transform target)
	{
		LookAt(target.position);
	}

	public void Rotate(float x, float y, float z)
	{
		// Adds the angles straight on; Unity turns about the local axes, which differs once more
		// than one axis turns.
		eulerAngles = eulerAngles + new Vector3(x, y, z);
	}
}

public class Camera : Behaviour
{
	/// <summary>
	/// Throws when there is no active MainCamera object, where Unity gives null.
	/// </summary>
	public static Camera main { get { return GameObject.FindWithTag("MainCamera").GetComponent<Camera>(); } }
}

public class AudioClip : Object
{
	public float length;
}

public class AudioSource : Behaviour
{
	public List<AudioClip> played = new List<AudioClip>();

	public void PlayOneShot(AudioClip clip)
	{
		played.Add(clip);
	}

	// Nothing sounds here, so there is nothing to stop.
	public void Stop()
	{
	}
}

public class ParticleSystem : Component
{
	public float startSize;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
	public Sprite sprite;
}

public struct Ray
{
	public Vector3 origin, direction;

	public Ray(Vector3 origin, Vector3 direction)
	{
		this.origin = origin;
		this.direction = direction;
	}
}

public struct RaycastHit
{
	public Vector3 point;
}

public class Collision
{
	public GameObject gameObject;
}

// An axis-aligned box of the given size at its object's position.
public class Collider : Behaviour
{
	public bool isTrigger;
	public Vector3 size = Vector3.one;

	internal bool Overlaps(Collider other)
	{
		for (int i = 0; i < 3; i++)
			if (Math.Abs(transform.position[i] - other.transform.position[i]) >= (size[i] + other.size[i]) / 2)
				return false;
		return true;
	}

	// How far along the ray it enters the box, or -1 where it misses or starts inside.
	internal float Enter(Ray ray)
	{
		float near = 0, far = float.MaxValue;
		for (int i = 0; i < 3; i++)
		{
			float a = (transform.position[i] - size[i] / 2 - ray.origin[i]) / ray.direction[i];
			float b = (transform.position[i] + size[i] / 2 - ray.origin[i]) / ray.direction[i];
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
		}
		return near > 0 && near <= far ? near : -1;
	}
}

/// <summary>
/// No gravity or drag, unlike Unity's default body, which falls.
/// </summary>
public class Rigidbody : Component
{
	public Vector3 velocity;

	// As Unity's default force mode over one physics step of 0.02 seconds, on a mass of 1.
	public void AddRelativeForce(Vector3 force)
	{
		velocity = velocity + transform.TransformDirection(force) * 0.02f;
	}
}

public static class Physics
{
	public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
	{
		hit = new RaycastHit();
		bool found = false;
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			float distance = c.enabled ? c.Enter(ray) : -1;
			if (distance >= 0 && distance <= maxDistance)
			{
				maxDistance = distance;
				hit.point = ray.origin + ray.direction * distance;
				found = true;
			}
		}
		return found;
	}
}

// The frame loop, which is not Unity's API: the start and the tests run the game through it.
public static class Engine
{
	internal class Routine
	{
		public MonoBehaviour owner;
		public IEnumerator routine;
		public float wait;
		public bool endOfFrame;
	}

	internal static List<GameObject> objects = new List<GameObject>();
	internal static Dictionary<GameObject, float> doomed = new Dictionary<GameObject, float>();
	static List<Routine> routines = new List<Routine>();
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	public static void Clear()
	{
		objects.Clear();
		doomed.Clear();
		routines.Clear();
		touching.Clear();
		Time.timeScale = 1f;
		SystemInfo.supportsGyroscope = false;
		Input.gyro = new Gyroscope();
	}

	// A prefab stays out of the scene: it neither updates nor gets hit.
	public static void Prefab(GameObject g)
	{
		g.prefab = true;
	}

	public static void Frame(float seconds)
	{
		Time.deltaTime = seconds * Time.timeScale;
		MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>();
		foreach (MonoBehaviour b in live)
			Wake(b);
		foreach (MonoBehaviour b in live)
			if (b.enabled && !b.started)
			{
				b.started = true;
				Call(b, "Start");
			}
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			if (b.enabled && b.started && b.gameObject.activeInHierarchy)
				Call(b, "Update");
		Move();
		Resume(false);
		Resume(true);
		foreach (GameObject g in new List<GameObject>(doomed.Keys))
			if ((doomed[g] -= Time.deltaTime) <= 0)
			{
				doomed.Remove(g);
				g.destroyed = true;
				g.transform.parent = null;
				Remove(g);
			}
	}

	// Takes the object and its children out of the scene's list, so they aren't walked again.
	static void Remove(GameObject g)
	{
		objects.Remove(g);
		foreach (Transform child in g.transform.children)
			Remove(child.gameObject);
	}

	public static void Quit()
	{
		foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			Call(b, "OnApplicationQuit");
	}

	// Bodies move by their velocity and meet the colliders of objects without a body.
	static void Move()
	{
		Collider[] colliders = Object.FindObjectsOfType<Collider>();
		foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
		{
			body.transform.position += body.velocity * Time.deltaTime;
			Collider a = body.GetComponent<Collider>();
			foreach (Collider b in colliders)
			{
				if (b.GetComponent<Rigidbody>() != null)
					continue;
				// Two bodies never meet, and no Exit message follows the end of a contact, unlike
				// Unity.
				if (!a.enabled || !b.enabled || !b.gameObject.activeInHierarchy || !a.Overlaps(b))
					touching.Remove((a, b));
				else if (!touching.Add((a, b)))
					continue;
				else if (a.isTrigger || b.isTrigger)
				{
					Send(a.gameObject, "OnTriggerEnter", b);
					Send(b.gameObject, "OnTriggerEnter", a);
				}
				else
				{
					body.velocity = Vector3.zero;
					Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
				}
			}
		}
	}

	internal static GameObject Copy(GameObject original, Dictionary<object, object> map)
	{
		GameObject copy = new GameObject(original.name);
		copy.tag = original.tag;
		copy.active = original.active;
		copy.components.Clear();
		map[original] = copy;
		foreach (Component c in original.components)
		{
			map[c] = c.Clone();
			copy.components.Add((Component)map[c]);
		}
		copy.transform = (Transform)map[original.transform];
		copy.transform.children = new List<Transform>();
		foreach (Transform child in original.transform.children)
			copy.transform.children.Add(Copy(child.gameObject, map).transform);
		return copy;
	}

	internal static void Wake(MonoBehaviour b)
	{
		if (!b.awoken)
		{
			b.awoken = true;
			Call(b, "Awake");
		}
	}

	internal static void Disable(GameObject g)
	{
		Send(g, "OnDisable", null);
		foreach (Transform child in g.transform.children)
			if (child.gameObject.active)
				Disable(child.gameObject);
	}

	// Runs a coroutine to its next yield; it ends once its object is inactive or destroyed.
	internal static void Step(Routine r)
	{
		if (!r.owner.gameObject.activeInHierarchy || !r.routine.MoveNext())
			return;
		WaitForSeconds seconds = r.routine.Current as WaitForSeconds;
		r.wait = seconds == null ? 0 : seconds.seconds;
		r.endOfFrame = r.routine.Current is WaitForEndOfFrame;
		routines.Add(r);
	}

	static void Resume(bool endOfFrame)
	{
		foreach (Routine r in routines.ToArray())
			if (r.endOfFrame == endOfFrame && (endOfFrame || (r.wait -= Time.deltaTime) <= 0))
			{
				routines.Remove(r);
				Step(r);
			}
	}

	static void Send(GameObject g, string method, object arg)
	{
		foreach (Component c in g.components)
			if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
				Call((MonoBehaviour)c, method, arg);
	}

	static void Call(MonoBehaviour b, string method, params object[] args)
	{
		MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null)
			m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
	}
}
