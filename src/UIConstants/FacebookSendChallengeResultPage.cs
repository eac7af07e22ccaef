/*
 * Menu page shown after a challenge race. On each OnEnter it decides whether the share buttons
 * appear, fills the two player cells from ChallengeFriendManager.GlobalRef and shows the outcome.
 * In Accept mode it reports the game and finishes the session at once. In other modes it opens the
 * result alert: Yes calls SendRequest to report and finish, and No or Escape calls PlayAgain to
 * finish and go back to the challenge page. While the alert is up, m_isShowingAlert blocks back
 * navigation and both share buttons.
 */
using UnityEngine;

namespace UIConstants
	
{
	public class FacebookSendChallengeResultPage : UIPageBase {
		
        public ChallengeResultCell m_requestSenderCell;
        public ChallengeResultCell m_requestAcceptorCell;
        public UILabel m_gameStateLabel;
        public GameObject m_vsLabelGO;
        public GameObject m_requestStatusLabelGO;
        public GameObject m_facebookResultAlertGO;


        //FBInterFaces
        public GameObject m_fbShareGO;
        public GameObject m_fbShareTextGO;
        public GameObject m_fbPostedTextGO;

        public GameObject m_twitterShareGO;
        public GameObject m_twitterShareTextGO;
        public GameObject m_twitterPostedTextGO;

        /// <summary>
        /// The three fields below are filled by UpdateButtonStats in Accept mode and read by both
        /// share messages.
        /// </summary>
        private bool m_canShareLastStatus = false;
        private int m_challengedScore = 0;
        private string m_oppName;
        //FBInterFaces



        private bool m_hasShownPlayerInfo;
        /// <summary>
        /// True while the result alert is shown. Escape, the back button and both share buttons do
        /// nothing until SendRequest or PlayAgain clears it.
        /// </summary>
        private bool m_isShowingAlert = false;

        public GameObject m_adloadindicator;
        /// <summary>
        /// Set by ViewResults when an AdMob ad may be shown. Update then hides the load indicator
        /// once AdMobiManager stops checking.
        /// </summary>
        private bool m_isShowingAdMob;
		public override void Start ()
		{

			Init (eMenuStates.MS_FACEBOOKSENTCHALLENGERESULT_PAGE, "facebook friend challenge");
		
            m_hasShownPlayerInfo = false;
        }

        public override void Update()
        {
            if (m_isShowingAdMob && !AdMobiManager.isCheckingForAdMobShow)
            {
                m_adloadindicator.SetActive(false);
                m_isShowingAdMob = false;
            }

            // Escape is ignored here while the alert is open; at that time the alert's own No
            // handler responds to Escape.
            if (Input.GetKeyDown(KeyCode.Escape) && m_isShowingAlert == false)
            {
                RequestPageOnBackButton();

            }
            base.Update();
        }


		public override void OnEnter ()
		{
            // Cleared before base.OnEnter so a flag left from an earlier visit cannot block this
            // one; non-Accept modes set it again below.
            m_isShowingAlert = false;
			base.OnEnter ();
            m_vsLabelGO.SetActive(false);
            m_requestStatusLabelGO.SetActive(false);

            ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;

            // Share state is decided before the cells are filled. In Accept mode it reads the
            // challenger from acceptRequestList.
            UpdateButtonStats();


            ViewResults();

            if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
            {
                m_facebookResultAlertGO.SetActive(false);
                // send score to server
                {
                    // The report and session finish run only on the first entry in Accept mode.
                    if (m_hasShownPlayerInfo == false)
                    {
                        challengeFriendManager.OnGameComplete();
                        m_hasShownPlayerInfo = true;


                        ControlSystem.SharedInstance().OnSessionFinished();
                        ControlSystem.SharedInstance().ResetAfterSession();
                    }
                }
            }
            else
            {
                // In other modes the report waits for the alert's Yes button, which calls
                // SendRequest.
                m_isShowingAlert = true;
                m_facebookResultAlertGO.SetActive(true);
            }

		}

        protected override void OnBackButtonClick(GameObject go)
        {
            RequestPageOnBackButton();
        }

        public void RequestPageOnBackButton()
        {
            // Back navigation is refused while the alert is shown.
            if (m_isShowingAlert == true)
            {
                return;
            }

            MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
            AudioManager.SharedInstance.PlaySFX("Button");
            m_vsLabelGO.SetActive(false);
            m_requestStatusLabelGO.SetActive(false);
        }

