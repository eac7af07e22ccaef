/*
 * Drives the jet ski upgrade menu. It shows one of four boat models at a time. The player swipes
 * or taps arrows to move between them, buys or equips a boat, and spends on four upgrade tracks
 * whose levels appear as animated progress bars. Purchase and equip flags live in PlayerPrefs keys
 * that end in the boat index; upgrade levels, costs and coins come from the ControlSystem
 * singleton. OnEnter picks the boat and calls UpdateUpgradePage, which sets bar targets that
 * Update animates toward, while an upgrade tap fills a single bar instead. Four busy flags gate
 * input so that only one transition runs at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace UIConstants
{
	public class UpgradePage : UIPageBase
	{
		#region Public Variables

		public GameObject m_buttonAcceleration;
		
		public GameObject m_ButtonTopspeed;
		
		public GameObject m_buttonHandling;
		
		public GameObject m_buttonNitro;
		
		public GameObject m_buttonChangeBoatLeft;
		
		public GameObject m_buttonChangeBoatRight;
		
		public GameObject m_buttonBuyBoat;

		public GameObject m_buttonOwned;
		
		/// <summary>
		/// Boat models indexed 0 to 3; that index is also the PlayerPrefs key suffix and the value
		/// written to JetskiIndex.
		/// </summary>
		public GameObject[] m_boats;
		
		public UISprite m_progressbarAcceleration;
		
		public UISprite m_progressbarTopspeed;
		
		public UISprite m_progressbarHandling;
		
		public UISprite m_progressbarNitro;

		public GameObject m_boatCamera;

		#endregion

		#region Private Variables

		/// <summary>
		/// The bar an upgrade tap is filling; each upgrade handler sets it, and Update reads it
		/// while b_inprogress is true.
		/// </summary>
		private UISprite m_Progressbar;

		/// <summary>
		/// True while FillProgressbarbar grows m_Progressbar after a successful upgrade; it is
		/// cleared when that bar reaches its target.
		/// </summary>
		private bool b_inprogress = false;

		/// <summary>
		/// Full-level bar width; CalculateBarWidth scales it by level/4, so level 4 gives 175.
		/// </summary>
		private int m_barMaxlength = 175;

		/// <summary>
		/// Fill target from CalculateBarWidth; Update adds 2 before passing it on, which matches
		/// the offset UpdateUpgradePage uses.
		/// </summary>
		private int m_updatedbarlength;

		/// <summary>
		/// Set before a boat change starts and cleared when ChangeBoatDelayL/R finishes, or at once
		/// when the change is refused at either end of the list.
		/// </summary>
		private bool b_bikeChangeInProgress = false;

		/// <summary>
		/// Targets for the whole-page bar animation, each a level width plus 2; so an empty track
		/// targets 2 and a level-4 track 177, the value DisableUpgradeValueOnFullLength tests.
		/// </summary>
		private int m_accwidth;

		private int m_topspeedwidth;

		private int m_handlingwidth;

		private int m_natrowidth;

		/// <summary>
		/// True while BoatProgressBarAnimation still has any bar away from its target.
		/// </summary>
		private bool b_updatebarLength = false;

		private int m_increaseBarValue = 1;

		/// <summary>
		/// Per-frame step of the whole-page animation; the clamp there makes bars land exactly on
		/// targets that are not multiples of 5.
		/// </summary>
		private int m_changeBarValue = 5;

		/// <summary>
		/// Makes the back request one-shot, so taps and swipes are ignored while leaving for the
		/// main menu; OnEnter clears it.
		/// </summary>
		private bool m_onclickbackbutton;

		public GameObject m_equippedButton;
		public UILabel mboatCost;
		
		#endregion

		/// <summary>
		/// Index of the boat on display, which can differ from the equipped JetskiIndex.
		/// </summary>
		private int activeboat;

		public GameObject m_boatloading; // Rotating boat ui image reference

		private bool b_rotateloadingPage;


		/// <summary>
		/// Per-track value displays, indexed as DisableUpgradeValueOnFullLength uses them: 0
		/// acceleration, 1 nitro, 2 handling, 3 top speed.
		/// </summary>
		public GameObject[] m_showUpgradeValue;

		/// <summary>
		/// Bars sit at y 18.5 when their value display shows and drop to y 0 when it is hidden.
		/// </summary>
		public GameObject[] m_progressbars;

		public TweenPosition tweenPos_Camera;

		public Vector3 zoomInPosition;
		public Vector3 zoomInPositionIPad;
		private Vector3 curZoomPosition;
		
		public override void Start ()
		{
			Init (eMenuStates.MS_UPGRADE_PAGE, "Upgrade");

			// When boat 0 is marked bought but not equipped while ControlSystem still selects
			// index 0, the page starts by showing Owned instead of Equipped.
			if (PlayerPrefs.GetInt ("BuyingStatus0") == 1 && PlayerPrefs.GetInt ("EquippedStatus0") == 0 && ControlSystem.SharedInstance ().JetskiIndex == 0) {
					m_buttonOwned.SetActive (true);
					m_equippedButton.SetActive (false);
				}

			// For example, 1024x768 gives 1.333 and picks zoomInPositionIPad, while 1136x640 gives
			// 1.775 and picks zoomInPosition.
			float aspectRatio = (float)Screen.width / Screen.height;
			if (aspectRatio > 1.3f && aspectRatio < 1.5f) {
				curZoomPosition = zoomInPositionIPad;
			} else {
				curZoomPosition = zoomInPosition;
			}
			tweenPos_Camera.to = curZoomPosition;
			// The tween is disabled and rewound so the camera stays put until OnEnter plays it
			// forward.
			tweenPos_Camera.enabled = false;
			tweenPos_Camera.ResetToBeginning();

			m_width = Screen.width / 1024.0f; // Divide screen width and height with refrence width and height of ipad (1024x768) for swipe implementation
			m_height = Screen.height / 768.0f;
		}

		protected override void RegisterButtons ()
		{
			UIEventListener.Get (m_buttonAcceleration).onClick += OnClickAcceleration;
			
			UIEventListener.Get (m_ButtonTopspeed).onClick += OnClickTopSpeed;
			
			// The Handling button is wired to OnClickHealth, which upgrades the track
			// ControlSystem calls Health.
			UIEventListener.Get (m_buttonHandling).onClick += OnClickHealth;
			
			UIEventListener.Get (m_buttonNitro).onClick += OnClickNitro;
			
			UIEventListener.Get (m_buttonChangeBoatLeft).onClick += OnClickChangeBoatLeft;
			
			UIEventListener.Get (m_buttonChangeBoatRight).onClick += OnClickChangeBoatRight;

			UIEventListener.Get (m_buttonBuyBoat).onClick += OnClickBuyBoatButton;

			UIEventListener.Get (m_buttonOwned).onClick += OnClickOwnedButton;
		}
		
		protected override void OnBackButtonClick (GameObject go)
		{
			RequestPageOnBackButton ();
		}
		
		// Update is called once per frame
		public override void Update ()
		{
		
			// The single-bar fill and the whole-page animation can both advance in the same frame;
			// the input gates keep a new tap from starting either while one runs.
			if (b_inprogress) {
				
				FillProgressbarbar (m_Progressbar, m_updatedbarlength + 2);
			}
			
			if (b_updatebarLength) {
				
				BoatProgressBarAnimation ();
			}


			// Spins the loading image at 200 degrees per second around its own position, whether
			// or not it is shown.
			m_boatloading.transform.RotateAround (m_boatloading.transform.position, -Vector3.forward, 200 * Time.deltaTime);

			if (Input.GetKeyDown (KeyCode.Escape)) {
				
				RequestPageOnBackButton ();
				
			}

			if (Input.GetMouseButtonDown (0)) {
					m_touchBegan = Input.mousePosition.x;
				}

			// Only the horizontal distance between press and release counts toward the 20-pixel
			// swipe threshold.
			if (Input.GetMouseButtonUp (0)) {
					m_touchEnd = Input.mousePosition.x;
					m_distance = Mathf.Abs (m_touchBegan - m_touchEnd);
				}

			// A release with rightward mouse motion on that frame shows the previous boat. The
			// zone is scaled from 1024x768, so on 2048x1536 (m_width 2) it covers x below 1400 and
			// y between 280 and 1000.
			if (Input.GetMouseButtonUp (0) && Input.GetAxis ("Mouse X") > 0 && m_distance > 20) {
					if (Input.mousePosition.x < 700 * m_width) {
						if (Input.mousePosition.y > 140 * m_height) {
							if (Input.mousePosition.y < 500 * m_height) {
								if (!b_bikeChangeInProgress && !b_inprogress && !b_updatebarLength && !m_onclickbackbutton) { 
									b_bikeChangeInProgress = true;
									ChangeBoatWithleftButton ();
								}
							}
						}
					}
				}


			// Leftward motion on release shows the next boat, within the same zone and gates.
			if (Input.GetMouseButtonUp (0) && Input.GetAxis ("Mouse X") < 0 && m_distance > 20) {
					if (Input.mousePosition.x < 700 * m_width) {
						if (Input.mousePosition.y > 140 * m_height) {
							if (Input.mousePosition.y < 500 * m_height) {
								if (!b_bikeChangeInProgress && !b_inprogress && !b_updatebarLength && !m_onclickbackbutton) { 
									b_bikeChangeInProgress = true;
									ChangeBoatWithRightButton ();
								}
							}
						}
					}
				}

			base.Update ();
		}
		
		#region EventHandler
		public void RequestPageOnBackButton ()
		{
			// Ignored while any fill, bar animation or boat change runs, so the page is not left
			// mid-transition.
			if (!b_inprogress && !b_bikeChangeInProgress && !b_updatebarLength && !m_onclickbackbutton) {
					MenuHandler.GetInstance ().RequestState (eMenuStates.MS_MAIN_MENU);
					AudioManager.SharedInstance.PlaySFX ("Button");
					m_onclickbackbutton = true;
				}
		}
		
		/// <summary>
		/// Prices by index are 1 = 2500, 2 = 5000 and 3 = 7500; boat 0 has no purchase branch. The
		/// lifetime coin total is checked, and the reduced total is written back with
		/// SetTotalCoins, so 3000 coins buying boat 1 leaves 500. Too few coins opens the coin
		/// alert instead.
		/// </summary>
		private void OnClickBuyBoatButton (GameObject button)
		{
			if (!m_onclickbackbutton) {
			
			ControlSystem cs = ControlSystem.SharedInstance ();
			AudioManager.SharedInstance.PlaySFX ("Button");
			
			if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 0 && activeboat == 1) {
				
				if (cs.GetTotalCoinsInLifetime () >= 2500) {
					PlayerPrefs.SetInt ("BuyingStatus1", 1);
					m_buttonBuyBoat.SetActive (false);
						m_buttonOwned.SetActive (true);
					cs.SetTotalCoins (cs.GetTotalCoinsInLifetime () - 2500);
					EnableUpgradeValue ();
				} else {
					MenuHandler.GetInstance ().RequestState (eMenuStates.MS_ENOUGHCOINALERT);	
				}
			} else if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 0 && activeboat == 2) {
				if (cs.GetTotalCoinsInLifetime () >= 5000) {
					
					PlayerPrefs.SetInt ("BuyingStatus2", 1);
					m_buttonBuyBoat.SetActive (false);
						m_buttonOwned.SetActive (true);
					cs.SetTotalCoins (cs.GetTotalCoinsInLifetime () - 5000);
					EnableUpgradeValue ();
					
				} else {
					
					MenuHandler.GetInstance ().RequestState (eMenuStates.MS_ENOUGHCOINALERT);
				}
				
			} else if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 0 && activeboat == 3) {
				if (cs.GetTotalCoinsInLifetime () >= 7500) {
					
					PlayerPrefs.SetInt ("BuyingStatus3", 1);
					m_buttonBuyBoat.SetActive (false);
						m_buttonOwned.SetActive (true);
					cs.SetTotalCoins (cs.GetTotalCoinsInLifetime () - 7500);
					EnableUpgradeValue ();
					
				} else {
					
					MenuHandler.GetInstance ().RequestState (eMenuStates.MS_ENOUGHCOINALERT);
				}
				
			}
			// Refreshes bars and cells after every tap, even when nothing was bought.
			UpdateUpgradePage ();
			
			DisableUpgradeValueOnFullLength ();
		}
		}

		/// <summary>
		/// Equips the shown boat: all four EquippedStatus flags are zeroed first, so only this
		/// boat's flag stays 1. It then sets JetskiIndex and marks boat 0 as bought.
		/// </summary>
		private void OnClickOwnedButton (GameObject button)
		{
			if (!m_onclickbackbutton) {
					AudioManager.SharedInstance.PlaySFX ("Button");
					m_buttonBuyBoat.SetActive (false);
					m_buttonOwned.SetActive (false);
					m_equippedButton.SetActive (true);
					for (int i=0; i<4; i++) {
						PlayerPrefs.SetInt ("EquippedStatus" + i, 0);
					}
					PlayerPrefs.SetInt ("EquippedStatus" + activeboat, 1);
					ControlSystem.SharedInstance ().JetskiIndex = activeboat;
					PlayerPrefs.SetInt ("BuyingStatus0", 1);
				}
		}

		/// <summary>
		/// Upgrade taps are allowed only for boat 0 or a bought boat. ControlSystem performs the
		/// purchase and reports success, and only then are the new target and cell text computed.
		/// For example, level 2 gives 2/4*175 = 87.5, which Mathf.RoundToInt rounds to 88.
		/// </summary>
		private void OnClickAcceleration (GameObject button)
		{
			
			if (!b_inprogress && !b_bikeChangeInProgress && !b_updatebarLength && !m_onclickbackbutton) { 
					if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 1 || activeboat == 0) {
						m_Progressbar = m_progressbarAcceleration;
            
						bool success = ControlSystem.SharedInstance ().UpgradeAcceleration (activeboat);
           
						UpgradeType type = UpgradeType.kUpgradeAcceleration;
						if (success) {
               
							// calculate the new bar length based upon the level
							m_updatedbarlength = CalculateBarWidth (type);
              
							// update the ui cell information
							UpdateUpgradeCell (m_buttonAcceleration, type);
						}
            
						m_barMaxlength = 175;
						
						// The fill starts only after a successful upgrade whose target fits within
						// 175.
						if (success == true && m_updatedbarlength <= m_barMaxlength) {
							b_inprogress = true;
							AudioManager.SharedInstance.PlaySFX ("Button");
						}
					}
				}
		}
		
		private void OnClickTopSpeed (GameObject button)
		{
			if (!b_inprogress && !b_bikeChangeInProgress && !b_updatebarLength && !m_onclickbackbutton) { 
					if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 1 || activeboat == 0) {
						m_Progressbar = m_progressbarTopspeed;
						bool success = ControlSystem.SharedInstance ().UpgradeTopSpeed (activeboat);
						UpgradeType type = UpgradeType.kUpgradeSpeed;
						if (success) {
							m_updatedbarlength = CalculateBarWidth (type);
							UpdateUpgradeCell (m_ButtonTopspeed, type);
						}
            
						m_barMaxlength = 175;
						
						if (success == true && m_updatedbarlength <= m_barMaxlength) {
							b_inprogress = true;
							AudioManager.SharedInstance.PlaySFX ("Button");
						}
					
					}
				}
		}
		
		private void OnClickHealth (GameObject button)
		{
			if (!b_inprogress && !b_bikeChangeInProgress && !b_updatebarLength && !m_onclickbackbutton) { 
					if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 1 || activeboat == 0) {
						m_Progressbar = m_progressbarHandling;
						bool success = ControlSystem.SharedInstance ().UpgradeHealth (activeboat);
						UpgradeType type = UpgradeType.kUpgradeHealth;
						if (success) {
							m_updatedbarlength = CalculateBarWidth (type);
							UpdateUpgradeCell (m_buttonHandling, type);
						}
            
						m_barMaxlength = 175;
						
						if (success == true && m_updatedbarlength <= m_barMaxlength) {
							b_inprogress = true;
							AudioManager.SharedInstance.PlaySFX ("Button");
          
						}
					
					}
				}
		}
		
		/// <summary>
		/// Same flow as the other tracks, but it uses the nitro-specific level and cost getters.
		/// </summary>
		private void OnClickNitro (GameObject button)
		{
			
			if (!b_inprogress && !b_bikeChangeInProgress && !b_updatebarLength && !m_onclickbackbutton) { 
					if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 1 || activeboat == 0) {
						m_Progressbar = m_progressbarNitro;
						bool success = ControlSystem.SharedInstance ().UpgradeNitro (activeboat);
            
						if (success) {
							m_updatedbarlength = CalculateBarWidthForNitro ();
							UpdateNitroUpgradeCell (m_buttonNitro);
						}
            
						m_barMaxlength = 175;
						if (success == true && m_updatedbarlength <= m_barMaxlength) {
							b_inprogress = true;
							AudioManager.SharedInstance.PlaySFX ("Button");
          
						}
					
				}
			}
		}
		
		/// <summary>
		/// The busy flag is set before the call; ChangeBoatWithleftButton clears it at once at boat
		/// 0, otherwise after the delayed switch.
		/// </summary>
		private void OnClickChangeBoatLeft (GameObject button)
		{
			if (!b_bikeChangeInProgress && !b_inprogress && !b_updatebarLength && !m_onclickbackbutton) { 
					b_bikeChangeInProgress = true;
					ChangeBoatWithleftButton ();
					AudioManager.SharedInstance.PlaySFX ("Button");
				}
		}
		
		private void OnClickChangeBoatRight (GameObject button)
		{
			if (!b_bikeChangeInProgress && !b_inprogress && !b_updatebarLength && !m_onclickbackbutton) { 
					b_bikeChangeInProgress = true;
					ChangeBoatWithRightButton ();
					AudioManager.SharedInstance.PlaySFX ("Button");
				}
		}
		
		public override void OnEnter ()
		{
			base.OnEnter ();
			bool boatShown = false;
			// Re-arms back handling and zooms the camera in each time the page opens.
			m_onclickbackbutton = false;
			tweenPos_Camera.enabled = false;
			tweenPos_Camera.to = curZoomPosition;
            tweenPos_Camera.PlayForward();
			// Keeps the boat left active from the last visit; if several are active, the highest
			// index wins. If none is active, the equipped JetskiIndex boat is shown.
			for (int i = 0; i < 4; i++) {
				if (m_boats [i].active == true) {
					activeboat = i;
					boatShown = true;	
				}
			}
			if (boatShown == false) {
				activeboat = ControlSystem.SharedInstance ().JetskiIndex;
				m_boats [activeboat].SetActive (true);
				
			}
			
			
			// The left arrow is hidden at boat 0 and the right arrow at boat 3.
			if (activeboat == 0) {
				
				m_buttonChangeBoatLeft.SetActive (false);
				m_buttonChangeBoatRight.SetActive (true);
				}
			if (activeboat == 3) {
					m_buttonChangeBoatRight.SetActive (false);
					m_buttonChangeBoatLeft.SetActive (true);
				}
			if (activeboat > 0 && activeboat < 3) {
					m_buttonChangeBoatLeft.SetActive (true);
					m_buttonChangeBoatRight.SetActive (true);
				}
			// Buy, Owned and Equipped change here only when the shown boat is the equipped one;
			// otherwise they keep their previous state.
			if (activeboat == ControlSystem.SharedInstance ().JetskiIndex) {
					m_buttonBuyBoat.SetActive (false);
				  m_buttonOwned.SetActive (false);
					m_equippedButton.SetActive (true);
				}
			if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 1 || activeboat == 0) {
				EnableUpgradeValue ();
			}
			UpdateUpgradePage ();
			
			DisableUpgradeValueOnFullLength ();
		}
		
		public override void OnExit ()
		{
			base.OnExit ();
			// Plays the zoom tween back to its start as the page closes.
			tweenPos_Camera.PlayReverse();
		}
		
		/// <summary>
		/// Adds m_increaseBarValue to the bar each call until its width reaches barlength, then
		/// refreshes the whole page. For example, going from level 1 (44 + 2 = 46) to level 2 (88 +
		/// 2 = 90) takes 44 frames.
		/// </summary>
		public void FillProgressbarbar (UISprite progressbar, int barlength)
		{
			
			if (progressbar.width < barlength) {
				
				progressbar.width += m_increaseBarValue;
				
			} else {
				if (progressbar == m_progressbarAcceleration) {	
					b_inprogress = false;
				}
				else if (progressbar == m_progressbarTopspeed) {	
					b_inprogress = false;
				}
				else if (progressbar == m_progressbarHandling) {	
					b_inprogress = false;
				}
				else if (progressbar == m_progressbarNitro) {	
					b_inprogress = false;
				}
				
				// The refresh sets b_updatebarLength, so the whole-page animation then brings all
				// four bars to their targets.
				UpdateUpgradePage ();
				
				DisableUpgradeValueOnFullLength ();
			}
		}
		
		/// <summary>
		/// Recomputes all four targets for activeboat and rewrites every cell; each cell update
		/// also logs an event through FlurryInterface.
		/// </summary>
		public void UpdateUpgradePage ()
		{
			
			b_updatebarLength = true;
			m_accwidth = CalculateBarWidth (UpgradeType.kUpgradeAcceleration) + 2;
			m_topspeedwidth = CalculateBarWidth (UpgradeType.kUpgradeSpeed) + 2;
			m_handlingwidth = CalculateBarWidth (UpgradeType.kUpgradeHealth) + 2;
			m_natrowidth = CalculateBarWidthForNitro () + 2;
			UpdateUpgradeCell (m_buttonAcceleration, UpgradeType.kUpgradeAcceleration);
			
			UpdateUpgradeCell (m_ButtonTopspeed, UpgradeType.kUpgradeSpeed);
			
			UpdateUpgradeCell (m_buttonHandling, UpgradeType.kUpgradeHealth);
			
			UpdateNitroUpgradeCell (m_buttonNitro);
		}
		
		public void ChangeBoatWithleftButton ()
		{
			// At boat 0 there is nothing further left, so the busy flag is cleared immediately.
			if (activeboat == 0) {
				
				b_bikeChangeInProgress = false;
				
			} else {
				m_boats [activeboat].SetActive (false);
				
				
				// Hides the current boat and shows the spinner; the swap happens 0.5 seconds later
				// in ChangeBoatDelayL.
				Invoke ("ChangeBoatDelayL", 0.5f);
				m_boatloading.SetActive (true);
				b_rotateloadingPage = true;
			}
			
		}
		
		public void ChangeBoatDelayL ()
		{
			// The previous model is enabled before the decrement because it indexes activeboat -
			// 1.
			m_boats [activeboat - 1].SetActive (true);
			m_boatloading.SetActive (false);
			b_rotateloadingPage = false;
			activeboat--;
			b_bikeChangeInProgress = false;
			if (activeboat == 0) {
				
				m_buttonChangeBoatLeft.SetActive (false);
				
			}
			// After moving left there is always a boat to the right, so this check always passes.
			if (activeboat < 3) {
				
				m_buttonChangeBoatRight.SetActive (true);
				
			}
			UpdateUpgradePage ();
			
			// For an unbought boat this shows Buy and its price and hides the upgrade values. Boat
			// 0 counts as equipped when none of boats 1 to 3 is equipped, and then its values stay
			// visible with full tracks hidden.
			if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 0) {
				m_buttonBuyBoat.SetActive (true);
				m_equippedButton.SetActive (false);
					m_buttonOwned.SetActive (false);
					
					if (activeboat == 0 && PlayerPrefs.GetInt ("EquippedStatus1") != 1 && PlayerPrefs.GetInt ("EquippedStatus2") != 1 && PlayerPrefs.GetInt ("EquippedStatus3") != 1) {
						m_buttonBuyBoat.SetActive (false);
					m_buttonOwned.SetActive (false);
						m_equippedButton.SetActive (true);
					}
					
					else if (activeboat == 1) {
						// Arriving from the right, the shown boat is at most 2, so only the prices
						// for boats 1 and 2 are set here.
						mboatCost.text = " 2500";
					} else if (activeboat == 2)
						mboatCost.text = " 5000";
					
					DisableUpgradeValue ();
					if (activeboat == 0) {
						
						EnableUpgradeValue ();
						DisableUpgradeValueOnFullLength ();
						
					}
					
				} else {
					// A bought boat shows Owned if it is not equipped and Equipped if it is; its
					// values show, and full tracks are then hidden.
					if (PlayerPrefs.GetInt ("EquippedStatus" + activeboat) == 0) {
						m_buttonBuyBoat.SetActive (false);
					m_equippedButton.SetActive (false);
						m_buttonOwned.SetActive (true);
					
				} 
				else {
					m_buttonBuyBoat.SetActive (false);
					m_buttonOwned.SetActive (false);
						m_equippedButton.SetActive (true);
				}
				
				EnableUpgradeValue ();
				DisableUpgradeValueOnFullLength ();
			}
		}
		
		public void ChangeBoatWithRightButton ()
		{
			// At boat 3 there is nothing further right, so the busy flag is cleared immediately.
			if (activeboat == 3) {
				
				b_bikeChangeInProgress = false;
				
			} else {
				m_boats [activeboat].SetActive (false);
				
				
				Invoke ("ChangeBoatDelayR", 0.5f);
				m_boatloading.SetActive (true);
				b_rotateloadingPage = true;
			}
			
		}
		
		/// <summary>
		/// Mirrors ChangeBoatDelayL: enable activeboat + 1 first, then increment.
		/// </summary>
		public void ChangeBoatDelayR ()
		{
			m_boats [activeboat + 1].SetActive (true);
			m_boatloading.SetActive (false);
			b_rotateloadingPage = false;
			activeboat++;
			b_bikeChangeInProgress = false;
			if (activeboat == 3) {
				
				m_buttonChangeBoatRight.SetActive (false);
				
			}
			if (activeboat > 0) {
				
				m_buttonChangeBoatLeft.SetActive (true);
				
			}
			UpdateUpgradePage ();
			// Moving right can reach boats 1 to 3, so all three prices are set; boat 0 cannot be
			// arrived at this way.
			if (PlayerPrefs.GetInt ("BuyingStatus" + activeboat) == 0) {
				
				m_buttonBuyBoat.SetActive (true);
				m_equippedButton.SetActive (false);
					m_buttonOwned.SetActive (false);
					if (activeboat == 1) {
						mboatCost.text = " 2500";
					} else if (activeboat == 2)
						mboatCost.text = " 5000";
					else if (activeboat == 3)
						mboatCost.text = " 7500";
					
					DisableUpgradeValue ();
				} 
				else {
					if (PlayerPrefs.GetInt ("EquippedStatus" + activeboat) == 0) {
						m_buttonBuyBoat.SetActive (false);
					m_equippedButton.SetActive (false);
						m_buttonOwned.SetActive (true);
				} 
				else {
					m_buttonBuyBoat.SetActive (false);
					m_buttonOwned.SetActive (false);
						m_equippedButton.SetActive (true);
				}
				
				EnableUpgradeValue ();
				DisableUpgradeValueOnFullLength ();
			}
		
		}
		
		public void EnableUpgradeValue ()
		{
			// Shows all four value displays and raises the bars to make room for them.
			for (int i = 0; i < 4; i++) {
				m_showUpgradeValue [i].SetActive (true);
				m_progressbars [i].transform.localPosition = new Vector3 (278f, 18.5f, 0);
			}
		}
		
		public void DisableUpgradeValue ()
		{
			// Hides all four value displays and drops the bars back to y 0.
			for (int i = 0; i < 4; i++) {
				m_showUpgradeValue [i].SetActive (false);
				m_progressbars [i].transform.localPosition = new Vector3 (278f, 0, 0);
				
			}
		}
		
		/// <summary>
		/// A target of 177 (4/4 * 175 + 2) marks a full bar, whose value display is hidden. Callers
		/// run this after EnableUpgradeValue, which would otherwise show those displays again.
		/// </summary>
		public void DisableUpgradeValueOnFullLength ()
		{
			print ("m_topspeedwidth" + m_topspeedwidth);
			if (m_accwidth == 177) {
				
				m_showUpgradeValue [0].SetActive (false);
				m_progressbars [0].transform.localPosition = new Vector3 (278f, 0, 0);
				
			} 
			if (m_natrowidth == 177) {
				
				m_showUpgradeValue [1].SetActive (false);
				m_progressbars [1].transform.localPosition = new Vector3 (278f, 0, 0);
				
			} 
			if (m_handlingwidth == 177) {
				
				m_showUpgradeValue [2].SetActive (false);
				m_progressbars [2].transform.localPosition = new Vector3 (278f, 0, 0);
				
			} 
			if (m_topspeedwidth == 177) {
				
				m_showUpgradeValue [3].SetActive (false);
				m_progressbars [3].transform.localPosition = new Vector3 (278f, 0, 0);
				
			}
		}
		
		/// <summary>
		/// Moves each bar 5 units per frame toward its target in either direction and clamps any
		/// overshoot. For example, going from 46 to 90, nine steps reach 91, which is clamped to
		/// 90.
		/// </summary>
		public void BoatProgressBarAnimation ()
		{
			if (m_progressbarAcceleration.width < m_accwidth) {
				
				m_progressbarAcceleration.width += m_changeBarValue;
				
				if (m_progressbarAcceleration.width > m_accwidth) {
					
					m_progressbarAcceleration.width = m_accwidth;
					
				}
				
			} else if (m_progressbarAcceleration.width > m_accwidth) {
				
				m_progressbarAcceleration.width -= m_changeBarValue;
				if (m_progressbarAcceleration.width < m_accwidth) {
					
					m_progressbarAcceleration.width = m_accwidth;
					
				}
				
			}
			
			if (m_progressbarTopspeed.width < m_topspeedwidth) {
				
				m_progressbarTopspeed.width += m_changeBarValue;
				
				if (m_progressbarTopspeed.width > m_topspeedwidth) {
					
					m_progressbarTopspeed.width = m_topspeedwidth;
					
				}
				
			} else if (m_progressbarTopspeed.width > m_topspeedwidth) {
				
				m_progressbarTopspeed.width -= m_changeBarValue;
				
				if (m_progressbarTopspeed.width < m_topspeedwidth) {
					
					m_progressbarTopspeed.width = m_topspeedwidth;
					
				}
				
			}
			
			if (m_progressbarHandling.width < m_handlingwidth) {
				
				m_progressbarHandling.width += m_changeBarValue;
				
				if (m_progressbarHandling.width > m_handlingwidth) {
					
					m_progressbarHandling.width = m_handlingwidth;
					
				}
				
			} else if (m_progressbarHandling.width > m_handlingwidth) {
				
				m_progressbarHandling.width -= m_changeBarValue;
				
				if (m_progressbarHandling.width < m_handlingwidth) {
					
					m_progressbarHandling.width = m_handlingwidth;
					
				}
				
			}
			
			if (m_progressbarNitro.width < m_natrowidth) {
				
				m_progressbarNitro.width += m_changeBarValue;
				
				if (m_progressbarNitro.width > m_natrowidth) {
					
					m_progressbarNitro.width = m_natrowidth;
					
				}
				
			} else if (m_progressbarNitro.width > m_natrowidth) {
				
				m_progressbarNitro.width -= m_changeBarValue;
				
				if (m_progressbarNitro.width < m_natrowidth) {
					
					m_progressbarNitro.width = m_natrowidth;
					
				}
				
			}
			
			// The flag clears only when all four bars match, so Update keeps calling this until
			// then.
			if (m_progressbarAcceleration.width == m_accwidth && m_progressbarTopspeed.width == m_topspeedwidth && m_progressbarHandling.width == m_handlingwidth && m_progressbarNitro.width == m_natrowidth) {
				
				b_updatebarLength = false;
				
			}
			
		}
		#endregion
		
		
		
		#region Notification Handling
		private void OnEnable ()
		{
			// Subscribes only while the page is enabled; the matching removal in OnDisable keeps
			// repeated enables from adding duplicate handlers.
			ControlSystem.OnControlSystemUpdate += UIUpdate;
		}
		
		private void OnDisable ()
		{
			ControlSystem.OnControlSystemUpdate -= UIUpdate;
		}
		
		private void UIUpdate (ControlSystemNotificationType type, Dictionary<string, object> userInfo)
		{
			// An insufficient-coins notification from ControlSystem opens the same coin alert as a
			// failed boat purchase.
			if (type == ControlSystemNotificationType.kCSNInsufficientCoins) {
				MenuHandler.GetInstance ().RequestState (eMenuStates.MS_ENOUGHCOINALERT);
			}
		
		}
		
		private int CalculateBarWidth (UpgradeType type)
		{
			ControlSystem cs = ControlSystem.SharedInstance ();
			// The level is divided by 4 and scaled by m_barMaxlength, then rounded; level 3 gives
			// 131.25, rounded to 131.
			float fraction = cs.GetCurrentLevelForJetSkiAtIndex (activeboat, type) / 4f;
			float barLength = fraction * m_barMaxlength;
			return Mathf.RoundToInt (barLength);
		}
		
		
		private int CalculateBarWidthForNitro ()
		{
			ControlSystem cs = ControlSystem.SharedInstance ();
			float fraction = cs.GetNitroLevelForJetSkiAtIndex (activeboat) / 4f;

			float barLength = fraction * m_barMaxlength;
			return Mathf.RoundToInt (barLength);
		}
		
		private void UpdateUpgradeCell (GameObject cell, UpgradeType type)
		{
			UpgradeCell script = cell.GetComponent<UpgradeCell> ();
			// Cells without an UpgradeCell component are skipped entirely, including the logging.
			if (script != null) {
            
				ControlSystem cs = ControlSystem.SharedInstance ();
				int cost = cs.GetNextLevelCostForJetSkiAtIndex (activeboat, type);
				script.SetCost (cost.ToString ());
				string upgradeBy = string.Format ("Upgrade {0}%", cs.GetNextLevelBoostInPercentForJetSkiAtIndex (activeboat, type));
				script.SetUpgradeBy (upgradeBy);
			
				int playerLevel = ControlSystem.SharedInstance ().GetCurrentLevel ();
				string flurryEventName = "Upgrade Jet Ski " + activeboat.ToString ();
				int upgradeLevel = (int)Mathf.Round (cs.GetCurrentLevelForJetSkiAtIndex (activeboat, type));
				// The event key is the type name without "kUpgrade" plus the rounded level, for
				// example kUpgradeSpeed at level 2 gives "Speed2"; the value is the player's
				// level.
				string upgradeName = type.ToString ().Replace ("kUpgrade", string.Empty) + upgradeLevel.ToString ();
				// The shared dictionary is cleared first so that each logged event carries only
				// this one entry.
				FlurryInterface.FlurryDict.Clear ();
				FlurryInterface.FlurryDict.Add (upgradeName, "Level " + playerLevel.ToString ());
				FlurryInterface.SharedInstance.LogEventWithParameters (flurryEventName, FlurryInterface.FlurryDict);
			}
		}
		
		private void UpdateNitroUpgradeCell (GameObject cell)
		{
		
			UpgradeCell script = cell.GetComponent<UpgradeCell> ();
			if (script != null) {
				ControlSystem cs = ControlSystem.SharedInstance ();
				int cost = cs.GetNextLevelNitroCost (activeboat);
			
				script.SetCost (cost.ToString ());
				string upgradeBy = string.Format ("Upgrade {0}%", cs.GetNextLevelNitroBoostInPercent (activeboat));
				script.SetUpgradeBy (upgradeBy);
            
				int playerLevel = ControlSystem.SharedInstance ().GetCurrentLevel ();
				string flurryEventName = "Upgrade Jet Ski " + activeboat.ToString ();
				int upgradeLevel = (int)Mathf.Round (cs.GetNitroLevelForJetSkiAtIndex (activeboat));
				// Nitro has no UpgradeType, so its key is built as "Nitro" plus the rounded level.
				string upgradeName = "Nitro" + upgradeLevel.ToString ();
				FlurryInterface.FlurryDict.Clear ();
				FlurryInterface.FlurryDict.Add (upgradeName, "Level " + playerLevel.ToString ());
				FlurryInterface.SharedInstance.LogEventWithParameters (flurryEventName, FlurryInterface.FlurryDict);
			}
		}
		
		#endregion

		#region Touch property
		
		/// <summary>
		/// Screen-to-1024x768 scale factors set in Start and used to scale the swipe zone; the
		/// touch fields hold the press x, the release x and the distance between them.
		/// </summary>
		private float m_width;
		private float m_height;
		private float m_touchBegan;
		private float m_touchEnd;
		private float m_distance;
		
		#endregion
	}
}
