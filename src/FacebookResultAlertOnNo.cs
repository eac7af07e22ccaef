/*
 * On click, or on the Escape key while active, calls the result page's PlayAgain, which hides the
 * result alert.
 */
using UnityEngine;
using UIConstants;

public class FacebookResultAlertOnNo : MonoBehaviour
{
    public FacebookSendChallengeResultPage m_fbChallengeResultPageRef;
        
    void OnClick()
    {
        m_fbChallengeResultPageRef.PlayAgain();
    }

     void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnClick();
        }
    }
}
