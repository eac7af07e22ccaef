/*
 * Shows the end-of-checkpoint result panel. OnEnable takes one snapshot of the session from
 * ControlSystem: time, coins, bonus, level and stars. It also hides Next on the final checkpoint,
 * shows an ad-loading indicator, and decides whether to show an upgrade hint. Update then counts
 * each number up from zero, using a timer that is reset on every enable, so the panel animates
 * afresh each time it appears.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResultGetStatsCheckpoint : MonoBehaviour {

    public UILabel		uilbl_TimeTaken;
    public UILabel		uilbl_Coins;
	public UILabel		uilbl_Bonus;
    public UILabel		uilbl_CurrentLevel;	/// an id refering to unique checkpoint index


    public UIButton		uiBtn_Next;
    public UIButton		uiBtn_Replay;

	public List<UISprite> 	m_stars ;				/// stars collected in this session


	public GameObject	m_upgradeSuggestor;
	public GameObject	m_adloadindicator;
	private bool		m_isShowingAdMob = false;

	void OnEnable() {
		
		// Restarting the count-up clock here means every reopening of the panel animates from zero
		// again.
		time = 0;
		myDeltaTime = 0;
		timeSinceStart = oldTimeSinceStart = Time.realtimeSinceStartup;
		
		
		ControlSystem sys = ControlSystem.SharedInstance();
		
		timeTaken		= Mathf.RoundToInt(sys.GetCurrentCheckPointTime());		/// time taken to finish
		
		coins			= sys.GetSessionCoins(); 				/// Coins earned
		bonus		    = sys.GetBonusScored(); 				/// Score earned
			
		currentLevel 	= sys.GetCheckPointLevel() + 1;			/// add 1 because the index starts with zero

		int starCount   = sys.GetCurrentCheckPointStarsEarned();
		SetStars(starCount);

		List<object> allCheckPoints = ControlSystem.SharedInstance().GetAllCheckpointChallenges();
		int checkPointcount = allCheckPoints.Count;

		// Matching the checkpoint count means this is the last checkpoint. For example, with 10
		// checkpoints and index 9, currentLevel is 10, so Replay takes Next's place and Next is
		// hidden.
		if (currentLevel == checkPointcount) {
			uiBtn_Replay.transform.localPosition	= uiBtn_Next.transform.localPosition;
			uiBtn_Next.gameObject.SetActive(false);
		}

		// The flag lets Update hide the indicator once the ad check finishes.
		if(AdsInterface.SharedInstance().CanShowAd(eAdsType.AdMob)) {
			m_isShowingAdMob	= true;
			m_adloadindicator.SetActive(true);
		}
		else {
			m_adloadindicator.SetActive(false);
		}


		AdsInterface.SharedInstance().GameStateChanged(eGameState.ResultScreen);
		SetUpgradeSuggestorStatus();
	}
	
	private float timeSinceStart;
	private float oldTimeSinceStart;
	private float myDeltaTime;
	private	float time; 
	
	private int timeTaken;
	private int coins;
	private int bonus;

	private int		currentLevel;

	
	void Update() {
		
		
		// Hides the indicator once, on the first frame after AdMobiManager stops checking. The
		// flag is cleared so later frames skip this.
		if(m_isShowingAdMob && !AdMobiManager.isCheckingForAdMobShow) {
			m_adloadindicator.SetActive(false);
			m_isShowingAdMob	= false;
		}

		// Time.realtimeSinceStartup is not scaled by Time.timeScale, so the count-up advances from
		// real elapsed seconds.
		timeSinceStart 		= Time.realtimeSinceStartup;
		myDeltaTime 		= timeSinceStart - oldTimeSinceStart;
		
		int timeVal			= LerpNumber(timeTaken);
		// Splits seconds into minutes and seconds. For example, 125 shows as "02:05 MIN".
		string timeStr 		= System.String.Format("{0}:{1} MIN", (timeVal/60).ToString( "00" ), (timeVal%60).ToString("00") );
	 	uilbl_TimeTaken.text = timeStr;	
		uilbl_Coins.text 	= LerpNumber(coins).ToString();
		uilbl_Bonus.text 	= LerpNumber(bonus).ToString();
		uilbl_CurrentLevel.text = string.Format("escape point: {0}", (currentLevel).ToString());
		
		time += myDeltaTime;
		oldTimeSinceStart = timeSinceStart;
	}
	
	/// <summary>
	/// Mathf.Lerp clamps t to 0..1, so the value reaches number after 1/multiplier seconds (about
	/// 0.77 s at 1.3). For example, 125 at time 0.5 gives t 0.65 and returns 81.
	/// </summary>
	int LerpNumber(int number, float multiplier = 1.3f) {
		
		return (int)Mathf.Lerp(0, number, time*multiplier);
	}

	// Stars [collected]
	void SetStars(int starCount) {
		// When there are more stars than sprites, the method returns and leaves every sprite's
		// colour unchanged.
		if(starCount > m_stars.Count) {
			return;
		}

		int idx = 0;
		// Lights the first starCount sprites and greys the rest. For example, 2 of 3 gives white,
		// white, gray. A negative count greys them all.
		for(idx=0; idx < starCount; ++ idx) {
			m_stars[idx].color = Color.white;
		}

		for(; idx < m_stars.Count; ++idx) {
			m_stars[idx].color = Color.gray;
		}
	}

	void SetUpgradeSuggestorStatus() {
		if(null != m_upgradeSuggestor) {
			
			ControlSystem sys	= ControlSystem.SharedInstance();
			int ownedCoins		= sys.GetTotalCoinsInLifetime();
			int selectedCar		= sys.JetskiIndex;

			bool showUpgradeSuggestion = false;

			// Checks acceleration, speed, nitro and health in that order against lifetime coins.
			// The hint shows if any one next level is affordable.
			if(ownedCoins >= sys.GetNextLevelCostForJetSkiAtIndex(selectedCar, UpgradeType.kUpgradeAcceleration) ){
				showUpgradeSuggestion = true;
			}

			if(!showUpgradeSuggestion && ownedCoins >= sys.GetNextLevelCostForJetSkiAtIndex(selectedCar, UpgradeType.kUpgradeSpeed) ) {
				showUpgradeSuggestion = true;
			}

			if(!showUpgradeSuggestion && ownedCoins >= sys.GetNextLevelNitroCost(selectedCar) ) {
				showUpgradeSuggestion = true;
			}

			if(!showUpgradeSuggestion && ownedCoins >= sys.GetNextLevelCostForJetSkiAtIndex(selectedCar, UpgradeType.kUpgradeHealth) ) {
				showUpgradeSuggestion = true;
			}

			m_upgradeSuggestor.SetActive(showUpgradeSuggestion);
		}
	}
}
