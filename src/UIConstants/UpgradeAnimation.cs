/*
 * Drives an upgrade screen for boats numbered 0 to 3, where four stat bars grow when tapped and
 * two buttons swap the displayed boat model. Bar widths are kept in PlayerPrefs under a stat key
 * plus the active boat index, and the current boat under CurrentSelectedBoat. A tap only sets a
 * target width and a flag; Update then calls FillProgressbarbar each frame until the bar reaches
 * the target, and that call saves the width. A boat swap destroys the shown clone, loads the
 * neighbouring prefab one second later and then reloads all four bars.
 */
using UnityEngine;

namespace UIConstants
{
	public class UpgradeAnimation : UIPageBase
	{
		public GameObject m_buttonAcceleration;
		public GameObject m_ButtonTopspeed;
		public GameObject m_buttonHandling;
		public GameObject m_buttonNitro;
		public GameObject m_buttonChangeBoatLeft;
		public GameObject m_buttonChangeBoatRight;
		
		public UISprite m_progressbarAcceleration;
		public UISprite m_progressbarTopspeed;
		public UISprite m_progressbarHandling;
		public UISprite m_progressbarNitro;
		private UISprite m_Progressbar;
		
		/// <summary>
		/// Width added per upgrade tap; with the 175 cap, a bar starting at 0 can take seven taps
		/// (0, 25, ..., 175).
		/// </summary>
		private int m_lengthtobeIncrease=25;
		
		private bool b_inprogress;
		private int m_updatedbarlength;
		/// <summary>
		/// Limit for the bar being filled; every stat handler sets it to 175.
		/// </summary>
		private int m_barMaxlength;
		
		private bool b_bikeChangeInProgress;
		/// <summary>
		/// Fractional growth carried between frames, so the bar still advances at high frame rates
		/// where one frame's step is below one unit.
		/// </summary>
		private float m_increaseBarValue;
		
		private int activeboat;
		
		public UpgradeAnimation ()
		{
			
		}
		
		// Use this for initialization
		public override void Start ()
		{
			Init (eMenuStates.MS_UPGRADE_PAGE, "Upgrade");
			// Index of the boat whose bar widths are read and written; PlayerPrefs gives 0 when
			// the key was never set.
			activeboat=PlayerPrefs.GetInt("CurrentSelectedBoat");
			
			UpdateBoatProgressBars();
		}
		
		protected override void RegisterButtons ()
		{
			UIEventListener.Get (m_buttonAcceleration).onClick += OnClickAcceleration;
			UIEventListener.Get (m_ButtonTopspeed).onClick += OnClickTopSpeed;
			UIEventListener.Get (m_buttonHandling).onClick += OnClickHandling;
			UIEventListener.Get (m_buttonNitro).onClick += OnClickNitro;
			UIEventListener.Get (m_buttonChangeBoatLeft).onClick += OnClickChangeBoatLeft;
			UIEventListener.Get (m_buttonChangeBoatRight).onClick += OnClickChangeBoatRight;
		}
		
		private void OnClickAcceleration (GameObject button)
		{
			// A tap is ignored while another bar is still growing or the boat is changing, so only
			// one bar animates at a time and it is saved under the boat it was tapped on.
			if (!b_inprogress && !b_bikeChangeInProgress) {
				m_Progressbar = m_progressbarAcceleration;
				m_updatedbarlength = PlayerPrefs.GetInt ("AccelerationBarLength"+activeboat) + m_lengthtobeIncrease;
				m_barMaxlength = 175;
				// A tap that would pass the cap, for example 175 + 25 = 200, starts no animation
				// and changes no saved width.
				if (m_updatedbarlength <= m_barMaxlength) {
					b_inprogress = true;
				}
			}
		}
		
		private void OnClickTopSpeed (GameObject button)
		{
			if (!b_inprogress && !b_bikeChangeInProgress) {
				m_Progressbar = m_progressbarTopspeed;
				m_updatedbarlength = PlayerPrefs.GetInt ("TopspeedBarLength"+activeboat) + m_lengthtobeIncrease;
				m_barMaxlength = 175;
				if (m_updatedbarlength <= m_barMaxlength) {
					b_inprogress = true;
				}
			}
		}
		
		private void OnClickHandling (GameObject button)
		{
			if (!b_inprogress && !b_bikeChangeInProgress) {
				m_Progressbar = m_progressbarHandling;
				m_updatedbarlength = PlayerPrefs.GetInt ("HandlingBarLength"+activeboat) + m_lengthtobeIncrease;
				m_barMaxlength = 175;
				if (m_updatedbarlength <= m_barMaxlength) {
					b_inprogress = true;
				}
			}
		}
		
		private void OnClickNitro (GameObject button)
		{
			if (!b_inprogress && !b_bikeChangeInProgress) {
				m_Progressbar = m_progressbarNitro;
				m_updatedbarlength = PlayerPrefs.GetInt ("NitroBarLength"+activeboat) + m_lengthtobeIncrease;
				m_barMaxlength = 175;
				if (m_updatedbarlength <= m_barMaxlength) {
					b_inprogress = true;
				}
			}
		}
		
		private void OnClickChangeBoatLeft (GameObject button)
		{
			// The flag is set here and stays set across the one-second Invoke delay; the change
			// methods clear it when the swap is done or when the boat is already at an end.
			if (!b_bikeChangeInProgress && !b_inprogress) {
				b_bikeChangeInProgress = true;
				ChangeBoatWithleftButton ();
			}
		}
		
