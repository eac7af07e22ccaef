/*
 * Drives a boat straight ahead toward a wall found by a raycast and holds it at a fixed height.
 * When enabled, it casts forward for a "Wall" on the chunks layer and keeps the hit point as its
 * target. Each frame, once movement is allowed, it steps toward that target and stops
 * m_stopDistanceOffset short. Outside debug mode it moves only while the jet ski is within
 * m_minDistToStartMove. Center-up chunk types follow a raycast water level, others sit at -3.5,
 * and disabling restores the local pose taken in Init.
 */
using UnityEngine;

public class CCrossingBoat : CTrackElement
{
	public bool m_debug = false;
	public float m_speed = 1;
	public float m_stopDistanceOffset = 10;
	public float m_minDistToStartMove = 10;

	float m_maxTravelDistance;
	bool m_canMakeMove = false;
	float m_yShift = -3.5f ;

	Vector3 m_targetPoint = Vector3.zero;
	JetSki m_jetskiRef ;
	CChunk.eChunkType m_chunkType = CChunk.eChunkType.eChunkType_Unknown;

	private void Awake()
	{
		// Any rigidbody is destroyed, so the transform is moved only by this script's position
		// writes.
		if(gameObject.rigidbody != null)
		{
			Destroy(gameObject.rigidbody);
		}
		Init();		
	}


	// Use this for initialization
	void Start () 
	{
		if(m_debug)
		{	
			ActivateMovement();
		}
	}
	
	
	void OnEnable()
	{
		CheckDistanceToWall();
	}
	
	void OnDisable()
	{
		Reinit();
	}


	/// <summary>
	/// Allows movement and stores the chunk type but, unlike ActivateMovement, does not snap the
	/// height; the move steps pin it instead.
	/// </summary>
	public void InitWithChunk(CChunk inChunk)
	{
		m_chunkType = inChunk.m_chunkType;
		m_debug = false;
		m_canMakeMove = true;
	}

	public override void  Init ()
	{
		m_transform = transform;
		m_gameObject = gameObject;
		m_initPosition = transform.localPosition;
		m_initRotation = transform.localRotation;
	}

	public override void Reinit ()
	{
		m_transform.localPosition = m_initPosition;
		m_transform.localRotation = m_initRotation;
	}


	public void ActivateMovement()
	{
		m_canMakeMove = true ; 
		if(m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp  ||
		   m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp	)
		{
			m_transform.position = new Vector3( m_transform.position.x, GetWaterLevel() , m_transform.position.z);
		}else
		{
			m_transform.position = new Vector3( m_transform.position.x, m_yShift , m_transform.position.z);
		}
	}
	
	void CheckDistanceToWall()
	{
		// The ray starts 15 units up and reaches 100 units; if no "Wall" is hit, m_targetPoint
		// keeps its previous value, which is Vector3.zero at first.
		Vector3 origin = m_transform.position ; origin.y += 15;
		Vector3 dir = m_transform.forward;
		RaycastHit hit;
		
		
		int layerMask = 1 << Tags.cChunksLayer;
		if( Physics.Raycast(origin, dir, out hit, 100, layerMask) )
		{
			GameObject go = hit.collider.gameObject;
			if(go.tag == "Wall")
			{
				m_targetPoint = hit.point;
				m_maxTravelDistance = Vector3.Distance(origin, hit.point) - 10;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_canMakeMove == true)
		{
			NavigateTowardsWall();
		}
	}
	
	void NavigateTowardsWall()
	{
		if(m_debug == true)
		{	
			Vector3 startPos = m_transform.position;
			Vector3 endPos = m_targetPoint;
			if(m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp  ||
			   m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp	)
			{
				endPos.y = startPos.y =GetWaterLevel();
			}else
			{
				endPos.y = startPos.y = m_yShift;	
			}
			
			float distToTarget	=Vector3.Distance( startPos, endPos);
			// Example: 25 units from the target with an offset of 10 leaves 15, so the boat moves
			// up to Time.deltaTime * m_speed this frame; within 10 units it stays put.
			distToTarget -= m_stopDistanceOffset;
			if(distToTarget >= 0)
			{
				m_transform.position = Vector3.MoveTowards( startPos, endPos, Time.deltaTime * m_speed);
			}
			
		}else
		{
			m_jetskiRef = JetSki.instance;
			if(m_jetskiRef)
			{
				Vector3 jetPos = m_jetskiRef.Trans.position;
				Vector3 bPos = m_transform.position;
				
				float distToJetski = Vector3.Distance( bPos, jetPos);
				
				if(distToJetski <= m_minDistToStartMove)
				{					
					Vector3 endPos = m_targetPoint;
					if(m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp  ||
					   m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp	)
					{
						endPos.y =bPos.y = GetWaterLevel();
					}else
					{
						endPos.y = bPos.y= m_yShift;	
					}
					float distToTarget =  Vector3.Distance( bPos, endPos);
					
					distToTarget -= m_stopDistanceOffset;
					if(distToTarget >= 0)
					{
						m_transform.position = Vector3.MoveTowards( bPos, endPos, Time.deltaTime * m_speed);
					}
				}
				
			}
		}
	}

	/// <summary>
	/// Casts down from 10 units above the boat over 100 units on the chunks layer and returns the
	/// hit height plus 1, or 1 when nothing is hit; ground at y = -2 gives -1.
	/// </summary>
	float GetWaterLevel()
	{
		float retVal= 1;  
		Ray ray = new Ray(m_transform.position + Vector3.up * 10, Vector3.down);
		RaycastHit hit;
		int layer = 1 << Tags.cChunksLayer; 
		if (Physics.Raycast (ray,out hit , 100 , layer))
		{
			retVal = hit.point.y + retVal;		
		}
		return retVal;
	}
}
