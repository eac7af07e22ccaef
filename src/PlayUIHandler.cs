/*
 * Drives the in-game HUD. It writes zero-padded score and coin labels, the level label, the nitro
 * fill and the health bar. It also turns add-on events into game-event notifications on the
 * UINotification it owns. Add-on and game-reset events are subscribed while the component is
 * enabled and dropped when it is disabled.
 */
using UnityEngine;

public class PlayUIHandler : MonoBehaviour {
	public float m_timeFadeInNotification;
	public float m_timeShowNotification;
	public float m_timeFadeoutNotification;
	private GameObject m_notifier;
	private UIPanel m_uipanel;
	public UILabel m_scoreLabel;
	public UILabel m_coinLabel;
	public UILabel m_levelLabel;
	public UISprite m_rightNitroSprite;
	public UIButton m_rightNitroButton;
	public HealthBar m_healthBar;
	public UINotification m_uiNotification;
	
	void Start() {
		// The notifier object is cached here because HideNotification fades it, so that method
		// needs Start to have run first.
		m_notifier = m_uiNotification.gameObject;
		SetScore(0);
	}
	
	
	void OnEnable() {
		// Unsubscribing with a new delegate in OnDisable still works because delegates compare
		// equal by target and method.
		CS_AddOnHandler.OnAddonUpdate +=  new CS_AddOnHandler.AddonNotification(AddonNotification);
		GameController.OnGameReset +=  new GameController.GameResetHandler(GameResetHandler);
	}
	
	void OnDisable() {
		CS_AddOnHandler.OnAddonUpdate -=  new CS_AddOnHandler.AddonNotification(AddonNotification);
		GameController.OnGameReset -=  new GameController.GameResetHandler(GameResetHandler);
	}
	
	public void DisplayNotification(string notification) {
		m_uiNotification.ShowObjectiveUIPNotifcation(notification);
	}
	
	public void DisplayGameEventNotification(GameEventType Type, string notificationText, bool playFullAnime)
	{
	    m_uiNotification.DisplayGameEventNotification(Type, notificationText, playFullAnime);
	}
	
	/// <summary>
	/// For Magnet and Multiplier, Started sends a non-full notification, which UINotification
	/// queues. Finished removes any pending queued entry of that type and completes the animation
	/// on screen. MegaCoins and NearMiss show a full notification only on Consumed, and any other
	/// state is ignored.
	/// </summary>
	public void AddonNotification(AddOn addon, AddOnState state) {
		switch(addon) {
			case AddOn.CoinMagnet:
				switch(state) {
					case AddOnState.Started:	
						DisplayGameEventNotification(GameEventType.Magnet, "MAGNET", false);
					break;
					case AddOnState.Finished: 
						m_uiNotification.RemoveGameEventFromPersistentList(GameEventType.Magnet);
						m_uiNotification.CompleteGameEventAnimation();
					break;
				}
				
			break;
			
			case AddOn.ScoreMultiplier:
				switch(state) {
					case AddOnState.Started:
						DisplayGameEventNotification(GameEventType.ScoreMultiplier, "MULTIPLIER", false);
					break;
					case AddOnState.Finished:	
						m_uiNotification.RemoveGameEventFromPersistentList(GameEventType.ScoreMultiplier);
						m_uiNotification.CompleteGameEventAnimation();
					break;
				}
				
			break;
			
			case AddOn.MegaCoins:
				switch(state) {
					case AddOnState.Started:	
					break;
					case AddOnState.Consumed: 
					DisplayGameEventNotification(GameEventType.MegaCoins, "MEGACOINS", true); 
					break;
				}
				
			break;
			
			case AddOn.NearMiss:	
				switch(state) {
					case AddOnState.Consumed:		DisplayGameEventNotification(GameEventType.NearMiss, "NEAR MISS", true);		break;
				}
			break;		
		}
	}
	
	public void GameResetHandler() {
			// The null check guards against a reset arriving after the notification reference is
			// gone.
			if(null != m_uiNotification)
			{
				m_uiNotification.CompleteGameEventAnimation();
			}
		}  
	
	public void HideNotification() {
		// Fades the cached notifier's alpha to 0 over m_timeFadeoutNotification seconds.
		TweenAlpha.Begin(m_notifier, m_timeFadeoutNotification, 0f);
	}

	
	public void SetScore(long score) {
		// Pads to at least nine digits, so 1234 shows as "000001234"; longer values are shown in
		// full, not cut.
		m_scoreLabel.text = score.ToString("000000000");
	}
	
	public void SetCoin(int coin) {
		// Same rule with eight digits, so 57 becomes "00000057".
		m_coinLabel.text = coin.ToString("00000000");
	}
	
	public void SetLevel(int level) {
		// Challenge mode always shows "-" whatever level is passed.
		if (ControlSystem.SharedInstance().Mode == GameMode.kGameModeChallenge) {
			m_levelLabel.text = "-";
		} else {
			m_levelLabel.text = level.ToString();
		}
	}
	
	public void SetNitroLevel(float nitroLevel) {
		// The value goes straight into the sprite's fill fraction, so the caller must scale it.
		m_rightNitroSprite.fillAmount = nitroLevel;
	}
	
	public void UseNitro() 
	{
		// The nitro request is silently dropped while the jet ski is jumping or the cinematic
		// camera is active.
		if (!JetSki.instance.IsJumping() && !CBoatFollow.isInCinematicCameraMode ) 
		{
			ControlSystem.SharedInstance().UseNitro();
		}
	}
	
	public void SetButtonState(InGameButton buttonType, bool isEnabled)
	{
		switch(buttonType)
		{
			case InGameButton.kInGameButtonNitro:
				// The Unity null check lets the HUD work without a nitro button assigned.
				if(m_rightNitroButton) {
					m_rightNitroButton.isEnabled = isEnabled;
				}
				break;
				
			default:
				// Any button type other than nitro only logs a warning and changes nothing.
				Debug.LogWarning("Invalid InGame button type!!");
				break;
		}
	}

	public void SetHealthLevel(float healthLevel)
	{
		m_healthBar.SetHealthLevel(healthLevel);
	}
}
