using UnityEngine;

/*
* Class implementing trigger observation for jetski
* plays sounds, clears collectable objects
* 
*/
public class CJS_TriggerObserver : MonoBehaviour 
{
	//---------------------------------------------------------------
	
	private JetSki m_jetski;
	private Transform m_jetskiTransform;

	//---------------------------------------------------------------

	void Start () 
  	{
    	m_jetskiTransform = transform;
		m_jetski = gameObject.GetComponent<JetSki>();		  	
	}

	//---------------------------------------------------------------

	#region Public mothods
	/*
	 * Method to determine what's happening when other colliders 
	 * enter a trigger of this object
	 * 
	 */
	void OnTriggerEnter(Collider other)
	{
		GameObject obj = other.gameObject;
		
		// Once the run has ended (its coins added to the wallet), nothing more is picked up.
		if(!ControlSystem.SharedInstance().enabled)
		{
			return;
		}

		// Power-ups are hidden before being reported, so they cannot trigger a second time while
		// still overlapping.
		if(obj.tag == "MegaCoins" || obj.tag == "ScoreMultiplier" || obj.tag == "CoinMagnet")
		{
			obj.SetActive(false);
			ControlSystem.SharedInstance().OnCollision(obj, false);
            CEffectsManager.SharedInstance().PlayPowerUpCollectableEffect(m_jetskiTransform);
		}
		else if(obj.tag == "Coin" || obj.tag == "ChildCoin")
		{
			AudioManager.SharedInstance.PlaySFX("CoinGrab");

			CTrackElement trackElement = obj.GetComponent<CTrackElement>();
			
			// Not every coin carries a track element, so the collected flag is only set when one
			// is present.
			if(trackElement) {
				trackElement.isCollected = true;
			}
			
			obj.SetActive(false);		
			ControlSystem.SharedInstance().OnCollision(obj, false);
		}
		else if(obj.tag == "Gem")
		{
			obj.SetActive(false);
			ControlSystem.SharedInstance().OnCollision(obj, false);
			CEffectsManager.SharedInstance().PlayPowerUpCollectableEffect(m_jetskiTransform);
		}
        else if (obj.tag == "JumpTrigger") 
        {
			// Jump ramps are not deactivated and can fire again on a later pass. Each entry counts
			// one jump toward objectives.
			m_jetski.StartJump();
            ControlSystem.SharedInstance().CheckObjectiveWithIntTarget(ActionType.kActionTypePerform, "Jump", 1, -1);
		}
	}
  
	//---------------------------------------------------------------

	void OnTriggerExit (Collider other) 
	{
	}
	#endregion

	//-----------------------------------------------------------------------

	#region Resetting
	public void Reset() {
		// Re-enables this observer when the jetski is reset.
		enabled = true;
	}
#endregion
}
