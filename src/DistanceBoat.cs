/*
 * Triggers an explosion when the jet ski comes within 4.5 units of the boat's position, unless the
 * jet ski is nitro boosting. Explode marks the track element collected, reports a collision
 * through a child collider object, hides the boat and plays effects. PostExplosion then
 * deactivates it five seconds later, and OnEnable re-arms it for reuse.
 */
using UnityEngine;


public class DistanceBoat: MonoBehaviour
{
	public GameObject m_explosion;
	public Renderer m_renderer;
	public BoxCollider m_collider;
	
	private float m_distance;
	/// <summary>
	/// Taken once in OnEnable, so the trigger point does not follow the boat if it moves
	/// afterwards.
	/// </summary>
	private Vector3 m_cachedPosition;
	private GameObject m_holyExplosionBase;
	private bool m_explode;
	private CTrackElement m_trackElement;
	private GameObject m_colliderObj;
	
	void Awake()
	{
		m_trackElement = gameObject.GetComponent<CTrackElement>();
		if( m_renderer == null)			
		{
			GameObject goExplosive = transform.Find("Explosive").gameObject;
			m_renderer = goExplosive.renderer;
			
			m_collider = goExplosive.GetComponent<BoxCollider>();
		}
		
		// Empty child tagged LowDamage on the obstacle layer, passed to OnCollision as the object
		// hit.
		m_colliderObj = new GameObject();
		m_colliderObj.tag = "LowDamage";
		m_colliderObj.layer = Tags.cObstacleLayer;
		m_colliderObj.transform.parent = this.transform;
	}
	
	void OnEnable()
	{
		m_cachedPosition = transform.position;
		m_explode = false;
		m_renderer.enabled = true;
		m_collider.enabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While the jet ski is boosting, the boat stays armed and can still fire once boosting
		// ends if it is still in range.
		if(!m_explode && !JetSki.instance.IsApplyingNitroBoost())
		{
			m_distance = Vector3.Distance(JetSki.instance.Trans.position,m_cachedPosition);
			if(m_distance < 4.5f)
			{
				Explode();
				m_explode = true;
			}
		}
	}
	
		
	// Show holy explosion and deactivate boat
	void ShowExplosion()
	{
	    //instantiate our sweet particle
        Instantiate(m_holyExplosionBase, transform.position, m_holyExplosionBase.transform.rotation);
		
		m_trackElement.isCollected = true;
		ControlSystem.SharedInstance().OnCollision(m_colliderObj,false);
		gameObject.SetActive(false);
	}	
	
	//Explode this object
	public void Explode()
	{
		if(!gameObject.activeSelf)
			return;
		m_trackElement.isCollected = true;
		ControlSystem.SharedInstance().OnCollision(m_colliderObj,false);
		//Deactivate renderer and collider
		m_renderer.enabled = false;	
		m_collider.enabled = false;
		
		CEffectsManager.SharedInstance().PlayBoxExplotionEffect(transform);
		AudioManager.SharedInstance.PlaySFX("BoxExplosion");
		Invoke("PostExplosion",5.0f);	
	}
	
	private void PostExplosion()
	{
		gameObject.SetActive(false);
		m_renderer.enabled = true;	
		m_collider.enabled = true;
	}
}
