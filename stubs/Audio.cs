// Stand-in for Unity audio (AudioClip, AudioSource): nothing sounds; each Play / PlayOneShot of an
// unmuted source prints `[sound] CLIPNAME` (what a person hears). Pause/UnPause/Stop print nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name };
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip m_Clip;
		[SerializeField] private float m_Volume = 1f;
		[SerializeField] private bool m_Loop;
		[SerializeField] private bool m_Mute;
		private bool playing, paused;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = value < 0f ? 0f : (value > 1f ? 1f : value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (m_Clip == null) return;
			playing = true;
			paused = false;
			Hear(m_Clip);
		}

		public void Pause() { paused = playing; }

		public void UnPause() { paused = false; }

		// Plays over whatever the source plays; does not change clip or isPlaying.
		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) Hear(clip);
		}

		private void Hear(AudioClip c)
		{
			if (!m_Mute) Engine.Say("[sound] " + c.name);
		}
	}
}
