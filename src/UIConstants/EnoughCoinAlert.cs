/*
 * Shows the not-enough-coins alert page. When store purchases are allowed, Yes opens the store
 * page with the coin panel shown and the gems panel hidden. When they are not, OnEnter hides Yes,
 * swaps the description text, moves the back button to the centre and relabels it "OK". Escape
 * returns to whichever state came before.
 */
using UnityEngine;

namespace UIConstants
{
    public class EnoughCoinAlert : UIPageBase
    {
        public GameObject m_buttonYes;
        public GameObject m_coinpanel;
        public GameObject m_panelGems;

        public UILabel uilabel_AlertDescription;
        public GameObject backButton;
        public UILabel backButtonLabel;
    

		void Start () 
		{
            Init(UIPageBase.eMenuStates.MS_ENOUGHCOINALERT, string.Empty );
		}

        protected override void RegisterButtons()
        {
            UIEventListener.Get(m_buttonYes).onClick += OnClickButtonYes;
        }

        public override void OnEnter()
        {
            // The layout changes happen before base.OnEnter and nothing here undoes them, so once
            // applied they stay for later entries of this same page instance.
            if (InappPurchaseInterface.AllowStorePurchase == false)
            {
                m_buttonYes.SetActive(false);
                uilabel_AlertDescription.text = "earn more coins by playing the game!";
                // Only x is set to 0; y and z keep their existing values, so the button stays on
                // its row and moves to the centre.
                backButton.transform.localPosition = new Vector3(0, backButton.transform.localPosition.y, backButton.transform.localPosition.z);
                backButtonLabel.text = "OK";
            }
            base.OnEnter();
        }
		
		void OnClickButtonYes(GameObject button)
        {
            MenuHandler.GetInstance().RequestState(UIPageBase.eMenuStates.MS_STORE_PAGE);
			// The panels are switched after the store state is requested, so the store opens on
			// coins, not gems.
			m_coinpanel.SetActive(true);
			m_panelGems.SetActive(false);
            AudioManager.SharedInstance.PlaySFX("Button");
        }

        public override void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                RequestPageOnBackButton();

            base.Update();
        }

        public void RequestPageOnBackButton()
        {
            // Returning to the previous state lets this alert close back onto whichever page
            // raised it, rather than a fixed page.
            MenuHandler.GetInstance().RequestPreviousState();
            AudioManager.SharedInstance.PlaySFX("Button");

        }
	}
}
