// Stand-in for the Unity 3 engine core (UnityEngine.dll): object model, life cycle, messages, coroutines,
// Invoke, scenes, time, input, PlayerPrefs, Resources, WWW; EngineLoop holds the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates the Unity 3 engine core in one process. GameObjects, components and transforms live
	/// in EngineLoop's static lists. A host drives frames by calling EngineLoop.Step, which loads
	/// any pending scene, then sends Start, mouse messages, Update, due Invoke calls, coroutine
	/// steps and LateUpdate, and finally runs queued destroys. Messages and life-cycle callbacks
	/// are found by reflection through Call. Wake sends Awake once and then OnEnable, and it
	/// postpones both while a scene builder runs. Reset clears all of this static state between
	/// runs.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineLoop.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineLoop.Clone(original, position, rotation); }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, inScene, isActive = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			isAsset = EngineLoop.buildingAsset > 0;
			transform = (Transform)AddComponent(typeof(Transform));
			if (!isAsset) { inScene = true; EngineLoop.objects.Add(this); }
		}

		public bool active
		{
			get { return isActive; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				if (!inScene) return;
				foreach (Component c in components.ToArray())
				{
					if (value) EngineLoop.Wake(c);
					else
					{
						EngineLoop.StopCoroutines(c);
						if (c is Behaviour b && b.isEnabled && c.awoken) EngineLoop.Call(c, "OnDisable");
					}
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = EngineLoop.FindType(type); return t == null ? null : GetComponent(t); }

		public Component AddComponent(string className)
		{
			Type t = EngineLoop.FindType(className);
			if (t == null) { Debug.LogError("AddComponent: no component class named '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			EngineLoop.FillDefaults(c);
			components.Add(c);
			if (inScene) EngineLoop.Wake(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { EngineLoop.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { EngineLoop.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { EngineLoop.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Send(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName) { EngineLoop.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { EngineLoop.Broadcast(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { EngineLoop.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { EngineLoop.Broadcast(this, methodName, value, true, options); }

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in EngineLoop.objects)
			{
				if (go.destroyed || !go.isActive || go.name != path[0] || (name.StartsWith("/") && go.transform.parent != null)) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
				if (t != null && t.gameObject.isActive) return t.gameObject;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.objects.Where(g => !g.destroyed && g.isActive && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { go.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!awoken || !go.isActive || destroyed) return;
				EngineLoop.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { target = this, method = methodName, due = Time.time + time }); }
		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.target == (object)this); }
		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == (object)this && i.method == methodName); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal Func<bool> waitUntil;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// progress is only ever 0 or 1 in this stub, whereas Unity reports fractional values as a
		/// load advances.
		/// </summary>
		public float progress { get { return isDone ? 1 : 0; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public int childCount { get { return children.Count; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part && !c.go.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public static class Input
	{
		internal static readonly bool[] buttons = new bool[3];
		public static Vector3 mousePosition;
		public static bool GetMouseButton(int button) { return buttons[button]; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024 by 768 unless code assigns it, unlike Unity, which
		/// reports the real window or display size.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool fullScreen;
	}

	public static class Debug
	{
		/// <summary>
		/// Log writes to standard error here instead of Unity's console and player log; LogError
		/// also counts and records each message in EngineLoop.ErrorCount and Errors, which Unity
		/// does not do.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message)
		{
			EngineLoop.ErrorCount++;
			EngineLoop.Errors.Add(message + "");
			Console.Error.WriteLine("Error: " + message);
		}
		public static void LogException(Exception e) { LogError(e.GetBaseException().ToString()); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>
		/// Save does nothing and values live only in memory, so they are lost when the process ends
		/// or EngineLoop.Reset runs, whereas Unity writes PlayerPrefs to persistent storage.
		/// </summary>
		public static void Save() { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly string[] audioExtensions = { ".wav", ".ogg", ".mp3", ".aif" };
		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only prefabs registered in EngineLoop.Prefabs, .txt files and audio files under
			// dataPath/Resources are found; any other asset type gives null, while Unity loads
			// every asset type placed in a Resources folder.
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && EngineLoop.Prefabs.ContainsKey(path))
			{
				if (!prefabs.TryGetValue(path, out GameObject prefab))
				{
					EngineLoop.buildingAsset++;
					try { prefabs[path] = prefab = EngineLoop.Prefabs[path](); }
					finally { EngineLoop.buildingAsset--; }
				}
				return prefab;
			}
			string file = Path.Combine(Root, path + ".txt");
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
				return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
				foreach (string ext in audioExtensions)
					if (File.Exists(Path.Combine(Root, path + ext))) return LoadClip(Path.Combine(Root, path + ext));
			return null;
		}
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Root, path);
			if (!systemTypeInstance.IsAssignableFrom(typeof(AudioClip)) || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => audioExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.OrderBy(f => f, StringComparer.Ordinal).Select(f => (Object)LoadClip(f)).ToArray();
		}
		static AudioClip LoadClip(string file)
		{
			// length from a PCM WAV header (byte rate at offset 28, data size of the "data" chunk); 0 for others
			float length = 0;
			byte[] b = File.ReadAllBytes(file);
			if (b.Length > 44 && b[0] == 'R' && b[8] == 'W')
			{
				int byteRate = BitConverter.ToInt32(b, 28);
				for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
					if (b[i] == 'd' && b[i + 1] == 'a' && b[i + 2] == 't' && b[i + 3] == 'a') { length = BitConverter.ToInt32(b, i + 4) / (float)byteRate; break; }
			}
			return new AudioClip(Path.GetFileNameWithoutExtension(file), length);
		}
		/// <summary>
		/// Nothing is unloaded in this stub and the returned operation is already done, unlike
		/// Unity, which frees assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class Application
	{
		/// <summary>
		/// dataPath is the application's base directory here rather than Unity's game data folder.
		/// </summary>
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
		/// <summary>
		/// platform and isEditor are fixed values here, not the actual runtime that Unity reports.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) { EngineLoop.pendingLevel = name; EngineLoop.pendingOperation = null; EngineLoop.pendingFrame = Time.frameCount + 1; }
		// the old scene keeps running one more frame while an asynchronous load is under way
		public static AsyncOperation LoadLevelAsync(string name)
		{
			LoadLevel(name);
			EngineLoop.pendingFrame++;
			return EngineLoop.pendingOperation = new AsyncOperation();
		}
		public static void LoadLevelAdditive(string name) { EngineLoop.BuildScene(name); }
		/// <summary>
		/// OpenURL only logs the address, while Unity opens it in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL (no browser here): " + url); }
	}

	public sealed class WWW : IDisposable
	{
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];
		public Texture2D texture;
		/// <summary>
		/// This WWW is synchronous: the constructor reads a local file at once, so isDone is always
		/// true and progress is 1. Any non-file URL gets an error with no download, and assetBundle
		/// is always null, unlike Unity's asynchronous requests.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public AssetBundle assetBundle { get { return null; } }

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (url.Contains("://") && !url.StartsWith("file://")) error = "No network: " + url;
			else if (!File.Exists(path)) error = "Couldn't open file " + path;
			else bytes = File.ReadAllBytes(path);
			texture = new Texture2D(2, 2);
			// size from a PNG header (IHDR width and height, big-endian)
			if (bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
				texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
		}
		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
		/// <summary>
		/// Only the texture's size changes and no pixel data is decoded, whereas Unity loads the
		/// image itself into the texture.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { if (error == null) tex.Resize(texture.width, texture.height); }
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object { }

	public static class EngineLoop
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static int ErrorCount;
		public static List<string> Errors = new List<string>();
		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }
		public static object Pref(string key) { return PlayerPrefs.values.TryGetValue(key, out object v) ? v : null; }
		public static void SetMousePosition(Vector3 p) { Input.mousePosition = p; }
		public static void SetMouseButton(int button, bool down) { Input.buttons[button] = down; }

		internal class Invocation { public MonoBehaviour target; public string method; public float due; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static int buildingAsset, loading;
		internal static readonly List<Component> deferred = new List<Component>();
		internal static string pendingLevel;
		internal static int pendingFrame;
		internal static AsyncOperation pendingOperation;
		static GameObject underMouse;
		static bool mouseWasDown;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); deferred.Clear();
			Resources.prefabs.Clear(); PlayerPrefs.DeleteAll();
			pendingLevel = null; pendingOperation = null; loading = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			Array.Clear(Input.buttons, 0, 3);
			Screen.fullScreen = false;
			underMouse = null; mouseWasDown = false;
			ErrorCount = 0; Errors.Clear();
			Application.loadedLevelName = "";
			Physics.gravity = new Vector3(0, -9.81f, 0);
		}

		/// <summary>
		/// Step never sends FixedUpdate or OnGUI, both of which Unity also calls, so code in those
		/// methods is not reached from this loop.
		/// </summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			if (pendingLevel != null && Time.frameCount >= pendingFrame)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				foreach (GameObject g in objects.ToArray()) DestroyNow(g);
				BuildScene(level);
				if (op != null) op.isDone = true;
			}
			foreach (Component c in Live()) if (!c.started) { c.started = true; Call(c, "Start"); }
			MouseMessages();
			foreach (Component c in Live()) if (c.started) Call(c, "Update");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.target) Call(i.target, i.method);
			}
			foreach (Coroutine co in coroutines.ToList())
				if (co.waitUntil == null || co.waitUntil()) Resume(co);
			foreach (Component c in Live()) if (c.started) Call(c, "LateUpdate");
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
		}

		// the nearest enabled collider under the pointer, seen from the main camera as far as its far plane, gets
		// OnMouseExit / OnMouseEnter when that changes and OnMouseDown when the left button goes down
		static void MouseMessages()
		{
			GameObject over = null;
			Camera cam = Camera.main;
			if (cam)
			{
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				float nearest = cam.farClipPlane;
				foreach (Collider c in objects.Where(g => !g.destroyed && g.isActive).SelectMany(g => g.components.OfType<Collider>()))
					if (c.Raycast(ray, out RaycastHit hit, nearest)) { nearest = hit.distance; over = c.gameObject; }
			}
			if (over != underMouse)
			{
				if (underMouse) underMouse.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				underMouse = over;
				if (over) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			// Only OnMouseEnter, OnMouseExit and OnMouseDown are sent here; Unity also sends
			// OnMouseOver, OnMouseUp and OnMouseDrag.
			bool down = Input.GetMouseButton(0);
			if (down && !mouseWasDown && over) over.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			mouseWasDown = down;
		}

		// enabled behaviours of active scene objects that have been woken
		static List<Component> Live()
		{
			return objects.Where(g => !g.destroyed && g.isActive).SelectMany(g => g.components.ToArray())
				.Where(c => c is Behaviour b && b.isEnabled && c.awoken && !c.destroyed).ToList();
		}

		internal static void BuildScene(string name)
		{
			if (!Scenes.TryGetValue(name, out Action builder)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no such scene"); return; }
			loading++;
			try { builder(); }
			finally { loading--; }
			Application.loadedLevelName = name;
			if (loading == 0) WakeDeferred();
		}

		static void WakeDeferred()
		{
			while (deferred.Count > 0)
			{
				Component c = deferred[0];
				deferred.RemoveAt(0);
				Wake(c);
			}
		}

		// Awake (once, when its object is active) then OnEnable
		internal static void Wake(Component c)
		{
			if (c.destroyed || c.go.isAsset || !c.go.isActive) return;
			if (loading > 0) { if (!deferred.Contains(c)) deferred.Add(c); return; }
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c is Behaviour b && b.isEnabled && !c.destroyed && c.go.isActive) Call(c, "OnEnable");
		}

		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
			if (t != null) types[name] = t;
			return t;
		}

		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0));
			return methods[(type, name, withArg)] = found;
		}

		// calls a message on one component; a method returning IEnumerator is started as a coroutine
		internal static bool Call(Component c, string method, object arg = null, bool hasArg = false)
		{
			MethodInfo m = (hasArg ? FindMethod(c.GetType(), method, true) : null) ?? FindMethod(c.GetType(), method, false);
			if (m == null) return false;
			object[] args = new object[0];
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new[] { arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible ? Convert.ChangeType(arg, p, System.Globalization.CultureInfo.InvariantCulture) : arg };
			}
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		internal static void Send(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && c is MonoBehaviour) received |= Call(c, method, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver! (" + go.name + ")");
		}

		internal static void Broadcast(GameObject go, string method, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in Descendants(go))
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && c is MonoBehaviour) received |= Call(c, method, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver! (" + go.name + ")");
		}

		static List<GameObject> Descendants(GameObject go)
		{
			List<GameObject> all = new List<GameObject> { go };
			for (int i = 0; i < all.Count; i++)
				foreach (Transform t in all[i].transform.children.ToArray())
					if (t.gameObject.isActive && !t.gameObject.destroyed) all.Add(t.gameObject);
			return all;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(Component c)
		{
			foreach (Coroutine co in coroutines.Where(co => co.owner == (object)c).ToList()) { co.done = true; coroutines.Remove(co); }
		}

		static void Resume(Coroutine co)
		{
			co.waitUntil = null;
			while (co.stack.Count > 0)
			{
				if (co.done || !co.owner || !co.owner.go.isActive) { coroutines.Remove(co); co.done = true; return; }
				IEnumerator e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; co.stack.Clear(); }
				if (!more) { co.stack.TryPop(out _); continue; }
				object y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) { float until = Time.time + w.seconds; co.waitUntil = () => Time.time >= until; }
				else if (y is AsyncOperation op) co.waitUntil = () => op.isDone;
				else if (y is Coroutine other) co.waitUntil = () => other.done;
				else { int frame = Time.frameCount; co.waitUntil = () => Time.frameCount > frame; }
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c.awoken && c.go.isActive && c is Behaviour b && b.isEnabled) Call(c, "OnDisable");
				if (c.awoken) Call(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				StopCoroutines(c);
				invokes.RemoveAll(i => i.target == (object)c);
			}
			else obj.destroyed = true;
		}

		// Unity's loader leaves public array, string and List fields non-null
		internal static void FillDefaults(Component c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		// Instantiate: deep clone of the hierarchy, references inside it re-pointed to the copies
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) { Debug.LogError("The thing you want to instantiate is null."); return null; }
			GameObject source = original as GameObject ?? (original as Component)?.go;
			// An original that is neither a GameObject nor a Component is returned itself, not
			// copied, while Unity's Instantiate returns a copy of such objects.
			if (source == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> sources = new List<GameObject>();
			Collect(source.transform, sources);
			buildingAsset++;
			try
			{
				foreach (GameObject s in sources)
				{
					GameObject copy = new GameObject(s.name) { tag = s.tag, layer = s.layer, isActive = s.isActive };
					map[s] = copy;
					map[s.transform] = copy.transform;
					foreach (Component c in s.components.Where(c => !(c is Transform) && !c.destroyed))
					{
						Component n = (Component)Activator.CreateInstance(c.GetType(), true);
						n.go = copy;
						copy.components.Add(n);
						map[c] = n;
					}
				}
			}
			finally { buildingAsset--; }
			foreach (var pair in map.ToList())
			{
				if (pair.Key is Transform st)
				{
					Transform nt = (Transform)pair.Value;
					nt.localPosition = st.localPosition; nt.localRotation = st.localRotation; nt.localScale = st.localScale;
					if (st != source.transform) nt.parent = (Transform)map[st.parent];
				}
				else if (pair.Key is Component sc)
				{
					if (sc is Behaviour sb) ((Behaviour)pair.Value).isEnabled = sb.isEnabled;
					for (Type t = sc.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(pair.Value, Remap(f.GetValue(sc), map));
				}
			}
			GameObject root = (GameObject)map[source];
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (GameObject s in sources)
			{
				GameObject copy = (GameObject)map[s];
				copy.inScene = true;
				copy.isAsset = false;
				objects.Add(copy);
			}
			foreach (GameObject s in sources)
				foreach (Component c in ((GameObject)map[s]).components.ToArray()) Wake(c);
			return (Object)map[original];
		}

		static void Collect(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform c in t.children) Collect(c, into);
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			return value;
		}
	}
}
