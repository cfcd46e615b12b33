// Stands in for Unity's audio (AudioSource, AudioClip in namespace UnityEngine, and AudioMixer in
// UnityEngine.Audio). Nothing is heard: the objects hold their values. An AudioMixer holds named float
// parameters: SetFloat defines a parameter (the host sets up the exposed ones that way), GetFloat answers
// only for defined ones.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Sound data: only its length and frequency (no samples).</summary>
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public int frequency { get; private set; }
		/// <summary>Length in seconds (samples / frequency).</summary>
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, frequency = frequency, length = (float)lengthSamples / frequency };
	}

	/// <summary>Plays clips (silently): Play marks it playing from timeSamples.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		/// <summary>The play position in samples.</summary>
		public int timeSamples { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
	}
}

namespace UnityEngine.Audio
{
	/// <summary>A mixer asset with named float parameters (the exposed parameters, e.g. volumes in dB).</summary>
	public class AudioMixer : ScriptableObject
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>Sets a parameter, defining it if it is new.</summary>
		public void SetFloat(string name, float value) => parameters[name] = value;

		/// <summary>The parameter's value; false (and 0) when no parameter of that name is defined.</summary>
		public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
	}
}
