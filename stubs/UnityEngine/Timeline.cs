// Stands in for Unity's Timeline package (namespace UnityEngine.Timeline): tracks holding clips, the track
// attributes, and the timeline playable that drives them. TimelinePlayable.Create compiles each track as
// Unity does: the track's mixer from CreateTrackMixer first, then one playable per clip from its asset,
// connected to the mixer's inputs. The timeline playable is the graph's first root; its time is the
// timeline time. Example:
//   var track = ScriptableObject.CreateInstance<MyTrack>(); var clip = track.CreateDefaultClip(); clip.start = 2;
//   var graph = PlayableGraph.Create(); TimelinePlayable.Create(graph, new[] { track }, owner, false, false);
//   graph.Play(); graph.Evaluate(2.5f);
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
	public enum ClipCaps { None }

	public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

	/// <summary>The colour of a track in the Timeline window.</summary>
	public class TrackColorAttribute : Attribute
	{
		public TrackColorAttribute(float r, float g, float b) { }
	}

	/// <summary>A clip asset type a track accepts.</summary>
	public class TrackClipTypeAttribute : Attribute
	{
		public readonly Type inspectedType;
		public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
	}

	/// <summary>A clip on a track: its time range and the asset that makes its playable.</summary>
	public class TimelineClip
	{
		internal TimelineClip() { }

		public double start { get; set; }
		/// <summary>Unity's default length of a new clip: 5 s.</summary>
		public double duration { get; set; } = 5;
		public double end => start + duration;
		public string displayName { get; set; }
		/// <summary>The clip's PlayableAsset.</summary>
		public Object asset { get; set; }
	}

	/// <summary>A track: a list of clips and the mixer that blends them.</summary>
	public abstract class TrackAsset : ScriptableObject
	{
		readonly List<TimelineClip> m_Clips = new List<TimelineClip>();

		public IEnumerable<TimelineClip> GetClips() => m_Clips;

		/// <summary>Adds a clip with a new asset of the type named by the track's TrackClipType attribute,
		/// placed after the last clip.</summary>
		public TimelineClip CreateDefaultClip()
		{
			var attr = (TrackClipTypeAttribute)Attribute.GetCustomAttribute(GetType(), typeof(TrackClipTypeAttribute));
			var clip = new TimelineClip
			{
				asset = ScriptableObject.CreateInstance(attr.inspectedType),
				start = m_Clips.Count == 0 ? 0 : m_Clips.Max(c => c.end),
				displayName = attr.inspectedType.Name
			};
			m_Clips.Add(clip);
			return clip;
		}

		/// <summary>The playable that mixes the clips' playables (one input per clip).</summary>
		public abstract Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount);
	}

	/// <summary>The timeline's root behaviour: its playable's time is the timeline time.</summary>
	public class TimelinePlayable : PlayableBehaviour
	{
		/// <summary>Builds the timeline playable (created first, so it is the graph's first root) and under it,
		/// for each track, the track's mixer and one playable per clip.</summary>
		public static ScriptPlayable<TimelinePlayable> Create(PlayableGraph graph, IEnumerable<TrackAsset> tracks, GameObject go, bool autoRebalance, bool createOutputs)
		{
			TrackAsset[] all = tracks.ToArray();
			var playable = ScriptPlayable<TimelinePlayable>.Create(graph, all.Length);
			for (int t = 0; t < all.Length; t++)
			{
				TimelineClip[] clips = all[t].GetClips().ToArray();
				Playable mixer = all[t].CreateTrackMixer(graph, go, clips.Length);
				for (int i = 0; i < clips.Length; i++)
					mixer.Connect(i, ((PlayableAsset)clips[i].asset).CreatePlayable(graph, go));
				((Playable)playable).Connect(t, mixer);
			}
			return playable;
		}
	}
}
