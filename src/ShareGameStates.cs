/*
 * Runs the share buttons on the result screen. Each button posts a score message to Facebook or
 * Twitter, logging in first when there is no valid session, and swaps its share label for a posted
 * sprite once the post callback returns. Which widget pair changes depends on ControlSystem's
 * mode: endless or checkpoint, while any other mode changes nothing. Each share also starts a
 * network check that only shows the connection-failure screen and runs alongside the post. The
 * endless Twitter button waits in a real-time coroutine, while the escape one sets a flag that
 * Update consumes on the next frame.
 */
using UnityEngine;
using System.Collections;

public class ShareGameStates : MonoBehaviour
{

	public UILabel		twitter_Share_EndlessMode;
	public UISprite 	twitter_Posted_EndlessMode;

	public UILabel		twitter_Share_EscapeMode;
	public UISprite 	twitter_Posted_EscapeMode;

	public UILabel		fb_Share_EndlessMode;
	public UISprite 	fb_Posted_EndlessMode;

	public UILabel		fb_Share_EscapeMode;
	public UISprite 	fb_Posted_EscapeMode;

	public GameObject	m_internetConnectionnFailScreen;
	public ControlSystem m_controlSystem;

	
	public GameObject 	m_twitterEndlessBtn;
	public GameObject 	m_twitterEscapeBtn;
	
	/// <summary>
	/// Set by the escape-mode Twitter button and cleared by OnEnable, OnDisable and Update, so a
	/// press is handled at most once and is not carried over after the screen is hidden.
	/// </summary>
	private  bool		m_isTwitterBtnPressed = false;
	
	void Start ()
	{
		// Replaces any inspector value; both message builders read the mode and the scores through
		// this reference.
		m_controlSystem	= ControlSystem.SharedInstance ();
		
		UIEventListener.Get (m_twitterEndlessBtn).onClick += OnTwitterBtnPress;
		UIEventListener.Get (m_twitterEscapeBtn).onClick += OnEsapeTwitterBtnPress;
	}
	
	private void OnEnable ()
	{
		m_isTwitterBtnPressed = false;
		// Only the Twitter widgets are reset on enable; Reset resets the Facebook pair as well.
		SetTwitterSharePostedStatus (false);
	}
	
	private void OnDisable ()
	{
		m_isTwitterBtnPressed = false;
	}
	
	public void Reset ()
	{
		SetTwitterSharePostedStatus (false);
		SetFacebookSharePostedStatus (false);
	}
	
	private void SetTwitterSharePostedStatus (bool status)
	{
		// The mode is read on every call, so the widgets changed are those of the mode that is
		// current when the post callback arrives.
		GameMode mode = ControlSystem.SharedInstance ().Mode;
		if (mode == GameMode.kGameModeEndless) {
			if (status) {
				twitter_Share_EndlessMode.gameObject.SetActive (false);
                twitter_Posted_EndlessMode.gameObject.SetActive(true);
			} else {
				twitter_Share_EndlessMode.gameObject.SetActive (true);
                twitter_Posted_EndlessMode.gameObject.SetActive(false);
			}
		} else if (mode == GameMode.kGameModeCheckPoint) {
			if (status) {
				twitter_Share_EscapeMode.gameObject.SetActive (false);
                twitter_Posted_EscapeMode.gameObject.SetActive(true);
			} else {
				twitter_Share_EscapeMode.gameObject.SetActive (true);
                twitter_Posted_EscapeMode.gameObject.SetActive(false);
			}

		}
	}
	
	private void SetFacebookSharePostedStatus (bool status)
	{
		GameMode mode = ControlSystem.SharedInstance ().Mode;
		if (mode == GameMode.kGameModeEndless) {
			if (status) {
				fb_Share_EndlessMode.gameObject.SetActive (false);
                fb_Posted_EndlessMode.gameObject.SetActive(true);
			} else {
				fb_Share_EndlessMode.gameObject.SetActive (true);
                fb_Posted_EndlessMode.gameObject.SetActive(false);
			}
		} else if (mode == GameMode.kGameModeCheckPoint) {
			if (status) {
				fb_Share_EscapeMode.gameObject.SetActive (false);
                fb_Posted_EscapeMode.gameObject.SetActive(true);
			} else {
				fb_Share_EscapeMode.gameObject.SetActive (true);
                fb_Posted_EscapeMode.gameObject.SetActive(false);
			}
		}
	}
	
