/*
 * Turns a click on its GameObject into a flag that Update consumes next frame, closing the
 * completion panel through ExitPanel.
 */
using UnityEngine;

public class ObjectiveCompleteOK : MonoBehaviour 
{
    public ObjectiveCompletePanel m_completePanelRef;
    bool m_exitThisPanel;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick += OnClickObjectiveCompleteOK;
        m_exitThisPanel = false;
    }
    void Update()
    {
        if (m_exitThisPanel)
        {
            m_exitThisPanel = false;
            // Clearing first ensures one click triggers exactly one ExitPanel.
            m_completePanelRef.ExitPanel();
        }
    }
    void OnClickObjectiveCompleteOK(GameObject inObj)
    { 
        m_exitThisPanel = true;
    }
    void OnDestroy()
    { 
        UIEventListener.Get(this.gameObject).onClick -= OnClickObjectiveCompleteOK;
    }
}
