/*
 * Auto-scrolls the about text. OnEnter resets the scroll view, and five seconds later the invoked
 * delay method starts a scroll of m_speed units per second that pauses while the screen is
 * pressed. When the panel reaches m_target the page returns to the options menu, as it also does
 * on Escape and on the back button.
 */
using UnityEngine;

namespace UIConstants
{
public class AboutPage : UIPageBase 
{
    public GameObject m_abouttextpage;
    public GameObject m_panel;
    public UIScrollView m_scrollview ;
    public UILabel m_aboutlevel;
    bool m_start;
    public float m_speed = 100f;
    float m_target = 3400f ;
	public override void Start () 
    {
        Init(eMenuStates.MS_ABOUT_PAGE, "About");
        m_aboutlevel.text = m_aboutlevel.text.ToLower();
	}


   public override void OnEnter()
    {
        base.OnEnter();
        m_start = false;   
        m_scrollview.ResetPosition();
        // Invoked by name, so renaming delay breaks it; RequestPageOnBackButton cancels it so a
        // pending start does not fire after leaving.
        Invoke("delay",5);
    }

    void delay()
    {
        m_start = true;
    }
	// Update is called once per frame
    public override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            RequestPageOnBackButton();
        }

        if(m_panel.transform.localPosition.y < m_target && m_start && !Input.GetMouseButton(0))
        {
                m_scrollview.MoveRelative(new Vector3(0, m_speed * Time.deltaTime, 0));
                print("m_speed" + m_speed + "Time.deltaTime" + Time.deltaTime);
        }
        else if (m_panel.transform.localPosition.y >= m_target)
        {
                RequestPageOnBackButton();

        }
        base.Update();
    }


    protected override void OnBackButtonClick(GameObject go)
    {
        RequestPageOnBackButton();
    }

    public void RequestPageOnBackButton() {
        CancelInvoke("delay");
        MenuHandler.GetInstance().RequestState(eMenuStates.MS_OPTIONS);
        AudioManager.SharedInstance.PlaySFX("Button");
    }
}
}
