/*
 * Runs the checkpoint result screen. ShowResultScreen mutes the jet ski sound, pauses the game and
 * fades in the success or failure panel, remembering which one is up. The replay, home, next level
 * and upgrade handlers play a click, fade a panel out, unpause, and then invoke a private method
 * that resets the level or loads the UI scene. Replay and next level also unmute the jet ski and
 * hide HUD items through the PlayUIHandlerChPt that Start takes from this same object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CheckPointResultMenuHandler : MonoBehaviour 
{
	private static CheckPointResultMenuHandler instance;
	
	
    public GameObject checkPointResultMenuGO;
    public GameObject checkPointResultFailedGO;

    private bool m_isShowingSuccessPage;
    private PlayUIHandlerChPt m_playUIHandler;

    private float transitionTime = 0.01f;
	
	
	/// <summary>
	/// Returns the instance set in Awake, or searches the scene if Awake has not run; the search
	/// result is not stored.
	/// </summary>
	public static CheckPointResultMenuHandler Instance
	{
		get
		{
			return instance == null ? (CheckPointResultMenuHandler) FindObjectOfType(typeof (CheckPointResultMenuHandler)) : instance;
		}
	}
	
	
	
	private void Awake()
	{
		instance = this;
	}
	
	
	void Start()
	{
		m_playUIHandler = gameObject.GetComponent<PlayUIHandlerChPt>();
	}

	public void ShowResultScreen(CheckPointState sessionStatus)
    {
        JetSkiSoundController playerSndCtrl = FindObjectOfType(typeof(JetSkiSoundController)) as JetSkiSoundController;
        playerSndCtrl.MuteAllBikeSound(true);

		GameController.SharedInstance().PauseGame(true);
        GameObject resultScreenGO = null;
        // A state other than success or fail shows no panel and leaves m_isShowingSuccessPage
        // unchanged, though the game is still paused.
        if(sessionStatus == CheckPointState.kCheckPointSuccess)
        {
            resultScreenGO = checkPointResultMenuGO;
            m_isShowingSuccessPage = true;
        }
        else if(sessionStatus == CheckPointState.kCheckPointFail)
        {
            resultScreenGO = checkPointResultFailedGO;
            m_isShowingSuccessPage = false;
        }

        if(null != resultScreenGO)
        {
            EnableGOwithAlphaTransition(resultScreenGO, 0.1f);
        }

        AudioManager.SharedInstance.m_CurrentScene = AudioManager.eScene.Result;
        AudioManager.SharedInstance.MuteAudioListener(false);

    }
    public void OnReplay()
    {
        
        AudioManager.SharedInstance.PlaySFX("Button");
        GameObject go = null ;
        // The flag set in ShowResultScreen picks which panel to fade out.
        if(m_isShowingSuccessPage)
        {
            go = checkPointResultMenuGO;
        }
        else
        {
            go = checkPointResultFailedGO;
        }

        DisableGOwithAlphaTransition(go, transitionTime);
        GameController.SharedInstance().PauseGame(false);
        // Invoke names the private method by string and waits the same transitionTime that the
        // fade-out coroutine waits before deactivating the panel.
        Invoke("ReplayLevel", transitionTime);

        FlurryInterface.SharedInstance.LogEventWithEventName("Check point: Tap Restart");
    }

    public void OnHome()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        GameObject go = null;
        if (m_isShowingSuccessPage)
        {
            go = checkPointResultMenuGO;
        }
        else
        {
            go = checkPointResultFailedGO;
        }
        DisableGOwithAlphaTransition(go, transitionTime);
        GameController.SharedInstance().PauseGame(false);
        Invoke("LoadHomeScene", 0);
        FlurryInterface.SharedInstance.LogEventWithEventName("Check point: Tap Home");
        
    }
    public void OnPlayNextLevel()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        // Unlike OnReplay and OnHome, this always fades the success panel, and OnUpgrade always
        // fades the failure panel.
        DisableGOwithAlphaTransition(checkPointResultMenuGO, transitionTime);
        GameController.SharedInstance().PauseGame(false);
        Invoke("PlayNextLevel", transitionTime);
        FlurryInterface.SharedInstance.LogEventWithEventName("Check point: Tap Next Level");
    }


    private void PlayNextLevel()
    {
        ControlSystem gameData = ControlSystem.SharedInstance();
        // Advances the stored checkpoint index by one before ResetGame rebuilds the run.
        gameData.SetCheckPointLevel(gameData.GetCheckPointLevel() + 1);
        GameController.SharedInstance().ResetGame();
        JetSkiSoundController playerSndCtrl = FindObjectOfType(typeof(JetSkiSoundController)) as JetSkiSoundController;
        // Undoes the mute applied in ShowResultScreen, as ReplayLevel does.
        playerSndCtrl.MuteAllBikeSound(false);
        m_playUIHandler.HideHUDItems();
    }

    public void OnUpgrade()
    {
        DisableGOwithAlphaTransition(checkPointResultFailedGO, transitionTime);
        GameController.SharedInstance().PauseGame(false);
        Invoke("LoadUpgradePage", transitionTime);
    }

    private void ReplayLevel()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        ControlSystem gameData = ControlSystem.SharedInstance();
        // Writes back the current index unchanged, so ResetGame replays the same checkpoint.
        gameData.SetCheckPointLevel(gameData.GetCheckPointLevel());
        GameController.SharedInstance().ResetGame();


        JetSkiSoundController playerSndCtrl = FindObjectOfType(typeof(JetSkiSoundController)) as JetSkiSoundController;
        playerSndCtrl.MuteAllBikeSound(false);

        {
            // Only the replay path requests an interstitial ad load.
            AdsInterface.SharedInstance().LoadInterstitial();
        }
        m_playUIHandler.HideHUDItems();

    }

    private void LoadHomeScene()
    {
        ControlSystem.SharedInstance().ResetAfterSession();
        Application.LoadLevel("UI");
    }

    private void LoadUpgradePage()
    {
        ControlSystem.SharedInstance().ResetAfterSession();
        // Stores in PlayerPrefs the page the UI scene should open on, then loads that scene.
        PlayerPrefs.SetInt("StartWithPage", (int)BGPage.kUpgradePage);
        SceneLoader.LoadScene("UI");
    }

    #region GO Animation

    private void EnableGOwithAlphaTransition(GameObject go , float transitionTime)
    {
        go.SetActive(true);
        // The object is activated first so the tween can run, then its alpha fades to 1 over
        // transitionTime seconds.
        TweenAlpha.Begin(go, transitionTime, 1.0f);
    }

    private void DisableGOwithAlphaTransition(GameObject go, float transitionTime)
    {
        TweenAlpha.Begin(go, transitionTime, 0.0f);
        // The coroutine deactivates the object only after the fade's duration has passed, so it
        // stays visible while fading to 0.
        StartCoroutine(DisableGO(go, transitionTime));
    }

    IEnumerator DisableGO(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        go.SetActive(false);
    }

    private void DisableGO(GameObject go)
    {
        go.SetActive(false);
    }

    private void EnableGO(GameObject go)
    {
        go.SetActive(true);
    }



    #endregion
}
