/*
 * Each time the object is enabled, fills three labels with the number of challenges won, lost and
 * sent.
 */
using UnityEngine;

public class ChallangeModeProfile : MonoBehaviour 
{

    public UILabel m_totalWonLabel ;
    public UILabel m_totalLostLabel ;
    public UILabel m_totalSentRequestsLabel;

	void OnEnable () 
    {
        int totalWon = 0;
        int totalLost = 0;
        int totalSent = 0;
        

        // Without a ChallengeFriendManager instance, each total stays at zero and the labels show
        // 0.
        if(ChallengeFriendManager.GlobalRef)
        {
            totalWon = ChallengeFriendManager.GlobalRef.totalGamesWon;
            totalLost = ChallengeFriendManager.GlobalRef.totalGamesLost;
            totalSent = ChallengeFriendManager.GlobalRef.totalSentChallanges;
        }

        m_totalWonLabel.text = ("Total Number of Challenges Won - " +totalWon);
        m_totalLostLabel.text = ("Total Number of Challenges Lost - " + totalLost);
        m_totalSentRequestsLabel.text = ("Total number of challenges sent - " +totalSent);
	}
	
}
