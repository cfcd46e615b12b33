// Stands in for Unity's Timeline package (namespace UnityEngine.Timeline): tracks holding clips, the track
// attributes, and the timeline playable that drives them. TimelinePlayable.Create (or TimelineAsset's
// CreatePlayable) compiles each track as Unity does: the track's mixer from CreateTrackMixer first, then
// one playable per clip from its asset, connected to the mixer's inputs. On each PlayableGraph.Evaluate
// the timeline (root playable 0) sets each clip input's weight to 1 while the timeline time is inside
// the clip (start <= time < end) and 0 otherwise, plays or pauses the clip's playable and sets its local
// time. Example:
//   var track = ScriptableObject.CreateInstance<MyTrack>(); var clip = track.CreateClip<MyClip>(); clip.start = 2;
//   var graph = PlayableGraph.Create(); var root = TimelinePlayable.Create(graph, new[] { track }, owner, false, false);
//   root.SetTime(2.5); graph.Evaluate();
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
	[Flags]
	public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = ~None }

	public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

	/// <summary>The colour of a track in the Timeline window.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TrackColorAttribute : Attribute
	{
		public Color color { get; }
		public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
	}

	/// <summary>A clip asset type a track accepts.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class TrackClipTypeAttribute : Attribute
	{
		public readonly Type inspectedType;
		public readonly bool allowAutoCreate;
		public TrackClipTypeAttribute(Type clipClass) : this(clipClass, true) { }
		public TrackClipTypeAttribute(Type clipClass, bool allowAutoCreate) { inspectedType = clipClass; this.allowAutoCreate = allowAutoCreate; }
	}

	/// <summary>The type of scene object a track binds to.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TrackBindingTypeAttribute : Attribute
	{
		public readonly Type type;
		public TrackBindingTypeAttribute(Type type) { this.type = type; }
	}

	/// <summary>A clip on a track: its time range and the asset that makes its playable.</summary>
	[Serializable]
	public class TimelineClip
	{
		/// <summary>Unity's default length of a new clip, in seconds.</summary>
		public const double kDefaultClipDurationInSeconds = 5;

		TimelineClip() { }
		internal TimelineClip(TrackAsset parent) { parentTrack = parent; }

		public double start { get; set; }
		public double duration { get; set; } = kDefaultClipDurationInSeconds;
		public double end => start + duration;
		/// <summary>The asset time at the clip's start.</summary>
		public double clipIn { get; set; }
		public double timeScale { get; set; } = 1;
		public string displayName { get; set; } = "";
		/// <summary>The clip's PlayableAsset.</summary>
		public Object asset { get; set; }
		public TrackAsset parentTrack { get; internal set; }

		/// <summary>The asset's local time at timeline time.</summary>
		public double ToLocalTime(double time) => (time - start) * timeScale + clipIn;
		public override string ToString() => displayName + " [" + start + ", " + end + ")";
	}

	/// <summary>A track: a list of clips and the mixer that blends them.</summary>
	public abstract class TrackAsset : PlayableAsset
	{
		readonly List<TimelineClip> m_Clips = new List<TimelineClip>();

		public bool muted { get; set; }
		public bool hasClips => m_Clips.Count > 0;
		public double start => m_Clips.Count == 0 ? 0 : m_Clips.Min(c => c.start);
		public double end => m_Clips.Count == 0 ? 0 : m_Clips.Max(c => c.end);
		public override double duration => end - start;
		public TimelineAsset timelineAsset { get; internal set; }

		/// <summary>The track's clips, ordered by start.</summary>
		public IEnumerable<TimelineClip> GetClips() => m_Clips.OrderBy(c => c.start).ToArray();

		/// <summary>Adds a clip with a new asset of type T, placed after the last clip, 5 s long (or the
		/// asset's duration when finite), named after the type.</summary>
		public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset => CreateClipOfType(typeof(T));

		/// <summary>Adds a clip of the first type named by the track's TrackClipType attribute.</summary>
		public TimelineClip CreateDefaultClip()
		{
			var attr = (TrackClipTypeAttribute)Attribute.GetCustomAttribute(GetType(), typeof(TrackClipTypeAttribute));
			if (attr == null) throw new InvalidOperationException("No clip type for track " + GetType().Name);
			return CreateClipOfType(attr.inspectedType);
		}

		TimelineClip CreateClipOfType(Type type)
		{
			var asset = (ScriptableObject)ScriptableObject.CreateInstance(type);
			var clip = new TimelineClip(this) { asset = asset, start = end, displayName = type.Name };
			double d = ((IPlayableAsset)asset).duration;
			if (d > 0 && !double.IsInfinity(d)) clip.duration = d;
			m_Clips.Add(clip);
			return clip;
		}

		public bool DeleteClip(TimelineClip clip)
		{
			if (clip == null || !m_Clips.Remove(clip)) return false;
			clip.parentTrack = null;
			return true;
		}

		/// <summary>The playable that mixes the clips' playables (one input per clip). By default a plain playable.</summary>
		public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) => Playable.Create(graph, inputCount);

		/// <summary>A track's playable is made by the timeline (see TimelinePlayable.Create).</summary>
		public override Playable CreatePlayable(PlayableGraph graph, GameObject go) => Playable.Null;
	}

	/// <summary>An asset holding tracks.</summary>
	public class TimelineAsset : PlayableAsset
	{
		readonly List<TrackAsset> m_Tracks = new List<TrackAsset>();

		public T CreateTrack<T>(string trackName) where T : TrackAsset, new()
		{
			T track = ScriptableObject.CreateInstance<T>();
			track.name = trackName ?? typeof(T).Name;
			track.timelineAsset = this;
			m_Tracks.Add(track);
			return track;
		}

		public bool DeleteTrack(TrackAsset track)
		{
			if (!m_Tracks.Remove(track)) return false;
			track.timelineAsset = null;
			return true;
		}

		public IEnumerable<TrackAsset> GetOutputTracks() => m_Tracks.ToArray();
		public int outputTrackCount => m_Tracks.Count;
		public TrackAsset GetOutputTrack(int index) => m_Tracks[index];
		public override double duration => m_Tracks.Count == 0 ? 0 : m_Tracks.Max(t => t.end);

		/// <summary>The timeline playable with every track compiled under it.</summary>
		public override Playable CreatePlayable(PlayableGraph graph, GameObject go) =>
			TimelinePlayable.Create(graph, m_Tracks, go, false, false);
	}

	/// <summary>The timeline's root behaviour: its playable's time is the timeline time; each frame it sets
	/// the clip inputs' weights, play states and local times.</summary>
	public class TimelinePlayable : PlayableBehaviour
	{
		struct RuntimeClip { public TimelineClip clip; public Playable mixer; public int input; public Playable source; }
		readonly List<RuntimeClip> m_Clips = new List<RuntimeClip>();

		/// <summary>Builds the timeline playable (created first, so it is the graph's first root) and under it,
		/// for each unmuted track, the track's mixer and one playable per clip.</summary>
		public static ScriptPlayable<TimelinePlayable> Create(PlayableGraph graph, IEnumerable<TrackAsset> tracks, GameObject go, bool autoRebalance, bool createOutputs)
		{
			var playable = ScriptPlayable<TimelinePlayable>.Create(graph);
			TimelinePlayable timeline = playable.GetBehaviour();
			foreach (TrackAsset track in tracks)
			{
				if (track == null || track.muted) continue;
				TimelineClip[] clips = track.GetClips().ToArray();
				Playable mixer = track.CreateTrackMixer(graph, go, clips.Length);
				if (!mixer.IsValid()) continue;
				for (int i = 0; i < clips.Length; i++)
				{
					var asset = clips[i].asset as IPlayableAsset;
					if (asset == null) continue;
					Playable source = asset.CreatePlayable(graph, go);
					if (!source.IsValid()) continue;
					graph.Connect(source, 0, mixer, i);
					mixer.SetInputWeight(i, 0f);
					source.Pause();
					timeline.m_Clips.Add(new RuntimeClip { clip = clips[i], mixer = mixer, input = i, source = source });
				}
				playable.AddInput(mixer, 0, 1f);
			}
			return playable;
		}

		public override void PrepareFrame(Playable playable, FrameData info)
		{
			double time = playable.GetTime();
			foreach (RuntimeClip rc in m_Clips)
			{
				bool inside = time >= rc.clip.start && time < rc.clip.end;
				rc.mixer.SetInputWeight(rc.input, inside ? 1f : 0f);
				if (inside)
				{
					rc.source.GetHandle().Node.time = rc.clip.ToLocalTime(time);
					if (rc.source.GetPlayState() != PlayState.Playing) rc.source.Play();
				}
				else if (rc.source.GetPlayState() == PlayState.Playing) rc.source.Pause();
			}
		}
	}
}
