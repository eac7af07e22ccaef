/*
 * Daily leaderboard page. Start subscribes to LeaderBoardInterface.OnLoaded, and Daily loads are
 * shown through DisplayLeaderBoard. Update sizes the background collider once per visit from the
 * daily list count and sends Escape to the main menu. The buttons switch to the friends and global
 * pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace UIConstants{
 public class LeaderBoardDaily : LeaderBoard
    {
		public GameObject m_buttonAllTime;
		public GameObject m_buttonFriend;
		public GameObject m_colliderbg;
		
		public bool b_leaderboardlist;
		private List <object> m_dailylLeaderBoardEntryList;
        // Use this for initialization
        void Start()
        {
			// base.Start must run first because it sets m_leadeBoardInstance, which the next lines
			// use.
			base.Start();
            Init(eMenuStates.MS_LEADERBOARDDAILY, "Daily");
			
			// OnLoaded fires for every request type, so each page filters by type in its handler.
			m_leadeBoardInstance.OnLoaded += OnDailyLeaderBoardGetLoaded;
		
            
        }
		
		void OnDestroy()
		{
			m_leadeBoardInstance.OnLoaded -= OnDailyLeaderBoardGetLoaded;			
		}
		#region overriden members
		protected override void RegisterButtons()
        {
			UIEventListener.Get(m_buttonAllTime).onClick    += OnClickAllTime;
			UIEventListener.Get(m_buttonFriend).onClick     += OnClickFriend;
			
        }
		public override void Update()
		{
			
			if (!b_leaderboardlist && LeaderBoardInterface.SharedInstance().GetDailyLeaderBoardList()!=null) 
			{
				int rowCount = LeaderBoardInterface.SharedInstance().GetDailyLeaderBoardList().Count;
				// The collider is 54 units per row, so 10 entries give 540. The flag stops further
				// resizing until OnEnter clears it.
				m_colliderbg.GetComponent<UIWidget>().height = 54*rowCount;
				b_leaderboardlist =true;	
			}
			if(Input.GetKeyDown(KeyCode.Escape))
        	{
				RequestPageOnBackButton();
        	}
			base.Update();
		}		
		#endregion
		
		#region buttonCallbacks
		void OnClickFriend(GameObject button)
        {
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_LEADERBOARDFRIEND);
            AudioManager.SharedInstance.PlaySFX("Button");		
        }
		void OnClickAllTime(GameObject button)
        {
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_LEADERBOARDGLOBAL);
           AudioManager.SharedInstance.PlaySFX("Button");		
        }
        protected override void OnBackButtonClick(GameObject go)
        {
			RequestPageOnBackButton();
        }
		public void RequestPageOnBackButton()//used by back button in scene
		{
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX("Button");
		}
		#endregion
		
		IEnumerator makeDailyLeaderBoardRequest()
		{
			yield return null;
		}
		
		public override void OnEnter()
		{
			
			base.OnEnter();
			
			// Clearing the flag makes the next Update resize the collider for the current list.
			b_leaderboardlist = false;
		}
		
		void OnDailyLeaderBoardGetLoaded (LeaderBoardInterface.LeaderBoardRequestType type)
		{
			if(type == LeaderBoardInterface.LeaderBoardRequestType.Daily)
			{
				m_dailylLeaderBoardEntryList = m_leadeBoardInstance.GetDailyLeaderBoardList();
				
				// Both branches display the list; a null list makes DisplayLeaderBoard return at
				// once.
				if(m_dailylLeaderBoardEntryList == null || m_dailylLeaderBoardEntryList.Count == 0)
				{
					m_dailylLeaderBoardEntryList = m_leadeBoardInstance.GetDailyLeaderBoardList();
					DisplayLeaderBoard(m_dailylLeaderBoardEntryList);
				}
				else
				{
					DisplayLeaderBoard(m_dailylLeaderBoardEntryList);
				}
			}
		}
    }
}
