/*
 * Closes the history alert and returns to the challenge page on click. The Escape key does the
 * same but passes true as the back-button flag.
 */
using UnityEngine;

public class FacebookHistoryAlertOK : MonoBehaviour 
{
	public GameObject m_alertGO;

	public FacebookHistoryAlert m_fbHistoryAlert; 

	void OnClick()
	{
        m_fbHistoryAlert.BackToChallangePage();
		m_alertGO.SetActive (false);
		
	}    

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackBtn();
        }
    }

    void OnBackBtn()
    {
        m_fbHistoryAlert.BackToChallangePage(true);
        m_alertGO.SetActive (false);
    }

	}
