using UnityEngine;

// OAudioMgr script
// Plays the music and the sound effects; one stored flag turns both on or off
public class OAudioMgr : Singleton<OAudioMgr>
{
	// -> VARIABLES

	public AudioClip m_audioBGM;

	private AudioSource m_sourceBGM;
	private AudioSource m_sourceSFX;
	private bool m_sfxEnabled = true;

	// -> METHODS

	void Awake()
	{
		m_sourceBGM = gameObject.AddComponent<AudioSource>();
		m_sourceBGM.loop = true;
		m_sourceSFX = gameObject.AddComponent<AudioSource>();
	}

	public void InitMgr()
	{
		SetEnabledBGM(OGDatastore.Instance.db.bgmEnabled);
		SetEnabledSFX(OGDatastore.Instance.db.bgmEnabled);
	}

	public void SetEnabledBGM(bool enabled)
	{
		if (enabled)
		{
			m_sourceBGM.clip = m_audioBGM;
			m_sourceBGM.Play();
		}
		else
		{
			m_sourceBGM.Stop();
		}
	}

	public void SetEnabledSFX(bool enabled)
	{
		m_sfxEnabled = enabled;
	}

	/// <summary>
	/// Plays the clip once, or over and over with loop, while sound is on.
	/// </summary>
	public void PlaySFX(AudioClip clip, bool loop = false)
	{
		if (m_sfxEnabled && clip != null)
		{
			m_sourceSFX.clip = clip;
			m_sourceSFX.loop = loop;
			m_sourceSFX.Play();
		}
	}
}
