// Stands in for the inventory part of the third-party Magic Icon Creator package (namespace
// MagicIconCreator): SolverSequence<T>. Written from its caller in src/ (DropAndAddBehaviour's
// GetDropSequence / GetAddSequence / GetAfterDropOrAddActions), not from the package.
//
// A solver sequence is an ordered list of steps, each a `bool Step(T data)`. Solve runs them in
// order and stops at the first one that returns true (that step solved it). AssembleFromEnumArray
// builds one from enum members: each member names an instance method of that name on the
// behaviour (public or private), as DropAndAddBehaviour's step methods are named after its
// DropBehaviour, AddBehaviour and AfterDropOrAddAction members.
using System;
using System.Collections.Generic;

namespace MagicIconCreator
{
	public class SolverSequence<T>
	{
		public delegate bool Step(T data);

		readonly List<Step> steps = new List<Step>();

		public bool Solve(T data)
		{
			foreach (Step step in steps)
				if (step(data)) return true;
			return false;
		}

		public static SolverSequence<T> AssembleFromEnumArray<E>(object target, E[] members) where E : Enum
		{
			var sequence = new SolverSequence<T>();
			foreach (E member in members)
				sequence.steps.Add((Step)Delegate.CreateDelegate(typeof(Step), target, member.ToString()));
			return sequence;
		}
	}
}
