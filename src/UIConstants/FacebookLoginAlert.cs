/*
 * Menu page for the Facebook login alert state. Its Yes button plays the button sound and asks
 * FacebookInterface to invite friends, passing null.
 */
using UnityEngine;

namespace UIConstants
{
    public class FacebookLoginAlert : UIPageBase
    {
        public GameObject m_buttonYes;
        // Use this for initialization
        void Start()
        {
            Init(eMenuStates.MS_FACEBOOKLOGINALART, string.Empty);
        }

        protected override void RegisterButtons()
        {
            // Uses += on the listener, so each registration adds another call of OnClickButtonYes.
            UIEventListener.Get(m_buttonYes).onClick += OnClickButtonYes;
        }

        public override void OnEnter()
        {
            base.OnEnter();
          
        }

        void OnClickButtonYes(GameObject button)
        {
            AudioManager.SharedInstance.PlaySFX("Button");
            FacebookInterface.SharedInstance().InviteFriends(null);
        }
    }
}
