/*
 * Runs the in-run overlay menus: the timed save-me prompt, the buy-gems prompt, the result/pause
 * screen and the sensitivity dialog. Each one pauses or unpauses through GameController as it
 * opens or closes. Update drives the two-second save-me countdown on unscaled real time and kills
 * the player when it runs out. Leaving buttons reset the session, store a "StartWithPage" index in
 * PlayerPrefs and load the "UI" scene. The sensitivity cancel is not handled in the click itself:
 * it sets a flag that the next Update consumes.
 */
using UnityEngine;
using System.Collections;

public class GameResultMenuHandler : MonoBehaviour
{
	private static GameResultMenuHandler instance;
    public GameObject gameResultMenuGO;
    public GameObject saveMeMenuGO;
    public GameObject buyGemsMenuGO;
    public GameObject sensivityControlScreenGO;

    public Transform saveMeTimerBar;
    private int saveMeTimerBarWidth;
    private float remainingSavemeTime;
    /// <summary>
    /// Length of the save-me countdown in seconds.
    /// </summary>
    private const float savemeTimeMaxValue = 2.0f;
    private float timeSincePlayerHealthZero = 0.0f;
    private float myDeltaTime = 0.0f;
    private float oldTimeSinceStart;
    private float transitionTime = 0.33f;
    private bool  isRestartBtnPressed = false;
	private bool  m_showResultScreen = false;

    private CJS_LifeSaver m_playerLifeSaverComponent;

    public GameObject sensitivitynoGO;
    public GameObject sensitivityyesGO;

    #region Game Objects
    #region Singleton
    /// <summary>
    /// Returns the instance stored in Awake, or searches the scene if none is stored yet.
    /// </summary>
    public static GameResultMenuHandler I
    {
      get {
            return instance == null ? FindObjectOfType(typeof(GameResultMenuHandler)) as GameResultMenuHandler : instance;
        }
    }

    void Awake()
    {
        instance = this;
    }
    #endregion Singleton
    #endregion Game Objects

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(sensitivitynoGO).onClick += OnSensitivityControlCancel;
        UIEventListener.Get(sensitivityyesGO).onClick += OnShowSettingsPage;

        // The full bar width is stored so the countdown can scale it down proportionally.
        saveMeTimerBarWidth     = saveMeTimerBar.GetComponent<UISprite>().width;
        timeSincePlayerHealthZero     = 0.0f;
        myDeltaTime                   = 0.0f;
        remainingSavemeTime           = savemeTimeMaxValue;

        GameObject playerGO = GameObject.FindGameObjectWithTag("Player");
        if(playerGO)
            m_playerLifeSaverComponent = playerGO.GetComponent<CJS_LifeSaver>();

