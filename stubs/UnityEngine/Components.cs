// Stand-in for the Unity engine (not Unity's code): the built-in components and assets that the game's
// scripts use. Rendering, physics and audio output are not simulated: these objects hold what the
// scripts set, and animation and sound keep their playing state on the game clock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored in this stub, which holds no pixels, unlike Unity, which
		/// makes a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Material : Object
	{
		internal Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		internal Dictionary<string, Color> _colors = new Dictionary<string, Color>();

		public Material(string name) { this.name = name; }
		public Material(Material source)
		{
			name = source.name;
			_textures = new Dictionary<string, Texture>(source._textures);
			_colors = new Dictionary<string, Color>(source._colors);
		}

		public void SetTexture(string property, Texture texture) { _textures[property] = texture; }
		public Texture GetTexture(string property) { Texture t; return _textures.TryGetValue(property, out t) ? t : null; }
		public void SetColor(string property, Color color) { _colors[property] = color; }
		public Color GetColor(string property) { Color c; return _colors.TryGetValue(property, out c) ? c : default(Color); }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _shared = new Material[0];
		Material _instance;

		public Material sharedMaterial
		{
			get { return _shared.Length > 0 ? _shared[0] : null; }
			set { _shared = new[] { value }; _instance = null; }
		}

		public Material[] sharedMaterials { get { return _shared; } set { _shared = value; _instance = null; } }

		/// <summary>The renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (_instance == null && sharedMaterial != null)
				{
					_instance = new Material(sharedMaterial);
					_instance.name = sharedMaterial.name + " (Instance)";
					_shared = new[] { _instance }.Concat(_shared.Skip(1)).ToArray();
				}
				return _instance;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal List<Vector3> _positions = new List<Vector3> { Vector3.zero, Vector3.zero };
		public int VertexCount { get { return _positions.Count; } }

		public void SetVertexCount(int count)
		{
			while (_positions.Count < count) _positions.Add(Vector3.zero);
			if (_positions.Count > count) _positions.RemoveRange(count, _positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
		internal override void OnCloned() { _positions = new List<Vector3>(_positions); }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		List<int[]> _triangles = new List<int[]> { new int[0] };

		/// <summary>
		/// Setting a smaller count keeps every submesh in this stub, unlike Unity, which drops the
		/// submeshes past the new count.
		/// </summary>
		public int subMeshCount { get { return _triangles.Count; } set { while (_triangles.Count < value) _triangles.Add(new int[0]); } }
		public int[] triangles { get { return _triangles.SelectMany(t => t).ToArray(); } set { _triangles = new List<int[]> { value }; } }
		public int[] GetTriangles(int submesh) { return _triangles[submesh]; }
		public void SetTriangles(int[] triangles, int submesh) { subMeshCount = submesh + 1; _triangles[submesh] = triangles; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The mesh property hands back the shared mesh itself in this stub, so edits reach every
		/// filter that uses it, unlike Unity, which copies the shared mesh on first access.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct WheelHit
	{
		public Vector3 point;
		public float sidewaysSlip;
	}

	/// <summary>
	/// Holds its wheel's settings and the ground contact that the bike's motion gives it: the slip is
	/// the sideways part of the wheel's travel since the last look, against the whole travel.
	/// </summary>
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.3f;
		public float suspensionDistance = 0.1f;
		Vector3 _lastPosition;
		bool _seen;

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			Vector3 p = transform.position, travel = p - _lastPosition;
			bool moved = _seen && travel.magnitude > 1e-4f;
			_lastPosition = p;
			_seen = true;
			// A wheel that has not moved since the last call reports no ground here, and so does
			// the first call. In Unity, a wheel resting on the ground still reports a hit.
			if (!moved) return false;
			hit.point = p - transform.up * radius;
			hit.sidewaysSlip = Vector3.Dot(travel, transform.right) / travel.magnitude;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>Nothing is simulated, so a ray never hits.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing in this stub; Unity draws the wire box in the editor's scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }

		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Stop() { isPlaying = false; isPaused = false; }
	}

	public class Camera : Behaviour
	{
		public float depth;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.Components<Camera>().FirstOrDefault(c => c.Live && c.gameObject.tag == "MainCamera"); }
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float spread;
		public float panLevel = 1f;
		float _volume = 1f;
		bool _playing;
		float _startTime;
		internal List<KeyValuePair<AudioClip, float>> _oneShots = new List<KeyValuePair<AudioClip, float>>();

		/// <summary>Held between 0 and 1.</summary>
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return _playing; } }

		public void Play() { if (clip) { _playing = true; _startTime = Time.time; } }
		public void Stop() { _playing = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// This stub ignores volumeScale and ends the one-shot after the clip's length whatever the
		/// pitch, unlike Unity, which scales the shot's volume and plays it at the source's pitch.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { _oneShots.Add(new KeyValuePair<AudioClip, float>(c, Time.time + c.length)); }

		/// <summary>What this source is sounding now: its clip and the one-shots not yet over.</summary>
		public IEnumerable<string> Sounding()
		{
			if (_playing && !mute) yield return string.Format("{0} ({1}volume {2:F2})", clip.name, loop ? "loop, " : "", _volume);
			foreach (var shot in _oneShots) yield return shot.Key.name + " (once)";
		}

		internal void Advance()
		{
			if (_playing && !loop && clip && Time.time - _startTime >= clip.length / Math.Max(pitch, 0.01f)) _playing = false;
			_oneShots.RemoveAll(s => Time.time >= s.Value);
		}

		internal override void OnCloned() { _oneShots = new List<KeyValuePair<AudioClip, float>>(); }
	}

	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> _events = new List<AnimationEvent>();

		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { _events.Add(e); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// <summary>
	/// Plays its clips over game time: one at a time, with a queue, and sends each clip's events by
	/// name to the object's scripts when their time passes.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		List<AnimationState> _queue = new List<AnimationState>();
		AnimationState _current;
		bool _fresh;

		public void AddClip(AnimationClip c, string newName)
		{
			_states[newName] = new AnimationState { name = newName, clip = c };
			if (clip == null) clip = c;
		}

		public AnimationState this[string stateName]
		{
			get { AnimationState s; return stateName != null && _states.TryGetValue(stateName, out s) ? s : null; }
		}

		public bool isPlaying { get { return _current != null; } }
		public string Playing { get { return _current == null ? null : _current.name; } }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string stateName)
		{
			AnimationState s = this[stateName];
			if (s == null) { Debug.Log("The animation state " + stateName + " could not be played because it couldn't be found!"); return false; }
			// A clip already playing goes on without rewinding, as in Unity.
			_queue.Clear();
			if (_current != s) Start(s);
			return true;
		}

		/// <summary>
		/// Switches at once with no blend in this stub, unlike Unity, which fades the new clip in
		/// over a short time, 0.3 seconds unless one is given.
		/// </summary>
		public void CrossFade(string stateName) { Play(stateName); }

		public AnimationState PlayQueued(string stateName, QueueMode mode)
		{
			AnimationState s = this[stateName];
			if (s == null) return null;
			if (_current == null || mode == QueueMode.PlayNow) { Start(s); return s; }
			AnimationState queued = new AnimationState { name = s.name, clip = s.clip };
			_queue.Add(queued);
			return queued;
		}

		public void Stop() { _queue.Clear(); if (_current != null) _current.enabled = false; _current = null; }

		void Start(AnimationState s)
		{
			if (_current != null) _current.enabled = false;
			_current = s;
			s.time = 0f;
			s.enabled = true;
			_fresh = true;
		}

		/// <summary>Moves the clip on; events at its start are sent on this first update, after the scripts' Start.</summary>
		internal void Advance(float dt)
		{
			AnimationState s = _current;
			if (s == null) return;
			float from = _fresh ? -1f : s.time;
			_fresh = false;
			s.time += dt * s.speed;
			Fire(s, from, s.time);
			if (_current == s && s.time >= s.length)
			{
				s.enabled = false;
				_current = null;
				if (_queue.Count > 0) { AnimationState next = _queue[0]; _queue.RemoveAt(0); Start(next); }
			}
		}

		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent e in s.clip._events.ToList())
				if (e.time > from && e.time <= to && _current == s) Engine.SendEvent(gameObject, e);
		}

		internal override void OnBecameLive()
		{
			if (playAutomatically && clip != null && _current == null && !_started) { _started = true; Play(); }
		}

		internal override void OnCloned()
		{
			_states = _states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Value.name, clip = p.Value.clip });
			_queue = new List<AnimationState>();
			_current = null;
		}
	}
}
