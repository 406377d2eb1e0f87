// Stand-in for Unity's AudioClip and AudioSource: a source keeps its settings and tracks whether it is playing through
// the clip's length; no sound is made.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// A placeholder clip holds no samples, so it lasts no time.
		public float length { get; internal set; }
		public bool isReadyToPlay { get { return true; } }
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_playing, m_paused;
		float m_time;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get { return m_playing && !m_paused; } }
		public float time { get { return m_time; } set { m_time = value; } }

		public void Play()
		{
			if (clip == null) return;
			m_playing = true; m_paused = false; m_time = 0f;
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_playing = false; m_paused = false; m_time = 0f; }
		public void Pause() { if (m_playing) m_paused = true; }
		// A one-shot sound does not change what the source plays.
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void StandInFrame()
		{
			if (!m_playing || m_paused || !enabled) return;
			m_time += Time.deltaTime * pitch;
			float len = clip != null ? clip.length : 0f;
			if (m_time < len) return;
			if (loop && len > 0f) m_time %= len;
			else if (!loop) Stop();
		}
	}
}
