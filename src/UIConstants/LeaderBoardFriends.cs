/*
 * Friends leaderboard page. On entering, it checks the network through a ServerInterface
 * coroutine. When offline, it opens an alert that leads back to the main menu; when online, it
 * shows the Facebook helper only if the session is invalid and requests the leaderboard. The login
 * button runs the same steps after a successful Facebook login. Friends loads are shown through
 * the base DisplayLeaderBoard, and switching pages logs a Flurry view event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace UIConstants{
    public class LeaderBoardFriends : LeaderBoard
    {
	
		public GameObject m_buttonDaily;
		public GameObject m_buttonGlobal;	
		public GameObject m_colliderbg;
		public bool	b_leaderboardFriendlist;
		
		
		public GameObject m_fbHelper;
		public GameObject m_fbLoginBtn;
	
		private List <object> m_friendsLeaderBoardEntryList;
	
		public override void Start ()
		{
			
			// Must run before Init and the subscription, since it sets m_leadeBoardInstance.
			base.Start();
		    Init(eMenuStates.MS_LEADERBOARDFRIEND, "Friends");
			m_leadeBoardInstance.OnLoaded += OnFriendsLeaderGetBoardLoaded;
		}
		
		void OnDestroy()
		{
			m_leadeBoardInstance.OnLoaded -= OnFriendsLeaderGetBoardLoaded;			
		}
		
		
		
		#region overriden members
		protected override void RegisterButtons()
        {
			UIEventListener.Get(m_buttonDaily).onClick    += OnClickDailyButton;
			UIEventListener.Get(m_buttonGlobal).onClick    += OnClickGlobal;
			UIEventListener.Get(m_fbLoginBtn).onClick    += OnClickFbLoginBtn;			
			
        }
		public override void Update()
		{
			if (!b_leaderboardFriendlist && LeaderBoardInterface.SharedInstance().GetFrendsLeaderBoardList()!=null) 
			{
				int rowCount = LeaderBoardInterface.SharedInstance().GetFrendsLeaderBoardList().Count;
				// The collider is 54 units per row. The flag limits this to once per visit, and
				// OnEnter resets it.
				m_colliderbg.GetComponent<UIWidget>().height = 54*rowCount;
				b_leaderboardFriendlist =true;	
			}
		   
			if(Input.GetKeyDown(KeyCode.Escape))
        	{
				RequestPageOnBackButton();
        	}
			
			base.Update();
		}		
		#endregion
		
		#region buttonCallbacks
        protected override void OnBackButtonClick(GameObject go)
        {
			RequestPageOnBackButton();
        }
		public void RequestPageOnBackButton()//used by back button in scene
		{

			MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX("Button");
		}
		void OnClickFbLoginBtn(GameObject button)
        {
			// The login result is cast to bool, so a value of another type throws
			// InvalidCastException. Nothing happens when login fails.
			FacebookInterface.SharedInstance().login((loggedIn) => {
				if((bool)loggedIn )
				{
					if(FacebookInterface.SharedInstance().isSessionValid())
					{
						m_fbHelper.SetActive(false);
					}
					else
					{
					m_fbHelper.SetActive(true);
					}
					StartCoroutine(makeLeaderBoardRequest());
				}
			});
        }
		void OnClickDailyButton(GameObject button)
        {
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_LEADERBOARDDAILY);
			AudioManager.SharedInstance.PlaySFX("Button");
			// The shared dictionary is cleared first so Add doesn't hit a duplicate key.
			FlurryInterface.FlurryDict.Clear();
			FlurryInterface.FlurryDict.Add("Views","Friends");
				FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LeaderboardViews,FlurryInterface.FlurryDict);
		
        }
		void OnClickGlobal(GameObject button)
        {
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_LEADERBOARDGLOBAL);
			AudioManager.SharedInstance.PlaySFX("Button");		
			FlurryInterface.FlurryDict.Clear();
			FlurryInterface.FlurryDict.Add("Views","Global");
			FlurryInterface.SharedInstance.LogEvent(eFlurryEvents.LeaderboardViews,FlurryInterface.FlurryDict);
        }
		#endregion
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			b_leaderboardFriendlist = false;
			// The handler runs only after the network coroutine finishes, which can be several
			// frames after OnEnter returns.
			CheckNetworkReachability((status) => {
				
				if(!status)
				{
						MenuHandler.GetInstance().RequestState(eMenuStates.MS_UIALERT);
						// The alert state is requested before the page is fetched and cast to
						// UIAlert. The cast throws if that page is of another type.
						UIAlert uiAlert = (UIAlert)MenuHandler.GetInstance().GetCurrentPage(UIPageBase.eMenuStates.MS_UIALERT);
						uiAlert.ShowAlert("unable to connect", "please check your \n internet connection \nsettings and try again", "ok", UIPageBase.eMenuStates.MS_MAIN_MENU );
						return;
				}
		
				if(FacebookInterface.SharedInstance().isSessionValid())
				{
					m_fbHelper.SetActive(false);
				}
				else
				{
					m_fbHelper.SetActive(true);
				}
				StartCoroutine(makeLeaderBoardRequest());
			});
			
			
					
		}
		
		
		void CheckNetworkReachability(Action<bool> completionHandler)
		{
			StartCoroutine(IsNetworkReachable(completionHandler));
		}
		
		/// <summary>
		/// Runs the server's check on the server's own MonoBehaviour, waits for it, then calls the
		/// handler once with its m_IsNetworkAvailable flag.
		/// </summary>
		IEnumerator IsNetworkReachable(Action<bool> completionHandler)
		{
			var server = ServerInterface.SharedInstance();
		
			yield return server.StartCoroutine(server.checkIfNetworkIsAvailable());
			
			if(!server.m_IsNetworkAvailable)
			{
				completionHandler((false));
		   		yield break;
			}
				
			completionHandler((true));
			yield return null;
		}
		
		
		IEnumerator makeLeaderBoardRequest()
		{
			// The completion callback is empty. Results arrive through OnLoaded and are handled by
			// OnFriendsLeaderGetBoardLoaded when the type is Friends.
			m_leadeBoardInstance.GetLeaderBoard((status) => {
			});
			yield return null;
		}
		
		void OnFriendsLeaderGetBoardLoaded (LeaderBoardInterface.LeaderBoardRequestType type)
		{
			if(type == LeaderBoardInterface.LeaderBoardRequestType.Friends)
			{
				m_friendsLeaderBoardEntryList = m_leadeBoardInstance.GetFrendsLeaderBoardList();
				
				// Both branches display the list; DisplayLeaderBoard returns at once on null.
				if(m_friendsLeaderBoardEntryList == null || m_friendsLeaderBoardEntryList.Count == 0)
				{
					m_friendsLeaderBoardEntryList = m_leadeBoardInstance.GetFrendsLeaderBoardList();
				
					DisplayLeaderBoard(m_friendsLeaderBoardEntryList);
				}
				else
				{	
					DisplayLeaderBoard(m_friendsLeaderBoardEntryList);
				}
			}
		}
    }
}
