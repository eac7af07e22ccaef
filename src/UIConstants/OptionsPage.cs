/*
 * Settings page, titled "Options". Every entry calls ShowSettings, which rebuilds both labels from
 * ControlSystem and PlayerPrefs. The sensitivity buttons add or subtract m_sensitivityStep and
 * then read the value back. The controls button toggles the stored ControlType. Each change
 * refreshes the labels first and only then logs the label text, so the analytics value matches
 * what is on screen. The back button and Escape both go through RequestPageOnBackButton.
 */
using UnityEngine;

namespace UIConstants
{
	/// <summary>
	/// Settings: About and Credits, the steering sensitivity (ControlSystem keeps it between 1 and 2)
	/// and the checkpoint controls, tilt or tap buttons, kept in PlayerPrefs "CONTROLSTATUS" for
	/// UIInputsHandlerCheckpoint. Back and Escape return to the main menu.
	/// </summary>
	public class OptionsPage : UIPageBase
	{
		public GameObject m_buttonAbout;
		public GameObject m_buttonCredits;
		public GameObject m_buttonSensitivityDown;
		public GameObject m_buttonSensitivityUp;
		public GameObject m_buttonControls;
		public UILabel m_sensitivityLabel;
		public UILabel m_controlsLabel;
		/// <summary>
		/// The amount added or subtracted per tap. With 0.25, four Up taps from 1.00 give 1.25,
		/// 1.50, 1.75 and 2.00.
		/// </summary>
		public float m_sensitivityStep = 0.25f;

		#region Overriden UI Functions
		public override void Start()
		{
			Init(eMenuStates.MS_OPTIONS, "Options");
		}

		protected override void RegisterButtons()
		{
			UIEventListener.Get(m_buttonAbout).onClick += OnClickAbout;
			UIEventListener.Get(m_buttonCredits).onClick += OnClickCredits;
			UIEventListener.Get(m_buttonSensitivityDown).onClick += OnClickSensitivityDown;
			UIEventListener.Get(m_buttonSensitivityUp).onClick += OnClickSensitivityUp;
			UIEventListener.Get(m_buttonControls).onClick += OnClickControls;
		}

		public override void OnEnter()
		{
			base.OnEnter();
			// The labels are refreshed on every entry, not only once, because their values live in
			// ControlSystem and PlayerPrefs.
			ShowSettings();
		}

		public override void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				RequestPageOnBackButton();
			}
			base.Update();
		}
		#endregion

		#region Button Call backs
		/// <summary>
		/// Init wires this override only when m_backButton is assigned.
		/// </summary>
		protected override void OnBackButtonClick(GameObject go)
		{
			RequestPageOnBackButton();
		}

		void OnClickAbout(GameObject button)
		{
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_ABOUT_PAGE);
			AudioManager.SharedInstance.PlaySFX("Button");
		}

		void OnClickCredits(GameObject button)
		{
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_CREDIT_PAGE);
			AudioManager.SharedInstance.PlaySFX("Button");
		}

		void OnClickSensitivityDown(GameObject button)
		{
			ChangeSensitivity(-m_sensitivityStep);
		}

		void OnClickSensitivityUp(GameObject button)
		{
			ChangeSensitivity(m_sensitivityStep);
		}

		void OnClickControls(GameObject button)
		{
			// Any stored value other than kControlTouch switches to touch. Only touch switches to
			// accelerometer.
			ControlType controlType = (ControlType)PlayerPrefs.GetInt("CONTROLSTATUS");
			controlType = (controlType == ControlType.kControlTouch) ? ControlType.kControlAccelerometer : ControlType.kControlTouch;
			PlayerPrefs.SetInt("CONTROLSTATUS", (int)controlType);
			ShowSettings();
			// ShowSettings runs first, so the logged value is the new mode's label.
			LogOption(FlurryKeys.cEventName_OptionsScreenTaponSupport, FlurryKeys.cEventParameterName_OptionsScreenTaponSupport_Controls, m_controlsLabel.text);
			AudioManager.SharedInstance.PlaySFX("Button");
		}
		#endregion

		public void RequestPageOnBackButton()
		{
			MenuHandler.GetInstance().RequestState(eMenuStates.MS_MAIN_MENU);
			AudioManager.SharedInstance.PlaySFX("Button");
		}

		void ChangeSensitivity(float delta)
		{
			// The change goes through the SteerSensitivity property. ShowSettings then reads the
			// value back, so the label shows whatever ControlSystem kept. For example, at 2.00
			// another Up still shows 2.00.
			ControlSystem.SharedInstance().SteerSensitivity += delta;
			ShowSettings();
			LogOption(FlurryKeys.cEventName_OptionsScreenSensitivity, FlurryKeys.cEventParameterName_OptionsScreenSensitivity, m_sensitivityLabel.text);
			AudioManager.SharedInstance.PlaySFX("Button");
		}

		void ShowSettings()
		{
			// The value is formatted with two decimals in the current culture, so 1.5 shows as
			// "1.50" or "1,50".
			m_sensitivityLabel.text = ControlSystem.SharedInstance().SteerSensitivity.ToString("0.00");
			bool isTouch = ((ControlType)PlayerPrefs.GetInt("CONTROLSTATUS") == ControlType.kControlTouch);
			// The label texts are the Flurry parameter constants, so the same strings appear on
			// screen and in the log.
			m_controlsLabel.text = isTouch ? FlurryKeys.cEventParameterName_OptionsScreenTaponSupport_Tap : FlurryKeys.cEventParameterName_OptionsScreenTaponSupport_Tilt;
		}

		void LogOption(string eventName, string parameterName, string value)
		{
			// FlurryDict is shared and static. Clearing it first makes this the only parameter
			// sent, and keeps Add from throwing on a key already present.
			FlurryInterface.FlurryDict.Clear();
			FlurryInterface.FlurryDict.Add(parameterName, value);
			FlurryInterface.SharedInstance.LogEventWithParameters(eventName, FlurryInterface.FlurryDict);
		}
	}
}
