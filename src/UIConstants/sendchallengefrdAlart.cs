/*
 * A yes/no alert page that returns to the main menu with a button sound either way. Yes also opens
 * the Facebook friend invite, and Escape acts as No.
 */
using UnityEngine;

namespace UIConstants {
	public class sendchallengefrdAlart : UIPageBase
{
	#region Public Variables
		
	public GameObject m_buttonYes;

	public GameObject m_buttonNo;

		#endregion

		#region Unity API
		// Use this for initialization
		void Start () {
		
			Init (eMenuStates.MS_SENDCHALLANGEFRIENDALART, string.Empty);
		}
		#endregion
		
		#region Button callbacks
		
		protected override void RegisterButtons ()
		{
			UIEventListener.Get (m_buttonYes).onClick += OnClickButtonYes;
			
			UIEventListener.Get (m_buttonNo).onClick += OnClickButtonNo;
		}
		
		#endregion
	
		public override void OnEnter ()
		{
			base.OnEnter ();
		}
		
		public override void Update ()
		{
			base.Update ();
			if (Input.GetKeyDown (KeyCode.Escape)) {
			
				// Null is passed because the handler does not use its sender.
				OnClickButtonNo (null);
			}
		}
	

		#region EventHandlers
		
		
		private void OnClickButtonYes (GameObject button)
		{
			MenuHandler.GetInstance ().RequestState (eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX ("Button");
			FacebookInterface.SharedInstance ().InviteFriends (null);
		}
		
		private void OnClickButtonNo (GameObject button)
		{
			Debug.Log("sendchallengefrdAlart");
			MenuHandler.GetInstance ().RequestState (eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX ("Button");
		}
		
		#endregion


	}
}
