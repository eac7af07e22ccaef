using UnityEngine;


namespace UIConstants
{
    public class FacebookButtonhandler : UIPageBase
    {
        public  ChallengeFriendGridCell m_challangeFriendGridCell ;


        /// <summary>
        /// The cell is selected before the sent-challenge page is requested, so that page can read
        /// the selection.
        /// </summary>
        void OnClick()
        {
            m_challangeFriendGridCell.OnSelected();
            MenuHandler.GetInstance().RequestState(UIPageBase.eMenuStates.MS_FACEBOOKSENTCHALLENGE_PAGE);
        }
    }
}
