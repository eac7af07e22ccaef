/*
 * Records whether the widget is held down, from NGUI's OnPress message, for other code to poll
 * through IsPressed.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour
{
	bool m_isPressed;
	
	public bool IsPressed
	{
		get
		{
			return m_isPressed;
		}
		
	}
	
	void OnEnable()
	{
		// Clearing on enable stops a press held while disabled from staying stuck.
		m_isPressed = false;
	}
	
	public void Reset()
	{
		m_isPressed = false;
	}
	
	void OnPress(bool isPressed)
	{
		m_isPressed = isPressed;
	}
}
