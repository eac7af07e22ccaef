using UnityEngine;

public class Statistics : MonoBehaviour {
    public UILabel m_highScoreLabel;

    public UILabel m_longestRunLabel;

    public UILabel m_mostCoinsLabel;

    public UILabel m_totalGamesLabel;

    public UILabel m_totalCoinsLabel;

    public UILabel m_totalDistanceLabel;

    /// <summary>
    /// Labels are rebuilt from ControlSystem each time the page is enabled, so they show lifetime
    /// values as of opening and do not refresh while it stays open.
    /// </summary>
    private void OnEnable () {
        ControlSystem controlSystemInstance = ControlSystem.SharedInstance ();
        var temp_Text = string.Format ("High score:  {0}", controlSystemInstance.GetHighestScoreInLifetime ().ToString ());
        m_highScoreLabel.text = temp_Text;
        var temp_LongestRunTex = string.Format ("longest run:  {0}", controlSystemInstance.GetLongestRunInLifetime ().ToString ());
        // Only the two distance labels get an "m" suffix after formatting; for example, a longest
        // run of 1200 shows "longest run:  1200m".
        m_longestRunLabel.text = temp_LongestRunTex + "m";
        var temp_MostCoinsTxt = string.Format ("Most coins:     {0}", controlSystemInstance.GetHighestCoinsCollectedInSingleRun ().ToString ());
        m_mostCoinsLabel.text = temp_MostCoinsTxt;
        var temp_totalgames = string.Format ("Total games: {0}", controlSystemInstance.GetTotalGamesPlayed ().ToString ());
        m_totalGamesLabel.text = temp_totalgames;
        var Temp_totalCoins = controlSystemInstance.GetTotalCoinsInLifetime ().ToString ();
        var temp_totalCoinstxt = string.Format ("Total coins:     {0}", Temp_totalCoins);
        m_totalCoinsLabel.text = temp_totalCoinstxt;
        var temp_totalDistanceCoveredTxt = string.Format ("total distance:  {0}", controlSystemInstance.GetTotalDistanceCoveredInLifetime ().ToString ());
        m_totalDistanceLabel.text = temp_totalDistanceCoveredTxt + "m";

    }

}
