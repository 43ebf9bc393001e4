// Working replacement of the outside tweening script iTween (not the original), written from the
// game's calls: a component on the tweened object while its tween runs, destroyed at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCubic, easeInExpo, easeInSine, easeOutSine, easeInOutSine, easeOutExpo, easeInOutExpo, easeOutBack, easeOutBounce, spring }

	string kind;
	Hashtable args;
	float time = 1, delay;
	EaseType ease = EaseType.easeOutExpo;
	int frames;
	bool begun;
	Vector3 origin, goal;
	Quaternion turnFrom, turnTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
	public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
	public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
	public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, "shake", args);

	public static void Stop(GameObject target)
	{
		foreach (Component c in target.GetComponents(typeof(iTween))) Destroy(c);
	}

	public static void DrawPath(Vector3[] path)
	{
		// Straight segments from point to point, whereas iTween draws a smooth curve through the
		// points.
		for (int i = 0; i + 1 < path.Length; i++) Gizmos.DrawLine(path[i], path[i + 1]);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		iTween t = (iTween)target.AddComponent(typeof(iTween));
		t.kind = kind;
		t.args = args;
		if (args.Contains("time")) t.time = Convert.ToSingle(args["time"]);
		if (args.Contains("delay")) t.delay = Convert.ToSingle(args["delay"]);
		// The ease must be an EaseType value; a name given as a string, which iTween accepts,
		// throws InvalidCastException here.
		if (args.Contains("easetype")) t.ease = (EaseType)args["easetype"];
	}

	void Update()
	{
		float elapsed = ++frames * Time.deltaTime - delay;
		if (elapsed < -0.0001f) return;
		if (!begun)
		{
			begun = true;
			origin = kind == "scale" ? transform.localScale : transform.position;
			if (kind == "move") goal = (Vector3)args["position"];
			if (kind == "scale") goal = (Vector3)args["scale"];
			if (kind == "shake") goal = (Vector3)args["amount"];
			turnFrom = transform.rotation;
			if (kind == "rotate") turnTo = Quaternion.Euler((Vector3)args["rotation"]);
		}
		float t = time <= 0 ? 1 : Mathf.Clamp01(elapsed / time);
		bool end = t >= 0.9999f;
		float e = end ? 1 : Ease(ease, t);
		switch (kind)
		{
			case "value":
				object from = args["from"], to = args["to"];
				// Only a Rect pair or numbers are mixed; a Vector3 or Color, which iTween's
				// ValueTo also tweens, fails in Convert.ToSingle.
				object value = from is Rect a && to is Rect b
					? new Rect(Mix(a.x, b.x, e), Mix(a.y, b.y, e), Mix(a.width, b.width, e), Mix(a.height, b.height, e))
					: (object)Mix(Convert.ToSingle(from), Convert.ToSingle(to), e);
				gameObject.SendMessage((string)args["onupdate"], value, SendMessageOptions.DontRequireReceiver);
				break;
			case "move": transform.position = origin + (goal - origin) * e; break;
			case "scale": transform.localScale = origin + (goal - origin) * e; break;
			case "rotate": transform.rotation = Quaternion.Slerp(turnFrom, turnTo, Mathf.Clamp01(e)); break;
			case "shake":
				transform.position = end ? origin : origin + new Vector3((UnityEngine.Random.value * 2 - 1) * goal.x,
					(UnityEngine.Random.value * 2 - 1) * goal.y, (UnityEngine.Random.value * 2 - 1) * goal.z) * (1 - t);
				break;
		}
		if (end)
		{
			Destroy(this);
			if (args.Contains("oncomplete"))
			{
				GameObject target = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
				// No oncompleteparams value is passed on, unlike iTween, which hands it to the
				// named method.
				target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static float Mix(float a, float b, float e) => a + (b - a) * e;

	static float Ease(EaseType type, float t)
	{
		const float PI = Mathf.PI;
		switch (type)
		{
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeInExpo: return (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeInSine: return 1 - (float)Math.Cos(t * PI / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(t * PI / 2);
			case EaseType.easeInOutSine: return (1 - (float)Math.Cos(t * PI)) / 2;
			case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeInOutExpo: return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, 10 - 20 * t)) / 2;
			case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
			case EaseType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
			default: // spring: overshoots and settles as the swing dies away
				return 1 - (float)Math.Cos(t * PI * 2.5f) * (1 - t) * (1 - t);
		}
	}
}