        private void ViewResults()
        {
            // The ad check and GameStateChanged run before the mode check, so they happen even
            // when the manager is missing or the mode is unknown.
            if (AdsInterface.SharedInstance().CanShowAd(eAdsType.AdMob))
            {
                m_isShowingAdMob = true;
                m_adloadindicator.SetActive(true);
            }
            else
            {
                m_adloadindicator.SetActive(false);
            }

            AdsInterface.SharedInstance().GameStateChanged(eGameState.ResultScreen);
            ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;

            if (challengeFriendManager == null || challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_UnKnown)
            {
                return;
            }


            FacebookUser profile = FacebookInterface.SharedInstance().loggedInUser;

            // Send mode: the local user is the sender with myScore, and the challenged friend from
            // sendingDict shows "Waiting..." instead of a score.
            if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Send)
            {
                m_requestSenderCell.m_nameLabel.text = Utility.GetTrimmedName(profile.m_name, 8);
                m_requestSenderCell.m_photoTexture.photoID = profile.m_id;
                m_requestSenderCell.m_scoreLabel.text = "  SCORE " + challengeFriendManager.myScore.ToString();

                m_requestSenderCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                m_requestSenderCell.m_photoTexture.FetchImage();

                if (challengeFriendManager.sendingDict != null && challengeFriendManager.sendingDict.Count > 0)
                {

                    //Invite request's
                    ChallengeData data = challengeFriendManager.sendingDict[challengeFriendManager.challangingFBID];
                    m_requestAcceptorCell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);
                    m_requestAcceptorCell.m_photoTexture.photoID = data.playerFBID;
                    m_requestAcceptorCell.m_scoreLabel.text = "  Waiting...";

                    m_requestAcceptorCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                    m_requestAcceptorCell.m_photoTexture.FetchImage();

                }
            }
            else if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
            {
                // Accept mode shows the vs and status labels. The local user fills the acceptor
                // cell and the challenger fills the sender cell.
                m_vsLabelGO.SetActive(true);
                m_requestStatusLabelGO.SetActive(true);

                m_requestAcceptorCell.m_nameLabel.text = Utility.GetTrimmedName(profile.m_name, 8);
                m_requestAcceptorCell.m_photoTexture.photoID = profile.m_id;
                m_requestAcceptorCell.m_scoreLabel.text = "  SCORE " + challengeFriendManager.myScore.ToString();
                m_requestAcceptorCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                m_requestAcceptorCell.m_photoTexture.FetchImage();


                if (challengeFriendManager.acceptRequestList != null && challengeFriendManager.acceptRequestList.Count > 0)
                {
                    ChallengeData data = challengeFriendManager.acceptRequestList[challengeFriendManager.acceptingChallangeEntryIndex];

                    m_requestSenderCell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);
                    m_requestSenderCell.m_photoTexture.photoID = data.playerFBID;

                    m_requestSenderCell.m_scoreLabel.text = "  SCORE " + data.challengeScore.ToString();


                    m_requestSenderCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                    m_requestSenderCell.m_photoTexture.FetchImage();

                    // Equal scores give DRAW. For example, myScore 1200 against challengeScore 900
                    // gives YOU WON, and 900 against 1200 gives YOU LOST.
                    if (challengeFriendManager.myScore == data.challengeScore)
                    {
                        m_gameStateLabel.text = "DRAW";
                    }
                    else if (challengeFriendManager.myScore > data.challengeScore)
                    {
                        m_gameStateLabel.text = "YOU WON";
                    }
                    else
                    {
                        m_gameStateLabel.text = "YOU LOST";
                    }

                }
            }
        }

        void UpdateViews()
        {
            // Each cell's photo is refreshed only when its texture reference is set.
            if (m_requestSenderCell.m_photoTexture)
            {
                m_requestSenderCell.m_photoTexture.Refresh();
            }

            if (m_requestAcceptorCell.m_photoTexture)
            {
                m_requestAcceptorCell.m_photoTexture.Refresh();
            }
        }

        /// <summary>
        /// Alert Yes path. It always closes the alert. On the first call only, it shows the vs
        /// labels with "challenge sent", reports the game to the manager and finishes the session.
        /// </summary>
        public void SendRequest()
        {
            m_isShowingAlert = false;
            m_facebookResultAlertGO.SetActive(false);
            if (m_hasShownPlayerInfo == false)
            {
                ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;
                
                m_vsLabelGO.SetActive(true);
                m_requestStatusLabelGO.SetActive(true);
                m_gameStateLabel.text = "challenge sent";


                challengeFriendManager.OnGameComplete();
                m_hasShownPlayerInfo = true;

                ControlSystem.SharedInstance().OnSessionFinished();
                ControlSystem.SharedInstance().ResetAfterSession();
            }
        }

        /// <summary>
        /// Alert No path. It finishes and resets the session without checking m_hasShownPlayerInfo,
        /// then sets isFromFBResultPage to 1 so the back action on FacebookSendChallenge goes to
        /// the main menu.
        /// </summary>
        public void PlayAgain()
        {
            ControlSystem.SharedInstance().OnSessionFinished();
            ControlSystem.SharedInstance().ResetAfterSession();

            m_isShowingAlert = false;
            PlayerPrefs.SetInt("isFromFBResultPage" , 1);
            m_facebookResultAlertGO.SetActive(false);
           
            MenuHandler.GetInstance().RequestState(eMenuStates.MS_FACEBOOKSENTCHALLENGE_PAGE);
            
        }


