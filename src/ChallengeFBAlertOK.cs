/*
 * While Escape is held, requests the main menu state and hides m_myParent, repeating every frame
 * the key stays down.
 */
using UnityEngine;
using UIConstants;

public class ChallengeFBAlertOK : UIPageBase {

    public GameObject m_myParent;
   
    
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
            m_myParent.SetActive(false);
        }
    }
}
