// Stand-in for DOTween (DG.Tweening), written for this project: it is not the real library.
// A small tween engine with only the members the game's scripts call. Tweens run on scaled
// frame time from UnityEngine.Engine.onupdate; a tween starts on the frame after the one it
// was made in, unless it is paused. Sequences drive their nested tweens and callbacks in
// timeline order. As in DOTween: tweeners ease OutQuad by default and sequences Linear, a
// tween reads its start value when it starts (inside a sequence: when the sequence reaches
// it), a finished tween is killed, a nested tween's endless loops become one loop, and the
// control methods are extension methods that do nothing on null or killed tweens.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening.Plugins.Options
{
	// Only so that `using DG.Tweening.Plugins.Options;` compiles.
	public struct FloatOptions { }
	public struct VectorOptions { }
	public struct ColorOptions { }
	public struct QuaternionOptions { }
}

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
	}
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool isRelative;
		internal TweenCallback onStart, onUpdate, onComplete;
		internal object target;
		internal Sequence parent;
		internal bool active = true, playing = true, started, playedOnce, complete, locked;
		internal double elapsed;   // position on the whole timeline, loops included
		internal int frame;        // Engine.frame when made

		internal double fullDuration => loops < 0 ? double.PositiveInfinity : (double)duration * loops;
		// A tween whose target object was destroyed stops quietly (DOTween's safe mode).
		internal bool targetgone => target is UnityEngine.Object o && o == null;

		internal abstract bool startup();
		internal abstract bool apply(double from, double to, bool update);

		// Moves the tween to a position: update is a frame step (fires OnStart and a sequence's
		// callbacks); otherwise a jump (Rewind, Kill(true)). False when the tween is dead now.
		internal bool go(double to, bool update)
		{
			if (!active) return false;
			if (!started)
			{
				started = locked = true;
				if (targetgone) { kill(); return false; }
				if (!startup()) return false;
			}
			if (update && !playedOnce) { playedOnce = true; call(onStart); if (!active) return false; }
			double full = fullDuration;
			to = to >= full - 1e-5 ? full : Math.Max(0, to);   // float steps: 0.1 + 0.1 + 0.1 reaches 0.3
			double from = elapsed;
			elapsed = to;
			bool was = complete;
			complete = loops >= 0 && to >= full;
			if (!apply(from, to, update) || !active) return false;
			call(onUpdate);
			if (!active) return false;
			if (complete && !was) call(onComplete);
			return active;
		}

		// Which loop a timeline position is in and the position inside that loop.
		internal (int loop, double pos) locate(double full)
		{
			if (duration <= 0) return (0, 0);
			if (loops >= 0 && full >= fullDuration) return (loops - 1, duration);
			int k = (int)Math.Min(int.MaxValue - 1, Math.Floor(full / duration));
			return (k, full - (double)k * duration);
		}

		internal virtual void kill() { active = playing = false; }

		internal static void call(TweenCallback c)
		{
			if (c == null) return;
			try { c(); } catch (Exception e) { Debug.LogException(e); }
		}
	}

	public class Tweener : Tween
	{
		internal Action setup;        // reads the start value
		internal Action<float> set;   // applies an eased fraction

		internal Tweener() { ease = DOTween.defaultEaseType; }

		internal override bool startup() => run(setup);

		internal override bool apply(double from, double to, bool update)
		{
			var (k, p) = locate(to);
			float f = duration > 0 ? (float)(p / duration) : 1;
			if (loopType == LoopType.Yoyo && k % 2 == 1) f = 1 - f;
			f = Easing.eval(ease, f);
			if (targetgone) { kill(); return false; }
			return run(() => set(f));
		}

		// A getter or setter that throws kills the tween, as DOTween's safe mode does.
		bool run(Action a)
		{
			try { a(); return true; }
			catch (Exception e)
			{
				Debug.LogWarning("DOTween safe mode: a tween's target or getter/setter failed, the tween is killed (" + e.GetType().Name + ": " + e.Message + ")");
				kill();
				return false;
			}
		}
	}

	public sealed class Sequence : Tween
	{
		internal class Item { public float at, end; public Tween tween; public TweenCallback callback; }
		internal List<Item> items = new List<Item>();
		internal float lastinsert;
		float pos;   // the eased position inside the current loop last applied

		internal Sequence() { ease = Ease.Linear; }

		internal bool add(float at, Tween t, TweenCallback c)
		{
			if (locked || !active) return false;
			if (t != null)
			{
				if (!t.active || t.parent != null || t == this) return false;
				if (t.loops < 0) t.loops = 1;
				t.parent = this; t.locked = true;
			}
			float end = t == null ? at : (float)(at + t.fullDuration);
			items.Add(new Item { at = at, end = end, tween = t, callback = c });
			lastinsert = at;
			if (end > duration) duration = end;
			return true;
		}

		internal override bool startup()
		{
			items = items.OrderBy(i => i.at).ToList();
			return true;
		}

		float eased(float p) => ease == Ease.Linear || duration <= 0 ? p : duration * Easing.eval(ease, p / duration);
		float place(int k, double p) => eased((float)(loopType == LoopType.Yoyo && k % 2 == 1 ? duration - p : p));

		internal override bool apply(double from, double to, bool update)
		{
			int k0 = locate(from).loop;
			var (k1, p1) = locate(to);
			for (int k = k0; k < k1; k++)
			{
				// finish loop k, then go back to the start for a Restart loop
				if (!cycle(pos, loopType == LoopType.Yoyo && k % 2 == 1 ? 0 : duration, update)) return false;
				if (loopType != LoopType.Yoyo && !cycle(duration, 0, false)) return false;
				if (k1 - k > 10) k = k1 - 2;
			}
			return cycle(pos, place(k1, p1), update);
		}

		// Runs the timeline from a to b: callbacks passed over (in a frame step) and the nested tweens.
		bool cycle(float a, float b, bool update)
		{
			pos = b;
			if (b >= a)
			{
				foreach (var it in items.ToList())
				{
					if (!active) return false;
					if (it.at > b) continue;
					if (it.callback != null) { if (update && (it.at > a || a == 0 && it.at == 0)) call(it.callback); }
					else if (it.tween != null && (it.at > 0 ? it.end > a : it.end >= a) && !it.tween.go(b - it.at, update)) it.tween = null;
				}
			}
			else
			{
				foreach (var it in Enumerable.Reverse(items.ToList()))
				{
					if (!active) return false;
					if (it.at > a || it.end < b) continue;
					if (it.callback != null) { if (update && it.at > b && it.at < a) call(it.callback); }
					else if (it.tween != null && !it.tween.go(Math.Max(0, b - it.at), update)) it.tween = null;
				}
			}
			return active;
		}

		internal override void kill()
		{
			base.kill();
			foreach (var it in items) it.tween?.kill();
		}
	}

	public static class DOTween
	{
		public static Ease defaultEaseType = Ease.OutQuad;
		public static bool useSafeMode = true;
		public static LogBehaviour logBehaviour = LogBehaviour.Default;
		internal static readonly List<Tween> tweens = new List<Tween>();
		static readonly Action hook = update;
		static int lastframe;

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
			if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
		}

		// Registers a new tween and makes sure the engine calls update once a frame (Engine.reset()
		// drops the subscription; when the frame count went back, the old run's tweens are dropped).
		internal static T add<T>(T t) where T : Tween
		{
			if (Engine.frame < lastframe) Clear();
			lastframe = Engine.frame;
			Engine.onupdate -= hook;
			Engine.onupdate += hook;
			t.frame = Engine.frame;
			tweens.Add(t);
			return t;
		}

		static void update()
		{
			if (Engine.frame < lastframe) { Clear(); return; }
			lastframe = Engine.frame;
			float dt = Time.deltaTime;
			if (dt <= 0) return;
			foreach (var t in tweens.ToArray())
			{
				if (!t.active || t.parent != null || !t.playing || t.frame >= Engine.frame) continue;
				try { t.go(t.elapsed + dt, true); }
				catch (Exception e) { Debug.LogException(e); t.kill(); }
				if (t.active && t.complete) t.kill();
			}
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		// Kills every tween (complete: sends them to their end first, firing OnComplete).
		public static int KillAll(bool complete = false)
		{
			var all = tweens.Where(t => t.active && t.parent == null).ToList();
			foreach (var t in all) t.Kill(complete);
			tweens.Clear();
			return all.Count;
		}

		// Forgets every tween without any callback.
		public static void Clear(bool destroy = false)
		{
			foreach (var t in tweens) t.kill();
			tweens.Clear();
		}

		public static Sequence Sequence() => add(new Sequence());

		internal static Tweener make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> plus)
		{
			var tw = new Tweener { target = target, duration = duration };
			T from = default, to = default;
			tw.setup = () => { from = get(); to = tw.isRelative ? plus(from, end) : end; };
			tw.set = f => set(lerp(from, to, f));
			return add(tw);
		}

		internal static Vector3 lerp(Vector3 a, Vector3 b, float f) => Vector3.LerpUnclamped(a, b, f);
		internal static Vector3 plus(Vector3 a, Vector3 b) => a + b;
		internal static Color lerp(Color a, Color b, float f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
		internal static Color plus(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

		// Tweens only the alpha of a colour; the other channels are read each step.
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			var tw = new Tweener { duration = duration };
			float from = 0, to = 0;
			tw.setup = () => { from = getter().a; to = tw.isRelative ? from + endValue : endValue; };
			tw.set = f => { var c = getter(); c.a = from + (to - from) * f; setter(c); };
			return add(tw);
		}
	}

	public static class DOVirtual
	{
		public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
		{
			float v = from;
			return DOTween.To(() => v, x => v = x, to, duration).OnUpdate(() => onVirtualUpdate(v));
		}
	}

	// Settings and sequence building (DOTween's TweenSettingsExtensions). A later OnX replaces the
	// earlier one; loops and relative can't change once the tween started or went into a sequence.
	public static class TweenSettingsExtensions
	{
		static bool ok(Tween t) => t != null && t.active;

		public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (ok(t)) t.ease = ease; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, t == null ? LoopType.Restart : t.loopType);
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (ok(t) && !t.locked) { t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops; t.loopType = loopType; }
			return t;
		}
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { if (ok(t) && !t.locked) t.isRelative = isRelative; return t; }
		public static T SetTarget<T>(this T t, object target) where T : Tween { if (ok(t)) t.target = target; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (ok(t)) t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (ok(t)) t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (ok(t)) t.onComplete = action; return t; }

		public static Sequence Append(this Sequence s, Tween t) { s?.add(s.duration, t, null); return s; }
		public static Sequence Join(this Sequence s, Tween t) { s?.add(s.lastinsert, t, null); return s; }
		public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s?.add(atPosition, t, null); return s; }
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.InsertCallback(s == null ? 0 : s.duration, callback);
		public static Sequence PrependCallback(this Sequence s, TweenCallback callback) => s.InsertCallback(0, callback);
		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			if (callback != null) s?.add(atPosition, null, callback);
			return s;
		}
		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (ok(s) && !s.locked) { s.lastinsert = s.duration; s.duration += interval; }
			return s;
		}
	}

	// Control (DOTween's TweenExtensions): nothing happens on a null, killed or nested tween.
	public static class TweenExtensions
	{
		static bool ok(Tween t) => t != null && t.active && t.parent == null;

		public static T Play<T>(this T t) where T : Tween { if (ok(t) && !t.complete) t.playing = true; return t; }
		public static T Pause<T>(this T t) where T : Tween { if (ok(t)) t.playing = false; return t; }
		// complete: first to the end (not for endless loops), firing OnUpdate and OnComplete but
		// not a sequence's inner callbacks.
		public static void Kill(this Tween t, bool complete = false)
		{
			if (!ok(t)) return;
			if (complete && t.loops >= 0 && !t.complete) t.go(t.fullDuration, false);
			t.kill();
		}
		// To the start, paused (a tween that never ran reads its start values now, as in DOTween).
		public static void Rewind(this Tween t, bool includeDelay = true)
		{
			if (!ok(t)) return;
			t.playing = false;
			if (t.elapsed > 0 || !t.started) t.go(0, false);
			t.complete = false;
		}
		// To the start, playing.
		public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
		{
			if (!ok(t)) return;
			t.Rewind();
			if (t.active) t.playing = true;
		}
	}

	// The shortcuts on Unity objects (DOTween's ShortcutExtensions and its UI module).
	public static class ShortcutExtensions
	{
		static Vector3 snap(Vector3 v, bool snapping) =>
			snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.make(target, () => target.position, v => target.position = snap(v, snapping), endValue, duration, DOTween.lerp, DOTween.plus);
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			DOTween.make(target, () => target.localPosition, v => target.localPosition = snap(v, snapping), endValue, duration, DOTween.lerp, DOTween.plus);
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.lerp, DOTween.plus);
		public static Tweener DOScale(this Transform target, float endValue, float duration) =>
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			rotate(target, endValue, duration, mode, false);
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			rotate(target, endValue, duration, mode, true);

		// Euler angles from the start rotation's, as DOTween: Fast takes the shortest way on each
		// axis, FastBeyond360 goes the full way, relative adds endValue.
		static Tweener rotate(Transform target, Vector3 end, float duration, RotateMode mode, bool local)
		{
			var tw = new Tweener { target = target, duration = duration };
			Vector3 from = default, change = default;
			tw.setup = () =>
			{
				from = (local ? target.localRotation : target.rotation).eulerAngles;
				if (tw.isRelative) change = end;
				else if (mode == RotateMode.FastBeyond360) change = end - from;
				else
				{
					for (int i = 0; i < 3; i++)
					{
						float e = end[i] > 360 ? end[i] % 360 : end[i];
						float c = e - from[i], abs = Math.Abs(c);
						change[i] = abs > 180 ? (c > 0 ? -(360 - abs) : 360 - abs) : c;
					}
				}
			};
			tw.set = f =>
			{
				var q = Quaternion.Euler(from + change * f);
				if (local) target.localRotation = q; else target.rotation = q;
			};
			return DOTween.add(tw);
		}

		// A sequence, as DOTween's: x and z move linearly, y goes up jumpPower and back numJumps
		// times (OutQuad yoyo) while easing to the end height, all under the sequence's OutQuad.
		public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			if (numJumps < 1) numJumps = 1;
			var tw = new Tweener { target = target, duration = duration, ease = Ease.Linear };
			Vector3 from = default, to = default;
			tw.setup = () => { from = target.position; to = tw.isRelative ? from + endValue : endValue; };
			tw.set = f =>
			{
				float seg = f * numJumps * 2;
				int k = (int)Math.Floor(seg);
				float l = seg - k;
				float up = Easing.eval(Ease.OutQuad, k % 2 == 0 ? l : 1 - l);
				var p = Vector3.LerpUnclamped(from, to, f);
				p.y = from.y + jumpPower * up + (to.y - from.y) * Easing.eval(Ease.OutQuad, f);
				target.position = snap(p, snapping);
			};
			DOTween.add(tw);
			return DOTween.Sequence().Append(tw).SetTarget(target).SetEase(DOTween.defaultEaseType);
		}

		public static Tweener DOColor(this UnityEngine.UI.Graphic target, Color endValue, float duration) =>
			DOTween.make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.lerp, DOTween.plus);
	}

	// Robert Penner's easing equations, with DOTween's defaults (overshoot 1.70158, period 0.3).
	static class Easing
	{
		const float PI = (float)Math.PI, S = 1.70158f;
		static float pow(float a, float b) => (float)Math.Pow(a, b);
		static float sin(float a) => (float)Math.Sin(a);
		static float sqrt(float a) => (float)Math.Sqrt(Math.Max(0, a));

		internal static float eval(Ease e, float t)
		{
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1 - (float)Math.Cos(t * PI / 2);
				case Ease.OutSine: return sin(t * PI / 2);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(PI * t) - 1);
				case Ease.InQuad: return t * t;
				case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (t - 1) * (t - 1);
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return pow(t - 1, 3) + 1;
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 4 * pow(t - 1, 3) + 1;
				case Ease.InQuart: return pow(t, 4);
				case Ease.OutQuart: return 1 - pow(t - 1, 4);
				case Ease.InOutQuart: return t < 0.5f ? 8 * pow(t, 4) : 1 - 8 * pow(t - 1, 4);
				case Ease.InQuint: return pow(t, 5);
				case Ease.OutQuint: return pow(t - 1, 5) + 1;
				case Ease.InOutQuint: return t < 0.5f ? 16 * pow(t, 5) : 16 * pow(t - 1, 5) + 1;
				case Ease.InExpo: return t <= 0 ? 0 : pow(2, 10 * (t - 1));
				case Ease.OutExpo: return t >= 1 ? 1 : 1 - pow(2, -10 * t);
				case Ease.InOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? 0.5f * pow(2, 20 * t - 10) : 0.5f * (2 - pow(2, -20 * t + 10));
				case Ease.InCirc: return 1 - sqrt(1 - t * t);
				case Ease.OutCirc: return sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1 - sqrt(1 - 4 * t * t)) : 0.5f * (sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
				case Ease.InElastic: return t <= 0 || t >= 1 ? t : -wave(t - 1, 10, 0.3f);
				case Ease.OutElastic: return t <= 0 || t >= 1 ? t : wave(t, -10, 0.3f) + 1;
				case Ease.InOutElastic:
					if (t <= 0 || t >= 1) return t;
					return t < 0.5f ? -0.5f * wave(2 * t - 1, 10, 0.45f) : 0.5f * wave(2 * t - 1, -10, 0.45f) + 1;
				case Ease.InBack: return t * t * ((S + 1) * t - S);
				case Ease.OutBack: { float u = t - 1; return u * u * ((S + 1) * u + S) + 1; }
				case Ease.InOutBack:
				{
					float s = S * 1.525f, u = 2 * t;
					if (u < 1) return 0.5f * u * u * ((s + 1) * u - s);
					u -= 2;
					return 0.5f * (u * u * ((s + 1) * u + s) + 2);
				}
				case Ease.InBounce: return 1 - bounce(1 - t);
				case Ease.OutBounce: return bounce(t);
				case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - bounce(1 - 2 * t)) : 0.5f * bounce(2 * t - 1) + 0.5f;
				case Ease.Unset: case Ease.OutQuad: return -t * (t - 2);
				default: return t;
			}
		}

		// The elastic wave: a * 2^(k u) * sin((u - s) * 2pi / p), amplitude a = 1.70158.
		static float wave(float u, float k, float p)
		{
			float s = p / (2 * PI) * (float)Math.Asin(1 / S);
			return S * pow(2, k * u) * sin((u - s) * 2 * PI / p);
		}

		static float bounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
