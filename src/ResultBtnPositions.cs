using UnityEngine;

/// <summary>
/// Only holds references to the result screen's share buttons. It has no behaviour of its own.
/// </summary>
public class ResultBtnPositions : MonoBehaviour {

	public GameObject m_ranksShareGO;
	public GameObject m_fbShareGO;
	public GameObject m_twitterShareGO;

	void Awake () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
			
	}

}
