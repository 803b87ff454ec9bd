// Stand-in for DOTween (DG.Tweening): sequences and the Transform tweens that src/ makes, played
// each frame by an updater component that the first tween adds to the scene.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InOutSine }

	public abstract class Tween
	{
		public float timeScale = 1;
		internal readonly TweenOptions options = new();
		internal readonly int frame = Time.frameCount;
		internal bool killed;
		internal int done;

		public void Kill() => killed = true;

		// One pass of the tween: the time left over when it ends, else -1.
		internal abstract float Step(float dt);
		internal abstract void Restart();

		// Plays dt, loop after loop: the time left over when the last loop ends, else -1.
		internal float Play(float dt)
		{
			dt *= timeScale;
			while (!killed) {
				float left = Step(dt);
				if (left < 0) {
					return -1;
				}
				options.onComplete?.Invoke();
				if (++done == options.loops) {
					return left;
				}
				Restart();
				if (left <= 0 || left >= dt) {
					return -1;
				}
				dt = left;
			}
			return -1;
		}
	}

	public class Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) : Tween
	{
		Vector3? startValue;
		float elapsed;

		internal override float Step(float dt)
		{
			Vector3 start = startValue ??= getter();
			elapsed += dt;
			float t = elapsed >= duration ? 1 : elapsed / duration;
			if (options.ease == Ease.InOutSine) {
				t = (1 - MathF.Cos(MathF.PI * t)) / 2;
			}
			setter(start + (endValue - start) * t);
			return elapsed >= duration ? elapsed - duration : -1;
		}

		internal override void Restart() => elapsed = 0;
	}

	public class Sequence : Tween
	{
		readonly List<Tween> tweens = new();
		int index;

		public Sequence Append(Tween tween)
		{
			DOTweenComponent.Remove(tween);
			tweens.Add(tween);
			return this;
		}

		internal override float Step(float dt)
		{
			for (; index < tweens.Count; index++) {
				dt = tweens[index].Play(dt);
				if (dt < 0) {
					return -1;
				}
			}
			return dt;
		}

		internal override void Restart()
		{
			index = 0;
			foreach (var tween in tweens) {
				tween.done = 0;
				tween.Restart();
			}
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() => DOTweenComponent.Add(new Sequence());
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
			DOTweenComponent.Add(new Tweener(() => target.position, v => target.position = v, endValue, duration));

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTweenComponent.Add(new Tweener(() => target.localScale, v => target.localScale = v, endValue, duration));
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween
		{
			tween.options.ease = ease;
			return tween;
		}

		// -1 loops without end, each loop restarting.
		public static T SetLoops<T>(this T tween, int loops) where T : Tween
		{
			tween.options.loops = loops;
			return tween;
		}

		// Runs each time the tween ends, in every loop.
		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween.options.onComplete = action;
			return tween;
		}
	}
}

namespace DG.Tweening.Core
{
	// The updater: plays the scene's tweens by Time.deltaTime, from the frame after they are made.
	public class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent current;
		readonly List<Tween> tweens = new();

		internal static T Add<T>(T tween) where T : Tween
		{
			if (current == null) {
				current = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			current.tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween) => current.tweens.Remove(tween);

		void Update()
		{
			foreach (var tween in tweens.ToArray()) {
				if (tween.frame < Time.frameCount && (tween.killed || tween.Play(Time.deltaTime) >= 0)) {
					tweens.Remove(tween);
				}
			}
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// What a tween's Set and On calls choose.
	public class TweenOptions
	{
		public Ease ease;
		public int loops = 1;
		public TweenCallback onComplete;
	}
}
