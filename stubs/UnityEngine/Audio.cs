// Plain stand-in for the Unity engine (not Unity's code): clips that hold samples, sources that play
// for their clip's length in game time, and microphones that the host plugs in. Nothing is heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float[] data;

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
		}

		public void GetData(float[] data, int offsetSamples)
		{
			Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
		}

		public void SetData(float[] data, int offsetSamples)
		{
			Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool ignoreListenerVolume;
		float stopTime = -1f;

		/// <summary>From Play until Stop, Pause or the clip's end, unless it loops.</summary>
		public bool isPlaying { get { return stopTime >= 0 && (loop || Time.time < stopTime); } }

		public void Play()
		{
			if (clip == null)
				return;
			stopTime = Time.time + clip.length;
			if (Host.SoundStarted != null)
				Host.SoundStarted(this);
		}

		public void Stop()
		{
			stopTime = -1f;
		}

		public void Pause()
		{
			stopTime = -1f;
		}

		/// <summary>Plays on a new "One shot audio" object there, gone when the clip ends.</summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}
	}

	public sealed class Microphone
	{
		public static string[] devices { get { return Host.Microphones.Keys.ToArray(); } }

		/// <summary>A mono clip of lengthSec seconds of what the device hears, silence past its end.</summary>
		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			KeyValuePair<float[], int> heard = Host.Microphones[deviceName];
			AudioClip clip = AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false);
			float[] data = new float[clip.samples];
			for (int i = 0; i < data.Length; i++)
			{
				long at = (long)i * heard.Value / frequency;
				data[i] = at < heard.Key.Length ? heard.Key[at] : 0f;
			}
			clip.SetData(data, 0);
			return clip;
		}

		public static void End(string deviceName)
		{
		}
	}
}
