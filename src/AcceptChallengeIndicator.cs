/*
 * Shows a blinking indicator while ChallengeFriendManager reports challenges waiting to be
 * accepted, and hides it when that count is zero or less.
 */
using UnityEngine;

public class AcceptChallengeIndicator : MonoBehaviour {

    public static bool m_canShowIndicator = false;
    public GameObject m_indicatorGO;
    UISprite m_indicator;
    float m_time;
	// Use this for initialization
	void Awake () {
        // The sprite is cached in Awake, so m_indicatorGO must be assigned before this object
        // wakes.
        m_indicator = m_indicatorGO.GetComponent<UISprite>();
        DebugUtility.Log("AcceptChallengeIndicator Awake ");
	}
	
    void OnEnable()
    {
    }
	// Update is called once per frame
	void Update () {
        if (ChallengeFriendManager.m_noAcceptableChallanges > 0)
        {
            if (!m_indicatorGO.activeSelf)
            {
                m_indicatorGO.SetActive(true);
                m_indicator.enabled = true;
                DebugUtility.Log("AcceptChallengeIndicator activate");
            }
        }
        else
        {
            if (m_indicatorGO.activeSelf)
            {
                DebugUtility.Log("AcceptChallengeIndicator activate false");
                m_indicatorGO.SetActive(false);
            }
        }

        if (m_indicatorGO.activeSelf)
        {
            // Blink cycle of 1.5 seconds: the sprite is visible for the first second, hidden for
            // the next half second, then the timer restarts at zero.
            m_time += Time.deltaTime;

            if (m_time > 1f)
            {
                m_indicator.enabled = false;
            }
            if (m_time > 1.5f)
            {
                m_indicator.enabled = true;
                m_time = 0;
            }
        }
	}
}
