/*
 * Each time the object is enabled, fills the statistics cells with one line per checkpoint
 * challenge. Unlocked tracks show either the goal or the recorded result, and tracks above the
 * unlocked level show "locked".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CheckPointStatistics : MonoBehaviour 
{
    public List<CheckPointStats> m_checkpointCells;

    void OnEnable()
    {
        ControlSystem dataManager = ControlSystem.SharedInstance();
        List<object> allCheckpointChallenges = dataManager.GetAllCheckpointChallenges();
        int unlockedLevel = dataManager.GetUnlockedLevel();

        // Stops at the shorter of the challenge list and the cell list, so extra cells keep their
        // previous text and extra challenges are skipped.
        for (int i = 0; i < allCheckpointChallenges.Count && i < m_checkpointCells.Count; i++)
        {
            string cellLabel;
            // The comparison is inclusive, so the track at the unlocked level shows its data.
            if (i <= unlockedLevel)
            {
            Dictionary<string, object> challengeCell = allCheckpointChallenges[i] as Dictionary<string, object>;

            int stars = (int)Convert.ToDecimal(challengeCell["Stars"]);
            // Zero stars is shown as the goal (Distance within TimeHigh). Otherwise the text shows
            // TimeTaken and the stars earned. Seconds are padded to two digits, so 65 reads "1:05".
            if (stars == 0)
            {
                int distance = (int)Convert.ToDecimal(challengeCell["Distance"]);
                int timeHigh = (int)Convert.ToDecimal(challengeCell["TimeHigh"]);
                int minutes = timeHigh / 60;
                int seconds = timeHigh % 60;
                cellLabel = string.Format("Reach {0}m in {1}:{2} min", distance.ToString(), minutes.ToString(), seconds.ToString("00"));

            }
            else
            {
                int timetaken = (int)Convert.ToDecimal(challengeCell["TimeTaken"]);
                int minutes = timetaken / 60;
                int seconds = timetaken % 60;
                cellLabel = string.Format("Completed in {0}:{1} min and earned {2} stars", minutes.ToString(), seconds.ToString("00"), stars.ToString());
            }
            }
            else
            {
                cellLabel = "locked";
            }
            // CheckPointStats ignores the text when it finds no child label.
            m_checkpointCells[i].SetContent(cellLabel);

        }

    }
}
