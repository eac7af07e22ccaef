/*
 * Converts a click into a flag that Update acts on, closing the level-up success panel through its
 * ExitPanel.
 */
using UnityEngine;

public class ObjectiveCompleteSuccessOK : MonoBehaviour
{
    public ObjectiveCompleteSuccessPanel m_completePanelRef;
    bool m_exitThisPanel;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onClick += OnClickObjectiveCompleteSuccessOK;
        m_exitThisPanel = false;
    }
    void OnEnable()
    {
        // Clearing the flag on each enable keeps a click left over from a prior showing from
        // closing the panel at once.
        m_exitThisPanel = false;
    }
    void Update()
    {
        if (m_exitThisPanel)
        {
            m_exitThisPanel = false;
            m_completePanelRef.ExitPanel();
        }
    }
    void OnClickObjectiveCompleteSuccessOK(GameObject inObj)
    {
        m_exitThisPanel = true;
    }
    void OnDestroy()
    {
        UIEventListener.Get(this.gameObject).onClick -= OnClickObjectiveCompleteSuccessOK;
    }
}
