/*
 * Data-only component holding a lane type, from and to values, a delay, and a speed that defaults
 * to 10.
 */
using UnityEngine;

public class CBoatInfo : MonoBehaviour {

	public int m_laneType;
	public float m_from;
	public float m_to;
	public float m_delay;
	public float m_speed = 10;

}
