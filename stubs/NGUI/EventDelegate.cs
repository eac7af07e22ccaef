// Stands in for NGUI: EventDelegate, a method named on a target behaviour (any access), kept in lists such as
// UITweener.onFinished; serialized so a clone calls its own copy of the target.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour m_target;
	[SerializeField] string m_methodName;

	EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_target = target;
		m_methodName = methodName;
	}

	public void Execute()
	{
		if (m_target == null || string.IsNullOrEmpty(m_methodName)) return;
		for (Type t = m_target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(m_target, null); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return;
		}
		Debug.LogError("EventDelegate: " + m_target.GetType().Name + " has no method " + m_methodName + "()");
	}

	/// <summary>Runs the delegates the list holds when the call begins.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}
