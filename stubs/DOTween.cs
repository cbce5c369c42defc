// Stand-in for DOTween, the tween library, written from what the game's scripts call.
// Tweens play by themselves unless appended to a sequence; time moves only when the host calls DOTween.Tick each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InCubic, OutCubic, OutSine, InOutCubic }

	public class Tween
	{
		internal float _duration;
		internal float _delay;
		internal int _loops = 1;
		internal int _loop;
		/// <summary>
		/// With no SetEase this stub eases linearly, unlike DOTween, whose default ease is OutQuad.
		/// </summary>
		internal Ease _ease;
		internal TweenCallback _onComplete;
		internal bool _isActive = true;
		protected float _time;

		internal Tween()
		{
			DOTween._running.Add(this);
		}

		// moves the tween on by seconds; returns what is left of them once it is done, else -1
		internal float Advance(float seconds)
		{
			while(_isActive)
			{
				float wait = Math.Min(_delay, seconds);
				_delay -= wait;
				seconds -= wait;
				if(_delay > 0) return -1;

				seconds = Run(seconds);
				if(seconds < 0 || !_isActive) return seconds;
				// A loop count of -1 plays once here, unlike DOTween, where it loops forever.
				if(++_loop < _loops)
				{
					Rewind();
				}else{
					_isActive = false;
					if(_onComplete != null) _onComplete();
				}
			}
			return seconds;
		}

		protected virtual float Run(float seconds)
		{
			_time += seconds;
			return _time < _duration ? -1 : _time - _duration;
		}

		internal virtual void Rewind()
		{
			_time = 0;
		}
	}

	public class Tweener : Tween
	{
		protected Func<Vector3> _getter;
		protected Action<Vector3> _setter;
		protected Vector3 _start;
		protected Vector3 _end;
		protected int _vibrato;

		// a punch (vibrato above 0) swings by end about the start and comes back to it
		internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, int vibrato = 0)
		{
			_getter = getter;
			_setter = setter;
			_end = end;
			_duration = duration;
			_vibrato = vibrato;
		}

		// the start is where the target is when the tween starts
		protected override float Run(float seconds)
		{
			if(_time == 0) _start = _getter();
			float left = base.Run(seconds);
			float t = left < 0 ? _time / _duration : 1;
			if(_vibrato > 0)
			{
				_setter(t < 1 ? _start + _end * (float)Math.Sin(Math.PI * _vibrato * t) : _start);
			}else{
				_setter(t < 1 ? _start + (_end - _start) * Evaluate(t) : _end);
			}
			return left;
		}

		protected float Evaluate(float t)
		{
			switch(_ease)
			{
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
			}
			return t;
		}
	}

	public class Sequence : Tween
	{
		protected List<Tween> _steps = new List<Tween>();
		protected int _index;

		public Sequence Append(Tween tween)
		{
			DOTween._running.Remove(tween);
			_steps.Add(tween);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			return Append(new Tween { _duration = interval });
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return Append(new Tween { _onComplete = callback });
		}

		protected override float Run(float seconds)
		{
			for(; _index < _steps.Count && _isActive; _index++)
			{
				seconds = _steps[_index].Advance(seconds);
				if(seconds < 0) return -1;
			}
			return seconds;
		}

		internal override void Rewind()
		{
			_index = 0;
			foreach(Tween step in _steps)
			{
				step.Rewind();
				step._loop = 0;
				step._isActive = true;
			}
		}
	}

	public static class DOTween
	{
		internal static List<Tween> _running = new List<Tween>();

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		// the host's frame: every playing tween moves on by the frame's seconds
		public static void Tick(float seconds)
		{
			foreach(Tween tween in _running.ToArray()) tween.Advance(seconds);
			_running.RemoveAll(tween => !tween._isActive);
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
		{
			return new Tweener(()=> target.anchoredPosition3D, value => target.anchoredPosition3D = value, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(()=> target.localScale, value => target.localScale = value, endValue, duration);
		}

		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			// The elasticity argument is ignored here, unlike DOTween, where it sets how far the
			// punch swings back.
			return new Tweener(()=> target.localScale, value => target.localScale = value, punch, duration, vibrato);
		}

		public static T SetLoops<T>(this T tween, int loops) where T : Tween
		{
			tween._loops = loops;
			return tween;
		}

		public static T SetDelay<T>(this T tween, float delay) where T : Tween
		{
			tween._delay = delay;
			return tween;
		}

		public static T SetEase<T>(this T tween, Ease ease) where T : Tween
		{
			tween._ease = ease;
			return tween;
		}

		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
		{
			tween._onComplete = action;
			return tween;
		}

		// tweens play from the start: nothing is left to do
		public static void Play(this Tween tween)
		{
		}

		// jumps to the end; the callbacks on the way and OnComplete fire
		public static void Complete(this Tween tween)
		{
			tween.Advance(float.MaxValue);
		}

		public static void Kill(this Tween tween, bool complete = false)
		{
			if(tween == null) return;
			if(complete) tween.Complete();
			tween._isActive = false;
		}
	}
}
