using UnityEngine;


namespace UIConstants
{
    public class FacebookButtonhandler : UIPageBase
    {
        public  ChallengeFriendGridCell m_challangeFriendGridCell ;


        /// <summary>
        /// The cell's selection requests the sent-challenge page itself, unless the history popup is open.
        /// </summary>
        void OnClick()
        {
            m_challangeFriendGridCell.OnSelected();
        }
    }
}
