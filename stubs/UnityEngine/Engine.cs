// Stand-in for the Unity engine (not Unity's code): the game clock, input, levels, saves and resources
// as the game's scripts call them, plus Engine, which plays Unity's part for the start (player/):
// it builds levels from the builders it is given, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;
		public static float time { get { return (float)_time; } }
		/// <summary>
		/// Every frame lasts 0.02 s of game time, times timeScale, in this stub, unlike Unity,
		/// where deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
		public static float fixedDeltaTime { get { return Engine.FrameSeconds; } }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		internal static HashSet<string> _held = new HashSet<string>(), _wasHeld = new HashSet<string>();
		internal static Dictionary<string, float> _axes = new Dictionary<string, float>();
		internal static List<Touch> _touches = new List<Touch>();
		internal static List<string> _joysticks = new List<string>();

		public static Vector3 acceleration { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
		public static bool GetButton(string name) { return _held.Contains(name); }
		public static bool GetButtonDown(string name) { return _held.Contains(name) && !_wasHeld.Contains(name); }
		public static bool GetButtonUp(string name) { return !_held.Contains(name) && _wasHeld.Contains(name); }
		/// <summary>
		/// An axis gives exactly the value last set, with no smoothing, unlike Unity, where
		/// keyboard-driven axes move toward their target at the axis's sensitivity and gravity.
		/// </summary>
		public static float GetAxis(string name) { float v; return _axes.TryGetValue(name, out v) ? v : 0f; }
		public static string[] GetJoystickNames() { return _joysticks.ToArray(); }
		public static int touchCount { get { return _touches.Count; } }
		public static Touch GetTouch(int index) { return _touches[index]; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static bool showCursor = true;
		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Errors.Add(message.ToString()); Log(message); }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string _level;
		public float progress;
		public bool isDone;
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Engine.SaveFolder; } }
		public static void LoadLevel(string name) { Engine._pendingLoads.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Engine._pendingLoads.Add(new KeyValuePair<string, bool>(name, true)); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { _level = name };
			Engine._asyncLoads.Add(op);
			return op;
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Engine.Print("quit");
		}
	}

	/// <summary>Integer settings kept as "key=value" lines in PlayerPrefs.txt in the save folder.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> _values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values == null)
				{
					_values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int i = line.IndexOf('=');
							if (i > 0) _values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return _values;
			}
		}

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		/// <summary>
		/// Only the table in memory changes, and Save alone writes the file, unlike Unity, which
		/// also writes preferences when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>Loads assets from the Resources folder beside the program: AudioClip from .wav, Texture2D from .png.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (_loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(Engine.ResourcesFolder, path);
			string name = Path.GetFileName(path);
			// Only .wav and .png files are found, and a texture comes back as a 1x1 texture with
			// just the file's name. Unity loads the image itself, and other asset types too.
			if (File.Exists(file + ".wav")) asset = new AudioClip(name, WavLength(File.ReadAllBytes(file + ".wav")));
			else if (File.Exists(file + ".png")) asset = new Texture2D(1, 1) { name = name };
			else return null;
			_loaded[path] = asset;
			return asset;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (string key in _loaded.Where(p => p.Value == asset).Select(p => p.Key).ToList()) _loaded.Remove(key);
		}

		/// <summary>Seconds of sound in a RIFF WAVE file: the data chunk's size over the bytes per second.</summary>
		static float WavLength(byte[] wav)
		{
			int byteRate = BitConverter.ToInt32(wav, 28);
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
				if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
					return BitConverter.ToInt32(wav, i + 4) / (float)byteRate;
			return 0f;
		}
	}

	/// <summary>
	/// Plays Unity's part for the start: levels are built by the builders registered in Levels, frames
	/// run on a fixed 50 Hz game clock, and input is fed between them.
	/// </summary>
	public static class Engine
	{
		public const float FrameSeconds = 0.02f;
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> LoadedLevels = new List<string>();
		public static string SaveFolder = "save";
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;
		public static int Frame { get; private set; }

		static List<GameObject> _objects = new List<GameObject>();
		static List<Component> _components = new List<Component>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		internal static List<KeyValuePair<string, bool>> _pendingLoads = new List<KeyValuePair<string, bool>>();
		internal static List<AsyncOperation> _asyncLoads = new List<AsyncOperation>();
		static int _building;
		static Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Type> _types = new Dictionary<string, Type>();

		public static void Print(string line) { Output(line); }

		/// <summary>Forgets every object, input and setting, as a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
			_objects.Clear(); _components.Clear(); _coroutines.Clear(); _destroys.Clear(); _pendingLoads.Clear(); _asyncLoads.Clear();
			Errors.Clear(); LoadedLevels.Clear();
			Input._keysDown.Clear(); Input._held.Clear(); Input._wasHeld.Clear(); Input._axes.Clear(); Input._touches.Clear(); Input._joysticks.Clear(); Input.acceleration = Vector3.zero; Screen.showCursor = true;
			PlayerPrefs._values = null;
			Time._time = 0; Time.timeScale = 1f; Frame = 0; QuitRequested = false;
		}

		public static IEnumerable<GameObject> Objects() { return _objects.Where(o => !o._destroyed && !o._prefab); }
		public static IEnumerable<T> Components<T>() where T : Component { return _components.OfType<T>().Where(c => !c._destroyed && !c.gameObject._prefab); }

		/// <summary>Takes an object out of the scene, to be copied by Instantiate.</summary>
		public static void MakePrefab(GameObject go) { foreach (GameObject g in go.transform.Subtree()) g._prefab = true; }

		// ------------------------------------------------------------------ levels

		/// <summary>Builds a level now, replacing the others unless additive, then wakes its scripts.</summary>
		public static void LoadLevel(string name, bool additive)
		{
			Action build;
			if (!Levels.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			if (!additive)
			{
				foreach (GameObject go in _objects.Where(o => !o._destroyed && o.transform.parent == null && !o._persistent).ToList()) DestroyNow(go);
				LoadedLevels.Clear();
			}
			LoadedLevels.Add(name);
			Print("level " + name);
			int first = _components.Count;
			_building++;
			try { build(); } finally { _building--; }
			foreach (Behaviour b in _components.Skip(first).OfType<Behaviour>().ToList()) if (b.Live) BecomeLive(b);
		}

		// ------------------------------------------------------------------ frames

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameSeconds);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Step()
		{
			Frame++;
			Time._time += FrameSeconds * Time.timeScale;
			foreach (MonoBehaviour b in Behaviours()) if (!b._started && b.Live) { b._started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it as many
			// times as whole fixed steps fit in the frame's time, possibly none.
			foreach (MonoBehaviour b in Behaviours()) if (b._started && b.Live) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (b._started && b.Live) Call(b, "Update");
			foreach (Coroutine c in _coroutines.ToList()) if (!c._done && Ready(c)) Advance(c);
			_coroutines.RemoveAll(c => c._done);
			foreach (Animation a in Components<Animation>().ToList()) if (a.Live) a.Advance(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) if (b._started && b.Live) Call(b, "LateUpdate");
			foreach (AudioSource s in Components<AudioSource>()) s.Advance();
			foreach (var d in _destroys.Where(d => d.Value <= Time.time + 1e-4f).ToList()) { _destroys.Remove(d); DestroyNow(d.Key); }
			foreach (AsyncOperation op in _asyncLoads.ToList())
			{
				// Progress rises by a tenth each frame, so a load finishes on about its tenth
				// frame whatever the level, unlike Unity, where progress follows the real loading.
				op.progress = Math.Min(1f, op.progress + 0.1f);
				if (op.progress >= 1f) { _asyncLoads.Remove(op); LoadLevel(op._level, false); op.isDone = true; }
			}
			while (_pendingLoads.Count > 0) { var l = _pendingLoads[0]; _pendingLoads.RemoveAt(0); LoadLevel(l.Key, l.Value); }
			_components.RemoveAll(c => c._destroyed);
			_objects.RemoveAll(o => o._destroyed);
			Input._keysDown.Clear();
			// A touch lasts one frame unless it is fed again, unlike Unity, where a finger held on
			// the screen stays in the touch list, Stationary or Moved, until it ends.
			Input._touches.Clear();
			Input._wasHeld = new HashSet<string>(Input._held);
		}

		static List<MonoBehaviour> Behaviours() { return _components.OfType<MonoBehaviour>().ToList(); }

		// ------------------------------------------------------------------ input for the start

		public static void PressKey(KeyCode key) { Input._keysDown.Add(key); }
		public static void SetButton(string name, bool held) { if (held) Input._held.Add(name); else Input._held.Remove(name); }
		public static void SetAxis(string name, float value) { Input._axes[name] = value; }
		public static void SetAcceleration(float x) { Input.acceleration = new Vector3(x, 0f, 0f); }
		public static void SetTouch(Touch touch) { Input._touches.Add(touch); }
		public static void ConnectGamepad(string name) { Input._joysticks.Add(name); }

		/// <summary>OBJECT is touched by OTHER's collider: its scripts' OnTriggerEnter and OnCollisionEnter.</summary>
		public static void Hit(GameObject obj, GameObject other)
		{
			Collider col = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
			foreach (MonoBehaviour b in obj._components.OfType<MonoBehaviour>().ToList())
			{
				if (!b.Live) continue;
				Call(b, "OnTriggerEnter", col);
				Call(b, "OnCollisionEnter", new Collision { collider = col });
			}
		}

		// ------------------------------------------------------------------ objects

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void Added(Component c)
		{
			_components.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null && _building == 0 && b.Live) BecomeLive(b);
		}

		internal static List<Component> Live(GameObject go)
		{
			return go.transform.Subtree().SelectMany(g => g._components).OfType<Behaviour>().Where(b => b.Live).Cast<Component>().ToList();
		}

		internal static void ActivationChanged(GameObject go, List<Component> before)
		{
			List<Component> after = Live(go);
			foreach (Behaviour b in before.Except(after).Cast<Behaviour>()) GoDormant(b);
			if (_building == 0) foreach (Behaviour b in after.Except(before).Cast<Behaviour>()) BecomeLive(b);
		}

		static void BecomeLive(Behaviour b)
		{
			if (!b._awoken) { b._awoken = true; Call(b, "Awake"); }
			if (!b._onEnabled && b.Live) { b._onEnabled = true; Call(b, "OnEnable"); }
			b.OnBecameLive();
		}

		static void GoDormant(Behaviour b)
		{
			if (b._onEnabled) { b._onEnabled = false; Call(b, "OnDisable"); }
			if (b._destroyed || !b.gameObject.activeInHierarchy) StopCoroutines(b as MonoBehaviour);
		}

		internal static void ScheduleDestroy(Object obj, float at) { _destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			Component comp = obj as Component;
			GameObject go = obj as GameObject;
			if (comp != null)
			{
				List<Component> live = Live(comp.gameObject);
				comp._destroyed = true;
				comp.gameObject._components.Remove(comp);
				if (live.Contains(comp)) GoDormant((Behaviour)comp);
				return;
			}
			if (go == null) { obj._destroyed = true; return; }
			List<Component> before = Live(go);
			foreach (GameObject g in go.transform.Subtree().ToList())
			{
				g._destroyed = true;
				foreach (Component c in g._components) c._destroyed = true;
			}
			go.transform.Detach();
			foreach (Behaviour b in before.Cast<Behaviour>()) GoDormant(b);
		}

		internal static GameObject Clone(GameObject source, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy;
			_building++;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				copy.transform.position = position;
				copy.transform.rotation = rotation;
				foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
			}
			finally { _building--; }
			foreach (Behaviour b in Live(copy).Cast<Behaviour>()) BecomeLive(b);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go._activeSelf = src._activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src._components.Where(c => !(c is Transform)))
			{
				Component copy = c.ShallowCopy();
				copy._gameObject = go;
				Behaviour b = copy as Behaviour;
				if (b != null) { b._awoken = b._started = b._onEnabled = false; }
				copy.OnCloned();
				go._components.Add(copy);
				Added(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform._children.ToList()) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>References into the copied hierarchy are pointed at the copies, as Unity does.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					Object o = v as Object;
					Object mapped;
					if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
					Array a = v as Array;
					if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object && map.TryGetValue((Object)copy.GetValue(i), out mapped)) copy.SetValue(mapped, i);
						f.SetValue(c, copy);
					}
				}
		}

		internal static Transform FindPath(string path)
		{
			string[] parts = path.TrimStart('/').Split(new[] { '/' }, 2);
			GameObject root = _objects.FirstOrDefault(o => !o._destroyed && !o._prefab && o.transform.parent == null && o.name == parts[0]);
			if (root == null) return null;
			return parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
		}

		internal static Type TypeByName(string name)
		{
			Type t;
			if (!_types.TryGetValue(name, out t))
			{
				t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				_types[name] = t;
			}
			return t;
		}

		// ------------------------------------------------------------------ messages

		static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!_methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
				_methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a script's method by name with the argument when it takes one; a coroutine is started.</summary>
		static bool Call(Component target, string name, params object[] arg)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			object[] args = new object[0];
			if (m.GetParameters().Length == 1)
			{
				Type p = m.GetParameters()[0].ParameterType;
				object v = arg.Length > 0 ? arg[0] : null;
				if (v != null && !p.IsInstanceOfType(v)) v = v is IConvertible && typeof(IConvertible).IsAssignableFrom(p) ? Convert.ChangeType(v, p) : null;
				if (v == null && p.IsValueType) v = Activator.CreateInstance(p);
				args = new[] { v };
			}
			try
			{
				IEnumerator routine = m.Invoke(target, args) as IEnumerator;
				if (routine != null) StartCoroutine((MonoBehaviour)target, routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return true;
		}

		static void Report(Exception e)
		{
			Errors.Add(e.ToString());
			Print("error: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n').FirstOrDefault());
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in go._components.OfType<MonoBehaviour>().ToList()) received |= Call(b, name, value);
			return received;
		}

		internal static void SendEvent(GameObject go, AnimationEvent e)
		{
			foreach (MonoBehaviour b in go._components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = Method(b.GetType(), e.functionName);
				if (m == null) continue;
				Type p = m.GetParameters().Length == 1 ? m.GetParameters()[0].ParameterType : null;
				Call(b, e.functionName, p == typeof(int) ? (object)e.intParameter : p == typeof(float) ? (object)e.floatParameter : p == typeof(string) ? (object)e.stringParameter : e);
			}
		}

		// ------------------------------------------------------------------ coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { _owner = owner };
			c._routine.Push(routine);
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in _coroutines.Where(c => c._owner == owner)) c._done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c._owner._destroyed || !c._owner.gameObject.activeInHierarchy) { c._done = true; return false; }
			if (Frame <= c._yieldFrame) return false;
			if (c._waitFor is WaitForSeconds) return Time.time >= c._resumeAt - 1e-4f;
			if (c._waitFor is AsyncOperation) return ((AsyncOperation)c._waitFor).isDone;
			if (c._waitFor is Coroutine) return ((Coroutine)c._waitFor)._done;
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (c._routine.Count > 0)
			{
				IEnumerator top = c._routine.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); break; }
				if (!more) { c._routine.Pop(); continue; }
				if (top.Current is IEnumerator) { c._routine.Push((IEnumerator)top.Current); continue; }
				c._waitFor = top.Current;
				c._yieldFrame = Frame;
				if (c._waitFor is WaitForSeconds) c._resumeAt = Time.time + ((WaitForSeconds)c._waitFor)._seconds;
				return;
			}
			c._done = true;
		}
	}
}
