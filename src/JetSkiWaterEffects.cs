/*
 * Base for water effects: an enabled flag plus an overridable per-frame Update.
 */
using UnityEngine;

public class JetSkiWaterEffects : MonoBehaviour 
{
	public bool m_enabled = false;
	public JetSkiWaterEffects()
	{
	}

	void Start() 
	{
	}
	
	public virtual void Update()
	{
	}
}
