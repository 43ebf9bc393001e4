// Stand-in of the Unity engine (not Unity itself): time, input, log, scenes, saved preferences,
// resources and the web requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogError(object message) => Engine.Print("Error: " + message);
	}

	public static class Time
	{
		/// <summary>
		/// A writable field in this stub; in Unity Time.time is read-only and advanced by the
		/// engine.
		/// </summary>
		public static float time;
		/// <summary>
		/// Fixed at a thirtieth of a second, so every frame counts the same here; in Unity it is
		/// the measured length of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 30;
	}

	public static class Application
	{
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
	}

	public enum ScreenOrientation { Portrait, Landscape }

	public static class Screen
	{
		public static int width = 800, height = 480;
		public static ScreenOrientation orientation;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>A tap from the host: in its frame the mouse is down and one touch begins there.</summary>
	public static class Input
	{
		public static bool GetMouseButton(int button) => button == 0 && Engine.click.HasValue;
		public static int touchCount => Engine.click.HasValue ? 1 : 0;
		/// <summary>
		/// The index is ignored and the phase is always Began, unlike Unity, where GetTouch picks
		/// one of several touches and reports each touch's own phase as it moves and ends.
		/// </summary>
		public static Touch GetTouch(int index) => new Touch
		{
			position = new Vector2(Engine.click.Value.x, Screen.height - Engine.click.Value.y),
			phase = TouchPhase.Began
		};
	}

	/// <summary>Kept in a text file, a line a key: name, type and value, tab separated.</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, object> values;

		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "PlayerPrefs.txt";

		static Dictionary<string, object> Values()
		{
			if (values != null && loadedFrom == Path) return values;
			loadedFrom = Path;
			values = new Dictionary<string, object>();
			if (File.Exists(loadedFrom))
				foreach (string[] f in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(f => f.Length == 3))
					values[f[0]] = f[1] == "int" ? int.Parse(f[2], CultureInfo.InvariantCulture)
						: f[1] == "float" ? float.Parse(f[2], CultureInfo.InvariantCulture) : (object)f[2];
			return values;
		}

		static void Set(string key, object value)
		{
			Values()[key] = value;
			File.WriteAllLines(loadedFrom, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string")
				+ "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}

		public static bool HasKey(string key) => Values().ContainsKey(key);
		public static int GetInt(string key) => Values().TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => Values().TryGetValue(key, out object v) && v is float f ? f : 0;
		public static string GetString(string key) => Values().TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static void DeleteAll() { Values().Clear(); File.WriteAllText(loadedFrom, ""); }
	}

	/// <summary>Reads Resources/&lt;path&gt;.* beside the program: PNG, WAV or font file.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;

		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object found)) return found;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			Object asset;
			if (file.EndsWith(".png"))
			{
				byte[] b = File.ReadAllBytes(file);
				asset = new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			}
			else if (file.EndsWith(".wav")) asset = new AudioClip();
			else asset = new Font();
			asset.name = System.IO.Path.GetFileNameWithoutExtension(file);
			return loaded[path] = asset;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
	}

	/// <summary>An HTTP request through HttpClient's default proxy (the http_proxy setting) as it is when the WWW is made.</summary>
	public class WWW
	{
		readonly Task<(string text, string error)> reply;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			IWebProxy proxy = HttpClient.DefaultProxy;
			reply = Task.Run(async () =>
			{
				try
				{
					using HttpClient client = new HttpClient(new HttpClientHandler { Proxy = proxy }) { Timeout = TimeSpan.FromSeconds(10) };
					HttpResponseMessage r = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
					string text = await r.Content.ReadAsStringAsync();
					return r.IsSuccessStatusCode ? (text, (string)null) : (text, (int)r.StatusCode + " " + r.ReasonPhrase);
				}
				catch (Exception e) { return ("", e.Message); }
			});
		}

		internal void Wait() => reply.Wait(TimeSpan.FromSeconds(10));
		public string text => reply.IsCompleted ? reply.Result.text : "";
		public string error => reply.IsCompleted ? reply.Result.error : null;
	}
}
