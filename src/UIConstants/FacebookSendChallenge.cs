/*
 * Menu page that shows the two players of a Facebook friend challenge before the race, using
 * ChallengeFriendManager.GlobalRef for roles and opponent data. On enable it fills the sender and
 * acceptor cells according to the challenge mode, and two seconds after OnEnter it refreshes both
 * photo textures. The race button switches ControlSystem to challenge mode, loads the race scene
 * and logs a per-mode counter kept in PlayerPrefs. Back, by button or Escape, goes to the main
 * menu if the result page's PlayAgain left isFromFBResultPage at 1, and otherwise to the challenge
 * list page.
 */
using UnityEngine;

namespace UIConstants
	
{
	public class FacebookSendChallenge : UIPageBase {
		public GameObject m_buttonRace;
        public SendChallengeCell m_requestSenderCell;
        public SendChallengeCell m_requestAcceptorCell;
		public override void Start ()
		
		{
			Init (eMenuStates.MS_FACEBOOKSENTCHALLENGE_PAGE, "FacebookFriendChallenge");
		}

		protected override void RegisterButtons ()
		
		{
			UIEventListener.Get (m_buttonRace).onClick += OnClickPlayButton;		
		}

		void OnClickPlayButton (GameObject button)

		
		{
			ControlSystem.SharedInstance ().Mode = GameMode.kGameModeChallenge;
			SceneLoader.LoadScene ("ChunkTestBed");
			AudioManager.SharedInstance.PlaySFX ("Button");

            ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;

            // Only Send and Accept modes are counted; any other mode starts the race without
            // logging.
            if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Send)
			{
				// The counter is read and then stored plus one, and GetRange gets the value from
				// before the increment. With 3 stored, the key becomes 4 and the range for 3 is
				// logged. A missing key reads as 0.
				int sendCount = PlayerPrefs.GetInt("FBAcceptSend");
				PlayerPrefs.SetInt("FBAcceptSend", sendCount + 1);
				// Cleared first so this key is the only entry sent with the event.
				FlurryInterface.FlurryDict.Clear ();

				FlurryInterface.FlurryDict.Add("Send",FlurryInterface.SharedInstance.GetRange(sendCount));
				FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.FacebookChallenge,FlurryInterface.FlurryDict);
			}
            else if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
			{
				int acceptCount = PlayerPrefs.GetInt("FBAcceptChallenge");
				PlayerPrefs.SetInt ("FBAcceptChallenge", acceptCount + 1);
				FlurryInterface.FlurryDict.Clear ();
				FlurryInterface.FlurryDict.Add("Accept",FlurryInterface.SharedInstance.GetRange(acceptCount));
				FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.FacebookChallenge,FlurryInterface.FlurryDict);

			}


		}

        public override void Update()
        {
            
            // Escape is handled before base.Update runs for this frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                RequestPageOnBackButton();
                
            }
            base.Update();
        }

        protected override void OnBackButtonClick(GameObject go)
        {
            RequestPageOnBackButton();
        }

        public void RequestPageOnBackButton()
        {
            // Defaults to 0 when the key is missing, which leads to the challenge page route.
            int isFromFBResultPage = PlayerPrefs.GetInt("isFromFBResultPage",0);


            if (isFromFBResultPage == 1)
            {
                MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
            }
            else
            {
                MenuHandler.GetInstance().RequestState(eMenuStates.MS_FACEBOOKCHALLENGE_PAGE);
            }

            // Reset after either route, so the flag affects only one back press.
            PlayerPrefs.SetInt("isFromFBResultPage" , 0);
            AudioManager.SharedInstance.PlaySFX("Button");
        }

        public override void OnEnter()
        {

            base.OnEnter();

            // force UpdateViews call after 2 seconds because we need to render the texture once outside the viewport...
            // to load the renderer properly on main thread for proper UV mapping...
            Invoke("UpdateViews", 2f);
        }

        void OnEnable()
        {

            ChallengeFriendManager challengeFriendManager = ChallengeFriendManager.GlobalRef;

            // Returns early if there is no manager or the mode is unknown, leaving the cells as
            // they were.
            if (challengeFriendManager == null || challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_UnKnown)
            {
                return;
            }
            FacebookUser profile = FacebookInterface.SharedInstance().loggedInUser;

            // Send mode: the local user is the sender with score 0 and "play", and the challenged
            // friend is looked up in sendingDict by challangingFBID.
            if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Send)
            {
                m_requestSenderCell.m_nameLabel.text = Utility.GetTrimmedName(profile.m_name, 8);
                m_requestSenderCell.m_photoTexture.photoID = profile.m_id;
                m_requestSenderCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                m_requestSenderCell.m_playLabel.text = "play";
                m_requestSenderCell.m_photoTexture.hasStartedFetchingTexture = false;
                m_requestSenderCell.m_photoTexture.FetchImage();

                m_requestSenderCell.m_scoreLabel.text = "  score 0";

                // The acceptor cell is filled only when sendingDict has entries; otherwise it
                // keeps its previous contents.
                if (challengeFriendManager.sendingDict != null && challengeFriendManager.sendingDict.Count > 0)
                {

                    //Invite request's
                    ChallengeData data = challengeFriendManager.sendingDict[challengeFriendManager.challangingFBID];
                    m_requestAcceptorCell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);
                    m_requestAcceptorCell.m_photoTexture.photoID = data.playerFBID;
                    m_requestAcceptorCell.m_photoTexture.hasStartedFetchingTexture = false;
                    m_requestAcceptorCell.m_playLabel.text = "yet to play";
                    m_requestAcceptorCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                    m_requestAcceptorCell.m_scoreLabel.text = string.Empty;
                    m_requestAcceptorCell.m_photoTexture.FetchImage();
                }
            }
            else if (challengeFriendManager.currentChallangeMode == eChallengeMode.eChallengeMode_Accept)
            {
                m_requestAcceptorCell.m_nameLabel.text = Utility.GetTrimmedName(profile.m_name, 8);
                m_requestAcceptorCell.m_photoTexture.photoID = profile.m_id;
                m_requestAcceptorCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                m_requestAcceptorCell.m_photoTexture.hasStartedFetchingTexture = false;
                m_requestAcceptorCell.m_photoTexture.FetchImage();
                m_requestAcceptorCell.m_playLabel.text = "yet to play";
                m_requestAcceptorCell.m_scoreLabel.text = " ";

                Debug.Log("currentChallangeMode text " + m_requestAcceptorCell.m_playLabel.text);

                if (challengeFriendManager.acceptRequestList != null && challengeFriendManager.acceptRequestList.Count > 0)
                {
                    ChallengeData data = challengeFriendManager.acceptRequestList[challengeFriendManager.acceptingChallangeEntryIndex];

                    m_requestSenderCell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);
                    m_requestSenderCell.m_photoTexture.photoID = data.playerFBID;
                    m_requestSenderCell.m_photoTexture.hasStartedFetchingTexture = false;
                    m_requestSenderCell.m_playLabel.text = "played";
                    m_requestSenderCell.m_scoreLabel.text = "  score " + data.challengeScore.ToString();
                    m_requestSenderCell.m_photoTexture.SetTexureDimension(88, 88, 5);
                    m_requestSenderCell.m_photoTexture.FetchImage();

                }
            }
        }

        /// <summary>
        /// OnEnter calls this by name through Invoke, so renaming it breaks that call without a
        /// compile error. A cell is refreshed only if its photo texture reference is set.
        /// </summary>
        void UpdateViews()
        {
            if (m_requestSenderCell.m_photoTexture)
            {
                m_requestSenderCell.m_photoTexture.Refresh();
            }

            if (m_requestAcceptorCell.m_photoTexture)
            {
                m_requestAcceptorCell.m_photoTexture.Refresh();
            }

        }

	}
}
