// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.UI.Button): a small
// frame loop that runs the scripts as Unity would (Awake, Start, Update, coroutines, end-of-frame Destroy,
// prefab copies, scene loads), not an engine. Engine is the host's side: scenes, frames, taps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return Instantiate(original, null); }

		// Copies the whole hierarchy with its components' serialized fields; references into the copied
		// hierarchy point at the copy. The copy's components get Awake at once.
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = Engine.CopyTree(src, map, pairs);
			foreach (var p in pairs) Engine.CopyFields(p.Key, p.Value, map);
			copy.transform.parent = parent;
			Engine.Wake(copy);
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj)) return;
			if (t <= 0f && obj is GameObject) ((GameObject)obj).dying = true;
			Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.Root.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (!c.destroyed && type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, asset, keep, dying;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); }
		}
		internal GameObject Root { get { return transform.parent == null ? this : transform.parent.gameObject.Root; } }

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity, which sends them when an object
		/// becomes active or inactive; only a first Awake runs.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.loading) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public static GameObject Find(string name)
		{
			// Only an exact name match is found in this stub, unlike Unity, which also takes a
			// hierarchy path with slashes.
			return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			return Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		}

		/// <summary>
		/// A message with no receiver is silently dropped here, unlike Unity, whose default option
		/// logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && Engine.FindMethod(c.GetType(), methodName) != null)
				{
					Engine.Invoke(c, methodName, value);
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;

		public Transform parent
		{
			get { return parentT; }
			// The local position is kept, so the world position moves with the new parent, unlike
			// Unity's parent setter, which keeps the world position.
			set
			{
				if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
				parentT = value;
				if (value != null) value.children.Add(this); else if (!go.asset) Engine.roots.Add(go);
			}
		}

		/// <summary>
		/// Positions add up without parent rotation or scale, unlike Unity, which applies both.
		/// </summary>
		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

		public void SetAsLastSibling()
		{
			List<Transform> list = parentT != null ? parentT.children : null;
			if (list == null)
			{
				Engine.roots.Remove(go);
				Engine.roots.Add(go);
				return;
			}
			list.Remove(this);
			list.Add(this);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isActiveAndEnabled { get { return m_Enabled && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			if (Engine.Step(co)) Engine.routines.Add(co);
			return co;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	// Reads a local file at once (the stand-in has no network).
	public class WWW : IDisposable
	{
		public byte[] bytes;

		public WWW(string path)
		{
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
		}

		public void Dispose() { bytes = null; }
	}

	public class AsyncOperation
	{
		internal string scene;
		public float progress;
		public bool allowSceneActivation = true;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Time
	{
		/// <summary>
		/// Each frame counts a fixed FrameTime, unlike Unity, which measures real elapsed time;
		/// targetFrameRate has no effect here.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return Engine.frameCount * Engine.FrameTime; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("[error] " + message); }
		public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		static string dataPath;
		public static int targetFrameRate;
		// The host turns the network off and on; tests set the platform.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>
		/// A fixed value here, unlike Unity, which reads it from the player settings.
		/// </summary>
		public static string identifier { get { return "com.example.game"; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Dir(Path.Combine(Path.GetTempPath(), identifier)); } }
		public static string persistentDataPath
		{
			get { return Dir(dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), identifier)); }
			set { dataPath = value; }
		}

		static string Dir(string path) { Directory.CreateDirectory(path); return path; }

		/// <summary>
		/// Only prints the link, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Say("[url] " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values here, unlike Unity, which reports the real device.
		/// </summary>
		public static float dpi { get { return 480f; } }
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Resources
	{
		/// <summary>
		/// Does nothing and returns nothing in this stub, unlike Unity, which unloads assets and
		/// returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// The host's side of the stand-in: registered scenes, the frame loop, prefabs, and the stand-ins' hooks.
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<Action> later = new List<Action>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static AsyncOperation loadOp;
		internal static bool loading;
		internal static int frameCount;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static string SceneName { get; private set; }
		// Exceptions that scripts threw; Unity logs them and goes on, and so does the stand-in.
		public static List<Exception> Exceptions = new List<Exception>();

		public static void Say(string line) { Console.WriteLine(line); }
		public static void Later(Action action) { later.Add(action); }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Turns a built object into a prefab: kept out of the scene, never awake, copied by Instantiate.
		public static GameObject MakePrefab(GameObject go)
		{
			roots.Remove(go);
			go.asset = true;
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject root in roots.ToArray())
			{
				foreach (GameObject go in Tree(root)) yield return go;
			}
		}

		public static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToArray())
			{
				foreach (GameObject c in Tree(t.gameObject)) yield return c;
			}
		}

		public static AsyncOperation RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			loadOp = new AsyncOperation { scene = name };
			return loadOp;
		}

		// Replaces every object not kept by DontDestroyOnLoad with the named scene.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.keep) DestroyNow(root);
			}
			var before = new HashSet<GameObject>(roots);
			SceneName = name;
			loading = true;
			try { scenes[name](); } finally { loading = false; }
			foreach (GameObject root in roots.ToArray())
			{
				if (!before.Contains(root)) Wake(root);
			}
		}

		public static void RunFrame()
		{
			frameCount++;
			var now = later;
			later = new List<Action>();
			foreach (Action a in now) Guard(a);
			if (loadOp != null)
			{
				if (loadOp.allowSceneActivation)
				{
					AsyncOperation op = loadOp;
					loadOp = null;
					LoadScene(op.scene);
					op.progress = 1f;
				}
				else loadOp.progress = 0.9f;
			}
			List<MonoBehaviour> live = Behaviours().ToList();
			foreach (MonoBehaviour m in live)
			{
				if (m.awoken && !m.started && m.isActiveAndEnabled && !m.destroyed && !m.go.dying)
				{
					m.started = true;
					Call(m, "Start");
				}
			}
			foreach (MonoBehaviour m in live)
			{
				if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "Update");
			}
			RunRoutines(false);
			RunRoutines(true);
			foreach (var d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time + 0.0001f) continue;
				destroyQueue.Remove(d);
				if (d.Key is GameObject) DestroyNow((GameObject)d.Key);
				else if (d.Key is Component) { d.Key.destroyed = true; ((Component)d.Key).go.components.Remove((Component)d.Key); }
			}
		}

		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) DestroyNow(root);
			roots.Clear();
			routines.Clear();
			destroyQueue.Clear();
			later.Clear();
			scenes.Clear();
			loadOp = null;
			frameCount = 0;
			SceneName = null;
			Exceptions.Clear();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.platform = RuntimePlatform.Android;
			Application.persistentDataPath = null;
			Social.ResetState();
			UnityEngine.Purchasing.StandInStore.ResetState();
			SocialConnector.ResetState();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in SceneObjects())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour) yield return (MonoBehaviour)c;
				}
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
				{
					routines.Remove(co);
					continue;
				}
				object wait = co.routine.Current;
				if ((wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (!endOfFrame && co.frame == frameCount) continue;
				var secs = wait as WaitForSeconds;
				if (secs != null && Time.time + 0.0001f < co.frame * FrameTime + secs.seconds) continue;
				if (!Step(co)) routines.Remove(co);
			}
		}

		internal static bool Step(Coroutine co)
		{
			co.frame = frameCount;
			try
			{
				return co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				return false;
			}
		}

		internal static void Wake(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform t in go.transform.children.ToArray()) Wake(t.gameObject);
		}

		internal static void Awake(Component c)
		{
			var m = c as MonoBehaviour;
			if (m == null || m.awoken) return;
			m.awoken = true;
			Call(m, "Awake");
		}

		/// <summary>
		/// No OnDestroy is sent here, unlike Unity, which sends it to each destroyed script.
		/// </summary>
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (GameObject g in Tree(go).ToList())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			go.transform.parent = null;
			roots.Remove(go);
		}

		internal static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			roots.Remove(go);
			go.tag = src.tag;
			go.active = src.active;
			go.transform.localPosition = src.transform.localPosition;
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components.Skip(1))
			{
				if (c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = go;
				go.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform t in src.transform.children)
			{
				CopyTree(t.gameObject, map, pairs).transform.parent = go.transform;
			}
			return go;
		}

		// Copies the fields that Unity serializes: public or [SerializeField], not static, not delegates.
		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		/// <summary>
		/// Lists and other non-array values are passed by reference, so the original and the copy
		/// share them, unlike Unity, which gives the copy its own serialized list.
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map)
		{
			var o = v as Object;
			Object n;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out n) ? n : o;
			var a = v as Array;
			if (a == null) return v;
			var c = (Array)a.Clone();
			if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
			}
			return c;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			return methods[key] = found;
		}

		static void Call(MonoBehaviour m, string name)
		{
			if (FindMethod(m.GetType(), name) != null) Invoke(m, name, null);
		}

		// Calls a handler by name as Unity's messages and button events do, with one argument where given.
		public static void Invoke(Component target, string method, object arg)
		{
			MethodInfo mi = FindMethod(target.GetType(), method);
			if (mi == null) throw new MissingMethodException(target.GetType().Name, method);
			var ps = mi.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg == null || pt.IsInstanceOfType(arg) ? arg : pt.IsEnum ? Enum.ToObject(pt, arg) : Convert.ChangeType(arg, pt) };
			}
			try
			{
				object r = mi.Invoke(target, args);
				var routine = r as IEnumerator;
				if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// An unregistered scene throws here, unlike Unity, which logs an error and returns null.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.RequestLoad(sceneName); }
	}
}

namespace UnityEngine.UI
{
	// A uGUI Button whose OnClick the scene wires to one handler of its target, with an int argument where given.
	public class Button : Behaviour
	{
		public Component Target;
		public string Method;
		public bool HasArg;
		public int Arg;

		/// <summary>
		/// Calls the handler even when the button is disabled or its object is inactive, unlike
		/// Unity, whose button then does not respond.
		/// </summary>
		public void Tap() { Engine.Invoke(Target, Method, HasArg ? (object)Arg : null); }
	}
}
