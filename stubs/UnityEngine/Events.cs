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
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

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
			public UnityEventCallState state = UnityEventCallState.RuntimeOnly;
		}

		// Runtime listeners live outside the object, keyed by it, so a copy made by Instantiate (a new
		// event object) starts without them, as in Unity.
		static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtimeCalls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		List<Delegate> calls => runtimeCalls.GetValue(this, _ => new List<Delegate>());
		List<PersistentCall> persistentCalls => m_PersistentCalls ??= new List<PersistentCall>();

		protected void AddCall(Delegate call) { if (call != null) calls.Add(call); }
		/// <summary>Removes every listener equal to call (same method and target), as Unity does.</summary>
		protected void RemoveCall(Delegate call) { if (call != null) calls.RemoveAll(c => c.Equals(call)); }

		/// <summary>Removes the runtime listeners (persistent ones stay, as in Unity).</summary>
		public void RemoveAllListeners() => calls.Clear();

		public int GetPersistentEventCount() => persistentCalls.Count;
		public string GetPersistentMethodName(int index) => persistentCalls[index].methodName;
		public Object GetPersistentTarget(int index) => persistentCalls[index].target;
		public void SetPersistentListenerState(int index, UnityEventCallState state) => persistentCalls[index].state = state;

		/// <summary>Wires a persistent call (as the Inspector does): method by name on target, with an
		/// optional fixed argument; without one, a one-parameter method gets the event's first argument.</summary>
		public void AddPersistentListener(Object target, string methodName) =>
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
		public void AddPersistentListener(Object target, string methodName, object argument) =>
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		public void RemovePersistentListener(int index) => persistentCalls.RemoveAt(index);

		/// <summary>Runs the persistent calls, then a snapshot of the runtime listeners.</summary>
		protected void InvokeAll(object[] args, Action<Delegate> run)
		{
			foreach (PersistentCall p in persistentCalls.ToArray()) InvokePersistent(p, args);
			foreach (Delegate d in calls.ToArray()) run(d);
		}

		static void InvokePersistent(PersistentCall p, object[] args)
		{
			if (p.state == UnityEventCallState.Off || !p.target) return;
			foreach (MethodInfo m in p.target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				if (m.Name != p.methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] callArgs;
				if (ps.Length == 0) callArgs = null;
				else if (p.hasArgument && ps.Length == 1) callArgs = new[] { Convert(p.argument, ps[0].ParameterType) };
				else if (!p.hasArgument && ps.Length == args.Length) callArgs = args;
				else continue;
				if (callArgs != null && !ArgsFit(ps, callArgs)) continue;
				try { m.Invoke(m.IsStatic ? null : p.target, callArgs); }
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
			Debug.LogError("UnityEvent: no public method " + p.methodName + " on " + p.target);
		}

		static bool ArgsFit(ParameterInfo[] ps, object[] args)
		{
			for (int i = 0; i < ps.Length; i++)
				if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
			try { return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture); }
			catch (Exception) { return value; }
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => AddCall(call);
		public void RemoveListener(UnityAction call) => RemoveCall(call);
		public void Invoke() => InvokeAll(new object[0], d => ((UnityAction)d)());
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
		public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 }, d => ((UnityAction<T0>)d)(arg0));
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
		public void Invoke(T0 arg0, T1 arg1) => InvokeAll(new object[] { arg0, arg1 }, d => ((UnityAction<T0, T1>)d)(arg0, arg1));
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0, T1, T2> call) => RemoveCall(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) => InvokeAll(new object[] { arg0, arg1, arg2 }, d => ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2));
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) => AddCall(call);
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => RemoveCall(call);
		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) => InvokeAll(new object[] { arg0, arg1, arg2, arg3 }, d => ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3));
	}
}
