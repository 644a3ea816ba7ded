// Stand-in for GoKit, the tween library the scripts use: not GoKit's code, only the members the
// scripts call. A tween runs with the engine's frames for its duration, moves its transform along a
// spline or turns it, eased, ends exactly on the target and then calls its completion handler once.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GoEaseType { Linear, QuadInOut }

public enum GoUpdateType { Update }

public enum GoTweenState { Running, Paused, Complete, Destroyed }

// A Bezier curve over its nodes: it starts on the first and ends on the last.
public class GoSpline
{
	readonly Vector3[] m_Nodes;

	/// <summary>
	/// useStraightLines is ignored here, so every spline is one Bezier curve between its end nodes,
	/// where GoKit given true joins the nodes by straight segments.
	/// </summary>
	public GoSpline(Vector3[] nodes, bool useStraightLines = false) { m_Nodes = nodes; }

	public void buildPath() { }

	public Vector3 getPointOnPath(float t)
	{
		var points = (Vector3[])m_Nodes.Clone();
		for (int n = points.Length - 1; n > 0; n--)
			for (int i = 0; i < n; i++)
				points[i] = points[i] * (1 - t) + points[i + 1] * t;
		return points[0];
	}
}

public abstract class AbstractTweenProperty
{
	internal abstract void Begin(Transform target);
	internal abstract void Apply(Transform target, float t);
}

public class RotationQuaternionTweenProperty : AbstractTweenProperty
{
	readonly Quaternion m_Target;
	readonly bool m_Relative, m_Local;
	Quaternion m_Start, m_End;

	public RotationQuaternionTweenProperty(Quaternion endValue, bool isRelative = false, bool useLocalRotation = false)
	{
		m_Target = endValue;
		m_Relative = isRelative;
		m_Local = useLocalRotation;
	}

	internal override void Begin(Transform target)
	{
		m_Start = m_Local ? target.localRotation : target.rotation;
		m_End = m_Relative ? m_Start * m_Target : m_Target;
	}

	internal override void Apply(Transform target, float t)
	{
		var rotation = t >= 1 ? m_End : Quaternion.Lerp(m_Start, m_End, t);
		if (m_Local)
			target.localRotation = rotation;
		else
			target.rotation = rotation;
	}
}

class PositionPathTweenProperty : AbstractTweenProperty
{
	readonly GoSpline m_Path;
	readonly bool m_Relative;
	Vector3 m_Start;

	public PositionPathTweenProperty(GoSpline path, bool isRelative) { m_Path = path; m_Relative = isRelative; }

	internal override void Begin(Transform target) { m_Start = m_Relative ? target.position : Vector3.zero; }

	internal override void Apply(Transform target, float t) { target.position = m_Start + m_Path.getPointOnPath(t); }
}

public class GoTweenConfig
{
	internal readonly List<AbstractTweenProperty> m_Properties = new List<AbstractTweenProperty>();
	internal GoEaseType m_EaseType = GoEaseType.Linear;
	internal float m_Delay;

	public GoTweenConfig positionPath(GoSpline path, bool isRelative = false) { return addTweenProperty(new PositionPathTweenProperty(path, isRelative)); }
	public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProperty) { m_Properties.Add(tweenProperty); return this; }
	/// <summary>
	/// The update type is ignored, so every tween ticks from Go's Update, while GoKit can also tick
	/// tweens in LateUpdate, in FixedUpdate or independent of time scale.
	/// </summary>
	public GoTweenConfig setUpdateType(GoUpdateType setUpdateType) { return this; }
	public GoTweenConfig setEaseType(GoEaseType easeType) { m_EaseType = easeType; return this; }
	public GoTweenConfig setDelay(float seconds) { m_Delay = seconds; return this; }
}

public class GoTween
{
	internal readonly Transform m_Target;
	readonly float m_Duration;
	readonly GoTweenConfig m_Config;
	float m_Elapsed;
	bool m_Begun;
	Action<GoTween> m_OnComplete;

	public GoEaseType easeType;
	public GoTweenState state { get; private set; }

	internal GoTween(Transform target, float duration, GoTweenConfig config)
	{
		m_Target = target;
		m_Duration = duration;
		m_Config = config;
		easeType = config.m_EaseType;
		// A new tween waits here until play() is called, where GoKit's Go.to starts it at once
		// unless the config asks for a paused start.
		state = GoTweenState.Paused;
	}

	public void setOnCompleteHandler(Action<GoTween> onComplete) { m_OnComplete = onComplete; }

	public void play()
	{
		if (state == GoTweenState.Paused)
			state = GoTweenState.Running;
	}

	public void complete()
	{
		if (state != GoTweenState.Complete && state != GoTweenState.Destroyed)
			Apply(1);
	}

	public void destroy() { state = GoTweenState.Destroyed; }

	internal void Tick(float deltaTime)
	{
		m_Elapsed += deltaTime;
		var time = Math.Max(0, m_Elapsed - m_Config.m_Delay);
		Apply(m_Duration > 0 ? Math.Min(1, time / m_Duration) : 1);
	}

	void Apply(float t)
	{
		var eased = easeType == GoEaseType.QuadInOut ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;
		foreach (var property in m_Config.m_Properties)
		{
			if (!m_Begun)
				property.Begin(m_Target);
			property.Apply(m_Target, eased);
		}
		m_Begun = true;
		if (t >= 1)
		{
			state = GoTweenState.Complete;
			if (m_OnComplete != null)
				m_OnComplete(this);
		}
	}
}

// Runs the tweens from its Update, on an object kept across scenes.
public class Go : MonoBehaviour
{
	static Go s_Instance;
	readonly List<GoTween> m_Tweens = new List<GoTween>();

	public static GoTween to(Transform target, float duration, GoTweenConfig config)
	{
		if (!s_Instance)
		{
			var go = new GameObject("GoKit");
			s_Instance = go.AddComponent<Go>();
			DontDestroyOnLoad(go);
		}
		var tween = new GoTween(target, duration, config);
		s_Instance.m_Tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (var tween in m_Tweens.ToArray())
		{
			if (!tween.m_Target)
				tween.destroy();
			else if (tween.state == GoTweenState.Running)
				tween.Tick(Time.deltaTime);
		}
		m_Tweens.RemoveAll(tween => tween.state == GoTweenState.Complete || tween.state == GoTweenState.Destroyed);
	}
}
