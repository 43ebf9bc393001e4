// Stand-in of the Unity engine (not Unity itself): the built-in components and assets the game
// uses, with sound as printed lines and physics as spheres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Reverse()
			.Select(o => o.camera).FirstOrDefault(c => c && c.enabled);

		/// <summary>A screen point (origin bottom left) to a ray from the camera, by its field of view.</summary>
		public Ray ScreenPointToRay(Vector3 p)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float nx = 2 * p.x / Screen.width - 1, ny = 2 * p.y / Screen.height - 1;
			Vector3 dir = new Vector3(nx * tan * Screen.width / Screen.height, ny * tan, 1);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
	}

	public class Renderer : Behaviour
	{
		Material _material;
		public Material material { get => _material ??= new Material(); set => _material = value; }
		public Material[] materials => new[] { material };
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool isTrigger;
		public bool enabled = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) => Engine.Raycast(ray, out hit);
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// SetPixel and Apply store nothing in this stub, unlike Unity, which keeps the pixel and
		/// uploads the texture on Apply.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
	}

	public class AudioClip : Object { }

	public class Font : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }

		void Start() { if (playOnAwake && clip != null && !isPlaying) Play(); }

		/// <summary>
		/// Play here only sets isPlaying and prints a line, and isPlaying is never cleared. Unity
		/// plays the clip and clears isPlaying when it ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Engine.Print("AudioSource.Play " + clip?.name + " (" + name + ")");
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			Engine.Print("AudioSource.PlayOneShot " + clip?.name + " " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + " (" + name + ")");
		}
	}

	public static class Gizmos
	{
		internal static List<string> drawn = new List<string>();
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) => drawn.Add("sphere " + center + " " + radius);
		public static void DrawRay(Vector3 from, Vector3 direction) => drawn.Add("ray " + from + " " + direction);
		public static void DrawLine(Vector3 from, Vector3 to) => drawn.Add("line " + from + " " + to);
	}
}
