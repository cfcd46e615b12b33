// Stands in for Unity's Playables API (namespace UnityEngine.Playables, plus UnityEngine.IExposedPropertyTable
// and ExposedReference<T>): a plain playable graph. Playables are nodes with inputs and a local time;
// ScriptPlayable<T> carries a PlayableBehaviour. Play runs OnGraphStart on each behaviour; Evaluate(deltaTime)
// advances every playable's time, then runs ProcessFrame from each root down through its inputs. No graph
// has a resolver here, so an exposed reference resolves to its defaultValue.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine
{
	/// <summary>Resolves exposed references (in Unity, the PlayableDirector of a scene).</summary>
	public interface IExposedPropertyTable { }

	/// <summary>A reference from an asset to a scene object.</summary>
	public struct ExposedReference<T> where T : Object
	{
		public Object defaultValue;

		public T Resolve(IExposedPropertyTable resolver) => defaultValue as T;
	}
}

namespace UnityEngine.Playables
{
	/// <summary>What a playable gets each frame.</summary>
	public struct FrameData { }

	/// <summary>Base of the script behaviours a ScriptPlayable carries.</summary>
	public abstract class PlayableBehaviour
	{
		public virtual void OnGraphStart(Playable playable) { }
		public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
		internal PlayableBehaviour Clone() => (PlayableBehaviour)MemberwiseClone();
	}

	/// <summary>An asset that makes playables (a clip).</summary>
	public abstract class PlayableAsset : ScriptableObject
	{
		public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
	}

	/// <summary>One node of a graph.</summary>
	internal sealed class PlayableNode
	{
		internal List<PlayableNode> graph;
		internal PlayableBehaviour behaviour;
		internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
		internal bool hasOutput;
		internal double time;
	}

	/// <summary>A playable seen through its node (Unity's PlayableExtensions are instance methods here).</summary>
	public struct Playable
	{
		internal readonly PlayableNode node;
		internal Playable(PlayableNode node) { this.node = node; }

		public PlayableGraph GetGraph() => new PlayableGraph(node.graph);
		public double GetTime() => node.time;
		public int GetInputCount() => node.inputs.Count;
		public Playable GetInput(int inputPort) => new Playable(node.inputs[inputPort]);

		internal void Connect(int inputPort, Playable source)
		{
			node.inputs[inputPort] = source.node;
			source.node.hasOutput = true;
		}
	}

	/// <summary>A playable that carries a behaviour of type T.</summary>
	public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
	{
		readonly PlayableNode node;
		ScriptPlayable(PlayableNode node) { this.node = node; }

		/// <summary>A playable with a new T.</summary>
		public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => new ScriptPlayable<T>(graph.CreateNode(new T(), inputCount));

		/// <summary>A playable with a clone of template.</summary>
		public static ScriptPlayable<T> Create(PlayableGraph graph, T template) => new ScriptPlayable<T>(graph.CreateNode(template.Clone(), 0));

		public T GetBehaviour() => (T)node.behaviour;

		public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.node);
		public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T>(playable.node);
	}

	/// <summary>A set of connected playables. Roots are the playables with no output, in creation order.</summary>
	public struct PlayableGraph
	{
		readonly List<PlayableNode> nodes;
		internal PlayableGraph(List<PlayableNode> nodes) { this.nodes = nodes; }

		public static PlayableGraph Create() => new PlayableGraph(new List<PlayableNode>());

		internal PlayableNode CreateNode(PlayableBehaviour behaviour, int inputCount)
		{
			var node = new PlayableNode { graph = nodes, behaviour = behaviour };
			for (int i = 0; i < inputCount; i++) node.inputs.Add(null);
			nodes.Add(node);
			return node;
		}

		/// <summary>Always null: no graph has a resolver here.</summary>
		public IExposedPropertyTable GetResolver() => null;

		public Playable GetRootPlayable(int index) => new Playable(nodes.FindAll(n => !n.hasOutput)[index]);

		/// <summary>Each behaviour gets OnGraphStart. Time moves with Evaluate.</summary>
		public void Play()
		{
			foreach (PlayableNode n in nodes) n.behaviour.OnGraphStart(new Playable(n));
		}

		/// <summary>Advances every playable's time by deltaTime, then runs ProcessFrame from each root down
		/// through its inputs.</summary>
		public void Evaluate(float deltaTime)
		{
			foreach (PlayableNode n in nodes) n.time += deltaTime;
			foreach (PlayableNode n in nodes) if (!n.hasOutput) Process(n);
		}

		static void Process(PlayableNode n)
		{
			n.behaviour.ProcessFrame(new Playable(n), default, null);
			foreach (PlayableNode input in n.inputs) Process(input);
		}
	}
}
