/*
 * One friend row in the challenge grid. A list builder fills it through write-only setters. A
 * click passes its friend id, mode and accept index to the shared ChallengeFriendManager before
 * switching menus, and the history button copies its stored results into a FacebookHistoryAlert
 * page. Both actions depend on fbFriendChallangeRef being set first.
 */
using UnityEngine;

public class ChallengeFriendGridCell : UIConstants.UIPageBase
{

    public UILabel m_nameLabel;
    public PhotoTexture m_photoTexture;
    public UIConstants.FacebookButtonhandler m_facebookButtonhandler;
    public string m_friendFBID = string.Empty;
    public int m_cellIndex;
    public eChallengeMode m_challangeMode;
    public UILabel m_playLabel;
    public UILabel m_lastSessionLabel;
    public GameObject m_historyPageRef;
    public ChallengeData m_profile;
    public GameObject m_playBtn;
    public GameObject m_challnegeSentText;

    private int m_totalGamesWon;
    private int m_totalGamesLost;
    private bool m_hasWonLastGame;
    private int m_playerLastScore;
    private int m_oppLastScore;
    private int m_challangeAcceptIndex;



    private UIConstants.FacebookFriendChallenge m_fbFriendChallangeRef;
    private eChallengeGameState m_gameState;


    public int totalGamesWon
    {
        set { m_totalGamesWon = value; }
    }

    public int totalGamesLost
    {
        set { m_totalGamesLost = value; }
    }

    public bool hasWonLastGame
    {
        set { m_hasWonLastGame = value; }
    }

    public int playerLastScore
    {
        set { m_playerLastScore = value; }
    }

    public int oppLastScore
    {
        set { m_oppLastScore = value; }
    }

    public UIConstants.FacebookFriendChallenge fbFriendChallangeRef
    {
        set { m_fbFriendChallangeRef = value; }
    }


    public eChallengeGameState state
    {
        set { m_gameState = value; }
    }

    public int challangeAcceptIndex
    {
        set { m_challangeAcceptIndex = value; }
    }



    /// <summary>
    /// Does nothing while the history page is open, so a tap behind that page does not start a
    /// challenge.
    /// </summary>
    public void OnSelected()
    {
        if (m_fbFriendChallangeRef.isShowingHistoryPage)
            return;

        ChallengeFriendManager fbChallangeRef = ChallengeFriendManager.SharedInstance();

        // The manager reads these three values when the finished game is reported, so they must be
        // written before the menu state changes below.
        fbChallangeRef.challangingFBID = m_friendFBID;
        fbChallangeRef.currentChallangeMode = m_challangeMode;
        fbChallangeRef.acceptingChallangeEntryIndex = m_challangeAcceptIndex;
        DebugUtility.Log("OnSelected " + m_challangeMode);

        m_fbFriendChallangeRef.ClearAllPanels();
        UIConstants.MenuHandler.GetInstance().RequestState(UIConstants.UIPageBase.eMenuStates.MS_FACEBOOKSENTCHALLENGE_PAGE);

    }

    void OnClick()
    {
        Debug.Log("OnClick");
        // Cells whose challenge is still pending ignore clicks; every other state opens the
        // challenge page.
        if (m_gameState != eChallengeGameState.eChallengeGameState_Pending)
        {
            OnSelected();
        }
    }


    public void OnHistoryClick()
    {
        m_historyPageRef.SetActive(true);
        // Setting this flag is what makes OnSelected ignore clicks while the history is shown.
        m_fbFriendChallangeRef.isShowingHistoryPage = true;

        FacebookHistoryAlert fbHistoryRef = m_historyPageRef.GetComponent<FacebookHistoryAlert>();

        // If the page object lacks the component, it is still shown but its fields are not filled.
        if (fbHistoryRef != null)
        {
            fbHistoryRef.fbFriendChallangeRef = m_fbFriendChallangeRef;
            fbHistoryRef.m_profile = m_profile;
            fbHistoryRef.hasWonLastGame = m_hasWonLastGame;
            fbHistoryRef.playerLastScore = m_playerLastScore;
            fbHistoryRef.oppLastScore = m_oppLastScore;
			fbHistoryRef.m_gamesWonLabel.text="total won sessions: "+m_totalGamesWon;
			fbHistoryRef.m_gamesLostLabel.text="total lost sessions: "+m_totalGamesLost;
            fbHistoryRef.UpdateButtonStats();
        }
    }




}
