/*
 * On click, asks the result page to SendRequest, then hides this button's object.
 */
using UnityEngine;

public class FacebookResultAlertOnYes : MonoBehaviour
{
    public UIConstants.FacebookSendChallengeResultPage m_fbChallengeResultPageRef;

    void OnClick()
    {
        m_fbChallengeResultPageRef.SendRequest();
        gameObject.SetActive(false);
    }
}
