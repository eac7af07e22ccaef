/*
 * A click moves the menu to the MS_FACEBOOKSENTCHALLENGE_PAGE state.
 */
using UnityEngine;

namespace UIConstants
{
public class ChallengeFriendPlayButton : UIPageBase {

	 void OnClick()
     {
        MenuHandler.GetInstance().RequestState(eMenuStates.MS_FACEBOOKSENTCHALLENGE_PAGE);
        DebugUtility.Log("FacebookInterface: clickedclicked");
     }
}
}
