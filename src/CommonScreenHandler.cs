/*
 * Shows a real-time countdown when the level starts, then opens one-time tutorial screens for the
 * current game mode, pausing the game while each is up. Update advances the countdown and raises
 * the static OnCountdownFinish event, which this instance subscribes to while enabled, and that
 * starts the tutorial chain. Closing a tutorial runs the chain again, so the next unseen screen
 * follows. It also keeps the open exit or restart dialog's type and callbacks until it is
 * confirmed or cancelled. Awake must run before Start, because ResetCountdown uses the label found
 * there.
 */
using UnityEngine;
using System;
using System.Collections;
public class CommonScreenHandler : MonoBehaviour {
	private static CommonScreenHandler instance;	
	public GameObject avoidItemsScreen;
	public GameObject collectItemsScreen;
	public GameObject countdownScreen;
	public GameObject checkpointTutorialScreen;
	public GameObject ObjectiveHudGO;
	public GameObject m_exitConfirmationScreen;
	public GameObject m_restartConfirmationScreen;
	public enum ConfirmAlertType : int{
		kConfirmAlertTypeNone = 0,
		kConfirmAlertTypeExit = 1,
		kConfirmAlertTypeRestart = 2,
	};
	bool isAnyTutorialScreenActive = false;
	Action m_confirmAction;
	Action m_cancelAction;
	ConfirmAlertType m_currentAlertType = ConfirmAlertType.kConfirmAlertTypeNone;
	public GameObject m_notificationGO;
	/// <summary>
	/// When the field is unset, it searches the scene on every call without storing the result.
	/// </summary>
	public static CommonScreenHandler I
	{
		get{
			if(instance == null)
				return FindObjectOfType(typeof(CommonScreenHandler)) as CommonScreenHandler;
			return instance;
		}
	}
	public bool IsAnyTutorialScreenActive ()
	{
		return isAnyTutorialScreenActive;
	}
	/// <summary>
	/// Seconds counted down from; with 4, the label shows 3, 2 and 1 before "GO!".
	/// </summary>
	float maxCountdownTime = 4.0f;
	UILabel uilabel_Countdown;
	bool isCountdownFinished;
	public bool IsCountdownFinished {
		get {
			return isCountdownFinished;
		}
	}
	float timeSinceStart,oldTimeSinceStart,myDeltaTime,elapsedTime;
	
