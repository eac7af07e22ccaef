/*
 * Drives a popup over a FacebookFriendChallenge history view that can share the last challenge
 * result on Facebook or Twitter. The owner sets state through the write-only properties (the page
 * reference, the last result and both scores), then calls UpdateButtonStats to show or hide the
 * share buttons. Each share button formats a message from m_profile and the two scores. If no
 * session is valid it logs in first, and it switches that button to its posted text from the
 * completion callback. OnClick and BackToChallangePage both close the view by writing flags on the
 * page reference.
 */
using UnityEngine;

public class FacebookHistoryAlert : MonoBehaviour 
{
	public UILabel m_gamesWonLabel;
	public UILabel m_gamesLostLabel;
    /// <summary>
    /// Must be set through fbFriendChallangeRef before OnClick or BackToChallangePage runs, since
    /// both dereference it.
    /// </summary>
    private UIConstants.FacebookFriendChallenge m_fbFriendChallangeRef = null;
    public UIConstants.FacebookFriendChallenge fbFriendChallangeRef
    {
        set
        {
            m_fbFriendChallangeRef = value;
        }
    }

// FBINTERFACE

    public GameObject m_fbShareGO;
    public GameObject m_fbShareTextGO;
    public GameObject m_fbPostedTextGO;

    public GameObject m_twitterShareGO;
    public GameObject m_twitterShareTextGO;
    public GameObject m_twitterPostedTextGO;

    /// <summary>
    /// Its playerName is the first value in every share message built here.
    /// </summary>
    public ChallengeData m_profile;
    /// <summary>
    /// UpdateButtonStats overwrites this on every call, so a value set through canShareLastStatus
    /// lasts only until that call.
    /// </summary>
    private bool m_canShareLastStatus = false;
    public bool canShareLastStatus
    {
        set
        {
            m_canShareLastStatus = value;
        }
    }
    private bool m_hasWonLastGame = false;
    public bool hasWonLastGame
    {
        set
        {
            m_hasWonLastGame = value;
        }
    }
    private int m_playerLastScore = 0;
    public int playerLastScore
    {
        set
        {
            m_playerLastScore = value;
        }
    }
    private int m_oppLastScore = 0;
    public int oppLastScore
    {
        set
        {
            m_oppLastScore = value;
        }
    }
// FBINTERFACE
    void Awake()
    {
    }
    /// <summary>
    /// Clears both page flags and hides this object, but does not call BackFromHistoryPage.
    /// </summary>
    void OnClick()
    {
        m_fbFriendChallangeRef.isShowingHistoryPage = false;
		m_fbFriendChallangeRef.isHistoryBackPressed = false;
		gameObject.SetActive (false);
    }

    /// <summary>
    /// Both flags are written before BackFromHistoryPage is called, so they already hold their new
    /// values during that call.
    /// </summary>
    public void BackToChallangePage(bool isOnBackBtn = false)
    {
        m_fbFriendChallangeRef.isHistoryBackPressed = isOnBackBtn;
        m_fbFriendChallangeRef.isShowingHistoryPage = false;
        m_fbFriendChallangeRef.BackFromHistoryPage();

    }

    public  void UpdateButtonStats()
    {
        // Sharing needs both a win flag and a strictly higher score. For example, won with 120
        // against 90 shows the buttons, while won with 90 against 90 hides them.
        if(m_hasWonLastGame == true && m_playerLastScore > m_oppLastScore)
        {
            m_canShareLastStatus = true;
        }
        else
        {
            m_canShareLastStatus = false;
        }

        if (m_canShareLastStatus == true)
        {
            // Showing a button also resets it to its unposted text.
            m_fbShareGO.SetActive(true);
            SetFacebookSharePostedStatus(false);

            m_twitterShareGO.SetActive(true);
            SetTwitterSharePostedStatus(false);
            
        }
        else
        {
            m_fbShareGO.SetActive(false);
            m_twitterShareGO.SetActive(false);
        }
    }

    /// <summary>
    /// Resets only the share and posted texts; whether the buttons are visible is left to
    /// UpdateButtonStats.
    /// </summary>
    public void Reset()
    {
        SetTwitterSharePostedStatus(false);
        SetFacebookSharePostedStatus(false);
    }

    private void SetTwitterSharePostedStatus(bool status)
    {
        if (status == true)
        {
            m_twitterShareTextGO.SetActive(false);
            m_twitterPostedTextGO.SetActive(true);
        }
        else
        {
            m_twitterShareTextGO.SetActive(true);
            m_twitterPostedTextGO.SetActive(false);
        }
        
    }

    private void SetFacebookSharePostedStatus(bool status)
    {
        DebugUtility.Log("FBInterface : SetFacebookSharePostedStatus: " + status);
        
        if (status == true)
        {
            m_fbShareTextGO.SetActive(false);
            m_fbPostedTextGO.SetActive(true);
        }
        else
        {
            m_fbShareTextGO.SetActive(true);
            m_fbPostedTextGO.SetActive(false);
        }
    }

    public void OnFacebookBtnClick()
    {
        if (FacebookInterface.SharedInstance().isSessionValid())
        {
            string prefilledTxt = string.Format("{0} scored {1} in #Dhoom3JetSpeed, but I remain unbeaten with {2} {3}", m_profile.playerName, m_oppLastScore, m_playerLastScore, "www.studio.example/game");
            
            DebugUtility.Log("FBInterface : OnFacebookBtnClick: " + prefilledTxt);

            FacebookInterface.SharedInstance().PostMessage(prefilledTxt, OnFacebookPostSucces);
        }
        else
        {
            // The message is built inside the login callback, so it uses the scores as they are
            // when login finishes. A false result posts nothing.
            FacebookInterface.SharedInstance().login((object obj) =>
            {
                if ((bool)obj)
                {
                    string prefilledTxt = string.Format("{0} scored {1} in #Dhoom3JetSpeed, but I remain unbeaten with {2} {3}", m_profile.playerName, m_oppLastScore, m_playerLastScore, "www.studio.example/game");

                    FacebookInterface.SharedInstance().PostMessage(prefilledTxt, OnFacebookPostSucces);
                }
            });
        }
    }

    private void OnFacebookPostSucces(object obj)
    {
        SetFacebookSharePostedStatus(true);
    }

    private void ShareOnTwitter()
    {
        // Built once before any login and captured by both callbacks below.
        string shareStatus = string.Format("{0} scored {1} in #Dhoom3JetSpeed, but I remain unbeaten with {2} {3}", m_profile.playerName, m_oppLastScore, m_playerLastScore, "www.studio.example/game");

        TwitterInterface twitterInterface = TwitterInterface.SharedInstance();

        if (twitterInterface.isSessionValid())
            twitterInterface.tweetMessage(shareStatus,(object completion) =>
            {
                SetTwitterSharePostedStatus(true);
            });
        else
        {
            twitterInterface.login((object status) =>
            {
                if ((bool)status)
                {
                    twitterInterface.tweetMessage(shareStatus, (object completion) =>
                    {
                        SetTwitterSharePostedStatus(true);
                    });
                }
            });
        }
    }

    public void OnTwitterBtnClick()
    {
        // Calls ShareOnTwitter by name after 0.01 seconds, so renaming that method breaks this
        // call without a compile error.
        Invoke("ShareOnTwitter", 0.01f);
    }



}
