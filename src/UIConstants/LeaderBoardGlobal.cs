/*
 * Global leaderboard page. Start subscribes to LeaderBoardInterface.OnLoaded and displays Global
 * loads through the base DisplayLeaderBoard. Update sizes the background collider once per visit
 * from the global list count and sends Escape to the main menu. The buttons switch to the daily
 * and friends pages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace UIConstants{
 public class LeaderBoardGlobal : LeaderBoard
    {
		public GameObject m_buttonDaily;
		public GameObject m_buttonFriend;
		public GameObject m_colliderbg;
		public bool b_leaderboardGloballist;
		
		private List <object> m_globalLeaderBoardEntryList;
		/// <summary>
		/// Static, so every LeaderBoardGlobal shares one value, and it outlives any single page
		/// instance.
		/// </summary>
		private static Dictionary<string,object> m_myScore = null;
		public static Dictionary<string,object> myScore
		{
			get
			{
				return m_myScore;
			}
			
			set
			{
				m_myScore = value;
			}
		}
        public override void Start()
        {
			// Sets m_leadeBoardInstance, which the subscription below needs.
			base.Start();
            Init(eMenuStates.MS_LEADERBOARDGLOBAL, "Global");
			// OnLoaded fires for every request type; the handler keeps only Global loads.
			m_leadeBoardInstance.OnLoaded += OnGlobalLeaderGetBoardLoaded;
			
        }
		
		void OnDestroy()
		{
			m_leadeBoardInstance.OnLoaded -= OnGlobalLeaderGetBoardLoaded;			
		}
		#region overriden members
		public override void OnEnter()
		{
			
			base.OnEnter();
			
			// Clearing the flag lets the next Update resize the collider for the current list.
			b_leaderboardGloballist = false;
		
		}
		protected override void RegisterButtons()
        {
			UIEventListener.Get(m_buttonDaily).onClick    += OnClickDailyButton;
			UIEventListener.Get(m_buttonFriend).onClick    += OnClickFriend;
			
        }
		public override void Update()
		{
			
			if (!b_leaderboardGloballist && LeaderBoardInterface.SharedInstance().GetGlobalLeaderBoardList()!=null) 
			{
				int rowCount = LeaderBoardInterface.SharedInstance().GetGlobalLeaderBoardList().Count;
				// The collider is 54 units per row, so 20 entries give a height of 1080.
				m_colliderbg.GetComponent<UIWidget>().height = 54*rowCount;
				b_leaderboardGloballist =true;	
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
		void OnClickDailyButton(GameObject button)
        {
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_LEADERBOARDDAILY);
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
		
		IEnumerator makeGlobalLeaderBoardRequest()
		{
			yield return null;
		}
		
		
		void OnGlobalLeaderGetBoardLoaded (LeaderBoardInterface.LeaderBoardRequestType type)
		{
			if(type == LeaderBoardInterface.LeaderBoardRequestType.Global)
			{
				m_globalLeaderBoardEntryList = m_leadeBoardInstance.GetGlobalLeaderBoardList();
				
				// Both branches display the list; a null list makes DisplayLeaderBoard return at
				// once.
				if(m_globalLeaderBoardEntryList == null || m_globalLeaderBoardEntryList.Count == 0)
				{
					m_globalLeaderBoardEntryList = m_leadeBoardInstance.GetGlobalLeaderBoardList();
					DisplayLeaderBoard(m_globalLeaderBoardEntryList);
				}
				else
				{
					DisplayLeaderBoard(m_globalLeaderBoardEntryList);
				}
			}
		}
    }
}