	void Awake()
	{
		instance = this;
		countdownScreen.SetActive(true);
		uilabel_Countdown = countdownScreen.GetComponentInChildren<UILabel>();
	}
	void Start () {
		ResetCountdown();
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeEndless)
		{
			ObjectiveHudGO.SetActive(true);
		}
	}
	public static Action OnCountdownFinish;
	void OnEnable(){
		OnCountdownFinish+=onCountdownFinish;
	}
	void OnDisable(){
		OnCountdownFinish-=onCountdownFinish;
	}
	void onCountdownFinish(){
		ActivateRequiredTutorialScreen();
	}
	void ActivateRequiredTutorialScreen(){
		// Checkpoint mode only has the checkpoint screen; endless mode shows collect items, then
		// avoid items; a screen whose prefs key exists is skipped.
		if(!PlayerPrefs.HasKey("cIsCheckpointTutorialScreenShown") && ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint){
			StartCoroutine(EnableTutorialScreen(2,checkpointTutorialScreen,"cIsCheckpointTutorialScreenShown"));
		}else
			//Should alert collect items screen
			if(!PlayerPrefs.HasKey("cIsCollectItemsScreenShown") && ControlSystem.SharedInstance().Mode == GameMode.kGameModeEndless)
			{
				StartCoroutine(EnableTutorialScreen(4,collectItemsScreen,"cIsCollectItemsScreenShown"));
			}else
				//Should alert avoidItemsScreen
				if(!PlayerPrefs.HasKey("cIsAvoidItemsScreenShown") && ControlSystem.SharedInstance().Mode == GameMode.kGameModeEndless)
				{
				StartCoroutine(EnableTutorialScreen(3,avoidItemsScreen,"cIsAvoidItemsScreenShown"));
				}
	}
	/// <summary>
	/// Each Disable method resumes the game and then looks for the next tutorial still unseen.
	/// </summary>
	public void DisableAvoidItemsScreen(){
		DisableTutorialScreen(avoidItemsScreen);
		ActivateRequiredTutorialScreen();
	}
	public void DisableCollectItemsScreen(){
		DisableTutorialScreen(collectItemsScreen);
		ActivateRequiredTutorialScreen();
	}
	public void DisableCheckpointTutorialScreen(){
		DisableTutorialScreen(checkpointTutorialScreen);
		ActivateRequiredTutorialScreen();
	}
	IEnumerator EnableTutorialScreen(float delay,GameObject tutorialScreenGO,string strIsTutorialShownPrefsKeyCheck)
	{
		yield return new WaitForSeconds(delay);
		
		// A screen skipped here has no prefs key written, so it is tried again the next time the
		// countdown finishes.
		bool isPlayerDead = GameController.SharedInstance().GetCurrentJetSki().GetComponent<JetSki>().IsPlayerDead();
		
		if(isPlayerDead || GameController.SharedInstance().IsGamePaused)
		{
			yield break;
		}
		
		GameController.SharedInstance().PauseGame(true);
		tutorialScreenGO.SetActive(true);
		isAnyTutorialScreenActive = true;
		m_notificationGO.SetActive(false);
		// The key's presence is what marks the screen as seen; its value is not read.
		PlayerPrefs.SetString(strIsTutorialShownPrefsKeyCheck,bool.TrueString);
		
	}
	void DisableTutorialScreen(GameObject tutorialScreenGO)
	{
		GameController.SharedInstance().PauseGame(false);
		tutorialScreenGO.SetActive(false);
		isAnyTutorialScreenActive = false;
		m_notificationGO.SetActive(true);
	}
	public void ResetCountdown()
	{
		isCountdownFinished = false;
		isAnyTutorialScreenActive = false;
		elapsedTime = 0f;
		myDeltaTime = 0f;
		// Both stamps start at the current real time, so the first Update adds no time.
		timeSinceStart = oldTimeSinceStart = Time.realtimeSinceStartup;
		uilabel_Countdown.gameObject.SetActive(true);
	}
	void Update()
	{
		// Clears the tutorials' saved flags, so all tutorials show again.
		if(Input.GetKeyDown("c"))
		{
			PlayerPrefs.DeleteKey("cIsCollectItemsScreenShown");
			PlayerPrefs.DeleteKey("cIsAvoidItemsScreenShown");
			PlayerPrefs.DeleteKey("cIsCheckpointTutorialScreenShown");
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(m_exitConfirmationScreen.activeSelf||m_restartConfirmationScreen.activeSelf){
				OnCancel();
			}
		}
		if(!isCountdownFinished)
		{
			// Real time since startup ignores the game's time scale, so the countdown still
			// advances if the game is paused or slowed.
			timeSinceStart = Time.realtimeSinceStartup;
			myDeltaTime = timeSinceStart - oldTimeSinceStart;
			elapsedTime += myDeltaTime;
			
			float countdownTime = maxCountdownTime - elapsedTime;
			// Example: elapsed 0.5 gives 3.5 and shows "3"; elapsed 3.2 gives 0.8 and shows "GO!",
			// which stays up until the count drops below zero.
			uilabel_Countdown.text = countdownTime >= 1f ? ((int) countdownTime).ToString() : "GO!";
			
			if(countdownTime >= 0f)
			{
				//Keep counting
			}else
			{
				isCountdownFinished = true;
				GameController.SharedInstance().PauseGame(false);
				uilabel_Countdown.gameObject.SetActive(false);
				if(OnCountdownFinish!=null){
					OnCountdownFinish();
				}
				
			}
			
			// Storing this frame's stamp makes the next frame add only the time between the two
			// frames.
			oldTimeSinceStart = timeSinceStart;
		}
		
	}
	/// <summary>
	/// A type other than exit or restart opens no dialog but still stores the callbacks.
	/// </summary>
	public void ShowConfirmDialog(ConfirmAlertType type,Action confirmAction,Action cancelAction){
		m_currentAlertType = type;
		m_confirmAction = confirmAction;
		m_cancelAction = cancelAction;
		GameObject confirmDialog = null;
		if(m_currentAlertType == ConfirmAlertType.kConfirmAlertTypeExit){
			confirmDialog = m_exitConfirmationScreen;
		}else if(m_currentAlertType == ConfirmAlertType.kConfirmAlertTypeRestart){
			confirmDialog = m_restartConfirmationScreen;
		}
		if(null != confirmDialog){
			confirmDialog.SetActive(true);
		}
	}
	/// <summary>
	/// Picks the dialog by the stored type, so it must run before that type is reset below.
	/// </summary>
	void DismissConfirmDialog(){
		GameObject confirmDialog = null;
		if(m_currentAlertType == ConfirmAlertType.kConfirmAlertTypeExit){
			confirmDialog = m_exitConfirmationScreen;
		}else if(m_currentAlertType == ConfirmAlertType.kConfirmAlertTypeRestart){
			confirmDialog = m_restartConfirmationScreen;
		}
		if(null != confirmDialog){
			confirmDialog.SetActive(false);
		}
		m_confirmAction = null;
		m_cancelAction = null;
		m_currentAlertType = ConfirmAlertType.kConfirmAlertTypeNone;
	}
	public void OnConfirm(){
		AudioManager.SharedInstance.PlaySFX("Button");
		// The callback runs before the dialog is dismissed and its callbacks are cleared.
		if(m_confirmAction!=null){
			m_confirmAction();
		}
		DismissConfirmDialog();
	}
	public void OnCancel(){
		AudioManager.SharedInstance.PlaySFX("Button");
		if(m_cancelAction!=null){
			m_cancelAction();
		}
		DismissConfirmDialog();
	}
	public void GotoLeaderBoardScreeen()
	{
		
		// Flurry 
		GameMode mode = ControlSystem.SharedInstance().Mode;
		if(mode == GameMode.kGameModeEndless)
		{
            FlurryInterface.SharedInstance.LogEventWithEventName("Endless : Tap Leaderboard");
		}else
		{
            FlurryInterface.SharedInstance.LogEventWithEventName("Check point: Tap Leaderboard");
		}
		ControlSystem.SharedInstance().ResetAfterSession();
		// The page number is saved to prefs for the UI scene, which is loaded next.
		PlayerPrefs.SetInt("StartWithPage", (int)UIConstants.UIPageBase.eMenuStates.MS_LEADERBOARDFRIEND);
		// The time scale is set back to 1 before the scene loads, in case a pause had changed it.
		Time.timeScale = 1;
		Application.LoadLevel("UI");
	}
}
