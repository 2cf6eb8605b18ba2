// Stand-in for the Unity engine (not Unity's code): objects, game objects in a hierarchy, components
// with their life cycle, messages and coroutines, with the members the game's scripts call. The frame
// loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = string.Empty;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// This compares references only, so a destroyed object never equals null here, unlike
		/// Unity, whose Equals treats a destroyed object as equal to null just as the == operator
		/// does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		/// <summary>
		/// This gives the bare name, unlike Unity, which adds the type in parentheses after the
		/// name.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(source, position, rotation);
			return original is GameObject ? (Object)copy : copy.GetComponent(original.GetType());
		}

		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.ScheduleDestroy(obj, Time.time + t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// This marks the whole root hierarchy persistent even when called on a child, unlike
			// Unity, which keeps only root objects and logs a warning for a child.
			go.transform.root.gameObject._persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// This field takes any string, unlike Unity, which throws when a tag not defined in the
		/// project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool _activeSelf = true;
		internal bool _persistent;
		internal bool _prefab;
		internal readonly List<Component> _components = new List<Component>();
		readonly Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.Register(this);
		}

		public GameObject() : this("New Game Object") { }

		public Transform transform { get { return _transform; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			List<Component> before = Engine.Live(this);
			_activeSelf = value;
			Engine.ActivationChanged(this, before);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.TypeByName(className)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._gameObject = this;
			_components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type) { Type t = Engine.TypeByName(type); return t == null ? null : GetComponent(t); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			foreach (GameObject go in _transform.Subtree())
				if (includeInactive || go.activeInHierarchy)
					foreach (Component c in go._components)
						if (!c._destroyed && c is T) found.Add(c as T);
			return found.ToArray();
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = _transform; t != null; t = t.parent) received |= Engine.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		/// <summary>The active object of that name, or at that path when the name holds a '/'.</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				Transform t = Engine.FindPath(name.StartsWith("/") ? name : "/" + name);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public Renderer renderer { get { return _gameObject.renderer; } }
		public Animation animation { get { return _gameObject.animation; } }
		public AudioSource audio { get { return _gameObject.audio; } }
		public Camera camera { get { return _gameObject.camera; } }
		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public Collider collider { get { return _gameObject.collider; } }

		public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string t) { return _gameObject.tag == t; }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessageUpwards(methodName, value, options); }

		/// <summary>Called on a copy made by Instantiate, to give it its own copies of mutable state.</summary>
		internal virtual void OnCloned() { }
		internal Component ShallowCopy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		internal bool _awoken, _started, _onEnabled;

		public bool enabled
		{
			get { return _enabled; }
			set { if (_enabled == value) return; List<Component> before = Engine.Live(_gameObject); _enabled = value; Engine.ActivationChanged(_gameObject, before); }
		}

		internal bool Live { get { return _enabled && !_destroyed && _gameObject.activeInHierarchy && !_gameObject._prefab; } }
		internal virtual void OnBecameLive() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal Stack<IEnumerator> _routine = new Stack<IEnumerator>();
		internal object _waitFor;
		internal float _resumeAt;
		internal int _yieldFrame;
		internal bool _done;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Transform : Component, IEnumerable
	{
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
				return _parent == null ? local : _parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.magnitude > 1e-5f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void Rotate(float x, float y, float z) { _localRotation = _localRotation * Quaternion.Euler(x, y, z); }

		/// <summary>Setting the parent keeps the world position and rotation, as Unity does.</summary>
		public Transform parent
		{
			get { return _parent; }
			// Local scale is left unchanged, so world scale shifts under a scaled parent, unlike
			// Unity, which also adjusts scale to keep the world scale.
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				List<Component> before = Engine.Live(gameObject);
				if (_parent != null) _parent._children.Remove(this);
				_parent = value;
				if (_parent != null) _parent._children.Add(this);
				position = p;
				rotation = r;
				Engine.ActivationChanged(gameObject, before);
			}
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }

		/// <summary>A child by relative path ("a/b"); a path starting with "/" is looked up from the roots.</summary>
		public Transform Find(string path)
		{
			if (path.StartsWith("/")) return Engine.FindPath(path);
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t._children.FirstOrDefault(c => !c._destroyed && c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }

		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform c in _children.ToList())
				foreach (GameObject g in c.Subtree()) yield return g;
		}

		internal void Detach() { if (_parent != null) _parent._children.Remove(this); _parent = null; }
	}
}
