using UnityEngine;
using System.Collections;

/// <summary>
/// A crate split into six face objects that can be blown apart with physics forces.
/// </summary>
public class BoxObstacle : MonoBehaviour
{
	public Transform	m_left;
	public Transform	m_right;
	public Transform	m_top;
	public Transform	m_bottom;
	public Transform	m_front;
	public Transform	m_back;
	
	/// <summary>
	/// While true, player hits make no sound, and the box deactivates once the explosion ends.
	/// </summary>
	public bool 		m_isExploding;
	public float		m_explosionTime=2.0f;
	public float		m_explosionRadius=0.8f;
	public float 		m_explosionPower=86;
	public float		m_explosionUpliftFactor;
	private Vector3		m_leftPosition;
	private Vector3		m_rightPosition;
	private Vector3		m_topPosition;
	private Vector3		m_bottomPosition;
	private Vector3		m_frontPosition;
	private Vector3		m_backPosition;
	
	private GameObject	m_gameObject;
	
	private Buoyancee 	m_buoyanceeComponent;
	
	public GameObject boxGameObject
	{
		get{return m_gameObject;}
	}
	
	private void Awake()
	{
		// Cached in Awake so boxGameObject is valid before Start.
		m_gameObject=gameObject;		
	}
	
	// Use this for initialization
	void Start () 
	{
		m_buoyanceeComponent = GetComponent<Buoyancee>();
	}
	
	void OnEnable()
	{
		// Re-enabling a pooled box clears the exploding state.
		Reset ();
	}
	
	//		Rigidbody Explosions
	//Unity makes explosions far simpler by allowing you to simply use:
	//rigidbody.AddExplosionForce(explosionPower, explosionPos, explosionRadius, 3.0F);
	//on objects to simulate explosions. I've noted some terms however:
	//explosionPower of around 10 being strong, 50 equalling a nuke
	//explosionRadius being the radius of the explosion from explosionPos
	//upwardsModifier is added to the y-coordinate of the hit objects, you can notice that the test cube jumps 
	//into the air a little when the modifier is 3, 
	//and not so much when its 0.
	
	public void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag=="Player" && !m_isExploding)
		{
			AudioManager.SharedInstance.PlaySFX("BoxExplosion");	
		}	
	}
	
	private void Explode(Vector3 explosionPosition)
	{
		StartCoroutine(ExplosionRoutine(explosionPosition));	
	}
	
	private void Reset()
	{
		m_isExploding=false;
		gameObject.SetActive(true);	
	}
	
	/// <summary>
	/// Force is applied every frame for m_explosionTime seconds, and then the whole box is hidden.
	/// Every face needs a Rigidbody first, or the calls throw.
	/// </summary>
	private IEnumerator ExplosionRoutine(Vector3 explosionPosition)
	{
		m_isExploding=true;
		float explosionTime=0.0f;
		while(explosionTime < m_explosionTime)
		{
			// explosion forces alrighty
			AddExplosionToRigidbody(m_left.rigidbody, 	explosionPosition);
			AddExplosionToRigidbody(m_right.rigidbody, 	explosionPosition);
			AddExplosionToRigidbody(m_top.rigidbody, 	explosionPosition);
			AddExplosionToRigidbody(m_bottom.rigidbody, explosionPosition);
			AddExplosionToRigidbody(m_front.rigidbody, 	explosionPosition);
			AddExplosionToRigidbody(m_back.rigidbody, 	explosionPosition);
			explosionTime+=Time.deltaTime;
			yield return null;
		}
		m_isExploding=false;
		gameObject.SetActive(false);
	}

	private void EnableRigidbodyOnBoxFaces()
	{
		// Pairs with DisableRigidbodyOnBoxFaces, which removes the bodies again. Destroy takes
		// effect at the end of the frame.
		m_left.gameObject.AddComponent(typeof(Rigidbody));
		m_right.gameObject.AddComponent(typeof(Rigidbody));
		m_top.gameObject.AddComponent(typeof(Rigidbody));
		m_bottom.gameObject.AddComponent(typeof(Rigidbody));
		m_front.gameObject.AddComponent(typeof(Rigidbody));
		m_back.gameObject.AddComponent(typeof(Rigidbody));
	}
	
	private void MakeIsKinematic(bool isKinematic)
	{
		// Needs the face Rigidbodies to exist already.
		m_left.gameObject.rigidbody.isKinematic=isKinematic;
		m_right.gameObject.rigidbody.isKinematic=isKinematic;
		m_top.gameObject.rigidbody.isKinematic=isKinematic;
		m_bottom.gameObject.rigidbody.isKinematic=isKinematic;
		m_front.gameObject.rigidbody.isKinematic=isKinematic;
		m_back.gameObject.rigidbody.isKinematic=isKinematic;	
	}
	
	private void DisableRigidbodyOnBoxFaces()
	{
		Destroy(m_left.rigidbody);
		Destroy(m_right.rigidbody);
		Destroy(m_top.rigidbody);
		Destroy(m_bottom.rigidbody);
		Destroy(m_front.rigidbody);
		Destroy(m_back.rigidbody);
	}
	
	private void AddExplosionToRigidbody(Rigidbody rb,Vector3 pos)
	{
		rb.AddExplosionForce(m_explosionPower,pos,m_explosionRadius,m_explosionUpliftFactor);	
	}
	
	private void AddBoxSideScript()
	{
		// Each face links back to this box through m_MyParent.
		m_left.gameObject.AddComponent<BoxSide>().m_MyParent=this;
		m_right.gameObject.AddComponent<BoxSide>().m_MyParent=this;
		m_top.gameObject.AddComponent<BoxSide>().m_MyParent=this;
		m_bottom.gameObject.AddComponent<BoxSide>().m_MyParent=this;
		m_front.gameObject.AddComponent<BoxSide>().m_MyParent=this;
		m_back.gameObject.AddComponent<BoxSide>().m_MyParent=this;
	}
	
	
}
