/*
 * Shows one game-event banner at a time: an icon sprite and a text label slide in with position
 * tweens and can then fade out with alpha tweens. PlayGameEventNotificationAnimation is ignored
 * unless m_currentNotification is None; otherwise it sets the text, picks the sprite for the event
 * type and restarts every tween. When isPlayContinous is set, the end of the sprite slide calls
 * PlayAlphaAnimation, and the end of that fade calls OnAnimationCompleted, which clears the
 * current event. Start must run first because it fetches the tween components from the sprite and
 * the label.
 */
using UnityEngine;

public class PowerUpUINotification : MonoBehaviour{

	public UISprite		m_sprite;
	public UILabel 		m_text;
	public UISprite		m_spriteObjectiveBg;
	
	private TweenPosition	m_spritePositionTween;
	private TweenAlpha		m_spriteAlphaTween;
	private TweenPosition 	m_lablePositionTween;
	private TweenAlpha		m_labelAlphaTween;
	
	public bool				m_isPlayingAnimation;
	public GameEventType	m_currentNotification = GameEventType.None;
	
	#region Monobehaviour	
	public void Start(){
		m_currentNotification 		=	GameEventType.None;
		m_spritePositionTween 		= m_sprite.GetComponent<TweenPosition>();
		m_spriteAlphaTween 			= m_sprite.GetComponent<TweenAlpha>();	
		m_lablePositionTween 		= m_text.GetComponent<TweenPosition>();	
		m_labelAlphaTween			= m_text.GetComponent<TweenAlpha>();	
		m_spriteObjectiveBg.gameObject.SetActive(false);
	}
	#endregion

	#region Animations
	protected void PlayAlphaAnimation(){
		m_labelAlphaTween.from 	=1.0f; 
		m_labelAlphaTween.to	=0.0f;
		m_spriteAlphaTween.from	=1.0f; 
		m_spriteAlphaTween.to	=0.0f; 
		m_labelAlphaTween.Play(true);
		m_spriteAlphaTween.Play(true);
		// The sprite's callback lists are cleared at the start of each notification, so this
		// delegate does not pile up from one notification to the next.
		m_spriteAlphaTween.onFinished.Add(new EventDelegate(this, "OnAnimationCompleted"));
	}
	
	protected void PlayPositionAnimation(){
		m_spritePositionTween.Play(true);
		m_lablePositionTween.Play(true);
	}
	#endregion

	#region Callback Animation Status
	public void OnAnimationCompleted(){
		m_currentNotification = GameEventType.None;
		m_spriteObjectiveBg.gameObject.SetActive(false);
	}	
	#endregion

	#region Public Interface
	/// <summary>
	/// Clears the text, sprite and current event and rewinds every tween at once, so the next
	/// notification can play without waiting for the fade.
	/// </summary>
	public void CompleteGameEventAnimation(){		
		m_text.text				=	string.Empty;
		m_sprite.spriteName 	=	null;
		m_spritePositionTween.ResetToBeginning();
		m_spriteAlphaTween.ResetToBeginning();
		m_lablePositionTween.ResetToBeginning();
		m_labelAlphaTween.ResetToBeginning();
		m_currentNotification = GameEventType.None;
		m_spriteObjectiveBg.gameObject.SetActive(false);
	}

	public void PlayGameEventNotificationAnimation(GameEventType type,string notifiacationText,bool isPlayContinous){
		// A new event is dropped, not queued, while another one is showing.
		if(m_currentNotification != GameEventType.None){
			return;
		}

		m_currentNotification									=	type;
		m_spriteAlphaTween.onFinished.Clear();				
		m_spritePositionTween.onFinished.Clear();
		if(isPlayContinous){
			// Without this callback the banner stays after sliding in, and m_currentNotification
			// stays set until CompleteGameEventAnimation is called.
			m_spritePositionTween.onFinished.Add(new EventDelegate(this, "PlayAlphaAnimation"));
		}
		AudioManager.SharedInstance.PlaySFX("Powerup");
		
		m_text.text								=	notifiacationText;
		m_text.pivot							=	UIWidget.Pivot.Left;
		// The label slides from x 700 to -60 beside the icon; the two completion events below
		// instead centre it, slide it from 800 to 0, hide the icon and show the objective
		// background.
		m_lablePositionTween.from 	= 	new Vector3(700,0,0); 
		m_lablePositionTween.to		=	new Vector3(-60,0,0); 		
		
		string spriteName = string.Empty;
		// Any type not listed here leaves spriteName empty.
		switch(type){
			case GameEventType.Magnet		:	spriteName = "collect_magnet";		break;			
			case GameEventType.MegaCoins	:	spriteName = "collect_mega coin";	break;		
			case GameEventType.ScoreMultiplier:		spriteName = "collect_2x";				break;
			case GameEventType.NearMiss		:	spriteName = "near_miss";			break;
			case GameEventType.Gem			:	spriteName = "collect_gem"; 		break;
			case GameEventType.HighScore	:	spriteName = "trophy"; 				break;
			case GameEventType.OnObjectiveFinished:
				m_text.pivot							=	UIWidget.Pivot.Center;
				m_lablePositionTween.from 				= 	new Vector3(800,0,0); 
				m_lablePositionTween.to					=	new Vector3(0,0,0); 		
				spriteName = null; 
				m_spriteObjectiveBg.gameObject.SetActive(true);
				break;
			case GameEventType.OnCheckPointFinished:
				m_text.pivot							=	UIWidget.Pivot.Center;
				m_lablePositionTween.from 	= 	new Vector3(800,0,0); 
				m_lablePositionTween.to		=	new Vector3(0,0,0); 		
				spriteName = null; 
				m_spriteObjectiveBg.gameObject.SetActive(true);
				break;
		}
		m_sprite.spriteName = spriteName;
		m_spritePositionTween.ResetToBeginning();
		m_spriteAlphaTween.ResetToBeginning();
		m_lablePositionTween.ResetToBeginning();
		m_labelAlphaTween.ResetToBeginning();
		
		PlayPositionAnimation();
		
		m_isPlayingAnimation				=	true;
	}
	
	public bool IsShowingGameEventNotification(){
		return !(m_currentNotification == GameEventType.None);
	}
	#endregion
}
