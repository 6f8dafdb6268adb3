// Stands in for NGUI's UITweener, TweenPosition and TweenScale: move or scale an object's local transform over game time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	/// <summary>
	/// NGUI also has a Loop style; this stub lacks it.
	/// </summary>
	public enum Style { Once, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	protected Vector3 from, to;
	float factor;
	bool forward;

	protected static T Restart<T>(GameObject go, float duration, Vector3 from, Vector3 to) where T : UITweener {
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.duration = duration;
		tw.from = from;
		tw.to = to;
		tw.style = Style.Once;
		tw.factor = 0f;
		tw.forward = true;
		tw.enabled = duration > 0f;
		if (duration <= 0f) tw.Apply(to);
		return tw;
	}

	void Update() {
		// Progress is linear in scaled Time.deltaTime; NGUI also offers easing and can ignore the
		// time scale.
		factor += (forward ? Time.deltaTime : -Time.deltaTime) / duration;
		if (style == Style.PingPong) {
			if (factor >= 1f) { factor = 2f - factor; forward = false; }
			else if (factor <= 0f) { factor = -factor; forward = true; }
		} else if (factor >= 1f) {
			factor = 1f;
			enabled = false;
		}
		Apply(from + (to - from) * factor);
	}

	public void Stop() {
		enabled = false;
	}

	protected abstract void Apply(Vector3 value);
}

public class TweenPosition : UITweener {
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		return Restart<TweenPosition>(go, duration, go.transform.localPosition, pos);
	}

	protected override void Apply(Vector3 value) { transform.localPosition = value; }
}

public class TweenScale : UITweener {
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		return Restart<TweenScale>(go, duration, go.transform.localScale, scale);
	}

	protected override void Apply(Vector3 value) { transform.localScale = value; }
}
