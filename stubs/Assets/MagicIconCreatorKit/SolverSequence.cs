// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): SolverSequence<T>. Written from its caller in src/ (DropAndAddBehaviour's
// GetDropSequence / GetAddSequence / GetAfterDropOrAddActions), not from the package.
//
// A solver sequence is an ordered list of steps, each a `bool Step(T data)`. Solve runs them in
// order and stops at the first one that returns true (that step solved it). AssembleFromEnumArray
// builds one from enum members: each member names a method of that name on the behaviour (public
// or private, taking one T and returning bool), as DropAndAddBehaviour's step methods are named
// after its DropBehaviour, AddBehaviour and AfterDropOrAddAction members.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace MagicIconCreator
{
	public class SolverSequence<T>
	{
		public delegate bool Step(T data);

		readonly List<Step> steps = new List<Step>();

		/// <summary>The number of steps.</summary>
		public int Count => steps.Count;

		/// <summary>Adds a step at the end.</summary>
		public void Add(Step step)
		{
			if (step != null) steps.Add(step);
		}

		/// <summary>Runs the steps in order until one returns true; false if none does (or there are none).</summary>
		public bool Solve(T data)
		{
			foreach (Step step in steps.ToArray())
				if (step(data)) return true;
			return false;
		}

		/// <summary>One step per member, in the array's order: the method named like the member on
		/// target. A null array gives an empty sequence; a member with no such method throws.</summary>
		public static SolverSequence<T> AssembleFromEnumArray<E>(object target, E[] members) where E : Enum
		{
			if (target == null) throw new ArgumentNullException(nameof(target));
			var sequence = new SolverSequence<T>();
			if (members == null) return sequence;
			foreach (E member in members)
			{
				string name = member.ToString();
				MethodInfo method = FindStep(target.GetType(), name);
				if (method == null)
					throw new MissingMethodException(target.GetType().Name, name + "(" + typeof(T).Name + ") returning bool");
				sequence.Add((Step)(method.IsStatic
					? Delegate.CreateDelegate(typeof(Step), method)
					: Delegate.CreateDelegate(typeof(Step), target, method)));
			}
			return sequence;
		}

		static MethodInfo FindStep(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, flags, null, new[] { typeof(T) }, null);
				if (m != null && m.ReturnType == typeof(bool)) return m;
			}
			return null;
		}
	}
}
