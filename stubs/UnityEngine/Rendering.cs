// Stand-in for the Unity engine (not Unity itself): rendering, physics, particles and audio hold the
// values that the scripts set and read. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];

		internal Mesh Copy()
		{
			return new Mesh { name = name + " (Instance)", vertices = (Vector3[])vertices.Clone(), uv = (Vector2[])uv.Clone(), colors = (Color[])colors.Clone() };
		}
	}

	public class MeshFilter : Component
	{
		Mesh instance;

		public Mesh sharedMesh { get; set; }

		/// <summary>The filter's own copy of sharedMesh, made on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (instance == null || !ReferenceEquals(instance, sharedMesh))
					sharedMesh = instance = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
				return instance;
			}
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		Bounds boundsValue;

		public string sortingLayerName { get; set; }
		public int sortingOrder { get; set; }

		/// <summary>A TextMesh's bounds grow with its longest line and its line count times characterSize.</summary>
		public Bounds bounds
		{
			// Unity derives renderer bounds from the drawn geometry; here a TextMesh's size is
			// only estimated from its character counts, and any other renderer returns whatever
			// was last assigned.
			get
			{
				var textMesh = GetComponent<TextMesh>();
				if (textMesh == null) return boundsValue;
				var lines = (textMesh.text ?? string.Empty).Split('\n');
				var longest = 0;
				foreach (var line in lines) longest = Math.Max(longest, line.Length);
				var scale = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(longest * textMesh.characterSize * scale.x, lines.Length * textMesh.characterSize * scale.y, 0));
			}
			set { boundsValue = value; }
		}
	}

	[RequireComponent(typeof(Renderer))]
	public class TextMesh : Component
	{
		public string text;
		public float characterSize = 1;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5, fieldOfView = 60, aspect = 9f / 16f;
		public int pixelHeight = 1920;

		public static Camera current { get; internal set; }
		/// <summary>
		/// Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub
		/// ignores tags and returns any active, enabled camera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (var gameObject in UnityHost.Objects)
				{
					var camera = gameObject.GetComponent<Camera>();
					if (camera && camera.isActiveAndEnabled) return camera;
				}
				return null;
			}
		}
	}

	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Shader shader { get; set; }

		public Material(Shader shader) { this.shader = shader; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out var value) ? value : 0; }
	}

	public class Font : Object
	{
		public Material material = new Material(null);
	}

	public class Rigidbody : Component
	{
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void MovePosition(Vector3 position) { this.position = position; }
		public void MoveRotation(Quaternion rotation) { this.rotation = rotation; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Stop() { isPlaying = false; particleCount = 0; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		/// <summary>The last clip played.</summary>
		public AudioClip lastPlayed { get; private set; }

		public void PlayOneShot(AudioClip clip) { lastPlayed = clip; }
	}
}
