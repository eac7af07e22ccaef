/*
 * Runs the objective-completion panel: enabling it fills each cell from the current objectives and
 * schedules a game pause two seconds later. ExitPanel hides it and either opens the level-up panel
 * with analytics events or routes to the sensitivity or result screen. Disabling it clears every
 * cell's checkmark.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCompletePanel : MonoBehaviour 
{
    public ObjectiveCompleteCell[]  m_objectiveCompleteCells;
    public GameObject m_completeSuccessPanelGORef;


    void OnEnable()
    {
        UpdateObjectiveCellViews();

        // Invoke looks the method up by name, so renaming PauseGame breaks it without a compile
        // error.
        Invoke("PauseGame", 2.0f);
    }
    void OnDisable()
    {
        ResetAllStatusMarks();
    }

    void PauseGame()
    {
        GameController.SharedInstance().PauseGame(true);
    }

    void UpdateObjectiveCellViews()
    {
        List<object> objectiveList = ControlSystem.SharedInstance().GetCurrentObjectives();

        // A count mismatch logs an error and leaves every cell unchanged.
        if (objectiveList.Count != m_objectiveCompleteCells.Length)
        {
            Debug.LogError("UpdateObjectiveCellViews : UIcellview and current objective counts doesn't match");
            return;
        }

        for (int ci = 0; ci < m_objectiveCompleteCells.Length; ++ci)
        { 
            Dictionary<string, object> objProperties = objectiveList[ci] as Dictionary<string, object>;
            // Cells and objectives pair by position, so the inspector order of
            // m_objectiveCompleteCells must match the objective list.
            m_objectiveCompleteCells[ci].SetContent(objProperties, ci);
        }
    }//eof UpdateObjectiveCellViews
    void ResetAllStatusMarks()
    {
        for (int ci = 0; ci < m_objectiveCompleteCells.Length; ++ci)
        {
            m_objectiveCompleteCells[ci].Reset();
        }
    }//eof  ResetAllStatusMarks()

    public void ExitPanel()
    {
        // Deactivating first runs OnDisable, which resets the cell checkmarks before the next
        // screen opens.
        this.gameObject.SetActive(false);

        if (ControlSystem.SharedInstance().HasFinishedAllCurrentObjectives())
        {
            m_completeSuccessPanelGORef.SetActive(true);
            LogFluryyEventOnLevelUp();
        }
        else
        {
            
            int sensitivityControl = PlayerPrefs.GetInt("IsSensitivityControlShown", 0);

            int totalGames = ControlSystem.SharedInstance().GetTotalGamesPlayed();

            // The sensitivity screen appears once, after more than three games: with 4 games and
            // the flag at 0 it shows and sets the flag, so later exits go to the result screen.
            if (totalGames > 3 && sensitivityControl == 0)
            {
                
                GameResultMenuHandler.I.ShowSensitivityControlScreen();
                PlayerPrefs.SetInt("IsSensitivityControlShown", 1);
                
            }
            else { 
            GameResultMenuHandler.I.ShowResultScreen();
            }
        }
    }

    void LogFluryyEventOnLevelUp()
    {
        int level = ControlSystem.SharedInstance().GetCurrentLevel();
        string _EventName;
        // The per-level event is logged only for levels 1 to 50.
        if (level < 51)
        {
            _EventName = "Level" + level;
            FlurryInterface.SharedInstance.LogEventWithEventName(_EventName);
        }
        // FlurryDict is shared, so it is cleared before each event to carry a single Level-keyed
        // range bucket.
        FlurryInterface.FlurryDict.Clear();
        string coinsRange;
        coinsRange = FlurryInterface.SharedInstance.GetRange(ControlSystem.SharedInstance().GetTotalCoinsInLifetime());
        FlurryInterface.FlurryDict.Add("Level" + level, coinsRange);
        FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LevelvsCoins, FlurryInterface.FlurryDict);
        FlurryInterface.FlurryDict.Clear();
        string gemsRange;
        gemsRange = FlurryInterface.SharedInstance.GetRange(ControlSystem.SharedInstance().GetTotalGemsInLifetime());
        FlurryInterface.FlurryDict.Add("Level" + level, gemsRange);
        FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LevelvsGems, FlurryInterface.FlurryDict);
        FlurryInterface.FlurryDict.Clear();
        string distanceRange;
        distanceRange = FlurryInterface.SharedInstance.GetRange(ControlSystem.SharedInstance().GetTotalDistanceCoveredInLifetime());
        FlurryInterface.FlurryDict.Add("Level" + level, distanceRange);
        FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LevelvsDistance, FlurryInterface.FlurryDict);
        FlurryInterface.FlurryDict.Clear();
        string scoreRange;
        scoreRange = FlurryInterface.SharedInstance.GetRange((int)ControlSystem.SharedInstance().GetHighestScoreInLifetime());
        FlurryInterface.FlurryDict.Add("Level" + level, scoreRange);
        FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LevelvsScore, FlurryInterface.FlurryDict);

        string endlessRunAmt, checkPointsAmt, challengesAmt;
        endlessRunAmt = PlayerPrefs.GetInt("TotalEndlessCurrentLevel").ToString();
        checkPointsAmt = PlayerPrefs.GetInt("TotalCheckPointsCurrentLevel").ToString();
        challengesAmt = PlayerPrefs.GetInt("TotalChallengesCurrentLevel").ToString();
        FlurryInterface.FlurryDict.Clear();

        FlurryInterface.FlurryDict.Add("Level" + level, ControlSystem.SharedInstance().Mode.ToString());
        FlurryInterface.SharedInstance.LogEventWithParameters("Level vs. Games", FlurryInterface.FlurryDict);

        // Zeroes the per-level game counters so the next level starts counting from nothing.
        PlayerPrefs.SetInt("TotalEndlessCurrentLevel", 0);
        PlayerPrefs.SetInt("TotalCheckPointsCurrentLevel", 0);
        PlayerPrefs.SetInt("TotalChallengesCurrentLevel", 0);

        try
        {
            string days;


            // Getting Number of days since the date player installed the game
            System.DateTime currentDate = System.DateTime.Now;
            string date = PlayerPrefs.GetString("InstalledDate");

            // Expects the round-trip O format; a missing or malformed value throws here and the
            // catch skips only the install-days event.
            System.DateTime dateObj = System.DateTime.ParseExact(date, "O", System.Globalization.CultureInfo.InvariantCulture);

            // The cast truncates, so 2.9 days counts as 2, and a negative gap is made positive
            // below.
            int daysSinceInstall = (int)(currentDate - dateObj).TotalDays;
            if (daysSinceInstall < 0)
                daysSinceInstall *= -1;

            FlurryInterface.FlurryDict.Clear();
            days = FlurryInterface.SharedInstance.GetRange(daysSinceInstall);
            FlurryInterface.FlurryDict.Add("Level " + level, days);
            FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LevelvsDay, FlurryInterface.FlurryDict);


        }
        catch
        {

        }



    }
}
