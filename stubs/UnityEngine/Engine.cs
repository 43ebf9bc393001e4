// Stand-in of the Unity engine (not Unity itself): the one world, its frame loop, scenes,
// coroutines and trigger physics. The host drives it as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static List<Component> awaitingAwake;
		internal static string pendingLevel;
		internal static int frame;
		internal static Vector2? click;
		internal static bool clickTaken;
		internal static string typed;

		/// <summary>Every line printed: logs, sounds and scene loads.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>What the last frame's OnGUI drew, one line an item.</summary>
		public static List<string> Drawn { get; internal set; } = new List<string>();
		/// <summary>What the last frame's OnDrawGizmos drew.</summary>
		public static List<string> Gizmos { get; internal set; } = new List<string>();
		public static bool Echo = true;

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;

		/// <summary>Empties the world, for a fresh start.</summary>
		public static void Reset()
		{
			objects.Clear(); coroutines.Clear(); touching.Clear(); Log.Clear();
			pendingLevel = null; frame = 0; Time.time = 0; click = null; typed = null;
			Application.loadedLevelName = "";
			GUI.focus = -1;
		}

		public static void LoadScene(string name)
		{
			pendingLevel = null;
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not registered");
				return;
			}
			foreach (GameObject o in objects.Where(o => !o.kept && o.transform.parent == null).ToList()) Destroy(o);
			Sweep();
			Application.loadedLevelName = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			Print("Loading level " + Application.loadedLevelName);
			awaitingAwake = new List<Component>();
			build();
			List<Component> built = awaitingAwake;
			awaitingAwake = null;
			foreach (Component c in built) if (!c.destroyed && c.gameObject.activeInHierarchy) Call(c, "Awake", new object[0]);
		}

		internal static void Added(Component c)
		{
			if (awaitingAwake != null) awaitingAwake.Add(c);
			else Call(c, "Awake", new object[0]);
		}

		public static void Run(float seconds)
		{
			// Each requested second is a fixed 30 frames, so wait 2 gives 60 Step calls. Unity's
			// frames come at a varying rate.
			for (int n = (int)Math.Round(seconds * 30); n > 0; n--) Step();
		}

		public static void Click(float x, float y) { click = new Vector2(x, y); clickTaken = false; Step(); click = null; }
		public static void Type(string text) { typed = text; Step(); typed = null; }

		static IEnumerable<Component> Live() => objects.ToList().Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components.ToList()).Where(c => !c.destroyed && !(c is Behaviour b && !b.enabled));

		public static void Step()
		{
			frame++;
			Time.time = frame * Time.deltaTime;
			foreach (Component c in Live().Where(c => !c.started).ToList()) { c.started = true; Call(c, "Start", new object[0]); }
			Triggers();
			foreach (Component c in Live().Where(c => c.started)) if (!c.destroyed) Call(c, "Update", new object[0]);
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && frame >= co.resumeFrame) { co.www?.Wait(); Advance(co); }
			GUI.drawn = new List<string>();
			GUI.textFields = 0;
			// OnGUI runs once per frame here, and the host's click and typing are seen in that one
			// pass. Unity calls OnGUI several times a frame, once for each GUI event.
			foreach (Component c in Live())
			{
				GUI.matrix = Matrix4x4.identity; GUI.color = Color.white;
				if (!c.destroyed) Call(c, "OnGUI", new object[0]);
			}
			Drawn = GUI.drawn;
			UnityEngine.Gizmos.drawn = new List<string>();
			foreach (Component c in Live()) Call(c, "OnDrawGizmos", new object[0]);
			Gizmos = UnityEngine.Gizmos.drawn;
			Sweep();
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		internal static void Destroy(Object o)
		{
			if (o is null) return;
			o.destroyed = true;
			if (o is GameObject g)
			{
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform t in g.transform.Children) Destroy(t.gameObject);
			}
		}

		static void Sweep()
		{
			objects.RemoveAll(o => o.destroyed);
			foreach (GameObject o in objects) o.components.RemoveAll(c => c.destroyed);
			foreach (Coroutine co in coroutines) co.done |= co.owner.destroyed;
			coroutines.RemoveAll(co => co.done);
		}

		internal static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[(type, name, args)] = found;
		}

		/// <summary>Calls a message by name; a method that returns IEnumerator starts as a coroutine.</summary>
		internal static bool Call(Component c, string name, object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				if (m.Invoke(c, args) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException.GetType().Name + ": " + ex.InnerException.Message + " (" + c.GetType().Name + "." + name + ")"); }
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in coroutines) if (co.owner == owner && (method == null || co.method == method)) co.done = true;
		}

		static void Advance(Coroutine co)
		{
			co.www = null;
			try
			{
				if (co.done || !co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception ex)
			{
				co.done = true;
				Debug.LogError(ex.GetType().Name + ": " + ex.Message + " (coroutine of " + co.owner.GetType().Name + ")");
				return;
			}
			object wait = co.routine.Current;
			co.resumeFrame = frame + 1;
			if (wait is WaitForSeconds w) co.resumeFrame = frame + Math.Max(1, (int)Math.Ceiling(w.seconds * 30 - 0.001));
			co.www = wait as WWW;
		}

		static IEnumerable<Collider> Colliders() => objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.components).OfType<Collider>().Where(c => !c.destroyed && c.enabled);

		static void Triggers()
		{
			List<Collider> all = Colliders().ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			// Any pair that includes a trigger and whose centres lie within the sum of the radii
			// counts here. Unity also needs a Rigidbody on one of the two before it sends trigger
			// messages.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
					if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject
						&& Vector3.Distance(all[i].transform.position, all[j].transform.position) <= all[i].radius + all[j].radius)
						now.Add((all[i], all[j]));
			foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) { Tell(a, b, "OnTriggerExit"); }
			foreach (var (a, b) in now) Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell(Collider a, Collider b, string message)
		{
			if (a) a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (b) b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		internal static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				Vector3 oc = c.transform.position - ray.origin;
				float along = Vector3.Dot(oc, ray.direction);
				float miss = Vector3.Dot(oc, oc) - along * along;
				if (miss > c.radius * c.radius) continue;
				float d = along - (float)Math.Sqrt(c.radius * c.radius - miss);
				if (d < 0) d = along + (float)Math.Sqrt(c.radius * c.radius - miss);
				if (d >= 0 && d < hit.distance) hit = new RaycastHit { collider = c, distance = d };
			}
			return hit.collider != null;
		}

		internal static void Print(string line)
		{
			line = Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + line;
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}
	}
}
