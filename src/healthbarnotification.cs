using UnityEngine;
using System.Collections;

/// <summary>
/// The hint beside the health bar shown at the first hit; it hides itself after a few seconds of
/// real time, since the game may be slowed down meanwhile.
/// </summary>
public class healthbarnotification : MonoBehaviour
{
	public int count;
	public GameObject m_hint;
	public float m_showTime = 3.0f;

	public void ShowNotification()
	{
		count++;
		m_hint.SetActive(true);
		StartCoroutine(HideNotification(Time.realtimeSinceStartup + m_showTime));
	}

	IEnumerator HideNotification(float hideAt)
	{
		while(Time.realtimeSinceStartup < hideAt)
		{
			yield return null;
		}
		m_hint.SetActive(false);
	}
}
