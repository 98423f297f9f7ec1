// Replacement for the iTween tween library: each tween is an iTween component added to the tweened object, advanced in Update with Time.deltaTime; written from the game's callers.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Runs each tween as its own iTween component on the target. Launch lowercases the argument keys,
/// ends running tweens of the same kind (value tweens excepted) and stores time, delay and ease.
/// Update waits out the delay, reads the start values in Begin and applies the eased progress. At
/// the end it calls the oncomplete method by reflection on the target's scripts, then removes the
/// component.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	enum Kind { Move, MoveBy, Rotate, PunchScale, Value }

	Kind _kind;
	Hashtable _args;
	bool _local, _started, _done;
	float _time, _delay, _elapsed;
	EaseType _ease;
	Vector3 _from, _to;
	float _fromValue, _toValue;

	// ---- launchers ----

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		// With an odd argument count this stub drops the last key without a word, while iTween
		// logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Move, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveBy, args);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		RotateTo(target, Hash("rotation", rotation, "time", time));
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Rotate, args);
	}

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.PunchScale, Hash("amount", amount, "time", time));
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null)
			return;
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
			clean[e.Key is string ? ((string)e.Key).ToLowerInvariant() : e.Key] = e.Value;

		// As iTween does: a new tween of the same kind replaces a running one (value tweens run side by side).
		if (kind != Kind.Value)
		{
			foreach (iTween other in target.GetComponents<iTween>())
			{
				if (!other._done && other._kind == kind)
				{
					other._done = true;
					Destroy(other);
				}
			}
		}

		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._args = clean;
		// Of iTween's timing and looping arguments, only time and delay are read here. speed,
		// looptype, ignoretimescale and onstart are ignored, so a tween plays once and advances
		// with Time.deltaTime.
		tween._time = clean.ContainsKey("time") ? Convert.ToSingle(clean["time"]) : 1f;
		tween._delay = clean.ContainsKey("delay") ? Convert.ToSingle(clean["delay"]) : 0f;
		tween._local = clean.ContainsKey("islocal") && Convert.ToBoolean(clean["islocal"]);
		tween._ease = ParseEase(clean["easetype"], kind == Kind.PunchScale ? EaseType.punch : EaseType.easeOutExpo);
	}

	static EaseType ParseEase(object value, EaseType fallback)
	{
		if (value is EaseType)
			return (EaseType)value;
		EaseType parsed;
		if (value is string && Enum.TryParse((string)value, true, out parsed))
			return parsed;
		return fallback;
	}

	// ---- running ----

	void Update()
	{
		if (_done)
			return;
		float dt = Time.deltaTime;
		if (_delay > 0f)
		{
			_delay -= dt;
			if (_delay > 0f)
				return;
			dt = -_delay;
			_delay = 0f;
		}
		if (!_started)
		{
			_started = true;
			Begin();
		}
		_elapsed += dt;
		float p = _time <= 0f ? 1f : Mathf.Clamp01(_elapsed / _time);
		Apply(p);
		if (p >= 1f)
		{
			_done = true;
			if (_args.ContainsKey("oncomplete"))
				Call(Target("oncompletetarget"), (string)_args["oncomplete"], _args["oncompleteparams"], _args.ContainsKey("oncompleteparams"));
			Destroy(this);
		}
	}

	/// <summary>Reads the start values when the tween starts (after its delay), as iTween does.</summary>
	void Begin()
	{
		Transform t = transform;
		switch (_kind)
		{
			case Kind.Move:
				_from = _local ? t.localPosition : t.position;
				_to = ToVector(_args["position"], _from, false);
				break;
			case Kind.MoveBy:
				_from = t.position;
				Vector3 amount = ToVector(_args["amount"], Vector3.zero, false);
				_to = _from + t.right * amount.x + t.up * amount.y + t.forward * amount.z; // in the object's own axes, as iTween's default Space.Self
				break;
			case Kind.Rotate:
				_from = _local ? t.localEulerAngles : t.eulerAngles;
				_to = ToVector(_args["rotation"], _from, true);
				break;
			case Kind.PunchScale:
				_from = t.localScale;
				_to = ToVector(_args["amount"], Vector3.zero, false);
				break;
			case Kind.Value:
				_fromValue = Convert.ToSingle(_args["from"]);
				_toValue = Convert.ToSingle(_args["to"]);
				break;
		}
	}

	static Vector3 ToVector(object value, Vector3 fallback, bool euler)
	{
		if (value is Vector3)
			return (Vector3)value;
		Transform t = value as Transform;
		if (t != null)
			return euler ? t.eulerAngles : t.position;
		return fallback;
	}

	void Apply(float p)
	{
		bool end = p >= 1f;
		float e = end ? 1f : Ease(_ease, p);
		Transform t = transform;
		switch (_kind)
		{
			case Kind.Move:
			case Kind.MoveBy:
			{
				Vector3 v = end ? _to : _from + (_to - _from) * e;
				if (_local && _kind == Kind.Move) t.localPosition = v; else t.position = v;
				break;
			}
			case Kind.Rotate:
			{
				Vector3 v = end ? _to : new Vector3(Angle(_from.x, _to.x, e), Angle(_from.y, _to.y, e), Angle(_from.z, _to.z, e));
				if (_local) t.localEulerAngles = v; else t.eulerAngles = v;
				break;
			}
			case Kind.PunchScale:
				t.localScale = end ? _from : new Vector3(_from.x + Punch(_to.x, p), _from.y + Punch(_to.y, p), _from.z + Punch(_to.z, p));
				break;
			case Kind.Value:
			{
				float v = end ? _toValue : _fromValue + (_toValue - _fromValue) * e;
				if (_args.ContainsKey("onupdate"))
					Call(Target("onupdatetarget"), (string)_args["onupdate"], v, true);
				break;
			}
		}
	}

	GameObject Target(string key)
	{
		GameObject target = _args[key] as GameObject;
		return target != null ? target : gameObject;
	}

	/// <summary>Calls the named method on every script of the target, as SendMessage would, converting the value to the method's parameter type (a float tween may feed an int parameter).</summary>
	static void Call(GameObject target, string method, object value, bool hasValue)
	{
		if (target == null || string.IsNullOrEmpty(method))
			return;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			if (script == null)
				continue;
			MethodInfo m = FindMethod(script.GetType(), method, hasValue);
			if (m == null)
				continue;
			ParameterInfo[] ps = m.GetParameters();
			object[] callArgs = new object[ps.Length];
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				callArgs[0] = value == null || pt.IsInstanceOfType(value) ? value
					: value is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) ? Convert.ChangeType(value, pt) : value;
			}
			m.Invoke(script, callArgs);
		}
	}

	static MethodInfo FindMethod(Type type, string name, bool hasValue)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			MethodInfo zero = null;
			foreach (MethodInfo m in t.GetMethods(flags))
			{
				if (m.Name != name)
					continue;
				int n = m.GetParameters().Length;
				if (n == 1 && hasValue)
					return m;
				if (n == 0)
					zero = m;
			}
			if (zero != null)
				return zero;
		}
		return null;
	}

	// ---- curves ----

	static float Angle(float from, float to, float e)
	{
		float diff = (((to - from + 180f) % 360f) + 360f) % 360f - 180f;
		return from + diff * e;
	}

	/// <summary>iTween's punch: a decaying oscillation that starts and ends at 0.</summary>
	static float Punch(float amplitude, float t)
	{
		if (t <= 0f || t >= 1f)
			return 0f;
		const float period = 0.3f;
		return amplitude * Pow(2f, -10f * t) * Mathf.Sin(t * (2f * Mathf.PI) / period);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.spring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.punch: return Punch(1f, t);
		}
		string name = ease.ToString();
		Func<float, float> inCurve = InCurve(name);
		if (name.StartsWith("easeInOut", StringComparison.Ordinal))
			return t < 0.5f ? inCurve(2f * t) / 2f : 1f - inCurve(2f - 2f * t) / 2f;
		if (name.StartsWith("easeOut", StringComparison.Ordinal))
			return 1f - inCurve(1f - t);
		return inCurve(t);
	}

	static Func<float, float> InCurve(string name)
	{
		if (name.EndsWith("Quad", StringComparison.Ordinal)) return t => t * t;
		if (name.EndsWith("Cubic", StringComparison.Ordinal)) return t => t * t * t;
		if (name.EndsWith("Quart", StringComparison.Ordinal)) return t => t * t * t * t;
		if (name.EndsWith("Quint", StringComparison.Ordinal)) return t => t * t * t * t * t;
		if (name.EndsWith("Sine", StringComparison.Ordinal)) return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
		if (name.EndsWith("Expo", StringComparison.Ordinal)) return t => t <= 0f ? 0f : Pow(2f, 10f * (t - 1f));
		if (name.EndsWith("Circ", StringComparison.Ordinal)) return t => 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
		if (name.EndsWith("Back", StringComparison.Ordinal)) return t => t * t * (2.70158f * t - 1.70158f);
		if (name.EndsWith("Bounce", StringComparison.Ordinal)) return t => 1f - BounceOut(1f - t);
		if (name.EndsWith("Elastic", StringComparison.Ordinal))
			return t => t <= 0f || t >= 1f ? t : -Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
		return t => t * t * (3f - 2f * t);
	}

	static float Pow(float x, float y)
	{
		return (float)Math.Pow(x, y);
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
