/*
 * Routes UI notifications to a power-up notifier and an objective notifier. Game-event
 * notifications are either shown at once or queued as dictionaries. Each queued entry starts a
 * coroutine that waits until no game-event animation is playing and then shows the head of the
 * queue. A game reset clears the queue, and health dropping to zero or below hides everything.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UINotification : MonoBehaviour
{
	/// <summary>
	/// These are the dictionary keys that each queued entry is written and read with.
	/// </summary>
	const string
		kPersistentNotificationType = "Type",
		kPersistentNotificationText = "Text",
		kPersistentNotificationPlayFull = "PlayFull"; 
	
	public PowerUpUINotification m_powerUpUINotification;
	public ObjectiveUINotification m_objectiveUINotification;
	
	/// <summary>
	/// Created in Start; GameResetHandler skips its work while this is still null.
	/// </summary>
	List<Dictionary<string, object>> m_persistentNotificationList;
		
	public void ShowGameEventUINotifcation(GameEventType notificationType, string text, bool playType)
	{
		if(notificationType == GameEventType.OnObjectiveFinished)
		{
			// An objective-finished event also activates the first child of a scene object looked
			// up by name.
			GameObject explosionBase=GameObject.Find("arcaneExplosionBase");
			explosionBase.transform.GetChild(0).active=true;
		}
		m_powerUpUINotification.PlayGameEventNotificationAnimation(notificationType, text, playType);
	}
	
	public void CompleteGameEventAnimation()
	{
		m_powerUpUINotification.CompleteGameEventAnimation();
	}
	
	public void ShowObjectiveUIPNotifcation(string notifcationText)
	{
		m_objectiveUINotification.PlayObjectveAnimation(notifcationText);
	}
		
	public bool IsShowingGameEventNotification()
	{
		return m_powerUpUINotification.IsShowingGameEventNotification();
	}
	
	public void HideAllUINotifications()
	{
		m_objectiveUINotification.CompleteObjectiveUINotification();
		m_powerUpUINotification.CompleteGameEventAnimation();
		
		// This also empties the pending queue through GameResetHandler.
		GameResetHandler();
	}
	
	public void DisplayGameEventNotification(GameEventType Type, string notificationText, bool playFullAnime)
	{
		// Only a full-play event that is not OnObjectiveFinished shows at once. For example
		// (NearMiss, true) plays now, while (Magnet, false) and (OnObjectiveFinished, true) are
		// queued.
		bool isQueued = !playFullAnime || Type == GameEventType.OnObjectiveFinished;		
		if(!isQueued)
		{
			ShowGameEventUINotifcation(Type, notificationText, playFullAnime);
		}
		else
		{
			Dictionary<string, object> dictNotification = new Dictionary<string, object>();	
			dictNotification[kPersistentNotificationType] = Type;
			dictNotification[kPersistentNotificationText] = notificationText;
			dictNotification[kPersistentNotificationPlayFull] = playFullAnime; 
			
			m_persistentNotificationList.Add(dictNotification);
			// Every queued entry starts its own coroutine, and each coroutine shows at most one
			// entry, the current head.
			StartCoroutine(DisplayPersistentNotificationRoutine());
		}
	}
	
	void Start()
	{
		m_persistentNotificationList = new List<Dictionary<string, object>>();	
	}
	
	void OnEnable()
	{			
		GameController.OnGameReset +=  new GameController.GameResetHandler(GameResetHandler);
		CS_HealthHandler.OnHealthUpdate+= new CS_HealthHandler.healthNotification(HealthSystemNotification);
	}
	
	void OnDisable()
	{		
		GameController.OnGameReset -= new GameController.GameResetHandler(GameResetHandler);
		CS_HealthHandler.OnHealthUpdate-= new CS_HealthHandler.healthNotification(HealthSystemNotification);
	}
	
	IEnumerator DisplayPersistentNotificationRoutine()
	{
		// Polls once per frame; if the queue is emptied by a reset or a removal, the routine ends
		// without showing anything.
		while (m_persistentNotificationList.Count > 0 && IsShowingGameEventNotification()) 
		{
			yield return null;
		}
		
		if (m_persistentNotificationList.Count > 0)
		{
			Dictionary<string, object> notificationInfo =  m_persistentNotificationList[0];
			
			// The enum was stored boxed; it is unboxed straight back to the enum type.
			GameEventType notificationType = (GameEventType)notificationInfo[kPersistentNotificationType];
			string notificationText = (string) notificationInfo[kPersistentNotificationText];
			bool playNotificationFull = (bool)notificationInfo[kPersistentNotificationPlayFull];
			
			ShowGameEventUINotifcation(notificationType, notificationText, playNotificationFull);
			// The head is removed only after it has been shown, so a waiting coroutine always sees
			// it.
			m_persistentNotificationList.RemoveAt(0);
		}
	}
		
	public void RemoveGameEventFromPersistentList(GameEventType type)
	{
		// Removes only the first entry of the given type; breaking right after RemoveAt avoids
		// stepping past shifted indices.
		for(int i = 0; i < m_persistentNotificationList.Count; ++i)
		{
			Dictionary<string, object> notificationInfo =  m_persistentNotificationList[i];
			GameEventType notificationType = (GameEventType)notificationInfo[kPersistentNotificationType];
				
			if(type == notificationType)
			{
				m_persistentNotificationList.RemoveAt(i);
				break;
			}	
		}
	}
	
	public  void GameResetHandler()
	{
		if(null != m_persistentNotificationList)
		{
			//to turn on coroutine running object which was returned back
			gameObject.SetActive(true);
			m_persistentNotificationList.Clear();
		}
	} 
	public void HealthSystemNotification(Dictionary<string, object> userInfo)
	{
		// The health value is converted through decimal and then truncated, so 0.5 becomes 0 and
		// hides all notifications.
		int healthLeft=(int)System.Convert.ToDecimal(userInfo["CurrentHealth"]);
		if( healthLeft <= 0){
			HideAllUINotifications();
		}
	}
}