	private void Update ()
	{
		if (m_isTwitterBtnPressed) {
			m_isTwitterBtnPressed = false;
			OnTwitterBtnClick ();
		}
	}
     
    public void OnFacebookBtnClick()
    {

		// The check runs as a coroutine, so the session check below goes ahead before the
		// reachability result is known.
		CheckNetworkReachability(delegate(bool status){
		
		if(!status){
			m_internetConnectionnFailScreen.SetActive(true);
		}
		});	
		
		
		if(FacebookInterface.SharedInstance().isSessionValid())
		{
			PostMessageOnFacebookWall();
		}
		else
		{
			FacebookInterface.SharedInstance().login(delegate(object obj)
			{
	        	// The login callback's object must be a boxed bool, and the post runs only when it
	        	// is true.
	        	if((bool)obj)
				{
					PostMessageOnFacebookWall();
	    		}
			});
		}
       
    }
	
	void PostMessageOnFacebookWall ()
	{
		GameMode mode = m_controlSystem.Mode;
		string message = string.Empty;
		string appStoreLink = string.Empty;
		
		appStoreLink = "www.games-share.example/game-fb";
		
		if (mode == GameMode.kGameModeEndless) {
			// With int bounds Random.Range excludes the upper bound, so 0 or 1 is picked with
			// equal chance, choosing one of the two message templates.
			int randomNumter = Random.Range (0, 2);
			switch (randomNumter) {
			case 0:
				long currentSessionScore = m_controlSystem.GetSessionScore ();
				message = string.Format ("I don't think anyone can beat my score of {0} in #Raldania3JetSpeed Endless Mode! Try & prove me wrong! {1}", currentSessionScore, appStoreLink);
				break;
			case 1:
				currentSessionScore = m_controlSystem.GetSessionScore ();
				message = string.Format ("The Game's Not Over! Download {0} and beat my Score of {1} in #Raldania3JetSpeed !", appStoreLink, currentSessionScore);
				break;
			}
		} else if (mode == GameMode.kGameModeCheckPoint) {
			int  sessionStarsEarned = m_controlSystem.GetCurrentCheckPointStarsEarned ();
			int checkPointId = m_controlSystem.GetCheckPointLevel ();
			// One is added before display, so a stored level of 0 shows as track 1.
			checkPointId++;
			float currentCheckPointTime = m_controlSystem.GetCurrentCheckPointTime ();
			// Dots become colons, so a time of 12.5 reads as 12:5.
			string time = currentCheckPointTime.ToString ().Replace ('.', ':');
			message = string.Format ("I just earned {0} Stars in Escape Track {1} of #Raldania3JetSpeed , with a time of {2} ! {3}", sessionStarsEarned, checkPointId, time, appStoreLink);
		}
		
		// The posted state is set only from the post callback, while the analytics event below is
		// logged at once, whatever the outcome of the post.
		FacebookInterface.SharedInstance().PostMessage(message, OnFacebookPostSucces);
		int currentLevel = ControlSystem.SharedInstance().GetCurrentLevel();
		currentLevel++;
		FlurryInterface.FlurryDict.Clear();
		// The shared dictionary is cleared so no earlier keys are sent; level 2 logs Shares =
		// Level3.
		FlurryInterface.FlurryDict.Add("Shares", "Level"+currentLevel.ToString());
		FlurryInterface.SharedInstance.LogEventWithParameters(mode.ToString()+"Screen: Share on Facebook", FlurryInterface.FlurryDict);
	}
		
	void OnFacebookPostSucces (object obj)
	{
		SetFacebookSharePostedStatus (true);
	}       
	
	/// <summary>
	/// The endless-mode button waits one second of real time before the Twitter flow starts: the
	/// result screen shows with the game paused.
	/// </summary>
	public void OnTwitterBtnPress (GameObject gameObj)
	{
		Debug.Log ("twiiter loginnnnnnnn");
		StartCoroutine (OnTwitterBtn ());
	}
    
