// Stands in for Unity's Playables API (namespace UnityEngine.Playables, plus UnityEngine.PropertyName,
// IExposedPropertyTable and ExposedReference<T>): a plain playable graph. Playables are nodes with inputs,
// input weights, a local time and a play state; ScriptPlayable<T> carries a PlayableBehaviour. The host (or
// a test) sets a root's time and calls PlayableGraph.Evaluate(deltaTime): each playing playable's time
// advances, then PrepareFrame and ProcessFrame run from each root down through its inputs, with the
// input weight in FrameData. OnGraphStart runs on the first evaluation; OnBehaviourPlay/Pause when a
// playable starts or stops playing.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Playables;

namespace UnityEngine
{
	/// <summary>A name used as a key (here the string itself).</summary>
	public struct PropertyName : IEquatable<PropertyName>
	{
		readonly string id;
		public PropertyName(string name) { id = name ?? ""; }
		public static implicit operator PropertyName(string name) => new PropertyName(name);
		public static bool IsNullOrEmpty(PropertyName prop) => string.IsNullOrEmpty(prop.id);
		public bool Equals(PropertyName other) => (id ?? "") == (other.id ?? "");
		public override bool Equals(object other) => other is PropertyName p && Equals(p);
		public override int GetHashCode() => (id ?? "").GetHashCode();
		public static bool operator ==(PropertyName a, PropertyName b) => a.Equals(b);
		public static bool operator !=(PropertyName a, PropertyName b) => !a.Equals(b);
		public override string ToString() => id ?? "";
	}

	/// <summary>Resolves exposed references by name (in Unity, the PlayableDirector of a scene).</summary>
	public interface IExposedPropertyTable
	{
		void SetReferenceValue(PropertyName id, Object value);
		Object GetReferenceValue(PropertyName id, out bool idValid);
		void ClearReferenceValue(PropertyName id);
	}

	/// <summary>A reference from an asset to a scene object: looked up by exposedName in the resolver,
	/// else defaultValue.</summary>
	[Serializable]
	public struct ExposedReference<T> where T : Object
	{
		public PropertyName exposedName;
		public Object defaultValue;

		public T Resolve(IExposedPropertyTable resolver)
		{
			if (resolver != null)
			{
				Object value = resolver.GetReferenceValue(exposedName, out bool valid);
				if (valid) return value as T;
			}
			return defaultValue as T;
		}
	}
}

namespace UnityEngine.Playables
{
	public enum PlayState { Paused, Playing }

	/// <summary>What a playable gets each frame.</summary>
	public struct FrameData
	{
		public enum EvaluationType { Evaluate, Playback }
		public ulong frameId { get; internal set; }
		public float deltaTime { get; internal set; }
		/// <summary>The weight of the input that leads to this playable (1 for a root).</summary>
		public float weight { get; internal set; }
		/// <summary>The product of the weights from the root down to this playable.</summary>
		public float effectiveWeight { get; internal set; }
		public EvaluationType evaluationType { get; internal set; }
		public bool seekOccurred { get; internal set; }
	}

	public interface IPlayable { PlayableHandle GetHandle(); }

	public interface IPlayableBehaviour
	{
		void OnGraphStart(Playable playable);
		void OnGraphStop(Playable playable);
		void OnPlayableCreate(Playable playable);
		void OnPlayableDestroy(Playable playable);
		void OnBehaviourPlay(Playable playable, FrameData info);
		void OnBehaviourPause(Playable playable, FrameData info);
		void PrepareFrame(Playable playable, FrameData info);
		void ProcessFrame(Playable playable, FrameData info, object playerData);
	}

	/// <summary>Base of the script behaviours a ScriptPlayable carries.</summary>
	[Serializable]
	public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
	{
		public virtual void OnGraphStart(Playable playable) { }
		public virtual void OnGraphStop(Playable playable) { }
		public virtual void OnPlayableCreate(Playable playable) { }
		public virtual void OnPlayableDestroy(Playable playable) { }
		public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
		public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
		public virtual void PrepareFrame(Playable playable, FrameData info) { }
		public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
		/// <summary>ScriptPlayable.Create(graph, template) gives the playable a clone of the template.</summary>
		public virtual object Clone() => MemberwiseClone();
	}

