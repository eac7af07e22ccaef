/*
 * Drives the credits menu page: Start registers it under the credit-page state with the title
 * "Credits", and both Escape and the inherited back-button click lead to RequestPageOnBackButton,
 * which asks the menu handler for the options page and plays the button sound.
 */
using UnityEngine;

namespace UIConstants
{
   public class Creditpage : UIPageBase
    {
        public override void Start()
        {
            Init(UIPageBase.eMenuStates.MS_CREDIT_PAGE, "Credits");
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void Update()
        {
            // Escape is polled before base.Update, so the state request is already made when the
            // base page logic runs this frame.
            if (Input.GetKeyDown(KeyCode.Escape))
                RequestPageOnBackButton();

            base.Update();
        }


        protected override void OnBackButtonClick(GameObject go)
        {
            RequestPageOnBackButton();
        }


        public void RequestPageOnBackButton()
        {
            MenuHandler.GetInstance().RequestState(UIPageBase.eMenuStates.MS_OPTIONS);
            AudioManager.SharedInstance.PlaySFX("Button");

        }
    } // END of CLASS

} 
