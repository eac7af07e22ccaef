/*
 * Fills one objective row from a dictionary of boxed values: a level-scaled target formatted into
 * the title, a finished checkmark, a remaining count and a coin cost for skipping. The skip
 * button's OnSkipObjective script is cached in Awake and fetched again in SetContent, which also
 * hands it the row's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveCell : MonoBehaviour 
{
    public UILabel m_label;
    public UILabel m_remainingLabel;
    public List<GameObject> m_stars;
    public GameObject m_checkmark;
    public GameObject m_skipButton; //skip on with coins, active when not completed
    public int m_cellIndex;

    public UILabel	m_skipOnCost;

    private OnSkipObjective m_onSkipObjective;
	void Awake () 
	{
        if (null != m_skipButton)
        {
            m_onSkipObjective = m_skipButton.GetComponent<OnSkipObjective>();
        }
	}
    /// <summary>
    /// Every key read here must be present, and numericTarget, curState, complexity and id must be
    /// boxed ints, because unboxing with (int) throws InvalidCastException on any other type.
    /// </summary>
    public void SetContent(Dictionary<string, object> cellInfo, int inIndex=0)
    {
        int currentLevelInt = ControlSystem.SharedInstance().CurrentLevelNumber;
        float levelUpMultiplier = ControlSystem.SharedInstance().GetCurrentLevelUpMultiplier();

        string	title = cellInfo["title"] as string;
        int  numeric_Target = (int)cellInfo["numericTarget"];
        float targetBasedOnLevel = numeric_Target * levelUpMultiplier;
        // Convert.ToInt32 rounds half to even: a target of 17 at multiplier 1.5 gives 25.5, which
        // becomes 26.
        int  iTargetBasedOnLevel = System.Convert.ToInt32( targetBasedOnLevel );
        iTargetBasedOnLevel = Utility.ClosestMultiple<int>(iTargetBasedOnLevel, 5);

        string  fmtTitle = string.Format( title, iTargetBasedOnLevel );
        SetTitle( fmtTitle );

        // ToDecimal accepts any boxed numeric type, and the int cast then drops the fraction.
        int star = (int)System.Convert.ToDecimal(cellInfo["stars"]);
        SetStars(star);

        ObjectiveState status = (ObjectiveState)(int)cellInfo["curState"];
        bool isFinished = false;
        if (status == ObjectiveState.kObjectiveStateFinished)
        {
            isFinished = true;
        }
        SetIsFinished(isFinished);

        // The panel's OnEnable may fill the cell before its Awake, so the skip script is looked up again.
        if ( null != m_skipButton && null != (m_onSkipObjective = m_skipButton.GetComponent<OnSkipObjective>()))
        {
            m_onSkipObjective.m_objectiveIndex = inIndex;
        }

        object inpData = cellInfo["inProgressTargetData"];

        

        int remainingNumeric = 0;

        // Progress arrives as a boxed int or float; any other boxed type fails the float unbox.
        if (inpData.GetType() == typeof(int))
        {
            // Not clamped, so progress beyond the target yields a negative count.
            remainingNumeric = iTargetBasedOnLevel - (int)inpData;

        }
        else
        {
            remainingNumeric = iTargetBasedOnLevel - Mathf.RoundToInt( (float)inpData);
        }

        if (status == ObjectiveState.kObjectiveStateFinished )
        {
            SetRemainingText(string.Empty);
        }
        else
        {
            string remainingText = string.Format("{0} to go", remainingNumeric);
            SetRemainingText(remainingText);
        }

        if (null != m_skipOnCost)
        {
            // A complexity outside the three listed leaves the base at 0, so the cost shows 0.
            ObjectiveComplexity objComplexity = (ObjectiveComplexity)(int)cellInfo["complexity"];

            int baseCoinCost = 0;
            if (objComplexity == ObjectiveComplexity.kObjectiveComplexitySimple)
            {
                baseCoinCost = 100;
            }
            else if( objComplexity == ObjectiveComplexity.kObjectiveComplexityMedium )
            {
                baseCoinCost = 250;
            }
            else if (objComplexity == ObjectiveComplexity.kObjectiveComplexityComplex )
            {
                baseCoinCost = 500;
            }

            // Equals base times (level + 1); a medium objective at level 3 costs 250 + 3 × 250 =
            // 1000.
            int objectiveCost = baseCoinCost + (currentLevelInt * baseCoinCost);
            m_skipOnCost.text =  objectiveCost.ToString();
        }

        // The stored index comes from the objective's id, not from inIndex.
        m_cellIndex = (int)cellInfo["id"];
    }//ed of SetContent


    void SetTitle(string text)
    {
        m_label.text = text.ToLower();
    }

    void SetStars(int starCount)
    {
    }

    void SetIsFinished(bool isFinished)
    {
        // m_checkmark must be assigned, while the skip button is optional and shows only for
        // unfinished objectives.
        m_checkmark.SetActive( isFinished );
        if (null != m_skipButton)
        {
            m_skipButton.SetActive(!isFinished);
        }
        
    }

    void SetRemainingText(string text)
    {
        if (null != m_remainingLabel)
        {
            m_remainingLabel.text = text.ToLower();
        }
    }

}//eof ObjectiveCell
