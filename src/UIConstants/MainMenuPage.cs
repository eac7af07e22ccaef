/*
 * Each page button goes through RequestPage: it logs the event, asks MenuHandler for the target
 * state, then plays the click sound. Endless is the exception: it sets the game mode and loads the
 * "ChunkTestBed" scene directly, so no menu state is involved. The two store buttons switch the
 * store's panels before requesting the store page. Start calls Init, which registers the page,
 * wires the buttons through RegisterButtons and hides the page until MenuHandler enters
 * MS_MAIN_MENU.
 */
using UnityEngine;

namespace UIConstants
{
	/// <summary>
	/// The home page: every page's back button leads here. Each button logs its "Home" analytics
	/// event; the store buttons open the store on the coin or the gem panel, and Escape asks to
	/// quit.
	/// </summary>
	public class MainMenuPage : UIPageBase
	{
		/// <summary>
		/// RegisterButtons hooks a click handler onto each of these ten objects, so each must be
		/// assigned.
		/// </summary>
		public GameObject m_buttonEndless;
		public GameObject m_buttonCheckpoint;
		public GameObject m_buttonChallenge;
		public GameObject m_buttonCoinsStore;
		public GameObject m_buttonGemsStore;
		public GameObject m_buttonJetSkiStore;
		public GameObject m_buttonLeaderboard;
		public GameObject m_buttonProfile;
		public GameObject m_buttonOptions;
		public GameObject m_buttonObjectives;

		// The store page's two panels, as EnoughCoinAlert holds them.
		public GameObject m_coinpanel;
		public GameObject m_panelGems;

		#region Overriden UI Functions
		public override void Start()
		{
			// The empty title means OnEnter sets an empty main-strip title for this page.
			Init(eMenuStates.MS_MAIN_MENU, string.Empty);
		}

		/// <summary>
		/// Runs from Init, during Start. The handlers are added with +=, so each Init call adds
		/// them again.
		/// </summary>
		protected override void RegisterButtons()
		{
			UIEventListener.Get(m_buttonEndless).onClick += OnClickEndless;
			UIEventListener.Get(m_buttonCheckpoint).onClick += OnClickCheckpoint;
			UIEventListener.Get(m_buttonChallenge).onClick += OnClickChallenge;
			UIEventListener.Get(m_buttonCoinsStore).onClick += OnClickCoinsStore;
			UIEventListener.Get(m_buttonGemsStore).onClick += OnClickGemsStore;
			UIEventListener.Get(m_buttonJetSkiStore).onClick += OnClickJetSkiStore;
			UIEventListener.Get(m_buttonLeaderboard).onClick += OnClickLeaderboard;
			UIEventListener.Get(m_buttonProfile).onClick += OnClickProfile;
			UIEventListener.Get(m_buttonOptions).onClick += OnClickOptions;
			UIEventListener.Get(m_buttonObjectives).onClick += OnClickObjectives;
		}
		#endregion

		#region MonoBehaviour
		public override void Update()
		{
			// The quit request is made before base.Update, so the page's enter and exit steps
			// still advance in the same frame.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				MenuHandler.GetInstance().RequestState(eMenuStates.MS_EXITGAME);
				AudioManager.SharedInstance.PlaySFX("Button");
			}
			base.Update();
		}
		#endregion

		#region Button Call backs
		void OnClickEndless(GameObject button)
		{
			// The mode is stored on the ControlSystem singleton before the scene load starts.
			FlurryInterface.SharedInstance.LogEventWithEventName(FlurryKeys.cEventName_HomeTapEndless);
			ControlSystem.SharedInstance().Mode = GameMode.kGameModeEndless;
			SceneLoader.LoadScene("ChunkTestBed");
			AudioManager.SharedInstance.PlaySFX("Button");
		}

		void OnClickCheckpoint(GameObject button)
		{
			RequestPage(eMenuStates.MS_CHECKPOINT_PAGE, FlurryKeys.cEventName_HomeTapCheckpoint);
		}

		void OnClickChallenge(GameObject button)
		{
			RequestPage(eMenuStates.MS_FACEBOOKCHALLENGE_PAGE, FlurryKeys.cEventName_HomeTapChallenge);
		}

		void OnClickCoinsStore(GameObject button)
		{
			// The panel is chosen before the state request, so the store already shows the coin
			// panel when MenuHandler enters it. The gems button does the reverse.
			m_coinpanel.SetActive(true);
			m_panelGems.SetActive(false);
			RequestPage(eMenuStates.MS_STORE_PAGE, FlurryKeys.cEventName_HomeTapCoinsStore);
		}

		void OnClickGemsStore(GameObject button)
		{
			m_coinpanel.SetActive(false);
			m_panelGems.SetActive(true);
			RequestPage(eMenuStates.MS_STORE_PAGE, FlurryKeys.cEventName_HomeTapGemsStore);
		}

		void OnClickJetSkiStore(GameObject button)
		{
			RequestPage(eMenuStates.MS_UPGRADE_PAGE, FlurryKeys.cEventName_HomeTapJetSkiStore);
		}

		void OnClickLeaderboard(GameObject button)
		{
			RequestPage(eMenuStates.MS_LEADERBOARDFRIEND, FlurryKeys.cEventName_HomeTapLeaderboard);
		}

		void OnClickProfile(GameObject button)
		{
			RequestPage(eMenuStates.MS_PROFILE_PAGE, FlurryKeys.cEventName_HomeTapProfile);
		}

		void OnClickOptions(GameObject button)
		{
			RequestPage(eMenuStates.MS_OPTIONS, FlurryKeys.cEventName_HomeTapOptions);
		}

		void OnClickObjectives(GameObject button)
		{
			RequestPage(eMenuStates.MS_OBJECTIVE_PAGE, FlurryKeys.cEventName_HomeTapObjectives);
		}
		#endregion

		/// <summary>
		/// The analytics event is logged before the state change is requested, and the sound is
		/// played last.
		/// </summary>
		void RequestPage(eMenuStates state, string flurryEventName)
		{
			FlurryInterface.SharedInstance.LogEventWithEventName(flurryEventName);
			MenuHandler.GetInstance().RequestState(state);
			AudioManager.SharedInstance.PlaySFX("Button");
		}
	}
}
