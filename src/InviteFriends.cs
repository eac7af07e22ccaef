/*
 * Keeps the assigned sprite hidden by disabling it in Awake and again in Start.
 */
using UnityEngine;

public class InviteFriends : MonoBehaviour
{
	public UISprite m_fb1;
	float m_time;
		
		void Awake () 
		{
			m_fb1.enabled = false;
		}
		
		void Start () 
		{
			m_fb1.enabled = false;
		}
}
