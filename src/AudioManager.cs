using UnityEngine;

/// <summary>
/// Plays the music of the current scene and the sound effects, by the names in AudioLibrary; the clips are
/// loaded from Resources/Sounds. It lives across scene loads.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public enum eScene
	{
		Menu,
		Game,
		Result
	}

	public eScene m_CurrentScene = eScene.Menu;
	public AudioManagerSettings m_Settings = new AudioManagerSettings { m_MusicVolume = 1.0f, m_SoundEffectsVolume = 1.0f };

	private static AudioManager m_globalRef;
	private AudioSource m_musicSource;
	private AudioSource m_sfxSource;
	private string m_loadedLevel;
	private bool m_isMusicForCurrentScene;
	private eScene m_musicScene;

	public static AudioManager SharedInstance
	{
		get
		{
			if (m_globalRef == null)
			{
				GameObject singletonObject = new GameObject("AudioManager");
				m_globalRef = singletonObject.AddComponent<AudioManager>();
			}
			return m_globalRef;
		}
	}

	public float SFXVolume { get { return m_Settings.m_SoundEffectsVolume; } }

	void Awake()
	{
		m_globalRef = this;
		DontDestroyOnLoad(gameObject);
		m_musicSource = gameObject.AddComponent<AudioSource>();
		m_musicSource.loop = true;
		m_sfxSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySFX(string name)
	{
		m_sfxSource.PlayOneShot(LoadClip(name), SFXVolume);
	}

	public void MuteAudioListener(bool mute)
	{
		AudioListener.pause = mute;
	}

	void Update()
	{
		// A new level starts its own music; the result screen switches to the result music.
		if (m_loadedLevel != Application.loadedLevelName)
		{
			m_loadedLevel = Application.loadedLevelName;
			m_CurrentScene = m_loadedLevel == "UI" ? eScene.Menu : eScene.Game;
			m_isMusicForCurrentScene = false;
		}
		if (m_isMusicForCurrentScene && m_musicScene == m_CurrentScene)
			return;
		m_musicScene = m_CurrentScene;
		m_isMusicForCurrentScene = true;
		string music = m_CurrentScene == eScene.Menu ? AudioLibrary.c_MenuBg_Music : m_CurrentScene == eScene.Game ? AudioLibrary.c_Bg_Music_Low : AudioLibrary.c_Bg_ResultBgMusic;
		m_musicSource.clip = LoadClip(music);
		m_musicSource.volume = m_Settings.m_MusicVolume;
		m_musicSource.Play();
	}

	private static AudioClip LoadClip(string name)
	{
		return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
	}
}