        isRestartBtnPressed = false;

    }

	void OnEnable () {
		m_showResultScreen	= false;
		// The reset event clears the restart guard. OnDisable unsubscribes so the static event
		// does not keep calling a disabled handler.
		GameController.OnGameReset += onGameReset;	
    }

	void OnDisable() {
		
		m_showResultScreen	= false;
		GameController.OnGameReset -= onGameReset;
	}

	private void onGameReset() {
		isRestartBtnPressed = false;
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("r"))
        {
            m_playerLifeSaverComponent.SavePlayer();
        }
        if (Input.GetKeyDown("x"))
        {
            ControlSystem.SharedInstance().TakeDamage("HighDamage");
        }

        // Real time is used because the game is paused while the save-me screen is up.
        float timeSinceStart = Time.realtimeSinceStartup;
        myDeltaTime = timeSinceStart - oldTimeSinceStart;

        int currentHealth = ControlSystem.SharedInstance().GetCurrentHealth();

        if (saveMeMenuGO.activeSelf)
        {
            if (remainingSavemeTime > 0.0f)
            {
                // Accumulates real time since the prompt opened and shrinks the bar to match. For
                // example, with a 200 px bar after 0.5 s, 1.5 s remain and the width is 150.
                timeSincePlayerHealthZero += myDeltaTime; 
                remainingSavemeTime = savemeTimeMaxValue - timeSincePlayerHealthZero;
                remainingSavemeTime = Mathf.Clamp(remainingSavemeTime, 0,savemeTimeMaxValue);
                saveMeTimerBar.GetComponent<UISprite>().width = (int)(saveMeTimerBarWidth * (remainingSavemeTime/savemeTimeMaxValue));
            }
            else
            {
                // Once the countdown reaches zero, the next frame closes the prompt, which also
                // unpauses, and kills the player.
                SetEnableSaveMeScreen(false);
                m_playerLifeSaverComponent.KillPlayer();
            }
        }
        else 
        {            
            // While the prompt is hidden these stay reset, so the next prompt starts with the full
            // two seconds.
            timeSincePlayerHealthZero = 0.0f;
            myDeltaTime               = 0.0f;
            remainingSavemeTime       = savemeTimeMaxValue;
        }

        oldTimeSinceStart = timeSinceStart;

		// The flag is consumed once here, so the dialog-to-result transition runs from Update
		// rather than inside the click callback.
		if(m_showResultScreen) {
			m_showResultScreen = false;
			GoToResultScreen();
		}
    }

    #region Enable Scenes
    public void SetEnableSaveMeScreen(bool setEnable)
    {
        if (setEnable == true)
        {
            // On opening, any blood-damage animations are reset before pausing. On closing, the
            // screen is hidden before unpausing.
            if (FindObjectOfType<BloodDamageEffect>() != null) 
            {
                FindObjectOfType<BloodDamageEffect>().ResetAllAnimations();
            }
            GameController.SharedInstance().PauseGame(setEnable);

            EnableGO(saveMeMenuGO);
        }
        else
        {
            DisableGO(saveMeMenuGO);
            GameController.SharedInstance().PauseGame(setEnable);
        }
    }

    public void SetEnableBuyGemsScreen(bool setEnable)
    {
        if(setEnable)
        {
            GameController.SharedInstance().PauseGame(setEnable);
            EnableGO(buyGemsMenuGO);
        }
        else
        {
            DisableGO(buyGemsMenuGO);
            GameController.SharedInstance().PauseGame(setEnable);
        }
    }

    public void ShowResultScreen()
    {
        // In endless mode, the objective mode, objectives are updated before the result screen appears.
        if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeEndless) {
            ControlSystem.SharedInstance().UpdateObjectives();
        }

        GameController.SharedInstance().PauseGame(true);
        EnableGOwithAlphaTransition(gameResultMenuGO, 0.1f);
        // Each result screen counts toward the interstitial shown every few of them (OnRestart loads it).
        AdsInterface.SharedInstance().GameStateChanged(eGameState.ResultScreen);

        AudioManager.SharedInstance.m_CurrentScene = AudioManager.eScene.Result;
        AudioManager.SharedInstance.MuteAudioListener(false);

        // On Android, a signed-in player's session score is submitted. Otherwise, if the
        // authenticate flag is set, sign-in is tried once and the flag is cleared.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (PlayGameServices.isSignedIn())
            {
                PlayGameServices.submitScore("LEADERBOARD_ID_PLACEHOLDER", ControlSystem.SharedInstance().GetSessionScore());
            }
            else if (ControlSystem.SharedInstance().m_GGPSAuthenticate == true)
            {
                PlayGameServices.authenticate();
                ControlSystem.SharedInstance().m_GGPSAuthenticate = false;
            }
        }
    }

	public void ShowSensitivityControlScreen()
	{
		GameController.SharedInstance().PauseGame(true);
		EnableGOwithAlphaTransition(sensivityControlScreenGO, 0.1f);
	}

    #endregion Enable Scenes
    #region Button Clicked
    public void OnSaveMe()
    {
        CBoatFollow.StopCameraShake();
        AudioManager.SharedInstance.PlaySFX("Button");
        ControlSystem sys = ControlSystem.SharedInstance();

        // Payment order: a one-time SaveMe add-on first, then gems if any are owned, otherwise the
        // buy-gems prompt. The save-me screen is closed, unpausing, before each branch.
        int numOfOneTimeUseSaveMe = sys.GetCountOfAvailableOneTimeUseAddon(CS_AddOnHandler.GetStringForAddonEnum(AddOn.SaveMe));
        
        SetEnableSaveMeScreen(false);

        if(numOfOneTimeUseSaveMe > 0)
        {
            m_playerLifeSaverComponent.SavePlayer();
        }
        else if (sys.GetTotalGemsInLifetime() > 0)
         {
            sys.BuySaveMeUsingGems(false);
            // save Me using ONE GEM
            m_playerLifeSaverComponent.SavePlayer();
         }
        else
        { 
            // The buy-gems screen pauses the game again while it is shown.
            SetEnableBuyGemsScreen(true);
        }
    }

    public void OnDeclinBuyGems()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        SetEnableBuyGemsScreen(false);
        // Declining gems ends the run.
        m_playerLifeSaverComponent.KillPlayer();
    }

    public void OnAcceptBuyGems()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        ControlSystem.SharedInstance().ResetAfterSession();
        SetEnableBuyGemsScreen(false);
        // Tells the UI scene which page to open on load.
        PlayerPrefs.SetInt("StartWithPage", (int)BGPage.kBoostPage); // 7 index kBoostPage
        Application.LoadLevel("UI");
    }

    public void OnPause()
    {
		AudioManager.SharedInstance.PlaySFX("Button");
        // The result menu object also serves as the pause menu and fades over 0.33 s.
        EnableGOwithAlphaTransition(gameResultMenuGO, transitionTime);
        GameController.SharedInstance().PauseGame(true);
    }

    public void OnResume()
    {
		AudioManager.SharedInstance.PlaySFX("Button");
        DisableGOwithAlphaTransition(gameResultMenuGO, transitionTime);
        GameController.SharedInstance().PauseGame(false);
    }

    public void OnRestart()
    {
		// Guards against a double tap scheduling RestartLevel twice. onGameReset clears the guard
		// after the reset.
		if(!isRestartBtnPressed) {
			isRestartBtnPressed = true;

			AudioManager.SharedInstance.PlaySFX("Button");
			DisableGOwithAlphaTransition(gameResultMenuGO, transitionTime);
			GameController.SharedInstance().PauseGame(false);
			
			AdsInterface.SharedInstance().LoadInterstitial();
		    
			// The restart is delayed by the fade length so the menu finishes fading before the
			// game resets.
			Invoke("RestartLevel", transitionTime);
		}
    }

    public void OnHome()
    {

		AudioManager.SharedInstance.PlaySFX("Button");
        DisableGOwithAlphaTransition(gameResultMenuGO, transitionTime);
        // A zero-delay Invoke runs the scene load later, not inline in the button handler.
        Invoke("LoadHomeScene", 0.0f);

        FlurryInterface.SharedInstance.LogEventWithEventName("Endless: Tap Home");
    }

    private void RestartLevel()
    {

		AudioManager.SharedInstance.PlaySFX("Button");
        GameController.SharedInstance().ResetGame();

        FlurryInterface.SharedInstance.LogEventWithEventName("Endless: Tap Restart");
    }

    private void LoadHomeScene()
    {

		AudioManager.SharedInstance.PlaySFX("Button");
        ControlSystem.SharedInstance().ResetAfterSession();
        // Application.LoadLevel completes at the end of the frame, so the unpause below still runs
        // first.
        Application.LoadLevel("UI");
		GameController.SharedInstance().PauseGame(false);
    }

    /// <summary>
    /// A parameterless wrapper for callers that pass no GameObject.
    /// </summary>
    public void OnSensitivityControlCancelButton()
    {
		OnSensitivityControlCancel(null);
    }

    public void OnSensitivityControlCancel(GameObject gameObj)
    {
        Debug.Log("OnSensitivityControlCancel 1");
        m_showResultScreen = true;
    }

	private void GoToResultScreen()
	{
		AudioManager.SharedInstance.PlaySFX("Button");
		// Fades the dialog, unpauses and logs "NO". ShowResultScreen then pauses again and fades
		// in the result menu.
		DisableGOwithAlphaTransition(sensivityControlScreenGO, 0.1f);
		GameController.SharedInstance().PauseGame(false);
		// FlurryDict is shared and static, so it is cleared before each event.
		FlurryInterface.FlurryDict.Clear();
		FlurryInterface.FlurryDict.Add("Value", "NO");
		FlurryInterface.SharedInstance.LogEventWithParameters("Sensitivity Dialog", FlurryInterface.FlurryDict);				        
		ShowResultScreen();   
	}

    public void OnShowSettingsPage(GameObject gameObj)
    {
		AudioManager.SharedInstance.PlaySFX("Button");

		DisableGOwithAlphaTransition(sensivityControlScreenGO, transitionTime);
		GameController.SharedInstance().PauseGame(false);

        Invoke("LoadSettingsPage", 0.0f);

        FlurryInterface.FlurryDict.Clear();
        FlurryInterface.FlurryDict.Add("Value", "YES");
        FlurryInterface.SharedInstance.LogEventWithParameters("Sensitivity Dialog", FlurryInterface.FlurryDict);
    }

    private void LoadSettingsPage()
    {
		AudioManager.SharedInstance.PlaySFX("Button");
        ControlSystem.SharedInstance().ResetAfterSession();
        // start with settings page
        PlayerPrefs.SetInt("StartWithPage", (int)BGPage.kSettingsPage);
        // Unlike the home path, this goes through SceneLoader.
        SceneLoader.LoadScene("UI");

    }

    public void OnUpgrade()
    {
		AudioManager.SharedInstance.PlaySFX("Button");
        DisableGOwithAlphaTransition(gameResultMenuGO, transitionTime);
        GameController.SharedInstance().PauseGame(false);
        
        FlurryInterface.SharedInstance.LogEventWithEventName("Endless: Tap Upgade");

        Invoke("LoadUpgradePage", 0.0f);
    }

    private void LoadUpgradePage()
    {
        ControlSystem.SharedInstance().ResetAfterSession();
        // start with upgrade page
        PlayerPrefs.SetInt("StartWithPage", (int)BGPage.kUpgradePage);
        SceneLoader.LoadScene("UI");
    }
    #endregion
    #region Transition
    /// <summary>
    /// The object must be active before its alpha tween can play.
    /// </summary>
    private void EnableGOwithAlphaTransition(GameObject go, float transitionTime)
    {
        go.SetActive(true);
        TweenAlpha.Begin(go, transitionTime, 1.0f);
    }

    /// <summary>
    /// Fades alpha to 0 first, then deactivates after the same delay so the fade stays visible.
    /// </summary>
    private void DisableGOwithAlphaTransition(GameObject go, float transitionTime)
    {
        TweenAlpha.Begin(go, transitionTime, 0.0f);
        StartCoroutine(DisableGO(go, transitionTime));
    }

    private IEnumerator DisableGO(GameObject go, float delay)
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
    #endregion Transition
}