	public interface IPlayableAsset
	{
		double duration { get; }
		Playable CreatePlayable(PlayableGraph graph, GameObject owner);
	}

	/// <summary>An asset that makes playables (a timeline, a track, a clip).</summary>
	public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
	{
		public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
		/// <summary>Infinite unless the asset knows its length.</summary>
		public virtual double duration => double.PositiveInfinity;
	}

	/// <summary>One node of a graph.</summary>
	internal sealed class PlayableNode
	{
		internal PlayableGraph.GraphData graph;
		internal Type playableType;
		internal IPlayableBehaviour behaviour;
		internal readonly List<PlayableNode> inputs = new List<PlayableNode>();
		internal readonly List<float> weights = new List<float>();
		internal readonly List<PlayableNode> outputs = new List<PlayableNode>();
		internal double time, previousTime, speed = 1, duration = double.MaxValue;
		internal PlayState state = PlayState.Playing;
		internal bool playNotified, graphStarted, seeked, destroyed;

		internal void SetInputCount(int count)
		{
			while (inputs.Count > count) { inputs[inputs.Count - 1]?.outputs.Remove(this); inputs.RemoveAt(inputs.Count - 1); weights.RemoveAt(weights.Count - 1); }
			while (inputs.Count < count) { inputs.Add(null); weights.Add(0f); }
		}
	}

	/// <summary>Identifies a playable of a graph.</summary>
	public struct PlayableHandle : IEquatable<PlayableHandle>
	{
		internal readonly PlayableNode node;
		internal PlayableHandle(PlayableNode node) { this.node = node; }
		public static PlayableHandle Null => default;
		internal bool IsValid() => node != null && !node.destroyed && !node.graph.destroyed;
		internal PlayableNode Node => IsValid() ? node : throw new InvalidOperationException("This PlayableHandle is invalid (null or destroyed).");
		public bool Equals(PlayableHandle other) => ReferenceEquals(node, other.node);
		public override bool Equals(object other) => other is PlayableHandle h && Equals(h);
		public override int GetHashCode() => node == null ? 0 : node.GetHashCode();
		public static bool operator ==(PlayableHandle a, PlayableHandle b) => a.Equals(b);
		public static bool operator !=(PlayableHandle a, PlayableHandle b) => !a.Equals(b);
	}

	/// <summary>A generic playable (a mixer with no script, or any playable seen through its handle).</summary>
	public struct Playable : IPlayable, IEquatable<Playable>
	{
		readonly PlayableHandle m_Handle;
		internal Playable(PlayableHandle handle) { m_Handle = handle; }
		public static Playable Null => default;

		public static Playable Create(PlayableGraph graph, int inputCount = 0) =>
			new Playable(graph.CreateNode(typeof(Playable), null, inputCount));

		public PlayableHandle GetHandle() => m_Handle;
		public bool IsPlayableOfType<T>() where T : struct, IPlayable => m_Handle.IsValid() && m_Handle.node.playableType == typeof(T);
		public Type GetPlayableType() => m_Handle.IsValid() ? m_Handle.node.playableType : null;

		public bool Equals(Playable other) => m_Handle == other.m_Handle;
		public override bool Equals(object other) => other is Playable p && Equals(p);
		public override int GetHashCode() => m_Handle.GetHashCode();
	}

	/// <summary>A playable that carries a behaviour of type T.</summary>
	public struct ScriptPlayable<T> : IPlayable, IEquatable<ScriptPlayable<T>> where T : class, IPlayableBehaviour, new()
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		readonly PlayableHandle m_Handle;
		internal ScriptPlayable(PlayableHandle handle) { m_Handle = handle; }
		public static ScriptPlayable<T> Null => default;

