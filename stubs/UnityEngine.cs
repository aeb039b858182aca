// Stand-in for the Unity engine: the members that src/ calls, plainly, and the host's side (Host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;
#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool dead;

		static bool Gone(Object o) => ReferenceEquals(o, null) || o.dead;
		public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Gone(o);
		public static void Destroy(Object o) => Host.doomed.Add(o);
		public static Object FindObjectOfType(Type type) => Host.All<Component>().FirstOrDefault(type.IsInstanceOfType);
		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);

		/// <summary>
		/// Unity copies serialized fields, remaps references into the copied hierarchy and calls
		/// Awake; here components are memberwise copies whose arrays and object references still
		/// point at the originals, and only OnEnable is sent.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Clone(null);
			copy.name += "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeSelf) Host.Send(copy, "OnEnable");
			return copy;
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		public int layer;
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		/// <summary>
		/// Matches the whole name only; Unity also accepts a path with "/".
		/// </summary>
		public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
		}

		/// <summary>
		/// Unity sends Awake as a component is added, and OnEnable too on an active object; this
		/// stub sends neither, so Start in the next frame is the first message.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new(name) { layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			(copy.transform.position, copy.transform.rotation) = (transform.position, transform.rotation);
			copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
			foreach (Transform child in transform) child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.GetComponentInParent<T>();

		internal Component CopyTo(GameObject g)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = g;
			return c;
		}

		/// <summary>
		/// Unity gives the name with the type in parentheses; this stub gives the type and each
		/// public field, which the example's show command prints.
		/// </summary>
		public override string ToString() => GetType().Name + string.Concat(GetType().GetFields()
			.Select(f => $" {f.Name}={(f.GetValue(this) is Object o ? o.name : f.GetValue(this))}"));
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public void Invoke(string methodName, float time) => Host.timers.Add(new() { owner = this, method = methodName, at = Time.time + time });
		public void CancelInvoke() => Host.timers.RemoveAll(t => t.owner == this && t.method != null);
		public void StartCoroutine(IEnumerator routine) => Host.Resume(new() { owner = this, routine = routine });
		public void StopAllCoroutines() => Host.timers.RemoveAll(t => t.owner == this && t.routine != null);

		internal void Send(string message, params object[] args) =>
			GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 place;
		public Transform parent;
		/// <summary>
		/// Only position changes carry children along; unlike Unity, turning a parent leaves its
		/// children in place.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get => place;
			set
			{
				foreach (Transform child in this) child.position += value - place;
				place = value;
			}
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
		public Transform FindChild(string name) => this.Cast<Transform>().FirstOrDefault(c => c.name == name);
		public IEnumerator GetEnumerator() => Host.objects.Select(g => g.transform).Where(t => ReferenceEquals(t.parent, this)).ToList().GetEnumerator();

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-(float)(Math.Asin(d.y / d.magnitude) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 right => new(1, 0, 0);
		public static Vector3 forward => new(0, 0, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Quaternion
	{
		internal N.Quaternion q;
		Quaternion(N.Quaternion q) => this.q = q;
		public static Quaternion identity => new(N.Quaternion.Identity);
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
		public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * Radian, x * Radian, z * Radian));
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		const float Radian = (float)Math.PI / 180;

		public static Vector3 operator *(Quaternion a, Vector3 v)
		{
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new(r.X, r.Y, r.Z);
		}

		public Vector3 eulerAngles => new(Degrees(Math.Asin(Mathf.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1))),
			Degrees(Math.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y))), Degrees(Math.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z))));

		static float Degrees(double radians) => (float)((radians / Radian + 360) % 360);
	}

	public static class Mathf
	{
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
	}

	public static class Random
	{
		static readonly System.Random random = new();
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public struct LayerMask { public int value; public static implicit operator int(LayerMask mask) => mask.value; }

	public class SerializeField : Attribute { }
	public enum Space { World, Self }
	public enum ForceMode { Force, Impulse }
	public static class Time { public static float time, deltaTime, timeScale = 1, fixedDeltaTime = 0.02f; }
	public static class Screen { public static int width = 1920, height = 1080; public static float dpi = 96; }
	public static class Input { public static Vector3 mousePosition; }
	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }
	public class BoxCollider : Component { public Vector3 size = new(1, 1, 1); }
	public struct RaycastHit { public Vector3 point; }
	public class Collision { public GameObject gameObject; }
	public class AudioClip : Object { }

	public static class Application { public static int targetFrameRate; public static void Quit() => Host.quit = true; }

	/// <summary>
	/// Held in memory and cleared by Host.Start; Unity keeps them between runs.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new();
		public static int GetInt(string key) => values.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
	}

	// Mass 1; no gravity, no contacts.
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Push(force, mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Push(torque, mode);
		static Vector3 Push(Vector3 v, ForceMode mode) => mode == ForceMode.Impulse ? v : v * Time.fixedDeltaTime;
		public bool IsSleeping() => velocity.magnitude < 0.1f && angularVelocity.magnitude < 0.1f;

		internal void Step(float dt)
		{
			transform.position += velocity * dt;
			rotation = Quaternion.Euler(transform.eulerAngles + angularVelocity * (dt * 180 / (float)Math.PI));
		}
	}

	public struct Ray { public Vector3 origin, direction; }

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Cast(origin, direction, maxDistance, layerMask, out _);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray.origin, ray.direction, float.PositiveInfinity, -1, out hitInfo);

		/// <summary>
		/// Only BoxColliders are hit, treated as unrotated and unscaled; a ray starting inside a
		/// box hits it at distance 0, where Unity's Raycast ignores that collider.
		/// </summary>
		static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
		{
			hit = default;
			bool found = false;
			direction = direction * (1 / direction.magnitude);
			foreach (BoxCollider box in Host.All<BoxCollider>().Where(b => (layerMask >> b.gameObject.layer & 1) == 1))
			{
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					float from = origin[i] - box.transform.position[i], t1 = (-box.size[i] / 2 - from) / direction[i], t2 = (box.size[i] / 2 - from) / direction[i];
					(near, far) = (Math.Max(near, Math.Min(t1, t2)), Math.Min(far, Math.Max(t1, t2)));
				}
				if (near <= far) (found, maxDistance, hit.point) = (true, near, origin + direction * near);
			}
			return found;
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// The first Camera on an active object; Unity takes one tagged MainCamera.
		/// </summary>
		public static Camera main => (Camera)Object.FindObjectOfType(typeof(Camera));

		public Ray ScreenPointToRay(Vector3 pos)
		{
			// The field of view is fixed at 60 degrees; Unity uses the camera's own.
			float tan = (float)Math.Tan(Math.PI / 6);
			return new() { origin = transform.position, direction = transform.rotation * new Vector3((2 * pos.x - Screen.width) / Screen.height * tan, (2 * pos.y / Screen.height - 1) * tan, 1) };
		}
	}

	/// <summary>
	/// Play only sets isPlaying, which nothing clears; Unity plays sound and clears the flag when
	/// the clip ends.
	/// </summary>
	public class AudioSource : Component { public float pitch = 1; public bool isPlaying; public void Play() => isPlaying = true; }
	public class Animator : Component { public void SetTrigger(string name) { } }

	// Not Unity's: builds a scene and runs its frames.
	public static class Host
	{
		internal class Timer { public MonoBehaviour owner; public string method; public IEnumerator routine; public float at; }

		public static List<GameObject> objects = new();
		public static bool quit;
		internal static List<Object> doomed = new();
		internal static List<Timer> timers = new();
		internal static int sceneToLoad = -1;
		static Action scene0;
		static float fixedTime;

		public static void Start(Action builder)
		{
			PlayerPrefs.values.Clear();
			(Time.time, fixedTime, Time.timeScale, Time.fixedDeltaTime) = (0, 0, 1, 0.02f);
			(Application.targetFrameRate, quit, sceneToLoad, scene0) = (0, false, -1, builder);
			Load(0);
		}

		static void Load(int scene)
		{
			doomed.AddRange(objects.Where(g => g.transform.parent == null));
			Flush();
			Console.WriteLine("Scene " + scene + " loaded");
			scene0();
			objects.Where(g => g.transform.parent == null && g.activeSelf).ToList().ForEach(g => Send(g, "OnEnable"));
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds && !quit; t += Frame()) { }
		}

		public static float Frame()
		{
			// Each frame advances a fixed 1/targetFrameRate seconds, or 1/60 when unset, rather
			// than measured time.
			float real = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.deltaTime = real * Time.timeScale;
			Time.time += Time.deltaTime;
			Live().Where(b => !b.started).ToList().ForEach(b => { b.started = true; b.Send("Start"); });
			for (; Time.fixedDeltaTime > 0 && fixedTime + Time.fixedDeltaTime <= Time.time; fixedTime += Time.fixedDeltaTime)
			{
				Live().ForEach(b => b.Send("FixedUpdate"));
				All<Rigidbody>().ForEach(body => body.Step(Time.fixedDeltaTime));
			}
			Live().ForEach(b => b.Send("Update"));
			foreach (Timer t in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList())
			{
				if (!timers.Remove(t) || !t.owner) continue;
				if (t.method != null) t.owner.Send(t.method);
				else if (t.owner.gameObject.activeInHierarchy) Resume(t);
			}
			Flush();
			if (sceneToLoad >= 0) Load(sceneToLoad);
			sceneToLoad = -1;
			return real;
		}

		internal static List<T> All<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
		static List<MonoBehaviour> Live() => All<MonoBehaviour>().Where(b => b.enabled).ToList();

		internal static void Resume(Timer t)
		{
			if (!t.routine.MoveNext()) return;
			t.at = Time.time + (t.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
			timers.Add(t);
		}

		internal static void Send(GameObject g, string message)
		{
			g.GetComponents<MonoBehaviour>().Where(b => b.enabled).ToList().ForEach(b => b.Send(message));
			foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Send(child.gameObject, message);
		}

		public static void Collide(GameObject a, GameObject other)
		{
			// Only a's behaviours, disabled ones too, receive the collision; Unity's physics would
			// notify both objects.
			foreach (MonoBehaviour b in a.GetComponents<MonoBehaviour>()) b.Send("OnCollisionEnter", new Collision { gameObject = other });
		}

		static void Flush()
		{
			for (int i = 0; i < doomed.Count; i++)
			{
				if (!doomed[i]) continue;
				if (doomed[i] is GameObject g)
				{
					if (g.activeInHierarchy) Send(g, "OnDisable");
					Remove(g);
				}
				else if (doomed[i] is Component c)
				{
					c.gameObject.components.Remove(c);
					c.dead = true;
				}
			}
			doomed.Clear();
		}

		static void Remove(GameObject g)
		{
			g.dead = true;
			objects.Remove(g);
			g.components.ForEach(c => c.dead = true);
			foreach (Transform child in g.transform) Remove(child.gameObject);
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Component { public float value = 1; }
	public class Button : Component { public bool interactable = true; }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// The load waits for the end of the current Host.Frame, and every index rebuilds the one scene
	/// Host.Start was given.
	/// </summary>
	public static class SceneManager { public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex; }
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
			Console.WriteLine("Analytics " + customEventName + ":" + string.Concat(eventData.Select(p => $" {p.Key}={p.Value}")));
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Component { public string text; }
}
