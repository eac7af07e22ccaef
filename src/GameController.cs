using UnityEngine;
using System;

/// <summary>
/// The race scene's controller: spawns the jet ski chosen in the menu, pauses and resumes the game,
/// counts the session time and starts the race again on restart.
/// </summary>
public class GameController : MonoBehaviour
{
	public delegate void GameResetHandler();
	public static event GameResetHandler OnGameReset;
	public delegate void JetskiLoadedHandler(GameObject jetski);
	public static event JetskiLoadedHandler OnNewJetskiLoaded;
	public static Action OnPlayerDead;

	// Seconds played in this session, paused time left out.
	public	static	float	m_sessionTime;

	public GameObject[] m_jetSkiPrefabs;
	public Transform m_spawnPoint;

	private GameObject m_currentJetSki;
	private bool m_isGamePaused;
	private static GameController m_instance;

	public static GameController SharedInstance()
	{
		return m_instance;
	}

	public bool IsGamePaused
	{
		get { return m_isGamePaused; }
	}

	void Awake()
	{
		m_instance = this;
		m_sessionTime = 0;
		m_currentJetSki = (GameObject)Instantiate(m_jetSkiPrefabs[ControlSystem.SharedInstance().JetskiIndex], m_spawnPoint.position, m_spawnPoint.rotation);
		if(OnNewJetskiLoaded != null)
		{
			OnNewJetskiLoaded(m_currentJetSki);
		}
	}

	void OnDestroy()
	{
		m_instance = null;
	}

	void Update()
	{
		if(!m_isGamePaused)
		{
			m_sessionTime += Time.deltaTime;
		}
	}

	public GameObject GetCurrentJetSki()
	{
		return m_currentJetSki;
	}

	/// <summary>
	/// Stops game time and the session ticks and silences the world; resuming runs at normal speed.
	/// </summary>
	public void PauseGame(bool pause)
	{
		m_isGamePaused = pause;
		Time.timeScale = pause ? 0 : 1;
		if(pause)
		{
			ControlSystem.SharedInstance().OnSessionPause();
		}
		else
		{
			ControlSystem.SharedInstance().OnSessionResume();
		}
		AudioManager.SharedInstance.MuteAudioListener(pause);
	}

	/// <summary>
	/// Starts the race again: a new river, the ski back at the start behind a new countdown, the
	/// helicopter gone, the HUD and its objectives cleared. Checkpoint runs start their session when
	/// the countdown ends, others at once.
	/// </summary>
	public void ResetGame()
	{
		ControlSystem system = ControlSystem.SharedInstance();
		system.ResetAfterSession();
		m_sessionTime = 0;
		m_currentJetSki.GetComponent<JetSki>().Reset(true);
		CChunkManager.SharedInstance.ResetTrack();
		FindObjectOfType<HelicopterAttack>().ResetComponent();
		if(OnGameReset != null)
		{
			OnGameReset();
		}
		InGameUIController.SharedInstance().Reset();
		// Only the endless run shows its objectives.
		if(system.Mode == GameMode.kGameModeEndless)
		{
			HudObjectivesGetStats.I.Reset();
		}
		CommonScreenHandler.I.ResetCountdown();
		if(system.Mode != GameMode.kGameModeCheckPoint)
		{
			system.OnSessionStart();
		}
	}
}
