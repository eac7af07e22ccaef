/*
 * Builds, on first use, one persistent object that creates and owns the handler components for
 * upgrades, powerups, health, score, objectives, store, coin and gem packs, add-ons, checkpoints
 * and the level-up multiplier, and gives the rest of the game one facade over them. Awake loads
 * saved preferences and initializes each handler with the persistent data path. Start disables the
 * component, so LateUpdate only ticks between OnSessionStart and OnSessionFinished; while enabled
 * and not paused it forwards displacement, accumulated through UpdatePlayerDisplacement, to the
 * handlers at a fixed interval. Lifetime coins and gems are stored in the score handler's
 * cumulative score, and purchases check and deduct them here. Score and objective events are
 * re-raised to listeners through OnControlSystemUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class ControlSystem : MonoBehaviour
{
	/// <summary>
	/// Signature for the event that Notify raises; userInfo carries event-specific keys such as
	/// "ErrorDescription", "TotalCoins" or "stars".
	/// </summary>
	public delegate			void	ControlSystemNotification( ControlSystemNotificationType type, Dictionary<string,object> userInfo );
	public	static	event	ControlSystemNotification		OnControlSystemUpdate;
	public delegate			void	UI( UINotificationType type, Dictionary<string,object> userInfo );
	public	static	event	UI					UpdateUI;

	/// <summary>
	/// Bounds the SteerSensitivity setter clamps to, so a stored or assigned value always ends up
	/// between 1 and 2.
	/// </summary>
	public	const	float	m_minSteerSensitivity = 1.0f;
	public	const 	float	m_maxSteerSensitivity = 2.0f;

	#region iVars
	private	GameMode				m_gameMode;
	private	int						m_jetskiSelected;
	private	float					m_steerSensitivity;
	private	CS_UpgradeHandler		m_upgradeHandler;
	private	CS_PowerupHandler		m_powerupHandler;
	private	CS_HealthHandler		m_healthHandler;
	private	CS_ScoreHandler			m_scoreHandler;
	private	CS_ObjectivesHandler	m_objectivesHandler;
	private	CS_StoreHandler			m_storeHandler;
	private	CS_BuyCoinsHandler		m_buyCoinsHandler;
	private	CS_BuyGemsHandler		m_buyGemsHandler;
	private	CS_AddOnHandler			m_addonHandler;
	private	CS_CheckPointHandler	m_checkPointHandler;
	/// <summary>
	/// Read and written only through SensitivityMinLimit; the SteerSensitivity clamp uses the two
	/// constants above instead.
	/// </summary>
	private float 					m_sensitivityMinLimit = 0.25f;
	private	CS_LeveUpMultiplierHandler m_leveUpMultiplierHandler;

	/// <summary>
	/// Time.time of the last scheduler tick; LateUpdate compares against it to throttle updates.
	/// </summary>
	private float					m_lastUpdateAt;
	/// <summary>
	/// Running sum fed by UpdatePlayerDisplacement; LateUpdate subtracts m_displacementInLastUpdate
	/// from it to get the distance covered since the previous tick.
	/// </summary>
	private	float					m_totalDisplacementInSession;
	private	float					m_displacementInLastUpdate;
	/// <summary>
	/// Grows by the nominal interval on each tick, not by the real time elapsed, so a late tick
	/// still adds exactly m_schedulerTimeInterval.
	/// </summary>
	private	float					m_totalTimeSpentInSession;

	/// <summary>
	/// Assigned only by SharedInstance; Awake does not set it.
	/// </summary>
	private	static	ControlSystem	m_globalRef			= null;

	/// <summary>
	/// Seconds between scheduler ticks, also passed to Scheduler as the delta time for every tick.
	/// </summary>
	public	float					m_schedulerTimeInterval		= 0.25f;

	public bool						m_GGPSAuthenticate;
	#endregion

	#region Properties
	public	GameMode	Mode
	{
		get
		{
			return m_gameMode;
		}

		set
		{
			m_gameMode	= value;
		}
	}

	/// <summary>
	/// The setter persists the index; Awake assigns the field directly so loading the value does
	/// not write it back.
	/// </summary>
	public	int			JetskiIndex
	{
		get
		{
			return m_jetskiSelected;
		}

		set
		{
			m_jetskiSelected	= value;
			PlayerPrefs.SetInt( "JetskiSelected", m_jetskiSelected );
		}
	}

	/// <summary>
	/// The setter clamps before saving, so assigning 0.5 stores 1.0 and assigning 3 stores 2.0.
	/// </summary>
	public	float SteerSensitivity
	{
		get
		{
			return m_steerSensitivity;
		}
	
		set
		{
			m_steerSensitivity	= value;
			m_steerSensitivity	= Mathf.Clamp( m_steerSensitivity, m_minSteerSensitivity, m_maxSteerSensitivity );
			PlayerPrefs.SetFloat( "SteerSensitivity", m_steerSensitivity );
		}
	}

	public float SensitivityMinLimit
	{
		get
		{
			return m_sensitivityMinLimit;
		}
		
		set
		{
			m_sensitivityMinLimit	= value;
		}
	}

	private 	bool				m_isSessionPaused;
	/// <summary>
	/// While true, LateUpdate returns before the throttle check, so no displacement is forwarded
	/// and no session time is counted.
	/// </summary>
	public	bool	IsSessionPaused
	{
		get
		{
			return m_isSessionPaused;
		}
		
		set
		{
			m_isSessionPaused	= value;
		}
	}
	#endregion

	private int m_currentLevelNumber;

	#region Singleton
	/// <summary>
	/// AddComponent runs Awake at once, so every handler exists before the new instance is returned
	/// to the first caller.
	/// </summary>
	public static ControlSystem SharedInstance()
	{
		if( null == m_globalRef )
		{
			GameObject	holder	= new GameObject( "ControlSystem" );
			m_globalRef		= holder.AddComponent< ControlSystem >();
			m_globalRef.m_GGPSAuthenticate	= true;
		}
		return m_globalRef;
	}

	/// <summary>
	/// Backed by the score handler rather than m_currentLevelNumber, so it is only usable after
	/// Awake has created that handler.
	/// </summary>
	public int CurrentLevelNumber
	{
		get
		{
			return m_scoreHandler.CurrentLevelNumber;
		}
		
		set
		{
			m_scoreHandler.CurrentLevelNumber	= value;
		}
	}
	#endregion

	#region LifeCycle
	/// <summary>
	/// Order matters: the score handler is initialized before the objectives and level-up
	/// multiplier handlers, which both read its CurrentLevelNumber.
	/// </summary>
	void Awake()
	{
		// Setup store keeper
		string path			= string.Empty;

		// Android and iOS
		path				= Application.persistentDataPath + "/";

		//Setup the jetski selected.
		m_jetskiSelected		= PlayerPrefs.GetInt( "JetskiSelected" );

		// Goes through the property so a saved value outside 1 to 2 is clamped and re-saved; with
		// nothing saved the default 1 is used.
		SteerSensitivity 		= PlayerPrefs.GetFloat ("SteerSensitivity",1f);

		// Create and initialize handlers.
		m_upgradeHandler		= this.gameObject.AddComponent< CS_UpgradeHandler >();
		// Every handler receives the same folder path, the persistent data path with a trailing
		// slash.
		m_upgradeHandler.Init( path );

		m_powerupHandler		= this.gameObject.AddComponent< CS_PowerupHandler >();
		m_powerupHandler.Init( path );

		m_healthHandler			= this.gameObject.AddComponent< CS_HealthHandler >();
		m_healthHandler.Init( path );

		m_scoreHandler			= this.gameObject.AddComponent< CS_ScoreHandler >();
		m_scoreHandler.Init( path );
		// The event is static, so this subscription outlives the component unless OnDestroy
		// removes it.
		CS_ScoreHandler.OnScoreSystemUpdate				+= OnScoringUpdate;

		m_storeHandler			= this.gameObject.AddComponent< CS_StoreHandler >();
		m_storeHandler.Init( path );

		m_objectivesHandler		= this.gameObject.AddComponent< CS_ObjectivesHandler >();
		m_objectivesHandler.Init( path );
		CS_ObjectivesHandler.OnFinishingObjective		+= OnFinishingObjective;

		m_buyCoinsHandler		= this.gameObject.AddComponent< CS_BuyCoinsHandler >();
		m_buyCoinsHandler.Init( path );

		m_buyGemsHandler		= this.gameObject.AddComponent<CS_BuyGemsHandler>();		
		m_buyGemsHandler.Init( path );
		
		m_addonHandler			= this.gameObject.AddComponent< CS_AddOnHandler >();
		m_addonHandler.Init( path );

		m_checkPointHandler		= this.gameObject.AddComponent< CS_CheckPointHandler >();
		m_checkPointHandler.Init( path );

		// Draw the first objective.
		m_objectivesHandler.LoadNewObjectives( m_scoreHandler.CurrentLevelNumber );

		// Created last, after the first objectives are loaded, and seeded with the level the score
		// handler restored.
		m_leveUpMultiplierHandler		= this.gameObject.AddComponent< CS_LeveUpMultiplierHandler >();
		m_leveUpMultiplierHandler.Init( path, m_scoreHandler.CurrentLevelNumber );
	}
	
	// Use this for initialization
	void Start() 
	{
		// Keeps LateUpdate from running until OnSessionStart enables the component;
		// DontDestroyOnLoad keeps the handlers and their state across scene loads.
		this.enabled						= false;
		DontDestroyOnLoad( this.gameObject );
	}
	
	/// <summary>
	/// Example with the default 0.25 s interval: if the total displacement is 12.0 and was 9.5 at
	/// the last tick, Scheduler receives 2.5 and 0.25, and the session time rises by 0.25.
	/// </summary>
	void LateUpdate()
	{
		if ( m_isSessionPaused )
		{
			return;
		}

		// Throttled the update according to the scheduler.
		if ( ( Time.time - m_lastUpdateAt ) < m_schedulerTimeInterval )
		{
			return;
		}
		// m_lastUpdateAt is not reset at session start, so the first tick of a new session can
		// fire on its first frame.
		m_lastUpdateAt						= Time.time;

		float deltaDisplacement				= m_totalDisplacementInSession - m_displacementInLastUpdate;
		m_displacementInLastUpdate			= m_totalDisplacementInSession;

		m_totalTimeSpentInSession			+= m_schedulerTimeInterval;
		Scheduler(deltaDisplacement, m_schedulerTimeInterval);
	}

	/// <summary>
	/// Saves all serialized handler state, then clears the challenge-fetch flag so challenge data
	/// is fetched again on the next launch.
	/// </summary>
	void OnApplicationQuit()
	{
		Serialize();

		PlayerPrefs.SetInt("HasFetchedChallengeData", 0);
	}

	/// <summary>
	/// Going to the background saves state; coming back re-applies immersive mode, clears the
	/// challenge-fetch flag and checks for accepted challenges.
	/// </summary>
	public void OnApplicationPause( bool pause )
	{
		if ( pause )
		{
			Serialize();
		}
		
		if ( !pause )
		{
			StartCoroutine(ImmersiveModeCoroutine());

			PlayerPrefs.SetInt("HasFetchedChallengeData", 0);
			ChallengeFriendManager.SharedInstance().CheckForAcceptChallanges(false);
		}
	}
	
	/// <summary>
	/// Removes and, after 0.2 seconds, re-adds the activity through ImmersiveMode.
	/// </summary>
	IEnumerator ImmersiveModeCoroutine()
	{
		ImmersiveMode.RemoveCurrentActivity();
		yield return new WaitForSeconds(0.2f);
		ImmersiveMode.AddCurrentActivity();
	}
	
	/// <summary>
	/// Detaches from both static handler events so they no longer call into a destroyed instance.
	/// </summary>
	public void OnDestroy()
	{
		CS_ObjectivesHandler.OnFinishingObjective		-= OnFinishingObjective;
		CS_ScoreHandler.OnScoreSystemUpdate				-= OnScoringUpdate;
	}
	
	/// <summary>
	/// Saves the upgrade, powerup, health, score, objectives, store, add-on and checkpoint
	/// handlers; the coin-pack, gem-pack and level-up multiplier handlers are not saved here.
	/// </summary>
	public	void Serialize()
	{
		m_upgradeHandler.Serialize();
		m_powerupHandler.Serialize();
		m_healthHandler.Serialize();
		m_scoreHandler.Serialize();
		m_objectivesHandler.Serialize();
		m_storeHandler.Serialize();
		m_addonHandler.Serialize();
		m_checkPointHandler.Serialize();
	}
	#endregion

	#region Session
	/// <summary>
	/// Enables LateUpdate and zeroes the displacement and time counters. Checkpoint mode starts its
	/// handler and pushes an initial coin display; endless mode starts objectives; in any other
	/// mode only powerups and health are started.
	/// </summary>
	public	void	OnSessionStart()
	{
		this.enabled				= true;
		m_isSessionPaused			= false;

		m_totalDisplacementInSession= 0.0f;
		m_displacementInLastUpdate	= 0.0f;
		m_totalTimeSpentInSession	= 0.0f;

		m_powerupHandler.OnSessionStart();
		m_healthHandler.OnSessionStart();

		if ( m_gameMode == GameMode.kGameModeCheckPoint )
		{
			m_checkPointHandler.OnSessionStart();

			NotifyCoinUpdateInCheckPointMode();
		}
		else if ( m_gameMode == GameMode.kGameModeEndless )
		{
			m_objectivesHandler.OnSessionStart();
		}
	}

	/// <summary>
	/// Only the first call after OnSessionStart does any work, because it disables the component,
	/// which the guard below checks.
	/// </summary>
	public	void	OnSessionFinished()
	{
		// A challenge race is finished by the crash and again by the challenge result page; it counts once.
		if ( !this.enabled )
		{
			return;
		}
		this.enabled				= false;
		m_isSessionPaused			= false;

		m_scoreHandler.OnSessionFinished();

		if ( m_gameMode == GameMode.kGameModeEndless )
		{
			m_objectivesHandler.OnSessionFinished();
		}

		m_addonHandler.OnSessionFinished();
		m_powerupHandler.OnSessionFinished();
	}

	/// <summary>
	/// Kept separate from OnSessionFinished so session results remain readable until this is
	/// called; objectives are reset only in endless mode.
	/// </summary>
	public	void	ResetAfterSession()
	{
		m_scoreHandler.ResetAfterSession();
		
		if ( m_gameMode == GameMode.kGameModeEndless )
		{
			m_objectivesHandler.ResetAfterSession();
		}
	}

	public	void	OnSessionPause()
	{
		IsSessionPaused				= true;
	}
	
	public	void	OnSessionResume()
	{
		IsSessionPaused				= false;
	}

	/// <summary>
	/// Powerups tick in every mode; checkpoint mode ticks the checkpoint handler, and every other
	/// mode ticks the score handler instead.
	/// </summary>
	public	void	Scheduler( float deltaDisplacement, float deltaTime )
	{
		m_powerupHandler.Scheduler( deltaDisplacement, deltaTime );
		if ( m_gameMode == GameMode.kGameModeCheckPoint )
		{
			m_checkPointHandler.Scheduler( deltaDisplacement, deltaTime );			
		}
		else
		{
			m_scoreHandler.Scheduler( deltaDisplacement, deltaTime );
		}
	}

	/// <summary>
	/// Dispatches on the other object's layer. Obstacles cause damage unless armour is on and
	/// notify the add-on handler; add-on pickups are used by tag; collectables add coins or gems.
	/// </summary>
	public	void	OnCollision( GameObject otherObject, bool isArmourOn = false )
	{
		if ( otherObject.layer == Tags.cObstacleLayer )
		{
			if( !isArmourOn )
			{
				m_healthHandler.TakeDamage( otherObject.tag );
				
				// Set on every unarmoured obstacle hit; the objectives handler reads it.
				m_objectivesHandler.m_nonOneShotCollisionResetCondition = true;
			}
			
			if( otherObject.tag == "NoDamage" )
			{
				// Runs whether or not armour is on, so a "NoDamage" obstacle always counts toward
				// collide objectives.
				CheckObjectiveWithIntTarget( ActionType.kActionTypeCollide, "Obstacle", 1, -1 );
			}

			m_addonHandler.OnCollidingWithProps();
		}
		else if ( otherObject.layer == Tags.cAddonLayer )
		{
			// The object's tag doubles as the add-on name, so it must match the names
			// CS_AddOnHandler knows.
			UseAddon( otherObject.tag );


			if ( m_gameMode == GameMode.kGameModeCheckPoint &&
				 otherObject.CompareTag("MegaCoins") )
			{
				// MegaCoins changes the coin count, so in checkpoint mode the coin display is
				// refreshed immediately.
				NotifyCoinUpdateInCheckPointMode();
			}

			CheckObjectiveWithIntTarget( ActionType.kActionTypeCollide, otherObject.tag, 1, -1 );
		}
		else if ( otherObject.layer == Tags.cCollectableLayer )
		{
			// Both coin tags count the same; checkpoint mode also refreshes the coin display
			// because its score handler is not ticked.
			if ( "Coin" == otherObject.tag || "ChildCoin" == otherObject.tag )
			{
				m_scoreHandler.OnCollectingCoin();
				
				if ( m_gameMode == GameMode.kGameModeCheckPoint )
				{
					NotifyCoinUpdateInCheckPointMode();
				}
				
			}
			else if ( "Gem" == otherObject.tag )
			{
				// Each gem adds one straight to the lifetime total, which also raises the
				// gems-changed notification, and counts for the session.
				int gem = 1;
				m_scoreHandler.OnCollectingGems();
				SetTotalGems( GetTotalGemsInLifetime() + gem );
			}
		}
	}

	/// <summary>
	/// A near miss is used as an add-on named "NearMiss" and also counts toward near-miss
	/// objectives.
	/// </summary>
	public	void	OnNearMiss( GameObject obstacle )
	{
		UseAddon( "NearMiss" );

		CheckObjectiveWithIntTarget( ActionType.kActionTypeNearMiss, "Obstacle", 1, -1 );
	}

	// Use this when you do not want to notify the obstacle of your presence.
	public	void	TakeDamage( string tag )
	{
		m_healthHandler.TakeDamage( tag );
	}

	/// <summary>
	/// Only accumulates; LateUpdate turns the total into per-tick deltas.
	/// </summary>
	public	void	UpdatePlayerDisplacement( float newDisplacement )
	{
		m_totalDisplacementInSession	+= newDisplacement;
	}
	#endregion

	#region Upgrade
	public	float	GetJetSkiTopSpeed()
	{
		return m_upgradeHandler.GetJetSkiTopSpeed();
	}

	/// <summary>
	/// Delegates to the upgrade handler; unlike UpgradeNitro, no coin check or deduction happens in
	/// this class.
	/// </summary>
	public	bool	UpgradeTopSpeed( int jetskiIndex )
    {
        return m_upgradeHandler.UpgradeToNextLevel( UpgradeType.kUpgradeSpeed, jetskiIndex );
	}

	public	float	GetJetSkiAcceleration()
	{
		return m_upgradeHandler.GetJetSkiAcceleration();
	}

	public	bool	UpgradeAcceleration( int jetskiIndex )
	{
		return m_upgradeHandler.UpgradeToNextLevel( UpgradeType.kUpgradeAcceleration, jetskiIndex );
	}

	public	bool	UpgradeSteerSensitivityMultiplier( int jetskiIndex )
	{
		return m_upgradeHandler.UpgradeToNextLevel( UpgradeType.kUpgradeHandling, jetskiIndex );
	}

	public	bool	UpgradeHealth( int jetskiIndex )
	{
		return m_upgradeHandler.UpgradeToNextLevel( UpgradeType.kUpgradeHealth, jetskiIndex );
	}

	public	float	GetJetSkiSteerSensitivityMultiplier()
	{
		return m_upgradeHandler.GetJetSkiSteerSensitivityMultiplier();
	}

	public	float	GetJetSkiUpgradeMaxLimit( UpgradeType type )
	{
		return m_upgradeHandler.GetJetSkiMaxLimit( type );
	}

	public	float	GetJetSkiUpgradeMinLimit( UpgradeType type )
	{
		return m_upgradeHandler.GetJetSkiMinLimit( type );
	}

	public	float	GetJetSkiUpgradeCurrentValue( UpgradeType type )
	{
		return m_upgradeHandler.GetJetSkiCurrentValue( type );
	}

	public	float	GetMaxLimitForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetMaxLimitForJetSkiAtIndex( jetskiIndex, type );
	}

	public	float	GetMinLimitForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetMinLimitForJetSkiAtIndex( jetskiIndex, type );
	}

	public	float	GetCurrentValueForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetCurrentValueForJetSkiAtIndex( jetskiIndex, type );
	}

	public	float	GetCurrentLevelForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetCurrentLevelForJetSkiAtIndex( jetskiIndex, type );
	}

	public	int		GetNextLevelCostForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetNextLevelCostForJetSkiAtIndex( jetskiIndex, type );
	}

	public	int   	GetNextLevelBoostInPercentForJetSkiAtIndex( int jetskiIndex, UpgradeType type )
	{
		return m_upgradeHandler.GetNextLevelBoostInPercentForJetSkiAtIndex( jetskiIndex, type );	
	}
	#endregion

	#region Powerup
	public	void	UseNitro()
	{
		m_powerupHandler.UseNitro();
	}

	public	bool	IsNitroActive()
	{
		return m_powerupHandler.IsNitroActive;
	}

	/// <summary>
	/// Checks affordability first, which raises the insufficient-coins notification on failure, and
	/// only then upgrades and charges.
	/// </summary>
	public	bool	UpgradeNitro( int jetskiIndex )
	{
		bool	isSuccessful		= false;
		if ( CheckIfNitroCanBeBought ( jetskiIndex ) )
		{
			isSuccessful			= UpgradeNitroToNextLevel ( jetskiIndex );
		}
		return	isSuccessful;
	}
	
	public	bool	CheckIfNitroCanBeBought( int jetskiIndex )
	{
		int nextLevelCost	= m_powerupHandler.GetNextLevelNitroCost ( jetskiIndex );
		
		// Check current coin level.
		if ( GetTotalCoinsInLifetime() >= nextLevelCost )
		{
			return true;
		}
		else
		{
			NotifyInsufficientCoin();
			return false;
		}
	}
	
	/// <summary>
	/// The cost is captured before the upgrade so the charge is the price quoted for this level;
	/// for example 500 coins and a cost of 200 leave 300. Funds are not checked here.
	/// </summary>
	public	bool	UpgradeNitroToNextLevel( int jetskiIndex )
	{
		bool	isSuccessful		= false;
		int nextLevelCost			= m_powerupHandler.GetNextLevelNitroCost ( jetskiIndex );

		if ( m_powerupHandler.UpgradeNitroToNextLevel ( jetskiIndex ) ) 
		{
			SetTotalCoins( GetTotalCoinsInLifetime () - nextLevelCost );
			isSuccessful		= true;
		}
		
		return isSuccessful;
	}

	public	float	GetNitroBoostFactor()
	{
		return m_powerupHandler.GetNitroBoostFactor();
	}

	public	float	GetCurrentNitroStrength()
	{
		return m_powerupHandler.PowerupStrength;
	}

	public	float	GetFullNitroStrength()
	{
		return m_powerupHandler.GetNitroFullStrength();
	}

	public	float	GetNitroMinDuration()
	{
		return m_powerupHandler.GetNitroMinDuration();
	}

	public	float	GetNitroMaxDuration()
	{
		return m_powerupHandler.GetNitroMaxDuration();
	}

	public	float	GetNitroFullStrengthForJetSkiAtIndex( int jetSkiIndex )
	{
		return m_powerupHandler.GetNitroFullStrengthForJetSkiAtIndex( jetSkiIndex );
	}
	
	public	float	GetNitroMinDurationForJetSkiAtIndex( int jetSkiIndex )
	{
		return m_powerupHandler.GetNitroMinDurationForJetSkiAtIndex( jetSkiIndex );
	}
	
	public	float	GetNitroMaxDurationForJetSkiAtIndex( int jetSkiIndex )
	{
		return m_powerupHandler.GetNitroMaxDurationForJetSkiAtIndex( jetSkiIndex );
	}

	public	float	GetNitroLevelForJetSkiAtIndex( int jetSkiIndex )
	{
		return m_powerupHandler.GetNitroLevelForJetSkiAtIndex( jetSkiIndex );
	}

	public	int	    GetNextLevelNitroCost( int jetskiIndex )
	{
		return m_powerupHandler.GetNextLevelNitroCost( jetskiIndex );
	}

	public	int   	GetNextLevelNitroBoostInPercent( int jetskiIndex )
	{
		return m_powerupHandler.GetNextLevelNitroBoostInPercent( jetskiIndex );	
	}
	#endregion

	#region Health
	public	int		GetCurrentHealth()
	{
		return m_healthHandler.GetCurrentHealth();
	}

	public	int		GetMaxHealth()
	{
		return m_healthHandler.GetMaxHealth();
	}

	public	void	RestoreFullHealth()
	{
		m_healthHandler.RestoreFullHealth();
	}

	public	void	OnHeadonCollision()
	{
		m_healthHandler.OnHeadonCollision();
	}
	#endregion

	#region Store
	public	Dictionary< string, object >	GetStoreItemProperties( eStoreItemType type, int id )
	{
		return m_storeHandler.GetItemProperties( type, id );
	}

	/// <summary>
	/// Checks the unlock level first, then coins. On success it marks the item bought, deducts its
	/// cost and counts a purchase objective with subject "JetSki" for any item type. Example: at
	/// level 3 an item unlocking at level 5 fails with "Will be unlocked after level 5".
	/// </summary>
	public	bool							BuyStoreItem( eStoreItemType type, int id )
	{
		int costOfItem			= m_storeHandler.GetCostOfItem( type, id );
		int levelToUnlock 		= m_storeHandler.GetLevelToUnlock( type, id );
		if ( ( m_scoreHandler.CurrentLevelNumber >= levelToUnlock ) )
		{
			if ( GetTotalCoinsInLifetime() >= costOfItem )
			{
				m_storeHandler.SetItemIsPurchased( type, id );
                SetTotalCoins( GetTotalCoinsInLifetime() - costOfItem );
				
				CheckObjectiveWithIntTarget( ActionType.kActionTypePurchase, "JetSki", 1, -1 );

				return true;
			}
			else
			{
				NotifyInsufficientCoin();
			}
		}
		else
		{
			Dictionary<string, object> userInfo	= new Dictionary< string, object >();
			string	localString					= string.Format( "Will be unlocked after level {0}", levelToUnlock );
			userInfo.Add( "ErrorDescription", localString );
			Notify( ControlSystemNotificationType.kCSNInsufficientLevel, userInfo );
		}
		return false;
	}

	public	List<object>					GetJetSkisAvailableInStore()
	{
		return m_storeHandler.StoreJetSkisList;
	}

	public	int								GetCostOfItem( eStoreItemType type, int id )
	{
		return m_storeHandler.GetCostOfItem( type, id );
	}

	public	int								GetLevelToUnlock( eStoreItemType type, int id )
	{
		return m_storeHandler.GetLevelToUnlock( type, id );
	}

	public	bool							GetIsPurchasedForStoreItem( eStoreItemType type, int id )
	{
		return m_storeHandler.GetItemIsPurchased( type, id );
	}
	#endregion

	#region Coins
	public	List<object>					GetCoinPacksList()
	{
		return m_buyCoinsHandler.CoinPacksList;
	}

	/// <summary>
	/// Adds the pack's worth to lifetime coins; because the total rises, SetTotalCoins counts no
	/// spend objective.
	/// </summary>
	public	void							UpdateWhenCoinPackIsPurchased( string productId )
	{
		m_buyCoinsHandler.SetPackIsPurchased( productId );

		int worth				= m_buyCoinsHandler.GetWorthOfPack( productId );
		SetTotalCoins( GetTotalCoinsInLifetime() + worth );
	}

	public	int								GetWorthOfPack( string productID )
	{
		return m_buyCoinsHandler.GetWorthOfPack( productID );
	}

	public	string							GetCostOfPack( string productID )
	{
		return m_buyCoinsHandler.GetCostOfPack( productID );
	}
	#endregion

	#region Gems
	public	List<object>					GetGemsPacksList()
	{
		return m_buyGemsHandler.GemsPacksList;
	}
	
	/// <summary>
	/// Adds the pack's worth to lifetime gems and raises the gems-changed notification through
	/// SetTotalGems.
	/// </summary>
	public	void							UpdateWhenGemsPackIsPurchased( string productId )
	{
		m_buyGemsHandler.SetPackIsPurchased( productId );
	
		int worth				= m_buyGemsHandler.GetWorthOfPack( productId );
		SetTotalGems( GetTotalGemsInLifetime() + worth );
	}
	#endregion

	#region Score
	public	void	AddBonusScore( int value )
	{
		m_scoreHandler.AddBonusScore( value );
	}

	public	int		GetBonusScored()
	{
		return m_scoreHandler.CurrentSessionScore.Bonus;
	}

	public	long 	GetHighestScoreInLifetime( )
	{
		return Convert.ToInt64( m_scoreHandler.CumulativeScore.MaxScoreInSingleRun );
	}
	
	public	int 	GetHighestCoinsCollectedInSingleRun( )
	{
		return m_scoreHandler.CumulativeScore.MaxCoinsInSingleRun;
	}
	
	public	int 	GetLongestRunInLifetime( )
	{
		return Mathf.RoundToInt( m_scoreHandler.CumulativeScore.MaxDistanceCoveredInSingleRun ) ;
	}
	
	public	int 	GetTotalGamesPlayed( )
	{
		return m_scoreHandler.CumulativeScore.SessionCount;
	}
	
	public	int 	GetTotalDistanceCoveredInLifetime( )
	{
		return Mathf.RoundToInt( m_scoreHandler.CumulativeScore.TotalDistanceCovered );
	}

	public	int 	GetSessionDistanceCovered( )
	{
		return Mathf.RoundToInt( m_scoreHandler.CurrentSessionScore.DistanceCovered );
	}

	public	int		GetTotalCoinsInLifetime()
	{
		return m_scoreHandler.CumulativeScore.TotalCoinsCollected;
	}

	public	int 	GetTotalGemsInLifetime( )
	{
		return m_scoreHandler.CumulativeScore.TotalGemsCollected;
	}

	public	int		GetSessionCoins()
	{
		return m_scoreHandler.CurrentSessionScore.CoinsCollected;
	}
	public	int		GetSessionGems()
	{
		return m_scoreHandler.CurrentSessionScore.GemsCollected;
	}

	public	long	GetSessionScore()
	{
		return Convert.ToInt64 ( m_scoreHandler.CurrentSessionScore.Score );
	}

	/// <summary>
	/// Only a decrease counts toward spend objectives: going from 1000 to 750 reports 250 spent,
	/// while a rise reports nothing. No lower bound is enforced, so callers check affordability
	/// first.
	/// </summary>
	public	void	SetTotalCoins( int coins )
	{
		// Check triggers.
		if ( coins < GetTotalCoinsInLifetime() )
		{
			CheckObjectiveWithIntTarget( ActionType.kActionTypeSpend, "Coins", Mathf.Abs ( coins - GetTotalCoinsInLifetime() ), -1 );	
		}

		m_scoreHandler.CumulativeScore.TotalCoinsCollected	= coins;
		Dictionary<string,object> userInfo					= new Dictionary<string, object>();
		userInfo.Add( "TotalCoins", GetTotalCoinsInLifetime() );
		// OnScoringUpdate maps this update type to kCSNCoinSpent whether coins went up or down.
		m_scoreHandler.NotifyScoreUpdate ( ScoreUpdateType.kScoreUpdateTypeTotalCoinsChanged, userInfo );
	}

	public	void	SetTotalGems( int gems )
	{
		m_scoreHandler.CumulativeScore.TotalGemsCollected	= gems;
		Dictionary<string,object> userInfo					= new Dictionary<string, object>();
		userInfo.Add( "TotalGems", GetTotalGemsInLifetime() );
		m_scoreHandler.NotifyScoreUpdate ( ScoreUpdateType.kScoreUpdateTypeTotalGemsChanged, userInfo );
	}

	/// <summary>
	/// Subtracts from the lifetime total and routes through SetTotalGems so the gems-changed
	/// notification fires; the balance is not checked.
	/// </summary>
	public	void	DeductGems( int gems )
	{
		int currentGems			= GetTotalGemsInLifetime();		
		int finalGems			= currentGems - gems;
		this.SetTotalGems( finalGems );
	}

	public	void	UpdateSessionCoins( int coins )
	{
		m_scoreHandler.UpdateCoinValueBy( coins );
	}

	/// <summary>
	/// Converts score handler events into control-system notifications. A level-up also queues the
	/// next objectives before listeners hear of it, and an unknown type logs a warning but is still
	/// forwarded as kCSNReserved.
	/// </summary>
	private	void	OnScoringUpdate( ScoreUpdateType type, Dictionary<string,object> userInfo )
	{
		ControlSystemNotificationType		csn		= ControlSystemNotificationType.kCSNReserved;

		// Determine notification type.
		switch ( type )
		{
		case ScoreUpdateType.kScoreUpdateTypeNormal:
			csn		= ControlSystemNotificationType.kCSNScoreUpdate;
			break;

		case ScoreUpdateType.kScoreUpdateTypeHighScore:
			csn		= ControlSystemNotificationType.kCSNHighScore;
			break;

		case ScoreUpdateType.kScoreUpdateTypeTotalCoinsChanged:
			csn		= ControlSystemNotificationType.kCSNCoinSpent;
			break;

		case ScoreUpdateType.kScoreUpdateTypeTotalGemsChanged:
			csn		= ControlSystemNotificationType.kCSNGemsSpent;			
			break;

		case ScoreUpdateType.kScoreUpdateTypeLevelup:
			csn		= ControlSystemNotificationType.kCSNLevelup;
			AddNextObjectives();
			break;

		default:
			Debug.LogWarning( "Invalid score notification." );
			break;
		}

		Notify( csn, userInfo );
	}

	public	int		GetCurrentLevel()
	{
		return m_scoreHandler.CurrentLevelNumber;
	}

	public	int		GetTotalStars()
	{
		return m_scoreHandler.TotalStars;
	}

	public	void	UpdateLevel()
	{
		m_scoreHandler.UpdateCurrentLevel();
	}
	#endregion

	#region Objectives
	/// <summary>
	/// Expects userInfo["stars"] to hold a boxed int; a missing key or another type makes the
	/// unboxing throw before the notification is sent.
	/// </summary>
	private	void	OnFinishingObjective( Dictionary<string, object> userInfo )
	{
		int stars		= (int)userInfo[ "stars" ];
		m_scoreHandler.TotalStars	+= stars;
		
		Notify( ControlSystemNotificationType.kCSNObjectiveFinished, userInfo );
	}

	/// <summary>
	/// Returns the live handler, so callers can change objective state directly.
	/// </summary>
	public	CS_ObjectivesHandler	GetObjectiveHandler()
	{
		return m_objectivesHandler;
	}

	public	List<object>			GetAllObjectives()
	{
		return m_objectivesHandler.AllObjectivesList;
	}

	public 	List<object>			GetCurrentObjectives()
	{
		return m_objectivesHandler.CurrentObjectivesList;
	}

	public 	List<object>			GetRepeatableObjectives()
	{
		return m_objectivesHandler.RepeatableObjectivesList;
	}
	
	public	List< object >			GetObjectivesFinishedInLastSession()
	{
		return m_objectivesHandler.FinishedObjectivesList;
	}

	public	List< object >			GetCompletedObjectives()
	{
		return m_objectivesHandler.GetCompletedObjectives();
	}

	public	void					AddNextObjectives()
	{
		m_objectivesHandler.AddNextObjectives( -1 );
	}
	
	public	void					UpdateObjectiveListOnSkip( int inSkipObjIndex )
	{
		m_objectivesHandler.UpdateObjectiveListOnSkip( inSkipObjIndex );
	}

	public	bool					HasFinishedAllCurrentObjectives()
	{
		return m_objectivesHandler.HasFinishedAllCurrentObjectives();
	}

	public	int						CurrentNoOfFinishedObjectives()
	{
		return m_objectivesHandler.CurrentNoOfFinishedObjectives();
	}

	public	bool					HasFinishedAnyObjectiveInThisSession()
	{
		return m_objectivesHandler.HasFinishedAnyObjectiveInThisSession();
	}

	public	void					UpdateObjectives()
	{	
		m_objectivesHandler.UpdateObjectives();
	}
	#endregion

	#region AddOns
	public	int		GetCountOfAvailableOneTimeUseAddon( string addonName )
	{
		return m_addonHandler.GetOneTimeUseAddonItemAvailableCount( addonName );
	}
	public	List<object>		GetStoreAddonItems()
	{
		return m_addonHandler.GetStoreAddonItems();
	}
	
	public	string GetDescriptionFormat( string addonName )
	{
		return m_addonHandler.GetDescriptionFormat (addonName);
	}
	
	public	int		GetAddonCurrentLevel( string addonName )
	{
		return m_addonHandler.GetAddonCurrentLevel( addonName );
	}
	
	public	int		GetNextLevelCostForAddon( string addonName )
	{
		return m_addonHandler.GetNextAddonLevelCoinValue( addonName );
	}
	
	public	int		GetNextLevelBoostForAddon( string addonName )
	{
		return m_addonHandler.GetNextLevelAddonBoostValue( addonName );
	}

	public	bool	CheckIfAddonCanBeBought( string addonName )
	{
		int nextLevelCost			= m_addonHandler.GetNextAddonLevelCoinValue( addonName );
		
		// Check current coin level.
		if ( GetTotalCoinsInLifetime() >= nextLevelCost )
		{
			return true;
		}
		else
		{
			NotifyInsufficientCoin();
			return false;
		}
	}

	/// <summary>
	/// Does not check funds; callers pair it with CheckIfAddonCanBeBought. The cost is read before
	/// buying so the charge matches the level bought, and useIt applies the add-on at once.
	/// </summary>
	public	void				BuyAddon( string addonName, bool useIt = false )
	{
		int nextLevelCost			= m_addonHandler.GetNextAddonLevelCoinValue( addonName );
		m_addonHandler.BuyAddon( addonName, false);
		this.SetTotalCoins( GetTotalCoinsInLifetime () - nextLevelCost );
		if ( useIt )
		{
			UseAddon( addonName );
		}
	}
	
	/// <summary>
	/// A SaveMe bought this way always costs one gem instead of coins.
	/// </summary>
	public	void				BuySaveMeUsingGems( bool useIt = false )
	{
		m_addonHandler.BuyAddon ( "SaveMe", false );
		DeductGems( 1 );
		if ( useIt )
		{
			UseAddon( "SaveMe" );
		}
	}
	
	// The main function to use addons.
	public	void	UseAddon( string addonName )
	{
		AddOn			addOn		= CS_AddOnHandler.GetAddonEnumForString( addonName );
		AddOnType		type			= m_addonHandler.GetTypeOfAddon( addonName );

		if ( AddOn.Armour != addOn )
		{
			if ( type == AddOnType.Consumable )
            {
				m_addonHandler.UseConsumableAddon( addOn );
			}
            else 
            {
				m_addonHandler.UseOtherPowerups(addonName);
			}
		}

		CheckObjectiveWithIntTarget( ActionType.kActionTypeUsePowerup, addonName, 1, -1 );
	}
	#endregion

	#region CheckPoint
	public	List<object>			GetAllCheckpointChallenges()
	{
		return m_checkPointHandler.CheckPointChallenges;
	}

	public	void					SetCheckPointLevel( int levelIndex )
	{
		m_checkPointHandler.SetCheckPointLevel( levelIndex );
	}

	public	int						GetCheckPointLevel()
	{
		return m_checkPointHandler.GetCheckPointLevel();
	}

	public	float					GetCurrentCheckPointMaxTime()
	{
		return m_checkPointHandler.GetCurrentCheckPointMaxTime();
	}
	
	public	int						GetUnlockedLevel()
	{
		return m_checkPointHandler.GetUnlockedLevel();
	}

	public	float					GetCurrentCheckPointTargetDistance()
	{
		return m_checkPointHandler.GetCurrentCheckPointTargetDistance();
	}
	
	public	float					GetCurrentCheckPointTime()
	{
		return m_checkPointHandler.GetCurrentCheckPointTime();
	}

	public	int						GetCurrentCheckPointStarsEarned()
	{
		return m_checkPointHandler.GetCurrentCheckPointStarsEarned();
	}
	
	public	int						GetCurrentCheckpointStatus()
	{
		return m_checkPointHandler.GetCurrentCheckpointStatus();
	}
	#endregion

	#region LevelMultiplier
	public	float					GetCurrentLevelUpMultiplier()
	{
		return m_leveUpMultiplierHandler.GetCurrentLevelUpMultiplier();
	}
	
	public	void					UpdateLevelMultiplier( int inLevel )
	{
		m_leveUpMultiplierHandler.UpdateMultiplierForLevel( inLevel );
	}
	#endregion

	#region Notifications
	/// <summary>
	/// The null check keeps raising the event from throwing when nothing is subscribed.
	/// </summary>
	private	void					Notify( ControlSystemNotificationType type, Dictionary<string,object> userInfo )
	{
		if ( null != OnControlSystemUpdate )
		{
			OnControlSystemUpdate( type, userInfo );
		}
	}

	/// <summary>
	/// Objectives are ignored in checkpoint and challenge modes, and are only evaluated when the
	/// current objective list contains the action, which saves evaluating actions no objective
	/// tracks.
	/// </summary>
	public	void					CheckObjectiveWithIntTarget( ActionType actionType, string subject, int numericValueToBeAdded, int timeValueToBeAdded )
	{
		if ( m_gameMode == GameMode.kGameModeCheckPoint || 
			 m_gameMode == GameMode.kGameModeChallenge )
		{
			return;
		}

		string		actionString		= CS_ObjectivesHandler.GetStringForActionType( actionType );
		if ( m_objectivesHandler.CheckIfActionExistsInCurrentObjectiveList( actionString ) )
		{
			m_objectivesHandler.CheckIfObjectiveIsCompleted< int,float >( actionString, subject, numericValueToBeAdded, timeValueToBeAdded );
		}
	}

	/// <summary>
	/// Listeners receive the title and description to show, and the same message is used for every
	/// purchase that fails on coins.
	/// </summary>
	public	void					NotifyInsufficientCoin()
	{
		Dictionary<string,object> userInfo	= new Dictionary< string, object >();
		userInfo.Add( "ErrorDescription", "Would you like to get\nmore coins?" );
		userInfo.Add( "ErrorTitle", "Need More coins!" );
		Notify( ControlSystemNotificationType.kCSNInsufficientCoins, userInfo );
	}

	/// <summary>
	/// Only the session coin count carries a real value; score and distance are sent as zero. It
	/// reuses kCSNScoreUpdate so the listeners that handle endless-mode scores refresh the coin
	/// display during checkpoint runs.
	/// </summary>
	private	void					NotifyCoinUpdateInCheckPointMode()
	{
		Dictionary<string,object> userInfo	= new Dictionary< string, object >();

		userInfo.Add( "SessionScore", 0 );
		userInfo.Add( "SessionScoreLastFrame", 0 );
		
		userInfo.Add( "SessionCoins", GetSessionCoins() );
		userInfo.Add( "SessionCoinsLastFrame", 0 );
		
		userInfo.Add( "SessionDistance", 0 );
		userInfo.Add( "SessionDistanceLastFrame", 0 );
		
		Notify( ControlSystemNotificationType.kCSNScoreUpdate, userInfo );
	}
	#endregion
}
