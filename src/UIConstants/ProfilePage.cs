using UnityEngine;

namespace UIConstants
{
public class ProfilePage : UIPageBase {

	public	UIScrollView	m_scrollView;
	
	#region Overriden UI Functions
	public override void Start () {
		Init(eMenuStates.MS_PROFILE_PAGE, "Stats");
	}
	
	protected override void RegisterButtons() {}
	#endregion

	#region MonoBehaviour
	public override void Update(){
		// In Unity the Android back key arrives as Escape, so it acts like the back button.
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
		// The scroll is reset, so every visit starts at the start of the list.
		m_scrollView.ResetPosition();
	}
}
}
