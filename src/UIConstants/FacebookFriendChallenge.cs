/*
 * Lists the player's sent Facebook challenges and pending received ones in two scroll grids. On
 * entry it shows loading spinners and, with a valid Facebook session, asks ChallengeFriendManager
 * for data; without one it shows a login alert. The manager's completion events only set flags,
 * and the next Update rebuilds the matching grid from sendingDict or acceptRequestList, merging a
 * friend's received-side record into the sent cell. Arrow buttons step each panel by 135 units
 * with a spring, and Update picks which arrows show from the panel's offset against its recorded
 * start. Leaving is blocked while the history page or login alert is up.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace UIConstants
{
    public class FacebookFriendChallenge : UIPageBase
    {
        public GameObject m_sendChallengeScrollCell;
        public GameObject m_acceptChallengeScrollCell;
        public GameObject m_sendFriendGrid;
        public GameObject m_acceptFriendGrid;
        public GameObject m_historyPageRef;
        /// <summary>
        /// Set by the completion handlers and cleared at the end of the matching rebuild, so grids
        /// are rebuilt in Update on the next frame, not inside the event callback.
        /// </summary>
        private bool m_updateSendingListView;
        private bool m_updateAcceptingListView;
        /// <summary>
        /// Cells of the current grids. They are recreated on each rebuild that has data and cleared
        /// by ClearAllPanels; m_sendingList stays null until sendingDict has once had an entry.
        /// </summary>
        private List<ChallengeFriendGridCell> m_sendingList ;
        private List<ChallengeFriendGridCell> m_acceptingList ;
        public  GameObject m_sendChallengebuttonUp ;
        public  GameObject m_sendChallengebuttonDown ;
        public  GameObject m_acceptChallengebuttonUp ;
        public  GameObject m_acceptChallengebuttonDown ;
        public UIScrollView m_scrollView ;
        public UIScrollView m_scrollViewacceptchallenge ;
        /// <summary>
        /// Sent panel's y recorded after its last rebuild; the arrow limits in the click handlers
        /// and the arrow bands in Update are measured from it.
        /// </summary>
        private float m_initialposY ;
        /// <summary>
        /// Spring target y, shared by all four arrow handlers and recomputed from the panel's
        /// current y on each click.
        /// </summary>
        private float SpringPanely;
        /// <summary>
        /// Sent grid child count minus 4. With 6 children it is 2, so Up is accepted at offsets 0,
        /// 135 and 270 (all below 280), allowing steps up to 405.
        /// </summary>
        private int m_totalelement;
        /// <summary>
        /// True while a spring runs. Each arrow handler sets it and only EnableClickButton, hooked
        /// to the spring's onFinished, clears it, so clicks during a move are ignored; one flag
        /// serves both panels.
        /// </summary>
        private bool m_isScrolling = false;
        public GameObject m_panel ;
        public GameObject m_sendCgrid;
        public GameObject m_acceptCgrid;
        private float m_initialposYacceptchallenge ;
        private int m_totalelementacceptchallenge;
        public GameObject m_panelacceptchallenge ;
        public GameObject m_noChallangesRecived;
        /// <summary>
        /// While true, RequestPageOnBackButton returns at once; set through the property and reset
        /// to false by OnEnter.
        /// </summary>
        private bool m_isShowingHistoryPage;
        public bool isShowingHistoryPage { set { m_isShowingHistoryPage = value; } get { return m_isShowingHistoryPage; } }
        public GameObject m_boatloadingSendChallenge;
        private bool b_rotateloadingPageSendChallenge;
        public GameObject m_boatloadingAcceptChallenge;
        private bool b_rotateloadingPageAcceptChallenge;
        public GameObject m_facebookLogInAlertGO;
        /// <summary>
        /// Blocks Escape in Update while the alert raised by Load is up; cleared by OnEnter and
        /// GetChallengeData.
        /// </summary>
        private bool m_isShowingLoginAlert;
        /// <summary>
        /// Blocks Escape in Update; set through the property and cleared 0.3 seconds after
        /// BackFromHistoryPage.
        /// </summary>
        private bool m_isHistoryBackPressed;
        public bool isHistoryBackPressed { set { m_isHistoryBackPressed = value; } get { return m_isHistoryBackPressed; } }
        private bool m_hasGotAccepterList;
        private bool m_isInFCPage;
		public override void Start () 
        {
            // These static events are removed again in OnDestroy; without that, the events would
            // keep calling handlers of a destroyed page.
            ChallengeFriendManager.OnChallengeFriendDataFetchComplete  += OnChallangeFriendDataFetch ;
            ChallengeFriendManager.OnReceiveAcceptRequestDataFetchComplete += OnReceiveAcceptRequestDataFetch;
            ChallengeFriendManager.OnNotLoggedinToFacebook += OnFBLoginFailed;
            Init(UIPageBase.eMenuStates.MS_FACEBOOKCHALLENGE_PAGE, "challenge");
            Debug.Log("FBChallange ADDING CELLS");
		}

        protected override void OnBackButtonClick(GameObject go)
        {
            RequestPageOnBackButton();
        }

        public void RequestPageOnBackButton()
        {
            // Back is ignored while the history page or the login alert is showing.
            // OnFBLoginFailed also routes here, so a login failure with the alert active does not
            // leave the page.
            if (m_isShowingHistoryPage)
            {
                return;
            }
            else if (m_facebookLogInAlertGO.activeSelf)
            {
                return;
            }

            ClearAllPanels();
            MenuHandler.GetInstance().RequestState(UIPageBase.eMenuStates.MS_MAIN_MENU);
            AudioManager.SharedInstance.PlaySFX("Button");
        }

        public void ClearAllPanels()
        {
            // Destroy takes effect at the end of the frame, so until then the old children still
            // count in transform.childCount; the lists are emptied right away.
            foreach (Transform child in m_sendFriendGrid.transform)
                GameObject.Destroy(child.gameObject);
            if (m_sendingList != null && m_sendingList.Count > 0)
            {
                m_sendingList.Clear();
            }

            foreach (Transform child in m_acceptFriendGrid.transform)
                GameObject.Destroy(child.gameObject);
            if (m_acceptingList != null && m_acceptingList.Count > 0)
            {
                m_acceptingList.Clear();
            }
        }


        protected override void RegisterButtons()
        {
            UIEventListener.Get(m_sendChallengebuttonUp).onClick += OnClickendChallengebuttonUp;
            UIEventListener.Get(m_sendChallengebuttonDown).onClick += OnClickmsendChallengebuttonDown;
            UIEventListener.Get(m_acceptChallengebuttonUp).onClick += OnClickacceptChallengebuttonUp;
            UIEventListener.Get(m_acceptChallengebuttonDown).onClick += OnClickacceptChallengebuttonDown;
            
        }

        private void OnClickendChallengebuttonUp(GameObject button)
        {
            // Steps the sent panel up 135 units when no spring is running and y is below start +
            // m_totalelement * 135 + 10. The x target is always 10.
            if (m_panel.transform.localPosition.y < (m_initialposY + (m_totalelement * 135) + 10 )&& m_isScrolling  == false)
            {
                SpringPanely = m_panel.transform.localPosition.y;
                SpringPanely += 135;
                SpringPanel.Begin (m_panel,new Vector3(10, SpringPanely, 0), 10).onFinished =  EnableClickButton;
                m_isScrolling = true ;
            }
		}
		
		private void OnClickmsendChallengebuttonDown(GameObject button)
        {
            // Accepted whenever y is above start - 10, including at the start position itself,
            // which moves the panel to start - 135.
            if (m_panel.transform.localPosition.y > m_initialposY - (10)&& m_isScrolling  == false)
            {
                SpringPanely = m_panel.transform.localPosition.y;
                SpringPanely -= 135;
                SpringPanel.Begin(m_panel, new Vector3(10, SpringPanely, 0), 10).onFinished = EnableClickButton;
                m_isScrolling = true;
            }
        }

        private void OnClickacceptChallengebuttonUp(GameObject button)
		{
            // Same as the sent Up handler for the received panel; m_isScrolling and SpringPanely
            // are shared, so a running spring on either panel blocks both.
            if (m_panelacceptchallenge.transform.localPosition.y < (m_initialposYacceptchallenge + (m_totalelementacceptchallenge * 135) + 10) && m_isScrolling == false)
            {
                SpringPanely = m_panelacceptchallenge.transform.localPosition.y;
                SpringPanely += 135;
                SpringPanel.Begin(m_panelacceptchallenge, new Vector3(10, SpringPanely, 0), 10).onFinished = EnableClickButton;
                m_isScrolling = true;
            }
        }
		
		private void OnClickacceptChallengebuttonDown(GameObject button)
        {
            // Same lower bound as the sent Down handler, measured from the received panel's start.
            if (m_panelacceptchallenge.transform.localPosition.y > m_initialposYacceptchallenge - (10) && m_isScrolling == false)
            {
                SpringPanely = m_panelacceptchallenge.transform.localPosition.y;
                SpringPanely -= 135;
                SpringPanel.Begin(m_panelacceptchallenge, new Vector3(10, SpringPanely, 0), 10).onFinished = EnableClickButton;
                m_isScrolling = true;
            }
        }

        /// <summary>
        /// Called after each sent-grid rebuild. With three or fewer children the Up arrow, the
        /// scroll view and snapping are off; with more they are on. Down always starts hidden, and
        /// the start y and extra count are re-recorded from the panel's current position before the
        /// grid is repositioned and the scroll view reset.
        /// </summary>
        void UpdateSendRequestPanel()
        {
            if (m_sendCgrid.transform.childCount <= 3)    
            {
                m_sendChallengebuttonUp.SetActive(false);			
				m_scrollView.enabled = false;
            }
            else
            {
                m_sendChallengebuttonUp.SetActive(true);
				m_scrollView.enabled = true;
            }
			m_sendChallengebuttonDown.SetActive(false);
            // Example: 7 children give 3. With 2 children it is -2, which puts the Up limit at
            // start - 260, but the Up arrow is hidden in that case.
            m_totalelement = m_sendCgrid.transform.childCount - 4;
            m_initialposY = m_panel.transform.localPosition.y;
            if (m_sendCgrid.transform.childCount > 3)//Condition to enable snapping 
            {
                m_sendCgrid.GetComponent<UICenterOnChildForGems>().enabled = true;
            }
            else
            {
                m_sendCgrid.GetComponent<UICenterOnChildForGems>().enabled = false;
            }
            m_sendFriendGrid.GetComponent<UIGrid>().Reposition();
			m_scrollView.ResetPosition();
        }

        /// <summary>
        /// Mirror of UpdateSendRequestPanel for received challenges, counting m_acceptCgrid
        /// children but toggling the snapping component on m_acceptFriendGrid.
        /// </summary>
        void UpdateAcceptRequestPanel()
        {
			
            if (m_acceptCgrid.transform.childCount <= 3)      
            {
                m_acceptChallengebuttonUp.SetActive(false);
				m_scrollViewacceptchallenge.enabled = false;
            }
            else
            {
                m_acceptChallengebuttonUp.SetActive(true);
				m_scrollViewacceptchallenge.enabled = true;
            }
			m_acceptChallengebuttonDown.SetActive(false);
            m_totalelementacceptchallenge = m_acceptCgrid.transform.childCount - 4;
            m_initialposYacceptchallenge = m_panelacceptchallenge.transform.localPosition.y;
			print("m_initialposYacceptchallenge"+m_initialposYacceptchallenge);
            if (m_acceptCgrid.transform.childCount > 3)//Condition to enable snapping 
            {
                m_acceptFriendGrid.GetComponent<UICenterOnChildForGems>().enabled = true;
            }
            else
            {
                m_acceptFriendGrid.GetComponent<UICenterOnChildForGems>().enabled = false;
            }
            m_acceptFriendGrid.GetComponent<UIGrid>().Reposition();
			m_scrollViewacceptchallenge.ResetPosition();
        }

        private void EnableClickButton()
        {
            m_isScrolling = false;
        }

        public override void OnEnter()
        {
            // Flags, alert, the no-challenges label and all arrows are reset before Load, because
            // Load may turn the login alert back on.
            m_isInFCPage = true;
            m_hasGotAccepterList = false;
            m_noChallangesRecived.SetActive(false);
            m_facebookLogInAlertGO.SetActive(false);
            m_isShowingLoginAlert = false;
            Debug.Log("FBChallange OnEnter");
            base.OnEnter();
            m_sendChallengebuttonDown.SetActive(false);
            m_sendChallengebuttonUp.SetActive(false);
            m_acceptChallengebuttonUp.SetActive(false);
            m_acceptChallengebuttonDown.SetActive(false);
            Load();
            m_isShowingHistoryPage = false;
            // Spinners show until the matching completion handler hides each one.
            m_boatloadingSendChallenge.SetActive(true);
            b_rotateloadingPageSendChallenge = true;
            m_boatloadingAcceptChallenge.SetActive(true);
            b_rotateloadingPageAcceptChallenge = true;
            m_isHistoryBackPressed = false;
        }

        private void Load()
        {
            Debug.Log("FBChallange GetChallangeData");
			// Without a valid session no request is made; GetChallengeData is the public way to
			// hide the alert and request again.
			if(FacebookInterface.SharedInstance().isSessionValid())
			{
				ChallengeFriendManager.SharedInstance().GetChallangeData(true);
			}
			else
			{
				m_facebookLogInAlertGO.SetActive(true);
                m_isShowingLoginAlert = true;
 
			}
        }

        private void CheckNetworkReachability(Action<bool> completionHandler)
        {
             // Runs IsNetworkReachable on this page, so the check stops if this object is disabled
             // or destroyed.
             StartCoroutine(IsNetworkReachable(completionHandler));
        }

        private IEnumerator IsNetworkReachable(Action<bool> completionHandler)
        {
            ServerInterface server = ServerInterface.SharedInstance();
            // Waits for the server's own check coroutine to finish, so m_IsNetworkAvailable is
            // read only afterwards; the handler is called exactly once with false or true.
            yield return server.StartCoroutine(server.checkIfNetworkIsAvailable());
            if (server.m_IsNetworkAvailable == false)
            {
                completionHandler(false);
                yield break;
            }
            completionHandler(true);
            yield return null;
        }

        public override void OnExit()
        {
            base.OnExit();
            m_isInFCPage = false;
        }
       
        public override void Update()
        {
            // Per frame: rebuilds any grid whose data has arrived, handles Escape, spins both
            // loaders and sets the arrow buttons from the panel offsets.
            base.Update();
            if (m_updateSendingListView == true)
            {
                UpdateSendingListView();
            }

            if (m_updateAcceptingListView == true)
            {
                m_hasGotAccepterList = true;
                // Each time received data arrives, GetSendChallanges is requested before the
                // received grid is rebuilt; the flag is cleared inside UpdateAcceptingListView.
                ChallengeFriendManager.SharedInstance().GetSendChallanges();
                UpdateAcceptingListView();
            }


            // The history and login flags stop Escape from leaving the page while they are up.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (m_isHistoryBackPressed == false && m_isShowingLoginAlert == false)
                {
                    RequestPageOnBackButton();
                }
            }

            // Turns each loader around its own position at 200 degrees per second, scaled by frame
            // time.
            m_boatloadingSendChallenge.transform.RotateAround(m_boatloadingSendChallenge.transform.position, -Vector3.forward, 200.0f * Time.deltaTime);
            m_boatloadingAcceptChallenge.transform.RotateAround(m_boatloadingAcceptChallenge.transform.position, -Vector3.forward, 200.0f * Time.deltaTime);
				// Sent arrows by band, for n > 3 children and offset d = y - start: d > 135(n-3) -
				// 10 shows only Down, 125 < d < 135(n-3) - 10 shows both, d < 10 shows only Up,
				// and between 10 and 125 nothing changes. Example n = 5: d = 135 shows both, d =
				// 270 (past 260) only Down.
				if(m_sendCgrid.transform.childCount > 3  && m_panel.transform.gameObject != null)
				{
					if(m_panel.transform.localPosition.y > m_initialposY + 135 *((m_sendCgrid.transform.childCount)-3)-10)
					{
						m_sendChallengebuttonUp.SetActive(false);
						m_sendChallengebuttonDown.SetActive(true);
					}
				}
			
				if(m_sendCgrid.transform.childCount > 3  && m_panel.transform.gameObject != null)
				{
					if(m_panel.transform.localPosition.y > m_initialposY + 125f)
					{
					 if(m_panel.transform.localPosition.y < m_initialposY+135*((m_sendCgrid.transform.childCount)-3)-10)
						{
						
							m_sendChallengebuttonDown.SetActive(true);
							m_sendChallengebuttonUp.SetActive(true);
						}
					}
				}
				
				if(m_sendCgrid.transform.childCount >3  && m_panel.transform.gameObject != null)
				{
					if(m_panel.transform.localPosition.y < m_initialposY + 10f)
					{
						m_sendChallengebuttonUp.SetActive(true);
						m_sendChallengebuttonDown.SetActive(false);
					}
				}
			
				// Same three bands for the received panel, measured from
				// m_initialposYacceptchallenge with the received child count.
				if(m_acceptCgrid.transform.childCount > 3  && m_panelacceptchallenge.transform.gameObject != null)
				{
					if(m_panelacceptchallenge.transform.localPosition.y > m_initialposYacceptchallenge + 135 *((m_acceptCgrid.transform.childCount)-3)-10)
					{
						m_acceptChallengebuttonUp.SetActive(false);
						m_acceptChallengebuttonDown.SetActive(true);
					}
				}
				
				if(m_acceptCgrid.transform.childCount > 3  && m_panelacceptchallenge.transform.gameObject != null)
				{
					// The both-arrows band starts at 125, as for sent challenges, so one step up
					// (135) shows Down.
					if(m_panelacceptchallenge.transform.localPosition.y > m_initialposYacceptchallenge + 125f)
					{
					if(m_panelacceptchallenge.transform.localPosition.y < m_initialposYacceptchallenge+135*((m_acceptCgrid.transform.childCount)-3)-10)
						{
							
							m_acceptChallengebuttonDown.SetActive(true);
							m_acceptChallengebuttonUp.SetActive(true);
						}
					}
				}
				
				if(m_acceptCgrid.transform.childCount > 3  && m_panelacceptchallenge.transform.gameObject != null)
				{
					// At or near the start only Up shows, matching Down being hidden by
					// UpdateAcceptRequestPanel.
					if(m_panelacceptchallenge.transform.localPosition.y < m_initialposYacceptchallenge+ 10)
					{
						m_acceptChallengebuttonUp.SetActive(true);
						m_acceptChallengebuttonDown.SetActive(false);
					}
				}



        }

        private void OnChallangeFriendDataFetch()
        {
            bool dontloadAlert;


            // Hides the sent spinner; with an empty sendingDict it also opens the
            // send-challenge-friend alert state. Both paths set the flag, leaving the grid rebuild
            // to the next Update.
            m_boatloadingSendChallenge.SetActive(false);
             b_rotateloadingPageSendChallenge= false;
            Debug.Log("FBChallange : OnChallangeFriendDataFetch");
            dontloadAlert = false;
            if (ChallengeFriendManager.SharedInstance().sendingDict.Count > 0)
            {
                dontloadAlert = true;
                Debug.Log("FBChallange : dontloadAlert true");
            }
            else
            {
                Debug.Log("FBChallange : dontloadAlert false");
            }
            if (dontloadAlert == true)
            {
                Debug.Log("FBChallange : dontloadAlert");
            }
            else
            {
                Debug.Log("FBChallange : show alert");
                MenuHandler.GetInstance().RequestState(UIPageBase.eMenuStates.MS_SENDCHALLANGEFRIENDALART);
            }
            m_updateSendingListView = true;
        }

        private void OnReceiveAcceptRequestDataFetch()
        {
            // Only flags the rebuild; the received grid is built in the next Update, not in this
            // callback.
            m_updateAcceptingListView = true;
            m_boatloadingAcceptChallenge.SetActive(false);
            b_rotateloadingPageAcceptChallenge = false;
        }
        
        private void OnFBLoginFailed()
        {
            // Goes through RequestPageOnBackButton, so it has no effect while the history page or
            // login alert is showing.
            RequestPageOnBackButton();
        }

        /// <summary>
        /// Rebuilds the sent grid with one cell per sendingDict entry. Pending challenges show the
        /// sent text without a Play button and end with an empty last-session label. For a friend
        /// who also has a record in acceptRequestList, totals from both records are added crosswise
        /// and the last-game label comes from whichever record isMineIsLatestTime picks as newer.
        /// </summary>
        private void UpdateSendingListView()
        {
            Debug.Log("FacebookFriendChallenge: UpdateSendingListView");
            Dictionary<string, ChallengeData> dict = ChallengeFriendManager.GlobalRef.sendingDict;
            // The list is recreated only when there is data; with an empty dictionary any old list
            // is cleared below and no cells are added.
            if (dict.Count > 0)
            {
                m_sendingList = new List<ChallengeFriendGridCell>();
            }
            foreach (Transform child in m_sendFriendGrid.transform)
                GameObject.Destroy(child.gameObject);
            if (m_sendingList != null)
            {
                m_sendingList.Clear();
            }

            foreach (string key in dict.Keys)
            {
                ChallengeData data = dict[key];
                //Instantiate the cells into sgrid and create as a bucket list
                GameObject go = Instantiate(m_sendChallengeScrollCell) as GameObject;
                ChallengeFriendGridCell cell = go.GetComponent<ChallengeFriendGridCell>();
                cell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);        // friend player name
                cell.m_photoTexture.SetTexureDimension(84, 84, 5);
                cell.m_photoTexture.photoID = data.playerFBID;
                cell.m_friendFBID = data.playerFBID;
                cell.state = data.gameState;
                cell.m_historyPageRef = m_historyPageRef;
                cell.fbFriendChallangeRef = this;
                cell.m_profile = data;
                // Scores stay 0 unless the label below reports a win for this player, from either
                // record.
                cell.playerLastScore = 0;
                cell.oppLastScore = 0;
                if (data.gameState == eChallengeGameState.eChallengeGameState_Pending)
                {
                    // btn_Ok
                    cell.m_playBtn.SetActive(false);
                    cell.m_challnegeSentText.SetActive(true);
                }
                else
                {
                    // btn_play
                    cell.m_challnegeSentText.SetActive(false);
                    cell.m_playBtn.SetActive(true);
                    cell.m_playLabel.text = "Play";
                }
                // -1 when the friend has no record in acceptRequestList; then only this record's
                // totals and last game are used.
                int index = GetAccepterIndex(data.playerFBID);
                bool hasProcessedMyData = false;
                if (index == -1)
                {
                    hasProcessedMyData = true;

                    //No data from opponent
                    cell.totalGamesWon = data.gamesWon;
                    cell.totalGamesLost = data.gamesLost; 

                }
                else
                {
                    List<ChallengeData> accepterList = ChallengeFriendManager.SharedInstance().acceptRequestList;
                    ChallengeData oppData = accepterList[index];

                    //Compare the last updated time and take the latest data always
                    bool isMineLaster = isMineIsLatestTime(data.lastUpdatedDate, oppData.lastUpdatedDate);
                    // The friend's record is from the other side, so their losses count as this
                    // player's wins. Example: mine 2 won, 1 lost and theirs 3 won, 4 lost give 6
                    // won, 4 lost.
                    cell.totalGamesWon = data.gamesWon + oppData.gamesLost;
                    cell.totalGamesLost = data.gamesLost + oppData.gamesWon;
                    // When the friend's record is newer its outcome is inverted: their Won shows
                    // "lost" here, and their Lost shows "won" with the two scores swapped so
                    // playerLastScore is this player's.
                    if (isMineLaster == true)
                    {
                        // update data from my side
                        hasProcessedMyData = true;
                    }
                    else if (oppData.lastGameState == eLastGameState.eLastGameState_Won)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = "challenge received: lost";
                    }
                    else if (oppData.lastGameState == eLastGameState.eLastGameState_Lost)
                    {
						cell.playerLastScore = oppData.lastGameOppScore;
						cell.oppLastScore = oppData.lastGamePlyrScore;
                        cell.hasWonLastGame = true;
                        cell.m_lastSessionLabel.text = "challenge received: won";
                    }
                    else if (oppData.lastGameState == eLastGameState.eLastGameState_Draw)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = "challenge received: draw";
                    }
                    else if (oppData.lastGameState == eLastGameState.eLastGameState_UnKnown)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = string.Empty;
                    }
                }

                if (hasProcessedMyData == true)
                {
                    if (data.lastGameState == eLastGameState.eLastGameState_Won)
                    {
						cell.playerLastScore = data.lastGamePlyrScore;
						cell.oppLastScore = data.lastGameOppScore;
                        cell.hasWonLastGame = true;
                        cell.m_lastSessionLabel.text = "challenge sent: won";

                    }
                    else if (data.lastGameState == eLastGameState.eLastGameState_Lost)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = "challenge sent: lost";
                    }
                    else if (data.lastGameState == eLastGameState.eLastGameState_Draw)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = "challenge sent: draw";
                    }
                    else if (data.lastGameState == eLastGameState.eLastGameState_UnKnown)
                    {
                        cell.hasWonLastGame = false;
                        cell.m_lastSessionLabel.text = string.Empty;
                    }
                }

                // Pending cells always end with an empty last-session label, whatever the branches
                // above wrote.
                if (cell.m_challnegeSentText.activeSelf)
                {
                    cell.m_lastSessionLabel.text = string.Empty;
                }

                // Setting parent keeps the world transform, so local position and scale are set
                // afterwards to place the cell at the grid origin at unit scale.
                go.transform.parent = m_sendFriendGrid.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localScale = new Vector3(1, 1, 1);
                cell.m_photoTexture.FetchImage();
                m_sendingList.Add(cell);
            }

			// Arrow state and the recorded start position are refreshed after every rebuild,
			// including an empty one, before the flag is cleared.
			UpdateSendRequestPanel();
            m_updateSendingListView = false;
        }

        private void EnableSenderList()
        {
            m_sendFriendGrid.GetComponent<UIGrid>().enabled = true ;
			
        }

        /// <summary>
        /// Rebuilds the received grid from acceptRequestList, making cells only for entries whose
        /// gameState is Pending. The no-challenges label shows when the list is null, empty or has
        /// no Pending entries.
        /// </summary>
        private void UpdateAcceptingListView()
        {
            Debug.Log("FacebookFriendChallenge: UpdateAcceptingListView");
            List<ChallengeData> requestList = ChallengeFriendManager.SharedInstance().acceptRequestList;
            //Destroy the cells that were in the grid previously, also when the list is now empty or null
            foreach (Transform child in m_acceptFriendGrid.transform)
                GameObject.Destroy(child.gameObject);
            if (requestList != null && requestList.Count > 0)
            {
                m_acceptingList = new List<ChallengeFriendGridCell>();


                for (int i = 0; i < requestList.Count; i++)
                {
                    ChallengeData data = requestList[i];
                    if (data.gameState == eChallengeGameState.eChallengeGameState_Pending)
                    {
                        //Instantiate the cells into agrid and create as a bucket list
                        GameObject go = Instantiate(m_acceptChallengeScrollCell) as GameObject;
                        ChallengeFriendGridCell cell = go.GetComponent<ChallengeFriendGridCell>();
                        cell.m_historyPageRef = m_historyPageRef;
                        cell.fbFriendChallangeRef = this;
                        cell.m_nameLabel.text = Utility.GetTrimmedName(data.playerName, 8);        // friend player name
                        // Index in the full list, not among shown cells: if only entries 1 and 2
                        // are Pending, their cells carry 1 and 2.
                        cell.challangeAcceptIndex = i ;
                        cell.m_photoTexture.SetTexureDimension(84, 84, 5);
                        cell.m_photoTexture.photoID = data.playerFBID;
                        // Every lastGameState branch sets an empty label, so received cells never
                        // show a last-session result.
                        if (data.lastGameState == eLastGameState.eLastGameState_UnKnown)
                        { 
                            cell.m_lastSessionLabel.text = string.Empty;
                        }
                        else if (data.lastGameState == eLastGameState.eLastGameState_Won)
                        {
                            cell.m_lastSessionLabel.text =string.Empty;
                        }
                        else if (data.lastGameState == eLastGameState.eLastGameState_Lost)
                        {
                            cell.m_lastSessionLabel.text = string.Empty;
                        }
                        else if (data.lastGameState == eLastGameState.eLastGameState_Draw)
                        {
                            cell.m_lastSessionLabel.text = string.Empty;
                        }
                        cell.m_friendFBID = data.playerFBID;
                        go.transform.parent = m_acceptFriendGrid.transform;
                        go.transform.localPosition = new Vector3(0, 0, 0);
                        go.transform.localScale = new Vector3(1, 1, 1);
                        cell.m_photoTexture.FetchImage();
                        m_acceptingList.Add(cell);
                    }
                }

                // Decided by how many Pending cells were made in this rebuild.
                if (m_acceptingList == null || m_acceptingList.Count <= 0)
                {
                    m_noChallangesRecived.SetActive(true);
                }
                else
                {
                    m_noChallangesRecived.SetActive(false);
                }
            }
            else
            {
                 m_noChallangesRecived.SetActive(true);
            }
			// Runs on every path, including null or empty data, so arrows and scrolling are reset
			// even with no cells.
			UpdateAcceptRequestPanel();
            m_updateAcceptingListView = false;
        }

        public void BackFromHistoryPage()
        {
            // Escape stays blocked for 0.3 seconds after returning from the history page before
            // the flag is cleared.
            Invoke("ResetIsHistoryBackPressed", 0.3f);
        }

        private void ResetIsHistoryBackPressed()
        {
            m_isHistoryBackPressed = false;
        }

        void OnDestroy()
        {
            // Removes exactly the three handlers added in Start.
            ChallengeFriendManager.OnChallengeFriendDataFetchComplete -= OnChallangeFriendDataFetch;
            ChallengeFriendManager.OnReceiveAcceptRequestDataFetchComplete -= OnReceiveAcceptRequestDataFetch; 
            ChallengeFriendManager.OnNotLoggedinToFacebook -= OnFBLoginFailed;

            Debug.Log("DESTROY - FacebookFriendChallenge");
        }


        #region Public Methods
        public void GetChallengeData()
        {
            // Hides the login alert and requests data without the session check that Load makes.
            m_facebookLogInAlertGO.SetActive(false);
            m_isShowingLoginAlert = false; 
        ChallengeFriendManager.SharedInstance().GetChallangeData(true);
        }

        #endregion


        //Check if acceptancelist has the friend who is also in the list of Friends who have accepted the challenge
        private int GetAccepterIndex(string inFBID)
        {
           

            // Linear search by Facebook ID returning the first match, or -1 when the list is null,
            // empty or has no match.
            int index = -1;
            List<ChallengeData> accepterList = ChallengeFriendManager.SharedInstance().acceptRequestList;
            if (accepterList != null && accepterList.Count > 0)
            {
                for (int i = 0; i < accepterList.Count; i++)
                {
                    if (accepterList[i].playerFBID == inFBID)
                    {
                        index = i;

                        break;
                    }
                }
            }
            return index;
        }

        private  bool isMineIsLatestTime(string inPlayerTime, string inOppTime)
        {

            // Compares two timestamps split on '-', 'T', ':', 'Z' and '.' field by field as
            // integers, first field first; the first differing field decides. Ties, mismatched
            // field counts and both times empty give true; only an empty own time with a non-empty
            // other gives false. Example: fields [3, 10, 7] against [3, 9, 59] are decided at the
            // second field, 10 > 9, giving true.
            bool isMineLast = true;
            if (String.IsNullOrEmpty(inOppTime) == false && String.IsNullOrEmpty(inPlayerTime) == false)
            {
                string[] plyrDate = inPlayerTime.Split(new char[] { '-', 'T', ':', 'Z', '.' });
                string[] oppDate = inOppTime.Split(new char[] { '-', 'T', ':', 'Z', '.' });
                // Differing field counts are only logged; the result stays true.
                if (plyrDate.Length != oppDate.Length)
                {
                    Debug.Log("FacebookFriendChallenge : TIME COMAPRISION FAILED " + inPlayerTime + " " + inOppTime);
                }
                else
                {
                    for (int index = 0; index < plyrDate.Length; index++)
                    {
                        string plyr = plyrDate[index];
                        string opp = oppDate[index];
                        // Empty parts, such as the one after a trailing 'Z', are skipped; a
                        // non-numeric or out-of-range field makes int.Parse throw.
                        if (plyr.Length > 0 && opp.Length > 0)
                        {
                            int pV = int.Parse(plyr);
                            int oV = int.Parse(opp);
                            if (oV > pV)
                            {
                                isMineLast = false;
                                break;
                            }
                            else if (oV < pV)
                            {
                                isMineLast = true;
                                break;
                            }
                        }
                    }
                }
             }
            else if (String.IsNullOrEmpty(inPlayerTime) == true && String.IsNullOrEmpty(inOppTime) == false)
            {
                isMineLast = false;
            }
            return isMineLast; 
        }

    }
}
