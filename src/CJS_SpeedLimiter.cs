/*
 * Keeps a body's speed in check every physics step. Without nitro it clamps velocity to the top
 * speed; with nitro it holds velocity at a boosted speed; once the boost is told to cease, it
 * holds the speed the body had when the boost began. TopSpeed must be set before nitro is switched
 * on, and Start must have cached the Rigidbody before IsNitroBoostApplied, ApplyStartVelocity or
 * FixedUpdate use it.
 */
using UnityEngine;

public class CJS_SpeedLimiter : MonoBehaviour
    {

	
	//-----------------------------------------------------------------------

	private float m_topSpeed;
	private Transform m_transform;
	private Rigidbody m_rigidbody;
	
	//-----------------------------------------------------------------------
	
	private float m_topSpeedInMPS;
	
	private bool m_applyNitroBoost;
	private bool m_startCeasingNitroBoost;
	
	private float m_nitroSpeedInMPS;
	private float m_nitroRestoreSpeedInMPS;
	
	//-----------------------------------------------------------------------

    public float TopSpeed
    {
		get {
			return m_topSpeed;
		}
		set {
			m_topSpeed = value;
			// The limit is stored pre-scaled for the per-step checks; for example, TopSpeed 100
			// gives a limit of 28 velocity units.
			m_topSpeedInMPS = m_topSpeed * 0.28f;
		}
	}
	
	//-----------------------------------------------------------------------
	
	public bool IsNitroBoostApplied 
	{
        get {
			return m_applyNitroBoost;
		}
        set {
			m_applyNitroBoost = value;
			// Setting the flag either way clears any pending ceasing request, so a fresh boost
			// never starts already ceasing.
			m_startCeasingNitroBoost = false;
			if(m_applyNitroBoost) 
			{
				float nitroFactor = ControlSystem.SharedInstance().GetNitroBoostFactor();
				// With a limit of 28 and a factor of 0.5 the boosted speed is 42; the current
				// speed is remembered as the value to return to when the boost ceases.
				m_nitroSpeedInMPS = m_topSpeedInMPS * (1.0f + nitroFactor);
				m_nitroRestoreSpeedInMPS = m_rigidbody.velocity.magnitude;
			}
		}
	}
	//-----------------------------------------------------------------------
	
	public bool StartCeasingNitroBoost {
		set {
			m_startCeasingNitroBoost = value;
		}
	}

	//-----------------------------------------------------------------------
	void Start ()
    {
		m_transform = transform;
        m_rigidbody = m_transform.rigidbody;
	}
	
	//-----------------------------------------------------------------------
	void FixedUpdate ()
    {
		Vector3 forwardVelocity = m_rigidbody.velocity;

		if(IsNitroBoostApplied) 
		{
			if(m_startCeasingNitroBoost) 
			{
					m_rigidbody.velocity = forwardVelocity.normalized * m_nitroRestoreSpeedInMPS;
			} 
			else 
			{
				float magnitude = forwardVelocity.magnitude;
				// Below 10 the current velocity gives a poor direction (Vector3.normalized of a
				// near-zero vector is zero), so the body's facing direction is used instead.
				if(magnitude < 10.0f) {
					m_rigidbody.velocity = m_transform.forward * m_nitroSpeedInMPS;
				} else {
					m_rigidbody.velocity = forwardVelocity.normalized * m_nitroSpeedInMPS;
				}
			}
		}
		else
		{
			float magnitude = forwardVelocity.magnitude;
			
			// Only speeds above the limit are touched; slower motion keeps both its direction and
			// its magnitude.
			if (magnitude > m_topSpeedInMPS) {
				Vector3 limitedVelocity = forwardVelocity.normalized * m_topSpeedInMPS;
				m_rigidbody.velocity = limitedVelocity;
			}
		}
	}
	//-----------------------------------------------------------------------
	public void ApplyStartVelocity(float startSpeed) {
		m_rigidbody.velocity = m_transform.forward * startSpeed;
	}
	
	//-----------------------------------------------------------------------
	public void Reset() {
		m_applyNitroBoost = false;
		m_startCeasingNitroBoost = false;
	}
}