		private void OnClickChangeBoatRight (GameObject button)
		{
			if (!b_bikeChangeInProgress && !b_inprogress) {
				b_bikeChangeInProgress = true;
				ChangeBoatWithRightButton ();
			}
		}
		
		public override void Update ()
		{
			// m_Progressbar and m_updatedbarlength were set together by the stat handler that
			// started this fill.
			if (b_inprogress) {
				FillProgressbarbar (m_Progressbar,m_updatedbarlength);
			}
			base.Update ();
		}
		
		public override void OnEnter ()
		{
			base.OnEnter ();
		}
		
		public void FillProgressbarbar (UISprite progressbar, int barlength)
		{
			// Grows by at most one unit per frame: MoveTowards raises the carry toward 1 by
			// deltaTime*100, so at 60 fps (step about 1.67) it reaches 1 in one frame and adds 1,
			// while at 200 fps (step 0.5) it takes two frames. A 25-unit step needs at least 25
			// frames.
			if (progressbar.width < barlength) {
				m_increaseBarValue = Mathf.MoveTowards (m_increaseBarValue, 1.0f, Time.deltaTime * 100);
				progressbar.width += (int)m_increaseBarValue;
				if (m_increaseBarValue == 1.0f) {					
					m_increaseBarValue = 0.0f;
				}
			} else {
				// The reached width is saved under the key of whichever of the four bars was
				// passed in, and the flag is cleared so new taps are accepted.
				if (progressbar == m_progressbarAcceleration) {
					b_inprogress = false;
					PlayerPrefs.SetInt ("AccelerationBarLength"+activeboat, progressbar.width);
				} else if (progressbar == m_progressbarTopspeed) {
					b_inprogress = false;
					PlayerPrefs.SetInt ("TopspeedBarLength"+activeboat, progressbar.width);
				} else if (progressbar == m_progressbarHandling) {
					b_inprogress = false;
					PlayerPrefs.SetInt ("HandlingBarLength"+activeboat, progressbar.width);
				} else if (progressbar == m_progressbarNitro) {
					b_inprogress = false;
					PlayerPrefs.SetInt ("NitroBarLength"+activeboat, progressbar.width);
				}
			}
		}
		
		/// <summary>
		/// Called at start and after each boat change so the bars show the active boat's saved
		/// widths; keys never set give width 0.
		/// </summary>
		public void UpdateBoatProgressBars () 
		{
			m_progressbarAcceleration.width = PlayerPrefs.GetInt("AccelerationBarLength"+activeboat);
			m_progressbarTopspeed.width = PlayerPrefs.GetInt("TopspeedBarLength"+activeboat);
			m_progressbarHandling.width = PlayerPrefs.GetInt("HandlingBarLength"+activeboat);
			m_progressbarNitro.width = PlayerPrefs.GetInt("NitroBarLength"+activeboat);
		}
		
		public void ChangeBoatWithleftButton()
		{
			activeboat=PlayerPrefs.GetInt("CurrentSelectedBoat");
			
			// Boat 0 is the left end; the flag is cleared at once because no delayed load will run
			// to clear it.
			if(activeboat==0)
			{
				b_bikeChangeInProgress = false;
				return;
			}
			
			// The shown model is found by its instantiated name, for example Boat2(Clone) for boat
			// 2.
			Destroy(GameObject.Find("Boat"+activeboat+"(Clone)"));
			
			// The matching load runs one second later; taps stay blocked until then.
			Invoke("ChangeBoatDelayL", 1.0f);
			
		}
		
		public void ChangeBoatDelayL()
		{
			// activeboat still holds the index read before the delay, so leaving boat 2 loads
			// UIBoats/Boat1.
			GameObject nextboat = (GameObject)Resources.Load("UIBoats/Boat" + (activeboat-1) , typeof(GameObject));
			Instantiate(nextboat, nextboat.transform.localPosition, nextboat.transform.rotation);
			
			// The new index is saved before the bars are reloaded, so later taps use the new
			// boat's keys.
			PlayerPrefs.SetInt("CurrentSelectedBoat",activeboat-1);
			activeboat=PlayerPrefs.GetInt("CurrentSelectedBoat");
			b_bikeChangeInProgress = false;
			UpdateBoatProgressBars();
		}
		
		public void ChangeBoatWithRightButton()
		{
			activeboat=PlayerPrefs.GetInt("CurrentSelectedBoat");
			
			// Boat 3 is the right end; as on the left, the flag is cleared here.
			if(activeboat==3)
			{
				b_bikeChangeInProgress = false;
				return;
			}
			
			Destroy(GameObject.Find("Boat"+activeboat+"(Clone)"));
			
			Invoke("ChangeBoatDelayR", 1.0f);
			
		}
		
		public void ChangeBoatDelayR()
		{
			GameObject nextboat = (GameObject)Resources.Load("UIBoats/Boat" + (activeboat+1) , typeof(GameObject));
			Instantiate(nextboat, nextboat.transform.localPosition, nextboat.transform.rotation);
			
			PlayerPrefs.SetInt("CurrentSelectedBoat",activeboat+1);
			activeboat=PlayerPrefs.GetInt("CurrentSelectedBoat");
			b_bikeChangeInProgress = false;
			UpdateBoatProgressBars();
		}
	}
}
