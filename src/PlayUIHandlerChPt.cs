/*
 * Drives a HUD variant that maps add-on events straight onto its UINotification and turns on the
 * HUD items once the countdown ends. Both subscriptions live only while the component is enabled.
 */
using UnityEngine;

public class PlayUIHandlerChPt : MonoBehaviour
{
	public UINotification m_uiNotification;
	public GameObject m_hudItems;
	
	void OnEnable()
	{
		CS_AddOnHandler.OnAddonUpdate +=  new CS_AddOnHandler.AddonNotification(AddonNotification);
		// The HUD items only become visible once CommonScreenHandler reports that the countdown
		// has finished.
		CommonScreenHandler.OnCountdownFinish += ShowHUDItems;
	}
	
	void OnDisable()
	{
		CS_AddOnHandler.OnAddonUpdate -=  new CS_AddOnHandler.AddonNotification(AddonNotification);
		CommonScreenHandler.OnCountdownFinish -= ShowHUDItems;
	}
	
	/// <summary>
	/// Uses the same mapping as PlayUIHandler: Magnet and Multiplier queue on Started and clear on
	/// Finished, while MegaCoins and NearMiss show a full notification only when Consumed.
	/// </summary>
	public void AddonNotification(AddOn addon, AddOnState state) {
		switch(addon) {
			case AddOn.CoinMagnet:
				switch(state) {
					case AddOnState.Started:	
						m_uiNotification.DisplayGameEventNotification(GameEventType.Magnet, "MAGNET", false);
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
						m_uiNotification.DisplayGameEventNotification(GameEventType.ScoreMultiplier, "MULTIPLIER", false);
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
					m_uiNotification.DisplayGameEventNotification(GameEventType.MegaCoins, "MEGACOINS", true); 
					break;
				}
				
			break;
			
			case AddOn.NearMiss:	
				switch(state) {
					case AddOnState.Consumed:		m_uiNotification.DisplayGameEventNotification(GameEventType.NearMiss, "NEAR MISS", true);		break;
				}
			break;		
		}
	}
	
	public void ShowHUDItems()
	{
		m_hudItems.SetActive(true);
	}
	
	/// <summary>
	/// No event here calls this; it is the inverse of ShowHUDItems, left for outside callers.
	/// </summary>
	public void HideHUDItems()
	{
		m_hudItems.SetActive(false);
	}
}
