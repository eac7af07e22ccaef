/*
 * Shows this object's renderer only when the shared AdsInterface reports the SONY sponsor type,
 * checking on Awake and on each re-enable unless hiding is forced.
 */
using UnityEngine;

public class Sponsor : MonoBehaviour {

	private GameObject m_gameObject;
	public enum eSponsorType
	{
		eSponsorType_None,
		eSponsorType_SONY
	}
	
	public eSponsorType m_sponsorType;
	
	public bool m_hideAdsForced;
	private Renderer m_renderer;
	void Awake()
	{
		m_gameObject = gameObject;
		m_renderer = m_gameObject.renderer;
		// Forced hiding skips the sponsor check entirely.
		if(m_hideAdsForced)
		{
			renderer.enabled = false;
		}
		else
		{
			CheckForAdShow();
		}
	}
	
	void OnEnable()
	{
		if(!m_hideAdsForced)
		{
			CheckForAdShow();
		}
	}
	
		
	void CheckForAdShow()
	{
		int sponsor = AdsInterface.SharedInstance().sponsorType;
		bool showAd = false;
		
		// The int is compared with the enum's ordinal, so 1 means SONY and any other value hides
		// the renderer.
		if(sponsor == (int)eSponsorType.eSponsorType_SONY )
		{
			showAd = true;	
		}
		else
		{
			showAd = false;
		}
		
		
		if(showAd)
		{
			renderer.enabled = true;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
