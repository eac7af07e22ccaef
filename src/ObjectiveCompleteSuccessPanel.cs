/*
 * Shows the next level number when enabled and closes on a click or the Escape key. Closing routes
 * to the one-time sensitivity screen after more than three games, or else to the result screen.
 */
using UnityEngine;

public class ObjectiveCompleteSuccessPanel : MonoBehaviour {
    public UILabel m_LevelNoLabel;
    bool m_exitThisPanel;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick += OnClickObjectiveCompleteOK;
        m_exitThisPanel = false;
    }
    void OnDestroy()
    {
        UIEventListener.Get(this.gameObject).onClick -= OnClickObjectiveCompleteOK;
    }
    void OnEnable()
    {
        m_exitThisPanel = false;

        // Adds one to the level number read at enable time.
        int currentLevel = ControlSystem.SharedInstance().CurrentLevelNumber + 1;
        m_LevelNoLabel.text = currentLevel.ToString();
    }
    public void ExitPanel()
    {
        this.gameObject.SetActive(false);

        int sensitivityControl = PlayerPrefs.GetInt("IsSensitivityControlShown", 0);

        int totalGames = ControlSystem.SharedInstance().GetTotalGamesPlayed();

        // Same rule as the completion panel: the shared PlayerPrefs flag limits the sensitivity
        // screen to one showing.
        if (totalGames > 3 && sensitivityControl == 0)
        {
            GameResultMenuHandler.I.ShowSensitivityControlScreen();
            PlayerPrefs.SetInt("IsSensitivityControlShown", 1);
        }
        else
        {
            GameResultMenuHandler.I.ShowResultScreen();
        }
    }
    void OnClickObjectiveCompleteOK(GameObject inObj)
    {
        m_exitThisPanel = true;
    }
    void Update()
    {
        // Escape closes the panel directly, without waiting a frame as a click does.
        if(Input.GetKeyDown(KeyCode.Escape) && this.gameObject.activeSelf)
        {
            ExitPanel();

        }
        if (m_exitThisPanel)
        {
            m_exitThisPanel = false;
            ExitPanel();
        }
    }
}
