/*
 * Hides the assigned object when this object receives an OnClick message.
 */
using UnityEngine;

public class DefaultOnOK : MonoBehaviour
{
	public GameObject m_disableObject ;

	void OnClick()
	{
		m_disableObject.SetActive(false);
	}
}
