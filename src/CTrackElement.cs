/*
 * Base component for track items that records its starting local pose and can restore it. Init
 * caches the transform and game object and stores the local position and rotation. Reinit puts
 * them back and clears the collected flag.
 */
using UnityEngine;

public class CTrackElement : MonoBehaviour
{
	static public void SortBasedOnPosition(CTrackElement[] inElementArray, Vector3 inRelativePos)
	{
		// Swaps the first out-of-order neighbours and restarts from index 0 (i = -1 before the
		// increment), ending with the elements sorted nearest first; squared distances keep the
		// order without a square root.
		for(int i = 0 ; i < inElementArray.Length - 1; i++)
		{
			float currSqrMag = (inElementArray[i].elemTransform.position - inRelativePos).sqrMagnitude ;
			float nextSqrMag = (inElementArray[i+1].elemTransform.position - inRelativePos).sqrMagnitude ;
			
			if(nextSqrMag < currSqrMag)
			{
				CTrackElement temp = inElementArray[i];
				inElementArray[i]	 = inElementArray[i+1];
				inElementArray[i+1]  = temp;
				i = -1;
			}
		}
	}
	
	public enum eTrackElementType
	{
		eTrackElementType_Collectable = 0,
		eTrackElementType_Obstacle = 1,
		eTrackElementType_Boat = 2,
		eTrackElementType_CrossingBoat = 3,
		eTrackElementType_Unknown ,
	}
	
	public eTrackElementType m_trackElementType = eTrackElementType.eTrackElementType_Unknown;
	
	protected Vector3 m_initPosition;
	
	protected Quaternion m_initRotation;
	
	protected Transform m_transform;
	
	/// <summary>
	/// Fills the cache on first use, so callers get the transform even if Init has not run.
	/// </summary>
	public Transform elemTransform
	{
		get
		{
			if(m_transform == null)
			{
				m_transform = transform;
			}
			return m_transform;
		}
	}
	
	protected GameObject m_gameObject;
	
	public GameObject elemGameObject
	{
		get
		{
			if(m_gameObject == null)
			{
				m_gameObject = gameObject;
			}
			return m_gameObject;
		}
	}

	private bool m_isCollected;

	public bool isCollected
	{
		get {return m_isCollected;}
		set {m_isCollected = value;}
	}
	
	void Awake ()
	{
		Init();
	}

	// Use this for initialization
	void Start () 
	{
		
	}

	public virtual void Init ()
	{
		m_transform = transform;
		m_gameObject = gameObject;
		m_initPosition = transform.localPosition;
		m_initRotation = transform.localRotation;
	}

	/// <summary>
	/// Needs Init to have run first, since it writes through m_transform.
	/// </summary>
	public virtual void Reinit ()
	{
		m_transform.localPosition = m_initPosition;
		m_transform.localRotation = m_initRotation;
		isCollected = false;
	}
}
