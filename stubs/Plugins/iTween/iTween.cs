// Stand-in for iTween: MoveTo, MoveBy and RotateBy run by a component added to the target, with the oncomplete callback by SendMessage.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A running tween on its target. The static calls add one; it waits "delay" seconds, then moves
/// over "time" seconds (scaled game time) shaped by "easetype", goes back and forth with
/// "looptype" pingPong, or else sends "oncomplete" at the end to the "oncompletetarget" object
/// (default the tweened object) and removes itself. Keys are case-insensitive.
/// A new tween replaces a running one of the same kind (move or rotate) on the object.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutExpo,
		easeInOutBack,
	}

	enum LoopType
	{
		none,
		pingPong,
	}

	enum Kind
	{
		MoveTo,
		MoveBy,
		RotateBy,
	}

	Kind kind;
	Hashtable args;
	float time;
	float delayLeft;
	EaseType easeType;
	LoopType loopType;
	bool orientToPath;
	bool running;
	float percentage;
	float direction = 1f;
	Vector3[] points;
	float[] lengths;
	Vector3 startAngles;
	Vector3 endAngles;

	/// <summary>
	/// Pairs the arguments into a table: key, value, key, value...
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>
	/// Moves along "path" (Vector3[], world space); "orienttopath" turns the object along its way.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	/// <summary>
	/// Moves by "x"/"y"/"z" along the object's own axes.
	/// </summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveBy);
	}

	/// <summary>
	/// Turns by "x"/"y"/"z" in whole turns, so 0.25 is 90 degrees.
	/// </summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.RotateBy);
	}

	/// <summary>
	/// Draws the path through the nodes as debug lines.
	/// </summary>
	public static void DrawPath(Transform[] path, Color color)
	{
		for (int i = 0; i + 1 < path.Length; i++)
			Debug.DrawLine(path[i].position, path[i + 1].position, color);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		Hashtable lowered = new Hashtable();
		foreach (DictionaryEntry e in args)
			lowered[e.Key.ToString().ToLowerInvariant()] = e.Value;

		bool rotates = kind == Kind.RotateBy;
		foreach (iTween other in target.GetComponents<iTween>())
			if ((other.kind == Kind.RotateBy) == rotates)
				Destroy(other);

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = lowered;
		tween.time = Number(lowered, "time", 1f);
		tween.delayLeft = Number(lowered, "delay", 0f);
		tween.easeType = Parse(lowered["easetype"], EaseType.linear);
		tween.loopType = Parse(lowered["looptype"], LoopType.none);
		tween.orientToPath = lowered["orienttopath"] is bool && (bool)lowered["orienttopath"];
	}

	static float Number(Hashtable table, string key, float fallback)
	{
		object v = table[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	static T Parse<T>(object value, T fallback) where T : struct
	{
		if (value is T)
			return (T)value;
		T parsed;
		if (value != null && Enum.TryParse(value.ToString(), true, out parsed))
			return parsed;
		return fallback;
	}

	Vector3 Amount()
	{
		return new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
	}

	void Begin()
	{
		Vector3 here = transform.position;
		if (kind == Kind.RotateBy)
		{
			startAngles = transform.localEulerAngles;
			endAngles = startAngles + Amount() * 360f;
			return;
		}
		if (kind == Kind.MoveBy)
		{
			points = new[] { here, here + transform.TransformDirection(Amount()) };
		}
		else
		{
			Vector3[] path = (Vector3[])args["path"];
			points = new Vector3[path.Length + 1];
			points[0] = here;
			path.CopyTo(points, 1);
		}
		lengths = new float[points.Length];
		for (int i = 1; i < points.Length; i++)
			lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
	}

	void Update()
	{
		if (!running)
		{
			delayLeft -= Time.deltaTime;
			if (delayLeft > 0f)
				return;
			running = true;
			Begin();
		}

		percentage += time > 0f ? direction * Time.deltaTime / time : direction;
		bool atEnd = direction > 0f ? percentage >= 1f : percentage <= 0f;
		if (atEnd)
			percentage = direction > 0f ? 1f : 0f;
		Apply(Ease(percentage));

		if (!atEnd)
			return;
		if (loopType == LoopType.none)
		{
			Destroy(this);
			Complete();
		}
		else
		{
			direction = -direction;
		}
	}

	void Apply(float t)
	{
		if (kind == Kind.RotateBy)
		{
			transform.localEulerAngles = startAngles + (endAngles - startAngles) * t;
			return;
		}
		Vector3 next = PointAt(t);
		Vector3 step = next - transform.position;
		transform.position = next;
		if (orientToPath && step.sqrMagnitude > 1e-10f)
			transform.LookAt(next + step);
	}

	/// <summary>
	/// The point at fraction t of the path's length; past either end (an overshooting ease) it
	/// goes on along the first or last segment.
	/// </summary>
	Vector3 PointAt(float t)
	{
		float total = lengths[lengths.Length - 1];
		float along = t * total;
		int i = 1;
		while (i < points.Length - 1 && lengths[i] < along)
			i++;
		float segment = lengths[i] - lengths[i - 1];
		float f = segment > 0f ? (along - lengths[i - 1]) / segment : t;
		return points[i - 1] + (points[i] - points[i - 1]) * f;
	}

	float Ease(float t)
	{
		switch (easeType)
		{
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f)
				return t;
			return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1f - 0.5f * (float)Math.Pow(2, 10 - 20 * t);
		case EaseType.easeInOutBack:
			const float s = 1.70158f * 1.525f;
			float u = t * 2f;
			if (u < 1f)
				return 0.5f * u * u * ((s + 1f) * u - s);
			u -= 2f;
			return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
		default:
			return t;
		}
	}

	void Complete()
	{
		string method = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(method))
			return;
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null)
			target = gameObject;
		target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}
