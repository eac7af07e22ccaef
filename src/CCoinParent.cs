/*
 * Data-only component holding a single public reference to another GameObject.
 */
using UnityEngine;

public class CCoinParent : MonoBehaviour {
	
	public GameObject m_childRef;

}
