// Stand-in for the LeanTween library: a small tween engine with only the calls that the scripts make. Its
// runner object is updated by the engine stand-in's frames, so tweens run on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutQuad, easeInCubic, easeOutCubic, easeInSine, easeOutSine, easeInOutSine, easeOutBounce }

public class LTDescr
{
	internal GameObject target;
	internal float time, passed;
	internal Action<float> apply;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> s_tweens = new List<LTDescr>();
	static LeanTween s_runner;

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		float from = t.localPosition.x;
		return Add(gameObject, time, r => t.localPosition = new Vector3(from + (to - from) * r, t.localPosition.y, t.localPosition.z));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		float from = t.localPosition.y;
		return Add(gameObject, time, r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z));
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = t.localPosition;
		return Add(gameObject, time, r => t.localPosition = from + (to - from) * r);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 from = t.localScale;
		return Add(gameObject, time, r => t.localScale = from + (to - from) * r);
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		float from = t.localEulerAngles.z;
		return Add(gameObject, time, r => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, from + (to - from) * r));
	}

	/// <summary>The alpha of the object's SpriteRenderer or Image colour.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
		Image image = gameObject.GetComponent<Image>();
		float from = sprite != null ? sprite.color.a : image != null ? image.color.a : to;
		return Add(gameObject, time, r =>
		{
			float a = from + (to - from) * r;
			if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
			if (image != null) image.color = new Color(image.color.r, image.color.g, image.color.b, a);
		});
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return delayedCall(null, delayTime, callback);
	}

	/// <summary>A delayed call that cancel(gameObject) drops.</summary>
	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(gameObject, delayTime, r => { }).setOnComplete(callback);
	}

	/// <summary>Drops the object's tweens with their completion calls.</summary>
	public static void cancel(GameObject gameObject)
	{
		s_tweens.RemoveAll(t => !ReferenceEquals(t.target, null) && ReferenceEquals(t.target, gameObject));
	}

	static LTDescr Add(GameObject target, float time, Action<float> apply)
	{
		if (s_runner == null)
		{
			var runner = new GameObject("~LeanTween");
			DontDestroyOnLoad(runner);
			s_runner = runner.AddComponent<LeanTween>();
		}
		var tween = new LTDescr { target = target, time = time, apply = apply };
		// Descriptors are made fresh and the list grows without limit. The LeanTween library
		// instead keeps a fixed pool of descriptors, 400 by default, and logs an error when no
		// free one is left.
		s_tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in s_tweens.ToArray())
		{
			if (!s_tweens.Contains(tween)) continue;
			if (!ReferenceEquals(tween.target, null) && tween.target == null) { s_tweens.Remove(tween); continue; }
			tween.passed += Time.deltaTime;
			float ratio = tween.time <= 0 ? 1 : Math.Min(1, tween.passed / tween.time);
			tween.apply(Ease(tween.ease, ratio));
			if (ratio < 1) continue;
			s_tweens.Remove(tween);
			if (tween.onComplete != null) Driver.Guard(tween.onComplete);
		}
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutQuad: return 1 - (1 - t) * (1 - t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
			case LeanTweenType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case LeanTweenType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case LeanTweenType.easeInOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
			case LeanTweenType.easeOutBounce:
				if (t < 1 / 2.75f) return 7.5625f * t * t;
				if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default: return t;
		}
	}
}
