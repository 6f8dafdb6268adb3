// Stands in for the iTween plug-in: an iTween component on the target runs its tweens over game time after their delay
// (linear easing), applies each end value, and sends "onupdate" (ValueTo) and "oncomplete" messages to the target.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, punch }
	public enum LoopType { pingPong }
	enum Kind { Value, MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy }

	class Tween {
		public Kind kind;
		public Hashtable args;
		public float time, delay, elapsed;
		public bool pingPong, started;
		public Vector3 from, to;
		public float Num(string key) { return Convert.ToSingle(args[key]); }
	}

	[NonSerialized] readonly List<Tween> tweens = new List<Tween>();

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void Init(GameObject target) { }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }

	public static void Stop(GameObject target) { StopByName(target, null); }

	public static void StopByName(GameObject target, string name) {
		iTween it = target.GetComponent<iTween>();
		if (it != null) it.tweens.RemoveAll(t => name == null || name.Equals(t.args["name"]));
	}

	static void Launch(GameObject target, Kind kind, Hashtable args) {
		iTween it = target.GetComponent<iTween>();
		if (it == null) it = target.AddComponent<iTween>();
		it.tweens.Add(new Tween {
			kind = kind, args = args, time = Convert.ToSingle(args["time"]), delay = Convert.ToSingle(args["delay"]),
			pingPong = "pingPong".Equals(Convert.ToString(args["loopType"] ?? args["looptype"]))
		});
	}

	void Begin(Tween t) {
		switch (t.kind) {
			case Kind.Value: t.from = new Vector3(t.Num("from"), 0f, 0f); t.to = new Vector3(t.Num("to"), 0f, 0f); break;
			case Kind.MoveTo: t.from = transform.position; t.to = (Vector3)t.args["position"]; break;
			case Kind.MoveBy: t.to = t.args.Contains("amount") ? (Vector3)t.args["amount"] : new Vector3(t.Num("x"), t.Num("y"), t.Num("z")); break;
			case Kind.ScaleTo: t.from = transform.localScale; t.to = (Vector3)t.args["scale"]; break;
			case Kind.RotateTo:
				t.from = transform.rotation.eulerAngles;
				Vector3 d = (Vector3)t.args["rotation"] - t.from;
				t.to = t.from + new Vector3(Turn(d.x), Turn(d.y), Turn(d.z));
				break;
			case Kind.RotateBy: t.from = transform.rotation.eulerAngles; t.to = t.from + (Vector3)t.args["amount"]; break;
		}
	}

	static float Turn(float degrees) { return ((degrees % 360f) + 540f) % 360f - 180f; }

	void Apply(Tween t, float p) {
		Vector3 v = t.from + (t.to - t.from) * p;
		switch (t.kind) {
			case Kind.Value:
				string onupdate = t.args["onupdate"] as string;
				if (onupdate != null) gameObject.SendMessage(onupdate, v.x, SendMessageOptions.DontRequireReceiver);
				break;
			case Kind.MoveTo: transform.position = v; break;
			case Kind.MoveBy: transform.position += t.to * p - t.from; t.from = t.to * p; break;
			case Kind.ScaleTo: transform.localScale = v; break;
			default: transform.rotation = Quaternion.Euler(v); break;
		}
	}

	void Update() {
		foreach (Tween t in tweens.ToArray()) {
			if (!tweens.Contains(t)) continue;
			t.elapsed += Time.deltaTime;
			if (t.elapsed < t.delay) continue;
			if (!t.started) { t.started = true; Begin(t); }
			float s = t.elapsed - t.delay;
			if (t.pingPong) {
				float p = t.time > 0f ? s / t.time % 2f : 1f;
				Apply(t, p > 1f ? 2f - p : p);
			} else if (s < t.time) {
				Apply(t, s / t.time);
			} else {
				Apply(t, 1f);
				if (!tweens.Remove(t)) continue;
				string oncomplete = t.args["oncomplete"] as string;
				if (oncomplete != null) gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
