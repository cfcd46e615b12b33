// Part of the stand-in for Unity's engine (UnityEngine.Events): UnityAction delegates and UnityEvent.
// Runtime listeners (AddListener) run in the order added; persistent listeners (what the Inspector wires,
// added in code with AddPersistentListener) run first and, unlike runtime ones, are copied by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>A call wired as in the Inspector: a public method, by name, on an Object.
		/// Serializable, so Instantiate copies it and points a target inside the clone at its copy.</summary>
		[Serializable]
		internal sealed class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
			public bool hasArgument;
		}

		// Runtime listeners live outside the object, keyed by it, so a copy made by Instantiate (a new
		// event object) starts without them, as in Unity.
		static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		List<Delegate> calls => runtimeCalls.GetValue(this, _ => new List<Delegate>());

		protected void AddCall(Delegate call) => calls.Add(call);

		/// <summary>Wires a persistent call (as the Inspector does): method by name on target, with an
		/// optional fixed argument; without one, a method with parameters gets the event's arguments.</summary>
		public void AddPersistentListener(Object target, string methodName) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		public void AddPersistentListener(Object target, string methodName, object argument) =>
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });

		/// <summary>Runs the persistent calls, then a snapshot of the runtime listeners.</summary>
		protected void InvokeAll(object[] args, Action<Delegate> run)
		{
			foreach (PersistentCall p in m_PersistentCalls.ToArray()) InvokePersistent(p, args);
			foreach (Delegate d in calls.ToArray()) run(d);
		}

		/// <summary>A destroyed target is skipped, as in Unity.</summary>
		static void InvokePersistent(PersistentCall p, object[] args)
		{
			if (!p.target) return;
			MethodInfo m = p.target.GetType().GetMethod(p.methodName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
			if (m == null)
			{
				Debug.LogError("UnityEvent: no public method " + p.methodName + " on " + p.target);
				return;
			}
			object[] callArgs = m.GetParameters().Length == 0 ? null : p.hasArgument ? new[] { p.argument } : args;
			m.Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, callArgs, null);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => AddCall(call);
		public void Invoke() => InvokeAll(new object[0], d => ((UnityAction)d)());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => AddCall(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
	}
}
