// Stand-in for the tween library that the scripts use (UITweener and its Tween* kinds): a small
// replacement written from its callers. An enabled tween waits out its delay, then interpolates on
// game time, and on finishing calls what the scene wired to it.
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class UITweener : MonoBehaviour {
	public enum Method {
		Linear,
		EaseOut,
	}

	public enum Style {
		Once,
		PingPong,
	}

	public float delay;
	public float duration = 1f;
	public Method method;
	public Style style;
	/// <summary>
	/// The wiring that a scene holds: a finished tween calls this method of onFinishedTarget, with
	/// onFinishedArgument when one is set.
	/// </summary>
	public UnityEngine.Object onFinishedTarget;
	public string onFinishedMethod;
	public UnityEngine.Object onFinishedArgument;

	float factor;
	float direction = 1;
	float delayLeft;
	bool begun;

	public void PlayForward() {
		Play(1);
	}

	public void PlayReverse() {
		Play(-1);
	}

	public void ResetAndPlayForward() {
		factor = 0;
		Sample(0);
		Play(1);
	}

	void Play(float towards) {
		direction = towards;
		begun = false;
		enabled = true;
	}

	void Update() {
		if (!begun) {
			begun = true;
			delayLeft = delay;
		}
		if (delayLeft > 0) {
			delayLeft -= Time.deltaTime;
			return;
		}
		factor += direction * Time.deltaTime / duration;
		bool finished = direction > 0 ? factor >= 1 : factor <= 0;
		factor = Math.Clamp(factor, 0, 1);
		if (finished && style == Style.PingPong) {
			direction = -direction;
			finished = false;
		}
		Sample(method == Method.EaseOut ? (float)Math.Sin(factor * Math.PI / 2) : factor);
		if (finished) {
			enabled = false;
			if (onFinishedMethod != null) {
				Engine.Call(onFinishedTarget, onFinishedMethod, onFinishedArgument ? new object[] { onFinishedArgument } : new object[0]);
			}
		}
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;

	protected override void Sample(float t) {
		transform.localPosition = from + (to - from) * t;
	}
}

public class TweenScale : UITweener {
	public Vector3 from, to = Vector3.one;

	protected override void Sample(float t) {
		transform.localScale = from + (to - from) * t;
	}
}

public class TweenRotation : UITweener {
	public Vector3 from, to;

	protected override void Sample(float t) {
		transform.localEulerAngles = from + (to - from) * t;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void Sample(float t) {
		Graphic graphic = GetComponent<Graphic>();
		Color color = graphic.color;
		color.a = from + (to - from) * t;
		graphic.color = color;
	}

	/// <summary>
	/// Adds a TweenAlpha to go, or reuses the one it has, and plays it from go's alpha to alpha.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = go.GetComponent<Graphic>().color.a;
		tween.to = alpha;
		tween.duration = duration;
		tween.ResetAndPlayForward();
		return tween;
	}
}