		/// <summary>A playable with a new T.</summary>
		public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) => Make(graph, new T(), inputCount);

		/// <summary>A playable with a clone of template (a new T when template is null).</summary>
		public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
		{
			T behaviour = template == null ? new T()
				: (T)(template is ICloneable c ? c.Clone() : memberwiseClone.Invoke(template, null));
			return Make(graph, behaviour, inputCount);
		}

		static ScriptPlayable<T> Make(PlayableGraph graph, T behaviour, int inputCount)
		{
			var playable = new ScriptPlayable<T>(graph.CreateNode(typeof(ScriptPlayable<T>), behaviour, inputCount));
			behaviour.OnPlayableCreate(playable);
			return playable;
		}

		public PlayableHandle GetHandle() => m_Handle;
		public T GetBehaviour() => m_Handle.IsValid() ? m_Handle.node.behaviour as T : null;

		public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.m_Handle);
		public static explicit operator ScriptPlayable<T>(Playable playable)
		{
			PlayableHandle h = playable.GetHandle();
			if (h.IsValid() && !(h.node.behaviour is T))
				throw new InvalidCastException("Incompatible handle: Trying to assign a playable data of type `" + h.node.playableType + "` that is not compatible with the PlayableBehaviour of type `" + typeof(T) + "`.");
			return new ScriptPlayable<T>(h);
		}

		public bool Equals(ScriptPlayable<T> other) => m_Handle == other.m_Handle;
		public override bool Equals(object other) => other is ScriptPlayable<T> p && Equals(p);
		public override int GetHashCode() => m_Handle.GetHashCode();
	}

	/// <summary>A set of connected playables. Roots are the playables with no output, in creation order.</summary>
	public struct PlayableGraph
	{
		internal sealed class GraphData
		{
			internal readonly List<PlayableNode> nodes = new List<PlayableNode>();
			internal IExposedPropertyTable resolver;
			internal string name;
			internal bool playing, destroyed;
			internal ulong frameId;
		}

		readonly GraphData m_Data;
		internal PlayableGraph(GraphData data) { m_Data = data; }

		public static PlayableGraph Create() => Create(null);
		public static PlayableGraph Create(string name) => new PlayableGraph(new GraphData { name = name });

		GraphData Data => m_Data != null && !m_Data.destroyed ? m_Data : throw new InvalidOperationException("This PlayableGraph is invalid (not created or destroyed).");

		internal PlayableHandle CreateNode(Type playableType, IPlayableBehaviour behaviour, int inputCount)
		{
			var node = new PlayableNode { graph = Data, playableType = playableType, behaviour = behaviour };
			node.SetInputCount(inputCount);
			m_Data.nodes.Add(node);
			return new PlayableHandle(node);
		}

		public bool IsValid() => m_Data != null && !m_Data.destroyed;
		public bool IsPlaying() => IsValid() && m_Data.playing;
		public string GetEditorName() => Data.name ?? "";

		public IExposedPropertyTable GetResolver() => Data.resolver;
		public void SetResolver(IExposedPropertyTable value) => Data.resolver = value;

		public int GetPlayableCount() => Data.nodes.Count;
		public int GetRootPlayableCount() => Roots().Count;
		public Playable GetRootPlayable(int index) => new Playable(new PlayableHandle(Roots()[index]));
		List<PlayableNode> Roots() => Data.nodes.FindAll(n => n.outputs.Count == 0);

		/// <summary>Connects source's output to destination's input port (the port is added if missing).</summary>
		public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
			where U : struct, IPlayable where V : struct, IPlayable
		{
			PlayableNode src = source.GetHandle().Node, dst = destination.GetHandle().Node;
			if (src == dst) return false;
			if (destinationInputPort >= dst.inputs.Count) dst.SetInputCount(destinationInputPort + 1);
			dst.inputs[destinationInputPort]?.outputs.Remove(dst);
			dst.inputs[destinationInputPort] = src;
			src.outputs.Add(dst);
			return true;
		}

		public void Disconnect<U>(U input, int inputPort) where U : struct, IPlayable
		{
			PlayableNode dst = input.GetHandle().Node;
			if (inputPort < 0 || inputPort >= dst.inputs.Count || dst.inputs[inputPort] == null) return;
			dst.inputs[inputPort].outputs.Remove(dst);
			dst.inputs[inputPort] = null;
		}

		public void DestroyPlayable<U>(U playable) where U : struct, IPlayable => DestroyNode(playable.GetHandle().Node);

		void DestroyNode(PlayableNode node)
		{
			for (int i = 0; i < node.inputs.Count; i++) node.inputs[i]?.outputs.Remove(node);
			foreach (PlayableNode o in node.outputs)
				for (int i = 0; i < o.inputs.Count; i++) if (o.inputs[i] == node) o.inputs[i] = null;
			node.behaviour?.OnPlayableDestroy(new Playable(new PlayableHandle(node)));
			node.destroyed = true;
			m_Data.nodes.Remove(node);
		}

		/// <summary>Marks the graph playing (its behaviours get OnGraphStart). Time moves with Evaluate.</summary>
		public void Play()
		{
			Data.playing = true;
			StartNodes();
		}

		public void Stop()
		{
			Data.playing = false;
			foreach (PlayableNode n in m_Data.nodes.ToArray())
				if (n.graphStarted)
				{
					n.graphStarted = false;
					n.behaviour?.OnGraphStop(new Playable(new PlayableHandle(n)));
				}
		}

		public void Destroy()
		{
			if (!IsValid()) return;
			Stop();
			foreach (PlayableNode n in m_Data.nodes.ToArray()) DestroyNode(n);
			m_Data.destroyed = true;
		}

		void StartNodes()
		{
			foreach (PlayableNode n in m_Data.nodes.ToArray())
				if (!n.graphStarted && !n.destroyed)
				{
					n.graphStarted = true;
					n.behaviour?.OnGraphStart(new Playable(new PlayableHandle(n)));
				}
		}

		public void Evaluate() => Evaluate(0f);

		/// <summary>Advances every playing playable's time by deltaTime (times its speed), then runs
		/// PrepareFrame and ProcessFrame from each root down through its inputs (paused ones are skipped).</summary>
		public void Evaluate(float deltaTime)
		{
			GraphData g = Data;
			StartNodes();
			g.frameId++;
			foreach (PlayableNode n in g.nodes)
				if (n.state == PlayState.Playing)
				{
					n.previousTime = n.time;
					n.time += deltaTime * n.speed;
				}
			var info = new FrameData
			{
				frameId = g.frameId, deltaTime = deltaTime, weight = 1f, effectiveWeight = 1f,
				evaluationType = g.playing ? FrameData.EvaluationType.Playback : FrameData.EvaluationType.Evaluate
			};
			List<PlayableNode> roots = Roots();
			var prepared = new HashSet<PlayableNode>();
			foreach (PlayableNode r in roots) Prepare(r, info, prepared);
			var processed = new HashSet<PlayableNode>();
			foreach (PlayableNode r in roots) Process(r, info, processed);
			foreach (PlayableNode n in g.nodes) n.seeked = false;
		}

		static FrameData ForInput(FrameData parent, float weight)
		{
			FrameData d = parent;
			d.weight = weight;
			d.effectiveWeight = parent.effectiveWeight * weight;
			return d;
		}

		static void Prepare(PlayableNode n, FrameData info, HashSet<PlayableNode> seen)
		{
			if (n == null || n.destroyed || n.state != PlayState.Playing || !seen.Add(n)) return;
			info.seekOccurred = n.seeked;
			var p = new Playable(new PlayableHandle(n));
			if (!n.playNotified)
			{
				n.playNotified = true;
				n.behaviour?.OnBehaviourPlay(p, info);
			}
			n.behaviour?.PrepareFrame(p, info);
			for (int i = 0; i < n.inputs.Count; i++) Prepare(n.inputs[i], ForInput(info, n.weights[i]), seen);
		}

		static void Process(PlayableNode n, FrameData info, HashSet<PlayableNode> seen)
		{
			if (n == null || n.destroyed || n.state != PlayState.Playing || !seen.Add(n)) return;
			info.seekOccurred = n.seeked;
			n.behaviour?.ProcessFrame(new Playable(new PlayableHandle(n)), info, null);
			for (int i = 0; i < n.inputs.Count; i++) Process(n.inputs[i], ForInput(info, n.weights[i]), seen);
		}
	}

	/// <summary>The operations on any playable (Playable, ScriptPlayable&lt;T&gt;...).</summary>
	public static class PlayableExtensions
	{
		static PlayableNode N<U>(U playable) where U : struct, IPlayable => playable.GetHandle().Node;
		static Playable P(PlayableNode n) => n == null ? Playable.Null : new Playable(new PlayableHandle(n));

		public static bool IsValid<U>(this U playable) where U : struct, IPlayable => playable.GetHandle().IsValid();
		public static void Destroy<U>(this U playable) where U : struct, IPlayable => playable.GetGraph().DestroyPlayable(playable);
		public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable => new PlayableGraph(N(playable).graph);

		public static PlayState GetPlayState<U>(this U playable) where U : struct, IPlayable => N(playable).state;
		public static void Play<U>(this U playable) where U : struct, IPlayable => N(playable).state = PlayState.Playing;
		/// <summary>Pauses the playable; a behaviour that was playing gets OnBehaviourPause.</summary>
		public static void Pause<U>(this U playable) where U : struct, IPlayable
		{
			PlayableNode n = N(playable);
			n.state = PlayState.Paused;
			if (!n.playNotified) return;
			n.playNotified = false;
			n.behaviour?.OnBehaviourPause(P(n), new FrameData { frameId = n.graph.frameId });
		}

		public static double GetSpeed<U>(this U playable) where U : struct, IPlayable => N(playable).speed;
		public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable => N(playable).speed = value;
		public static double GetDuration<U>(this U playable) where U : struct, IPlayable => N(playable).duration;
		public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable => N(playable).duration = value;
		public static double GetTime<U>(this U playable) where U : struct, IPlayable => N(playable).time;
		public static double GetPreviousTime<U>(this U playable) where U : struct, IPlayable => N(playable).previousTime;
		/// <summary>Sets the local time (a seek: the next frame's FrameData.seekOccurred is true).</summary>
		public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable
		{
			PlayableNode n = N(playable);
			n.previousTime = n.time = value;
			n.seeked = true;
		}
		public static bool IsDone<U>(this U playable) where U : struct, IPlayable => N(playable).time >= N(playable).duration;

		public static int GetInputCount<U>(this U playable) where U : struct, IPlayable => N(playable).inputs.Count;
		public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable => N(playable).SetInputCount(value);
		public static int GetOutputCount<U>(this U playable) where U : struct, IPlayable => N(playable).outputs.Count;
		public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable => P(N(playable).inputs[inputPort]);
		public static Playable GetOutput<U>(this U playable, int outputPort) where U : struct, IPlayable => P(N(playable).outputs[outputPort]);
		public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable => N(playable).weights[inputIndex];
		public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable => N(playable).weights[inputIndex] = weight;

		public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex)
			where U : struct, IPlayable where V : struct, IPlayable => playable.GetGraph().Connect(sourcePlayable, sourceOutputIndex, playable, inputIndex);
		public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex, float weight)
			where U : struct, IPlayable where V : struct, IPlayable
		{
			playable.ConnectInput(inputIndex, sourcePlayable, sourceOutputIndex);
			playable.SetInputWeight(inputIndex, weight);
		}
		/// <summary>Adds an input port, connects sourcePlayable to it and returns its index.</summary>
		public static int AddInput<U, V>(this U playable, V sourcePlayable, int sourceOutputIndex, float weight = 0f)
			where U : struct, IPlayable where V : struct, IPlayable
		{
			int index = N(playable).inputs.Count;
			playable.ConnectInput(index, sourcePlayable, sourceOutputIndex, weight);
			return index;
		}
		public static void DisconnectInput<U>(this U playable, int inputPort) where U : struct, IPlayable => playable.GetGraph().Disconnect(playable, inputPort);
	}
}
