/*
 * Shows m_Objective after m_duration seconds while the checkbox sprite is enabled, then hides it
 * after twice that and restarts the timer. After three such cycles per enable it stays shown.
 */
using UnityEngine;

public class blinkingButton : MonoBehaviour {

	public int m_count;
	public GameObject m_Objective;
	private float m_time = 0;
	public float m_duration;
	public UISprite m_checkBox;
	// Use this for initialization
	void OnEnable () {
        
		m_count = 0;

	}
	
	// Update is called once per frame
	void Update () {
	
	m_time += Time.deltaTime;	
		if (m_time > m_duration && m_checkBox.enabled==true) {
			m_Objective.SetActive(true);
			if(m_time > (2 * m_duration) && m_count < 3)
			{
				m_Objective.SetActive(false);
				m_time = 0;
				m_count++;
			}
		}
	}
}
