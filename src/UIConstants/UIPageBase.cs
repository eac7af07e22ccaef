using UnityEngine;

namespace UIConstants
{
	/// <summary>
	/// Base of every menu page. A page joins the menu by calling Init from its Start: it registers
	/// with MenuHandler and hides until MenuHandler enters it. Entering shows it and sets the main
	/// strip; OnEnterComplete follows on the next Update. Leaving hides it on the next Update and only
	/// then tells MenuHandler, which enters the new page. A component that never calls Init (a cell,
	/// a button handler) is left alone.
	/// </summary>
	public class UIPageBase : MonoBehaviour
	{
		/// <summary>
		/// The numbers are stored in PlayerPrefs "StartWithPage" (see BGPage), so they must not move:
		/// 0 is the page the menu opens on by default.
		/// </summary>
		public enum eMenuStates
		{
			MS_MAIN_MENU = 0,
			MS_FIRST = MS_MAIN_MENU,
			MS_OPTIONS = 1,
			MS_UPGRADE_PAGE = 2,
			MS_PROFILE_PAGE = 3,
			MS_STATES_PAGE = 4,
			MS_ABOUT_PAGE = 5,
			MS_CREDIT_PAGE = 6,
			MS_STORE_PAGE = 7,
			MS_CHECKPOINT_PAGE = 8,
			MS_OBJECTIVE_PAGE = 9,
			MS_FACEBOOKCHALLENGE_PAGE = 10,
			MS_FACEBOOKSENTCHALLENGE_PAGE = 11,
			MS_FACEBOOKSENTCHALLENGERESULT_PAGE = 12,
			MS_FACEBOOKLOGINALART = 13,
			MS_SENDCHALLANGEFRIENDALART = 14,
			MS_LEADERBOARDDAILY = 15,
			MS_LEADERBOARDFRIEND = 16,
			MS_LEADERBOARDGLOBAL = 17,
			MS_ENOUGHCOINALERT = 18,
			MS_EXITGAME = 19,
			MS_UIALERT = 20,
		}

		enum ePageState
		{
			PS_HIDDEN,
			PS_ENTERING,
			PS_SHOWN,
			PS_EXITING,
		}

		public GameObject m_backButton;
		public eMainStripTypes m_mainStripType = eMainStripTypes.MST_DISABLE;

		eMenuStates m_pageID;
		string m_title;
		ePageState m_pageState = ePageState.PS_HIDDEN;

		public eMenuStates PageID
		{
			get
			{
				return m_pageID;
			}
		}

		#region Overriden UI Functions
		protected void Init(eMenuStates pageId, string title)
		{
			m_pageID = pageId;
			m_title = title;
			MenuHandler.GetInstance().RegisterPage(this);
			RegisterButtons();
			if (m_backButton != null)
			{
				UIEventListener.Get(m_backButton).onClick += OnBackButtonClick;
			}
			gameObject.SetActive(false);
		}

		public virtual void Start()
		{
		}

		protected virtual void RegisterButtons()
		{
		}

		protected virtual void OnBackButtonClick(GameObject go)
		{
		}

		public virtual void OnEnter()
		{
			gameObject.SetActive(true);
			m_pageState = ePageState.PS_ENTERING;
			MainStrip mainStrip = MenuHandler.GetInstance().GetMainStrip();
			mainStrip.Set(m_mainStripType, this);
			mainStrip.SetTitle(m_title);
		}

		public virtual void OnEnterComplete()
		{
			MenuHandler.GetInstance().OnStateEnterComplete();
		}

		/// <summary>
		/// MenuHandler makes the new page current only after this returns, so the exit is finished
		/// from the next Update. A page that was never entered has nothing to finish.
		/// </summary>
		public virtual void OnExit()
		{
			if (m_pageState == ePageState.PS_ENTERING || m_pageState == ePageState.PS_SHOWN)
			{
				m_pageState = ePageState.PS_EXITING;
			}
		}

		/// <summary>
		/// The strip has settled; pages do not wait for it.
		/// </summary>
		public void OnMainStripAnimComplete()
		{
		}
		#endregion

		#region MonoBehaviour
		public virtual void Update()
		{
			if (m_pageState == ePageState.PS_ENTERING)
			{
				m_pageState = ePageState.PS_SHOWN;
				OnEnterComplete();
			}
			else if (m_pageState == ePageState.PS_EXITING)
			{
				// Hidden before the handler enters the next page, which may be this one again.
				m_pageState = ePageState.PS_HIDDEN;
				gameObject.SetActive(false);
				MenuHandler.GetInstance().OnStateExitComplete();
			}
		}
		#endregion
	}
}
