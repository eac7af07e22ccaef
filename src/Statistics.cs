/*
 * Fills six statistic labels from the ControlSystem shared instance each time the object is
 * enabled, so reopening the screen shows the current lifetime figures. The two distance values get
 * an "m" suffix appended after formatting.
 */
using UnityEngine;

public class Statistics : MonoBehaviour {
    public UILabel m_highScoreLabel;

    public UILabel m_longestRunLabel;

    public UILabel m_mostCoinsLabel;

    public UILabel m_totalGamesLabel;

    public UILabel m_totalCoinsLabel;

    public UILabel m_totalDistanceLabel;

    /// <summary>
    /// This runs on every enable rather than once in Start, so the labels are re-read each time the
    /// panel is shown. All six label fields must be assigned, or the matching line throws.
    /// </summary>
    private void OnEnable () {
        ControlSystem controlSystemInstance = ControlSystem.SharedInstance ();
        m_highScoreLabel.text = string.Format ("High score:  {0}", controlSystemInstance.GetHighestScoreInLifetime ().ToString ());
        m_longestRunLabel.text = string.Format ("longest run:  {0}", controlSystemInstance.GetLongestRunInLifetime ().ToString ()) + "m";
        m_mostCoinsLabel.text = string.Format ("Most coins:     {0}", controlSystemInstance.GetHighestCoinsCollectedInSingleRun ().ToString ());
        m_totalGamesLabel.text = string.Format ("Total games: {0}", controlSystemInstance.GetTotalGamesPlayed ().ToString ());
        m_totalCoinsLabel.text = string.Format ("Total coins:     {0}", controlSystemInstance.GetTotalCoinsInLifetime ().ToString ());
        m_totalDistanceLabel.text = string.Format ("total distance:  {0}", controlSystemInstance.GetTotalDistanceCoveredInLifetime ().ToString ()) + "m";

    }

}
