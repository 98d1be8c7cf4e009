// Stand-in for Unity's audio: there is no sound device, so each play prints one line.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// The clip length is a settable field that defaults to 1 second in this stub. In Unity,
		/// length is read-only and comes from the clip's audio data, so here how long isPlaying
		/// stays true depends on what the field was set to.
		/// </summary>
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float m_until = -1;

		public bool isPlaying { get { return loop ? m_until >= 0 : Time.time < m_until; } }

		static string ClipName(AudioClip c) { return c ? c.name : "(none)"; }

		public void Play() { Play(0); }
		public void Play(ulong delay) { PlayAt((float)delay / 44100); }
		void PlayAt(float delay)
		{
			m_until = Time.time + delay + (clip ? clip.length : 0);
			Console.WriteLine("[audio] play " + ClipName(clip) + " on " + name + " volume " + volume.ToString("0.##") + (delay > 0 ? " delay " + delay.ToString("0.##") : ""));
		}
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale)
		{
			Console.WriteLine("[audio] one shot " + ClipName(c) + " on " + name + " volume " + (volume * volumeScale).ToString("0.##"));
		}
		public void Stop() { m_until = -1; }
	}
}
