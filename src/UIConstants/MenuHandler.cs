/*
 * Lazily created singleton that holds the registered menu pages and switches between them. A page
 * is requested by id, and SelectState, called each frame, performs the switch: the first page
 * enters at once, while later switches exit the old page and wait for OnStateExitComplete before
 * entering the new one. Destroy drops every reference and the instance so it can be rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIConstants
{
	public class MenuHandler 
	{
        List<UIPageBase> m_pages;
        static MenuHandler m_instance = null;
		UIPageBase m_currentState = null;
		UIPageBase m_requestedState = null;
        UIPageBase m_lastPage = null;

        MenuController m_menuController;
        MainStrip m_mainStrip;

        TopBar m_topBar;
		private MenuHandler()
		{
            m_currentState = null;
            m_requestedState = null;
            m_lastPage = null;
            m_pages = new List<UIPageBase>();
            // GameObject.Find returns null when an object is missing, and GetComponent then
            // throws, so the first GetInstance must run while MenuController, MainStrip and TopBar
            // exist.
            m_menuController = GameObject.Find("MenuController").GetComponent<MenuController>();
            m_mainStrip = GameObject.Find("MainStrip").GetComponent<MainStrip>();
            m_topBar = GameObject.Find("TopBar").GetComponent<TopBar>();
		}
        public TopBar GetTopBar()
        {
            return m_topBar;
        }
        public MainStrip GetMainStrip()
        {
            return m_mainStrip;
        }
        public Vector3 GetSidePos(UIAnchor.Side side)
        {
            return m_menuController.GetSidePos(side);
        }
        public void Destroy()
        {
            for (int i = 0; i < m_pages.Count; ++i)
            {
                m_pages[i] = null;
            }
            m_pages.Clear();
            m_pages = null;
            m_topBar = null;
            m_mainStrip = null;
            m_menuController = null;
            m_currentState = null;
            m_requestedState = null;
            m_lastPage = null;

            // Nulling the instance makes the next GetInstance search the scene again.
            m_instance = null;
        }
		public static MenuHandler GetInstance()
		{
			if (m_instance == null) {
				m_instance = new MenuHandler ();
            }
			return m_instance;
        }//eof GetInstance

        public bool IsStateThere(UIPageBase.eMenuStates state) 
        {
            for (int i = 0; i < m_pages.Count; ++i)
            {
                if (m_pages[i].PageID == state)
                {
                    return true;
                }
            }
            return false;
        }
		public void RegisterPage(UIPageBase page)
		{
            // Page ids are unique: a second registration with the same id is logged and ignored.
            if (IsStateThere(page.PageID))
            {
                Debug.LogWarning("Page already there "+page.PageID);
                return;
            }
            Debug.Log(page.PageID + " registered");
            m_pages.Add(page);
		}

        public void Reset() 
        {
        }

        public void RequestState(UIPageBase.eMenuStates state)
        {
            Debug.Log(state + " requested");
            // An unregistered id stores null, and SelectState then does nothing.
            m_requestedState = GetState(state);
        }
        public UIPageBase GetCurrentPage(UIPageBase.eMenuStates state)
        {
            return GetState(state);
        }
        /// <summary>
        /// Each switch records the page it left, so repeated calls flip between the last two pages:
        /// after A to B this requests A, and after B to A it requests B.
        /// </summary>
        public void RequestPreviousState()
        {
            if (m_lastPage != null)
            {
                RequestState(m_lastPage.PageID);
            }

        }
        UIPageBase GetState(UIPageBase.eMenuStates state)
		{
            for (int i = 0; i < m_pages.Count; ++i)
            {
                if (m_pages[i].PageID == state)
                {
                    return m_pages[i];
                }
            }
            return null;
		}
        public void SelectState()
        {
            bool canSelect = false;
            if (m_requestedState != null && m_currentState == null)
            {
                canSelect = true;
            }
            // The request is not cleared after a switch; comparing ids keeps an already-selected
            // page from being entered again.
            if (m_requestedState != null && m_currentState != null && m_requestedState.PageID != m_currentState.PageID)
            {
                canSelect = true;
            }
            if (canSelect)
            {
                m_lastPage = m_currentState;

                if (m_currentState != null)
                {
                    // The new page becomes current now but enters only when the exiting page calls
                    // OnStateExitComplete.
                    m_currentState.OnExit();
                    m_currentState = GetState(m_requestedState.PageID);
                }
                else
                {
                    m_currentState = GetState(m_requestedState.PageID);
                    m_currentState.OnEnter();
                }
            }

        }//end SelectState
        public void OnStateExitComplete()
        {
            m_currentState.OnEnter();
        }
        public void OnStateEnterComplete()
        {
        }
    }//eof MenuHandler class
}