//FBInterface

        public void UpdateButtonStats()
        {
            // Sharing is offered only in Accept mode when myScore is strictly higher. For example,
            // 1200 against 900 shows both buttons, while 900 against 900 hides them. The
            // opponent's name and score are stored for the share messages.
            ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;
            if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
            {
                ChallengeData data = challengeFriendManager.acceptRequestList[challengeFriendManager.acceptingChallangeEntryIndex];
                m_challengedScore = data.challengeScore;
                m_oppName = data.playerName;

                if(challengeFriendManager.myScore > m_challengedScore)
                {
                    m_canShareLastStatus = true;
                }
                else
                {
                    m_canShareLastStatus = false;
                }

            }
            else
            {
                m_canShareLastStatus = false;
            }

            // Showing the buttons also resets both to their unposted text.
            if (m_canShareLastStatus == true)
            {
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
        /// True shows the posted text and hides the share text; false does the reverse.
        /// </summary>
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
            // Ignored while the result alert is open.
            if (m_isShowingAlert == true)
            {
                return;
            }
            FacebookUser user = FacebookInterface.SharedInstance().loggedInUser;
            ChallengeFriendManager cManager = ChallengeFriendManager.GlobalRef;
            if (FacebookInterface.SharedInstance().isSessionValid())
            {
                string prefilledTxt = string.Format("I just beat {0}'s Challenge in #Dhoom3JetSpeed with a Score of {1} vs. {2} {3}", m_oppName, cManager.myScore, m_challengedScore, "www.studio.example/game");

                DebugUtility.Log("FBInterface : OnFacebookBtnClick: " + prefilledTxt);

                FacebookInterface.SharedInstance().PostMessage(prefilledTxt, OnFacebookPostSucces);
            }
            else
            {
                // With no valid session, login runs first. The message is built inside the
                // callback from the fields as they are when login finishes, and a false result
                // posts nothing.
                FacebookInterface.SharedInstance().login((object obj) =>
                {
                    if ((bool)obj)
                    {
                        string prefilledTxt = string.Format("I just beat {0}'s Challenge in #Dhoom3JetSpeed with a Score of {1} vs. {2} {3}", m_oppName, cManager.myScore, m_challengedScore, "www.studio.example/game");

                        FacebookInterface.SharedInstance().PostMessage(prefilledTxt, OnFacebookPostSucces);
                    }
                });
            }
        }

        /// <summary>
        /// Called by FacebookInterface after PostMessage; it marks the Facebook button as posted.
        /// </summary>
        private void OnFacebookPostSucces(object obj)
        {
            SetFacebookSharePostedStatus(true);
        }

        private void ShareOnTwitter()
        {
            TwitterInterface twitterInterface = TwitterInterface.SharedInstance();
            long myMaxScore = ControlSystem.SharedInstance().GetSessionScore();
            FacebookUser user = FacebookInterface.SharedInstance().loggedInUser;

            ChallengeFriendManager cManager = ChallengeFriendManager.GlobalRef;
            // Built once before any login and captured by both callbacks below.
            string shareStatus = string.Format("I just beat {0}'s Challenge in #Dhoom3JetSpeed with a Score of {1} vs. {2} {3}", m_oppName, cManager.myScore, m_challengedScore, "www.studio.example/game");

            if (twitterInterface.isSessionValid())
            {
                // Any completion value marks the tweet as posted; its contents are not checked.
                twitterInterface.tweetMessage(shareStatus, (object completion) =>
                {
                    SetTwitterSharePostedStatus(true);
                });
            }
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
            if(m_isShowingAlert == true)
            {
                return;
            }

            // Calls ShareOnTwitter by name after 0.01 seconds, so renaming that method breaks this
            // call without a compile error.
            Invoke("ShareOnTwitter", 0.01f);
        }
    }
}
