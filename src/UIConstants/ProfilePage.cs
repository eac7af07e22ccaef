/*
 * Profile menu page. The stats button asks MenuHandler for the stats page, and both the back
 * button and the Escape key ask for the main menu; each plays a button sound. OnEnter resets the
 * scroll view, so the page always opens scrolled to its start.
 */
using UnityEngine;

namespace UIConstants
{
public class ProfilePage : UIPageBase {

	public	UIScrollView	m_scrollView;
	public	GameObject		m_buttonStats;
	
	#region Overriden UI Functions
	public override void Start () {
		Init(eMenuStates.MS_PROFILE_PAGE, "Stats");
	}
	
	protected override void RegisterButtons() {
		UIEventListener.Get(m_buttonStats).onClick += OnClickStats;
	}
	#endregion

	#region MonoBehaviour
	public override void Update(){
		// Checked before base.Update runs, so Escape takes this page's route back to the main
		// menu.
		if(Input.GetKeyDown(KeyCode.Escape)){
			RequestPageOnBackButton();
		}
		base.Update();
	}	
	#endregion
	
	#region Button Call backs
	protected override void OnBackButtonClick(GameObject go) 
	{
		RequestPageOnBackButton();
	}

	void OnClickStats(GameObject button)
	{
		FlurryInterface.SharedInstance.LogEventWithEventName(FlurryKeys.cEventName_ProfileScreenStats);
		MenuHandler.GetInstance().RequestState(eMenuStates.MS_STATES_PAGE);
		AudioManager.SharedInstance.PlaySFX("Button");
	}
	#endregion
	
	#region Public Interface
	public void RequestPageOnBackButton(){
		MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
		AudioManager.SharedInstance.PlaySFX("Button");
	}
	#endregion
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		m_scrollView.ResetPosition();
	}
}
}