	void OnEsapeTwitterBtnPress (GameObject gameObj)
	{
		// Handled in Update on the next frame instead of calling the flow directly.
		m_isTwitterBtnPressed = true;
	}
	
	IEnumerator OnTwitterBtn ()
	{
		// Time.realtimeSinceStartup keeps advancing when timeScale is zero, so this one-second
		// wait ends even while the game is paused.
		float startAt = Time.realtimeSinceStartup + 1f;
		while (Time.realtimeSinceStartup < startAt)
			yield return null;
		OnTwitterBtnClick ();
		yield return null;
	}
	
	public void OnTwitterBtnClick ()
	{
		
		CheckNetworkReachability(delegate(bool status){
		if(!status){
			m_internetConnectionnFailScreen.SetActive(true);
		}
		});
		
		Debug.Log ("twiiter loginnnnnnnn");
		TwitterInterface twitterInterfaceInstance = TwitterInterface.SharedInstance ();
		if (twitterInterfaceInstance.isSessionValid ()) {
			PostMessageOnTwiitterWall ();
		} else {
			twitterInterfaceInstance.login (delegate(object status) {
				if ((bool)status) {
					PostMessageOnTwiitterWall ();
				} else {
					
				}
			});
		}
	}
	
	void PostMessageOnTwiitterWall ()
	{
		GameMode mode = m_controlSystem.Mode;
		string message = string.Empty;
		string appStoreLink = string.Empty;

		appStoreLink = "www.games-share.example/game-tw";
		
		if (mode == GameMode.kGameModeEndless) {
			int randomNumter = Random.Range (0, 2);
			switch (randomNumter) {
			case 0:
				long currentSessionScore = m_controlSystem.GetSessionScore ();
				message = string.Format ("I don't think anyone can beat my score of {0} in #Raldania3JetSpeed Endless Mode! Try & prove me wrong! {1}", currentSessionScore, appStoreLink);
				break;
			case 1:
				currentSessionScore = m_controlSystem.GetSessionScore ();
				message = string.Format ("The Game's Not Over! Download {0} and beat my Score of {1} in #Raldania3JetSpeed !", appStoreLink, currentSessionScore);
				break;
			}
		} else if (mode == GameMode.kGameModeCheckPoint) {
			int  sessionStarsEarned = m_controlSystem.GetCurrentCheckPointStarsEarned ();
			int checkPointId = m_controlSystem.GetCheckPointLevel ();
			checkPointId++;
			float currentCheckPointTime = m_controlSystem.GetCurrentCheckPointTime ();
			string time = currentCheckPointTime.ToString ().Replace ('.', ':');
			message = string.Format ("I just earned {0} Stars in Escape Track {1} of #Raldania3JetSpeed , with a time of {2} ! {3}", sessionStarsEarned, checkPointId, time, appStoreLink);
		}
		// Any completion object marks Twitter as posted; its value is never inspected.
		TwitterInterface.SharedInstance ().tweetMessage (message, delegate(object completion) {
			SetTwitterSharePostedStatus (true);
		});
		
		int currentLevel = ControlSystem.SharedInstance().GetCurrentLevel();
		currentLevel++;
		FlurryInterface.FlurryDict.Clear();
		FlurryInterface.FlurryDict.Add("Shares", "Level"+currentLevel.ToString());
		FlurryInterface.SharedInstance.LogEventWithParameters(mode.ToString()+"Screen: Share on Twiiter", FlurryInterface.FlurryDict);
		
	}
	
	public void OnConfirmConnectionFail()
	{
		m_internetConnectionnFailScreen.SetActive(false);
	}
	
	void CheckNetworkReachability(System.Action<bool> completionHandler){
		StartCoroutine(IsNetworkReachable(completionHandler));
	}
	
	/// <summary>
	/// Waits for ServerInterface's own check coroutine, then reports its m_IsNetworkAvailable flag
	/// to the handler exactly once.
	/// </summary>
	IEnumerator IsNetworkReachable(System.Action<bool> completionHandler ){
		
		ServerInterface server = ServerInterface.SharedInstance();
		yield return server.StartCoroutine(server.checkIfNetworkIsAvailable());
		if(!server.m_IsNetworkAvailable){
			completionHandler(false);
			yield break;
		}
		completionHandler(true);
		yield return null;
	}

}
