// Stands in for Unity's audio (AudioSource, AudioClip, AudioListener in namespace UnityEngine, and
// AudioMixer/AudioMixerGroup in UnityEngine.Audio). Nothing is heard: the objects hold their values,
// and an AudioSource keeps its play position by the game clock (Time.time) so isPlaying, time and
// timeSamples answer as they would. An AudioMixer holds named float parameters: SetFloat defines a
// parameter (the host sets up the exposed ones that way), GetFloat answers only for defined ones.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	/// <summary>Sound data: only its length and format (no samples).</summary>
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		/// <summary>Length in seconds (samples / frequency).</summary>
		public float length => frequency <= 0 ? 0 : (float)samples / frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
			if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
			return new AudioClip { name = name ?? "", samples = Math.Max(0, lengthSamples), channels = channels, frequency = frequency };
		}
	}

	/// <summary>Plays clips (silently). Play starts from the current time; Stop rewinds to 0.</summary>
	public sealed class AudioSource : Behaviour
	{
		bool playing, paused;
		float startClock;      // Time.time when play (re)started
		float startOffset;     // clip position (s) at startClock
		float pausedAt;        // clip position (s) while stopped or paused
		float oneShotEnd = -1; // Time.time when the last one-shot ends

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public int priority { get; set; } = 128;
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
		/// <summary>The last clip given to PlayOneShot (for a host or test to see what was played).</summary>
		public AudioClip lastOneShot { get; private set; }

		float Length => clip == null ? 0 : clip.length;
		float Speed => Math.Abs(pitch);

		float Position
		{
			get
			{
				if (!playing || paused) return pausedAt;
				float pos = startOffset + (Time.time - startClock) * Speed;
				float len = Length;
				if (len <= 0) return 0;
				return loop ? pos % len : Math.Min(pos, len);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (oneShotEnd >= 0 && Time.time < oneShotEnd) return true;
				if (!playing || paused || clip == null) return false;
				return loop || startOffset + (Time.time - startClock) * Speed < Length;
			}
		}

		/// <summary>The play position in seconds.</summary>
		public float time
		{
			get => Position;
			set => Seek(value);
		}

		/// <summary>The play position in samples.</summary>
		public int timeSamples
		{
			get => clip == null ? 0 : (int)(Position * clip.frequency);
			set => Seek(clip == null || clip.frequency <= 0 ? 0 : (float)value / clip.frequency);
		}

		void Seek(float seconds)
		{
			seconds = Math.Max(0, Math.Min(seconds, Length));
			pausedAt = seconds;
			startOffset = seconds;
			startClock = Time.time;
		}

		public void Play()
		{
			if (clip == null) return;
			float from = playing && !paused && !isPlaying ? 0 : Position;
			playing = true;
			paused = false;
			startOffset = from >= Length ? 0 : from;
			startClock = Time.time;
		}
		public void PlayDelayed(float delay)
		{
			Play();
			startClock = Time.time + delay;
		}
		public void Stop()
		{
			playing = paused = false;
			pausedAt = startOffset = 0;
			oneShotEnd = -1;
		}
		public void Pause()
		{
			if (!playing || paused) return;
			pausedAt = Position;
			paused = true;
		}
		public void UnPause()
		{
			if (!playing || !paused) return;
			paused = false;
			startOffset = pausedAt;
			startClock = Time.time;
		}

		/// <summary>Plays clip once over whatever is playing (volumeScale scales volume).</summary>
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			lastOneShot = clip;
			float end = Time.time + (Speed > 0 ? clip.length / Speed : 0);
			oneShotEnd = Math.Max(oneShotEnd, end);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	/// <summary>The ears of the scene; its static volume and pause are the game's master controls.</summary>
	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset with named float parameters (the exposed parameters, e.g. volumes in dB).</summary>
	public class AudioMixer : ScriptableObject
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public AudioMixerGroup outputAudioMixerGroup { get; set; }

		/// <summary>Sets a parameter, defining it if it is new. Returns true.</summary>
		public bool SetFloat(string name, float value)
		{
			if (name == null) return false;
			parameters[name] = value;
			return true;
		}

		/// <summary>The parameter's value; false (and 0) when no parameter of that name is defined.</summary>
		public bool GetFloat(string name, out float value)
		{
			if (name != null && parameters.TryGetValue(name, out value)) return true;
			value = 0f;
			return false;
		}

		/// <summary>Removes the parameter (in Unity: back to its snapshot value). Returns whether it existed.</summary>
		public bool ClearFloat(string name) => name != null && parameters.Remove(name);
	}

	public class AudioMixerGroup : Object
	{
		public AudioMixer audioMixer { get; set; }
	}
}
