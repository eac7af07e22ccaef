/*
 * Shows ControlSystem's session score in the label each time the object is enabled.
 */
using UnityEngine;

public class FacebookResultAlert : MonoBehaviour
{
    public UILabel m_scoreLabel;

    void OnEnable()
    {
        m_scoreLabel.text = "your score: " + ControlSystem.SharedInstance().GetSessionScore().ToString();
    }
}
