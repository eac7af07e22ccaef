/*
 * Keeps a particle splash trailing a jet ski. Start takes the emitter and sets emission from
 * m_enabled, then each frame while enabled Update eases toward the ski's rotation, sits above and
 * behind it, and scales emission with its speed.
 */
using UnityEngine;

public class JetSkiWaterSurfaceSplash : JetSkiWaterEffects 
{
	private ParticleEmitter m_particleEmitter;
	public ParticleEmitter Emitter	{ get { return m_particleEmitter; } set{ m_particleEmitter = value; } }
	public Vector3 m_offset = new Vector3(0.0f, 0.0f, 0.0f);
	public float m_rotationSmooth;
	
	private Transform m_thisTransform;
	public Transform thisTransform { get { return m_thisTransform ; } set{ m_thisTransform = value; } }
	public Transform m_jetSki;
	

	// Use this for initialization
	void Start () 
	{
		Emitter = gameObject.GetComponent<ParticleEmitter>();
		
		if(m_enabled == true)
			Emitter.emit = true;
		else
			Emitter.emit = false;
		
		thisTransform = gameObject.GetComponent<Transform>();
		// Unparenting means the splash moves only where Update places it, not with the ski's
		// hierarchy.
		thisTransform.parent = null;
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		if(m_enabled == true)
		{
			Quaternion thisQuat = thisTransform.rotation;
			Quaternion jetSkiQuat = m_jetSki.rotation;
			thisTransform.rotation = Quaternion.Slerp(thisQuat, jetSkiQuat, m_rotationSmooth*Time.deltaTime);
			
			Vector3 pos = new Vector3(m_jetSki.position.x, m_jetSki.position.y + m_offset.y, m_jetSki.position.z);
			// Shifts the point m_offset.z units backward along the ski's facing.
			pos += -m_jetSki.forward * m_offset.z;
			thisTransform.position = pos;
			
			float speed = m_jetSki.rigidbody.velocity.magnitude;
			// The expression reduces to speed clamped to 0..20, so speed 12 gives 12 and speed 30
			// gives 20.
			Emitter.maxEmission = Mathf.Clamp(20.0f * speed/20.0f, 0.0f, 20.0f);
			Emitter.minEmission = Mathf.Clamp(20.0f * speed/20.0f, 0.0f, 20.0f);
		}
	}
	
	/// <summary>
	/// Turns emission on and lets Update resume tracking.
	/// </summary>
	void EnableOrDisableWaterSurfaceSplash()
	{
		Emitter.emit = true;
		m_enabled = true;
	}
	
	void DisableWaterSurfaceSplash()
	{
		Emitter.emit = false;
		m_enabled = false;
	}
}
