// Stand-in of the Unity engine (not Unity itself): objects, components, transforms and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

		public static void Destroy(Object o) => Engine.Destroy(o);
		public static void DestroyObject(Object o) => Engine.Destroy(o);
		/// <summary>
		/// Both this and Instantiate cast to GameObject, so passing a component throws
		/// InvalidCastException, while Unity accepts a component. Instantiate here also leaves
		/// child objects behind, whereas Unity clones the whole hierarchy.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
		public static Object Instantiate(Object original) => ((GameObject)original).Copy();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Camera camera => GetComponent<Camera>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		internal bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (!c.destroyed) received |= Engine.Call(c, method, value == null ? new object[0] : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Searches newest first, so a scene's own object is found before one kept from the last scene.
		static IEnumerable<GameObject> Live() => Enumerable.Reverse(Engine.objects).Where(o => o.activeInHierarchy);
		public static GameObject Find(string name) => Live().FirstOrDefault(o => o.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(o => o.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(o => o.tag == tag).ToArray();

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name + "(Clone)") { tag = tag, active = active };
			copy.transform.position = transform.position;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component cc = c.Clone();
				cc.gameObject = copy;
				copy.components.Add(cc);
				Engine.Added(cc);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public AudioSource audio => gameObject.audio;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		/// <summary>
		/// MemberwiseClone copies fields shallowly, so an array or list held by the original is
		/// shared with the copy, whereas Unity's Instantiate gives the clone its own copies of
		/// serialized fields.
		/// </summary>
		internal Component Clone() { Component c = (Component)MemberwiseClone(); c.started = false; return c; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string method) => Engine.StartCoroutine(this, (IEnumerator)Engine.Find(GetType(), method, 0).Invoke(this, null), method);
		public void StopCoroutine(string method) => Engine.StopCoroutines(this, method);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal int resumeFrame;
		internal WWW www;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		/// <summary>
		/// A plain stored value: a child's position does not change when its parent moves, unlike
		/// Unity, where position follows the parent chain.
		/// </summary>
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => _parent;
			set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name && !c.destroyed);
		public int GetChildCount() => children.Count;
		public Transform GetChild(int i) => children[i];
		internal IEnumerable<Transform> Children => children;
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
		public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers);

		/// <summary>The old two-argument form: turns in place about a world axis, the angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle) => rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;

		public void RotateAround(Vector3 point, Vector3 axis, float degrees)
		{
			Quaternion q = Quaternion.AngleAxis(degrees, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
