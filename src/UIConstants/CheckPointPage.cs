/*
 * Builds the escape mode track list and scrolls it in steps. Start fills the grid with one
 * ChallengeCell prefab per checkpoint challenge, and OnEnterComplete resets the view and records
 * the panel's starting height. The up and down buttons spring the panel 160 units per press, and a
 * press is ignored while a spring is running. Update shows or hides each button from the panel's
 * height relative to the start. Escape and the back button both return to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIConstants
{
    public class CheckPointPage : UIPageBase
    {
        public UIGrid m_scrollViewGrid;
        public UIScrollView m_scrollView;
        public GameObject m_buttonUp;
        public GameObject m_buttonDown;

        private float m_initialposY;
        public GameObject m_panel;
        private bool m_isScrolling;

        private float SpringPanely =  163;
        /// <summary>
        /// OnEnterComplete sets this to 17; with 160 units per step, the upper limit becomes 17 *
        /// 160 + 10 = 2730 above the start.
        /// </summary>
        int m_totalelement = 2; 

        public override void Start()
        {
            Init(eMenuStates.MS_CHECKPOINT_PAGE, "Escape Mode");
            AddScrollViewContent();
        }

        protected override void RegisterButtons()
        {

            UIEventListener.Get(m_buttonUp).onClick += OnClickButtonUp;
            UIEventListener.Get(m_buttonDown).onClick += OnClickButtonDown;

        }
        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnEnterComplete()
        {
            m_scrollView.ResetPosition();
            m_buttonDown.SetActive(false);
            m_totalelement = 17;

            // Every limit in the click handlers and Update is measured from m_initialposY, so it
            // is read after ResetPosition has moved the panel back.
            m_initialposY = m_panel.transform.localPosition.y;
            base.OnEnterComplete();
        }

        private void OnClickButtonUp(GameObject button)
        {
            
            // Example: with a start of 0 and 17 elements, up steps are allowed while the panel is
            // below 2730.
            if (m_panel.transform.localPosition.y < m_initialposY + (m_totalelement * 160) +10 && !m_isScrolling)
            {
                SpringPanely = m_panel.transform.localPosition.y;
                SpringPanely += 160;
                // The spring target's x is fixed at 10 whatever the panel's x is; onFinished
                // clears m_isScrolling so the next press is accepted.
                SpringPanel.Begin(m_panel,  new Vector3(10,SpringPanely, 0), 10).onFinished = EnableClickButton;
                m_isScrolling = true;
               
            }
        }
        private void OnClickButtonDown(GameObject button)
        {
            // Down steps are allowed while the panel is above the start minus 10.
            if (m_panel.transform.localPosition.y > m_initialposY - 10 && !m_isScrolling)
            {
                SpringPanely = m_panel.transform.localPosition.y;
                SpringPanely -= 160;
                SpringPanel.Begin(m_panel, new Vector3(10, SpringPanely, 0), 10).onFinished = EnableClickButton;
                m_isScrolling = true;
            }
        }

        private void EnableClickButton()
        {
            m_isScrolling = false;
        }

        public override void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                RequestPageOnBackButton();
            }

            if (m_panel != null)
            {
                // Above start + 2710 the up button hides; 2720 is 17 steps of 160.
                if (m_panel.transform.localPosition.y > (m_initialposY + 2720) - 10)
                {
                    m_buttonUp.SetActive(false);
                }
            }
            if (m_panel != null)
            {
                // Both buttons show in the middle band between start + 150 and start + 2710.
                if (m_panel.transform.localPosition.y > m_initialposY + 150)
                {
                    if (m_panel.transform.localPosition.y < (m_initialposY + 2720) - 10)
                    {
                        m_buttonDown.SetActive(true);
                        m_buttonUp.SetActive(true);
                    }
                }
            }

            if (m_panel != null)
            {
                // Below start + 10, only the up button shows.
                if (m_panel.transform.localPosition.y < m_initialposY + 10)
                {
                    m_buttonUp.SetActive(true);
                    m_buttonDown.SetActive(false);
                }
            }
            base.Update();
        }

        #region Arrow set as Back Button - work offs
        protected override void OnBackButtonClick(GameObject go)
        {
            RequestPageOnBackButton();
        }
        #endregion

        public void RequestPageOnBackButton()
        {
            MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
            AudioManager.SharedInstance.PlaySFX("Button");
        }


        private void AddScrollViewContent()
        {
            List<object> allCheckpointChallenges = ControlSystem.SharedInstance().GetAllCheckpointChallenges();
            Transform parentTransform = m_scrollViewGrid.transform;
            // Every challenge gets a cell, in list order, and the grid is enabled only after all
            // cells are added.
            for (int i = 0; i < allCheckpointChallenges.Count; i++)
            {
                GameObject challengeCellGO = (Instantiate(Resources.Load("Prefabs/CheckPoint/ChallengeCell", typeof(GameObject))) as GameObject);
                challengeCellGO.transform.parent = parentTransform;
                challengeCellGO.transform.localPosition = new Vector3( -309.85f,35.9f, 0);
                challengeCellGO.transform.localScale = Vector3.one;


                CheckPointCell checkPointCell = challengeCellGO.GetComponent<CheckPointCell>();
                // A prefab without a CheckPointCell is still added but stays empty.
                if (checkPointCell)
                {
                    Dictionary<string, object> checkpointChallengeCell = allCheckpointChallenges[i] as Dictionary<string, object>;
                    checkPointCell.SetContent(checkpointChallengeCell);
                }
            }

            m_scrollViewGrid.enabled = true;
        }




    }

}
