/*
 * Runs the quit-confirmation page for the exit-game state: Yes calls Application.Quit, while No or
 * Escape ask the menu handler for the previous state, each with the button sound.
 */
using UnityEngine;

namespace UIConstants
{
    public class ExitGameAlart : UIPageBase
    {
        public GameObject m_buttonYes;
        public GameObject m_buttonNo;

        

		void Start () 
		{
            Init(UIPageBase.eMenuStates.MS_EXITGAME, string.Empty ); 
		}

        protected override void RegisterButtons()
        {
            UIEventListener.Get(m_buttonYes).onClick += OnClickButtonYes;
            UIEventListener.Get(m_buttonNo).onClick += OnClickButtonNo;
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void Update()
        {
            // Unlike the credits and coin pages, base.Update runs here before the Escape check.
            base.Update();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                MenuHandler.GetInstance().RequestPreviousState();
                AudioManager.SharedInstance.PlaySFX("Button");
				
            }
        }
        
		void OnClickButtonYes(GameObject button)
        {
			// Application.Quit is ignored in the editor, and the sound request after it only
			// matters where quitting does not end the process at once.
			Application.Quit();
            AudioManager.SharedInstance.PlaySFX("Button");
        }

        void OnClickButtonNo(GameObject button)
        {
            MenuHandler.GetInstance().RequestPreviousState();
            AudioManager.SharedInstance.PlaySFX("Button");
        }
	}
}
