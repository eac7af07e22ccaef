/*
 * Handles the player's death. OnDead either opens the save-me screen or kills the player,
 * SavePlayer revives the jetski and spends one SaveMe add-on, and KillPlayer ends the session. The
 * crash handler and helicopter are looked up by name in Start and stay null if those objects are
 * absent.
 */
using UnityEngine;

[RequireComponent(typeof(JetSki))]
public class CJS_LifeSaver : MonoBehaviour {
	
	private JetSki m_jetski;
	private CrashSceneController m_crashHandler;
	private float m_crashVelocity;

	private HelicopterAttack m_helicopterAttack;





	// Use this for initialization
	void Start () {
		m_jetski = GetComponent<JetSki>();

		GameObject crashHandlerObj = GameObject.Find("JetSkiCrashHandler");
		if( crashHandlerObj ) 
		{
			m_crashHandler = crashHandlerObj.GetComponent<CrashSceneController>();
		} 
		Reset();


		GameObject helicopterObj = GameObject.Find("HelicopterAttack");
		if( helicopterObj ) 
		{
			m_helicopterAttack = helicopterObj.GetComponent<HelicopterAttack>();
		} 
	}

	public void Reset() {
		m_crashVelocity = 0.0f;
	}
	
	public void OnDead() {

		// Without store purchases, the screen opens only when no SaveMe add-on is held and
		// lifetime gems are above zero. With no add-on and no gems, the player is killed. With one
		// or more add-ons, neither branch runs and OnDead does nothing.
		if (!InappPurchaseInterface.AllowStorePurchase) // esentially disables this functionality until IAP are restored
		{
				ControlSystem system = ControlSystem.SharedInstance();
				int count = system.GetCountOfAvailableOneTimeUseAddon( CS_AddOnHandler.GetStringForAddonEnum( AddOn.SaveMe ) );
				int nGemsLeft = system.GetTotalGemsInLifetime();
		
				if (count==0 && nGemsLeft > 0) 
				{
						m_crashVelocity = gameObject.rigidbody.velocity.magnitude;
				
						GameResultMenuHandler.I.SetEnableSaveMeScreen( true );
				}
				else if(count==0 && nGemsLeft == 0) 
				{
					m_crashVelocity = gameObject.rigidbody.velocity.magnitude;
					KillPlayer();
				}
		}
		else	// purchases are allowed
		{
				 m_crashVelocity = gameObject.rigidbody.velocity.magnitude;
				
				 GameResultMenuHandler.I.SetEnableSaveMeScreen( true );
		}

	}
	
	public void SavePlayer() {
		
		m_jetski.Reset(false);
		ControlSystem.SharedInstance().RestoreFullHealth();
		
		m_jetski.Respawn();
		
		// Restarts at a tenth of top speed after 0.2 seconds; for example, a top speed of 40 gives
		// 4.
		m_jetski.ApplyStartVelocityAfterDelay(m_jetski.GetTopSpeed() * 0.1f, 0.2f);
		
		if( m_helicopterAttack ) 
			m_helicopterAttack.KillHelicopter();
		
		string addon = CS_AddOnHandler.GetStringForAddonEnum( AddOn.SaveMe );
		ControlSystem.SharedInstance().UseAddon( addon );
	}
	
	public void KillPlayer() {
		if (GameController.OnPlayerDead != null) {
			GameController.OnPlayerDead();
		}
	
		// Slows the game to a quarter of normal speed; nothing in this file sets it back.
		Time.timeScale = 0.25f;

		ControlSystem.SharedInstance().OnSessionFinished();

		if( m_crashHandler ) {
			m_crashHandler.OnCrash( new Collision() );
		}

		ControlSystem.SharedInstance().CheckObjectiveWithIntTarget(ActionType.kActionTypeDie, "Life",1,-1);
	}
}
