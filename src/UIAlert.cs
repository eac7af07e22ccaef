using UnityEngine;
using UIConstants;

/// <summary>
/// Shared alert page. Callers request MS_UIALERT, fetch the page from MenuHandler, and then call
/// ShowAlert to fill it in.
/// </summary>
public class UIAlert : UIPageBase
{
    public UILabel m_alertTitle;
    public UILabel m_alertDiscription;
    public GameObject m_okBtn;
    public GameObject m_cancelBtn;
    public UILabel m_okBtnText;
    public UILabel m_cancelBtnText;

  
    private bool m_canGotoPreviousSata;

    eMenuStates m_nextState;

    // Use this for initialization
    void Start()
    {
        Init(eMenuStates.MS_UIALERT, "");
        UIEventListener.Get(m_okBtn).onClick += OnclickOkBtn;
        UIEventListener.Get(m_cancelBtn).onClick += OnClickCancelBtn;
    }

    void OnclickOkBtn(GameObject button)
    {
        RequestPageOnBackButton();
    }

    void OnClickCancelBtn(GameObject button)
    {
        // Cancel always goes to the main menu, whatever m_nextState holds.
        MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
        AudioManager.SharedInstance.PlaySFX("Button");
    }
    // Update is called once per frame
    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            RequestPageOnBackButton();
        }
        base.Update();
    }

    public void RequestPageOnBackButton()
    {
        AudioManager.SharedInstance.PlaySFX("Button");
        // OK and Escape both go to m_nextState, the state the last ShowAlert was given.
        MenuHandler.GetInstance().RequestState(m_nextState);
    }
    public override void OnEnter()
    {
        base.OnEnter();

    }

    /// <summary>
    /// One-button form: cancel is hidden and OK is centred at x 0. The return state defaults to
    /// MS_FIRST.
    /// </summary>
    public void ShowAlert(string title, string discription, string okBtnText,eMenuStates menustate = eMenuStates.MS_FIRST)
    {
        m_nextState = menustate;
        m_alertTitle.text = title;
        m_alertDiscription.text = discription;
        m_okBtn.SetActive(true);
        m_cancelBtn.SetActive(false);
        m_okBtnText.text = okBtnText;
        m_okBtn.transform.localPosition = new Vector3(0.0f, -91, 0.0f);
    }

    /// <summary>
    /// Two-button form: OK sits at x -200 and cancel at +200. The return state for OK defaults to
    /// MS_FIRST, as in the one-button form.
    /// </summary>
    public void ShowAlert(string title, string discription, string okBtnText, string cancelBtnText, eMenuStates menustate = eMenuStates.MS_FIRST)
    {
        m_nextState = menustate;

        m_alertTitle.text = title;
        m_alertDiscription.text = discription;
        m_okBtn.SetActive(true);
        m_cancelBtn.SetActive(true);
        m_okBtnText.text = okBtnText;
        m_cancelBtnText.text = cancelBtnText;
        m_okBtn.transform.localPosition = new Vector3(-200.0f, -91, 0.0f);
        m_cancelBtn.transform.localPosition = new Vector3(200.0f, -91, 0.0f);
    }
}
