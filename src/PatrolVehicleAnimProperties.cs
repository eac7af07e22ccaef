/*
 * Bundles the animation data for one moving object: its transform, its speed, its vertical and
 * horizontal target offsets, its starting local position and whether it has reached the target.
 */
using UnityEngine;
public class PatrolVehicleAnimProperties  {
	
	public float m_targetOffset;
	public float m_targetHorizontalOffset;
	public Vector3 m_actualLocalPos;
	public float m_speed;
	public Transform m_objTransform;
	public bool  m_reachedTarget;
	public PatrolVehicleAnimProperties(Transform trans, float speedToReach, float targetOffset, Vector3 locPos, float targetHorizontalOffset){
		m_targetOffset = targetOffset;
		m_actualLocalPos = locPos;
		m_speed = speedToReach;
		m_objTransform = trans;
		m_targetHorizontalOffset = targetHorizontalOffset;
		// Every instance starts out not at its target; only setReachedTarget changes the flag
		// afterwards.
		m_reachedTarget = false;
	}
	
	public void setReachedTarget(bool reached){
		m_reachedTarget = reached;
	}
}
