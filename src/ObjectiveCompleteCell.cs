/*
 * Shows one objective on the completion panel with the same level-scaled target, title and
 * remaining-count logic as the in-game objective row, but with no stars or skip cost. Its
 * checkmark is a sprite toggled through enabled, and Reset hides it when the panel is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCompleteCell : MonoBehaviour
{
    public UILabel m_label;
    public UISprite m_checkmark;
    public UILabel m_remainingLabel;

    public int m_cellIndex;
    public void SetContent(Dictionary<string, object> cellInfo, int inIndex = 0)
    {
        int currentLevelInt = ControlSystem.SharedInstance().CurrentLevelNumber;
        float levelUpMultiplier = ControlSystem.SharedInstance().GetCurrentLevelUpMultiplier();

        string title = cellInfo["title"] as string;
        int numeric_Target = (int)cellInfo["numericTarget"];
        float targetBasedOnLevel = numeric_Target * levelUpMultiplier;
        // Convert.ToInt32 rounds half to even before the value goes to ClosestMultiple with 5.
        int iTargetBasedOnLevel = System.Convert.ToInt32(targetBasedOnLevel);
        iTargetBasedOnLevel = Utility.ClosestMultiple<int>(iTargetBasedOnLevel, 5);

        string fmtTitle = string.Format(title, iTargetBasedOnLevel );
        SetTitle(fmtTitle);

        ObjectiveState status = (ObjectiveState)(int)cellInfo["curState"];
        bool isFinished = false;
        if (status == ObjectiveState.kObjectiveStateFinished)
        {
            isFinished = true;
        }
        SetIsFinished(isFinished);

        // Must be a boxed int or float; other numeric types fail the float unbox.
        object inpData = cellInfo["inProgressTargetData"];
        int remainingNumeric = 0;
        if (inpData.GetType() == typeof(int))
        {
            remainingNumeric = iTargetBasedOnLevel - (int)inpData;

        }
        else
        {
            remainingNumeric = iTargetBasedOnLevel - Mathf.RoundToInt((float)inpData);
        }

        if (status == ObjectiveState.kObjectiveStateFinished)
        {
            SetRemainingText(string.Empty);
        }
        else
        {
            string remainingText = string.Format("{0} to go", remainingNumeric);
            SetRemainingText(remainingText);
        }

        m_cellIndex = (int)cellInfo["id"];
    }//ed of SetContent


    void SetTitle(string text)
    {
        m_label.text = text.ToLower();
    }

    void SetIsFinished(bool isFinished)
    {
        // Toggling the sprite component keeps its GameObject active.
        m_checkmark.enabled = isFinished;
    }

    void SetRemainingText(string text)
    {
        if (null != m_remainingLabel)
        {
            m_remainingLabel.text = text.ToLower();
        }
    }

    /// <summary>
    /// Called by ObjectiveCompletePanel.OnDisable so a reused cell starts unchecked.
    /// </summary>
    public void Reset()
    {
        m_checkmark.enabled = false;
    }

}//eof ObjectiveCompleteCell
