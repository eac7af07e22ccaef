/*
 * Represents one placed track segment, built from child transforms set up in the scene or prefab.
 * Awake gathers the waypoint lanes, which must be odd in number so one is the middle lane, and the
 * structure marker lanes. It then measures the middle lane's length and hides every obstacle
 * group. SetAtfer links chunks into a doubly linked chain, gives each its cumulative start
 * distance and builds the middle-lane planes. The position queries depend on those planes and
 * distances: GetLanePoint finds the segment, and GetNearestLane, GetDirectionAt,
 * GetDistanceToPoint and GetChunkPointAtDistance build on it, the last walking forward along the
 * chain. Reset unlinks the chunk and returns its pooled powerups and checkpoint marker so the
 * chunk can be linked again.
 */
using UnityEngine;
using System.Collections.Generic;

//Chunk is nothing but a Unityit in 3D space consisting of smaller units called lanes. Lanes are  the line segements
// Consists of different set of waypoints called lanes
// #why so many lanes
// by constructing so many lanes its possible to predict line segemnts forward and at varying offsets


public class CChunk : MonoBehaviour
{
	/// <summary>
	/// Water track types use values 0-7, bridge types 8-12, and Unknown is the default of
	/// m_chunkType. In this file only LtCenterUp and RtCenterUp change behaviour, by setting
	/// avoidHeliOnThis in Awake.
	/// </summary>
	public enum eChunkType
	{
		//......................[Water Track]................................
		eChunkType_StPlain = 0,
		eChunkType_StBendSingle = 1,
		eChunkType_StBendDouble = 2,
		eChunkType_LtPlain = 3,
		eChunkType_LtCenterUp = 4,
		eChunkType_RtPlain = 5,
		eChunkType_RtCenterUp = 6,
		eChunkType_StBendDoubleRev = 7,


		//......................[Bridge]................................
		eChunkType_StPlainBridge1 = 8,
		eChunkType_StPlainBridge2 = 9,
		eChunkType_StPlainBridge3 = 10,
		eChunkType_StPlainBridge4 = 11,
		eChunkType_StPlainClamp = 12,

		//......................[Unknown]................................
		eChunkType_Unknown = 111
	}
	public CChunk m_nextChunk;
	public CChunk m_prevChunk;
	/// <summary>
	/// Index 3, the powerup marker, is optional; GetPowerupMarker checks the array length before
	/// reading it.
	/// </summary>
	public GameObject[] m_placementMarkers;     // 0 -> start  ;  1-> end  ; 2 -> post/invisible chunk end ;
	public Transform[] m_bridgeMarkers;
	public GameObject []m_propMarkers;
	public GameObject []m_waypointsLanes;
	public GameObject []m_structureLaneSides;
	public Transform m_transform;
	public Transform m_waterSurfaceColliderTransform;	// move it down so water does not appear to be colliding with bridges.
	/// <summary>
	/// Sum of the middle lane's segment lengths; waypoints at z = 0, 10 and 25 give 25.
	/// </summary>
	private float m_chunkDistance;
	/// <summary>
	/// Distance from the chain's first chunk start to this chunk's start; a previous chunk starting
	/// at 100 with length 40 gives 140.
	/// </summary>
	private float m_distanceTillThisChunk;
	private int m_chunkRunningIndex; // at what index in the chunk list is this present to grab next chunks etc
	/// <summary>
	/// Length/2 of the lane array, so five lanes give 2.
	/// </summary>
	private int m_midWayPointsLaneNo;
	private Transform m_chunkSpawnTrigger;
	private bool m_hasPassThroughedTrigger;
	/// <summary>
	/// One list per lane, holding that lane's child transforms in hierarchy order, which is also
	/// their order along the lane.
	/// </summary>
	private List<List<Transform>> m_waypointsList;
	/// <summary>
	/// One plane per middle-lane waypoint, rebuilt by ConstructLanePlanes each time the chunk is
	/// linked.
	/// </summary>
	private List<Plane> m_lanePlanes;
	/// <summary>
	/// Indexed as [side][lane][point], matching the arguments of GetStructureMarker.
	/// </summary>
	private List<List< List<Transform> >> m_structureLaneList;
	private CStructureSet m_structureSet = null;
	private CTrackElementSet m_currentTrackElementSet = null;
	private string m_chunkName;
	private List<CPowerUp> m_powerupList;
	/// <summary>
	/// Pooled checkpoint marker taken from CChunkManager; Reset returns it to the pool.
	/// </summary>
	private GameObject m_chunkPointMarker ;
	private bool m_avoidHeliOnThis;
	private bool m_hasCheckPointEndMarker;

	/// <summary>
	/// Obstacle groups found by child name; any that are missing stay null, and every use checks
	/// for null.
	/// </summary>
	GameObject m_easyObstacleGO;
	GameObject m_mediumObstacleGO;
	GameObject m_hardObstacleGO;
	GameObject m_beginerObstacleGO;
	/// <summary>
	/// One-letter code "E", "M", "H" or "B"; any other value enables no group.
	/// </summary>
	string m_currentObstacleCategory;

	public eChunkType m_chunkType = eChunkType.eChunkType_Unknown;
	/// <summary>
	/// Values are used directly as indices into m_placementMarkers.
	/// </summary>
	public enum ePlacementMarkerType
	{
		ePlacementMarkerStart = 0,
		ePlacementMarkerEnd = 1,
		ePlacementMarkerPostEnd = 2,
		ePlacementMarkerPowerUp = 3
	}
	public int GetMidWayPointLaneNumber()
	{
		return m_midWayPointsLaneNo;
	}
	public Transform ChunkEnterTrigger
	{
		get
		{
			return m_chunkSpawnTrigger;
		}
	}
	/// <summary>
	/// Cleared by Init and Reset, and set only from outside this class.
	/// </summary>
	public bool hasPassThroughedTrigger
	{
		get
		{
			return m_hasPassThroughedTrigger;
		}
		set
		{
			m_hasPassThroughedTrigger = value;
		}
	}

	/// <summary>
	/// True only for the two CenterUp chunk types, set once in Awake and never cleared.
	/// </summary>
	public bool avoidHeliOnThis
	{
		get
		{
			return m_avoidHeliOnThis;
		}
	}
	/// <summary>
	/// Set when SetAtfer places a checkpoint marker on this chunk; cleared by Init and Reset.
	/// </summary>
	public bool hasCheckPointEndMarker
	{
		get
		{
			return m_hasCheckPointEndMarker;
		}
	}

	//Getters & Setter
	public CChunk nextChunk
	{
		get
		{
			return m_nextChunk;
		}
		set
		{
			m_nextChunk = value;
		}
	}
	public CChunk prevChunk
	{
		get
		{
			return m_prevChunk;
		}
		set
		{
			m_prevChunk = value;
		}
	}
	public float distanceTillThisChunk
	{
		get
		{
			return m_distanceTillThisChunk;
		}
		set
		{
			m_distanceTillThisChunk = value;
		}
	}
	public float chunkDistance
	{
		get
		{
			return m_chunkDistance;
		}
		set
		{
			m_chunkDistance = value;
		}
	}

	public int chunkRunningIndex
	{
		get
		{
			return m_chunkRunningIndex;
		}
		set
		{
			m_chunkRunningIndex = value;
		}
	}

	public string chunkName
	{
		get
		{
			return m_chunkName;
		}
	}
	public CStructureSet structureSet
	{
		get
		{
			return m_structureSet;
		}
		set
		{
			m_structureSet = value;
		}
	}
	public CTrackElementSet currentTrackElementSet
	{
		get
		{
			return m_currentTrackElementSet;
		}
		set
		{
			m_currentTrackElementSet = value;
		}
	}

	GameObject m_gameObject;
	public GameObject go
	{
		get
		{
			return m_gameObject;
		}
	}

	/// <summary>
	/// The order matters: CounstructWayPoints fills m_waypointsList, which CalculateChunkDistance
	/// reads. Init allocates m_lanePlanes before any SetAtfer call uses it.
	/// </summary>
	void Awake()
	{
		if( m_chunkType == eChunkType.eChunkType_LtCenterUp ||
			m_chunkType == eChunkType.eChunkType_RtCenterUp)
		{
			m_avoidHeliOnThis = true;		
		}

		m_transform = transform;
		m_gameObject = gameObject;
		// Sized for five lanes; GetNearestLane compares only the chunk's own lanes, and more than
		// five lanes overflows the array.
		m_distanceToLanes = new float[5] ;
		// GetChunkPointAtDistance later reads this trigger's position, so a missing trigger is
		// logged here.
		m_chunkSpawnTrigger = m_transform.Find("Triggers/ChunkSpawnTrigger");
		if(m_chunkSpawnTrigger == null)
		{
			Debug.LogError("Could not find ChunkSpawnTrigger");
		}
		m_chunkName = gameObject.name;
		MoveWaterSurfaceColliderDown();
		Init();
		CounstructWayPoints();
		ConstructStructureMarkerLanePoints();
		CalculateChunkDistance();
		m_powerupList = new List<CPowerUp>();
		InitObstacleSet();
	}


	void InitObstacleSet()
	{

	    Transform easyTrans =   m_transform.Find("ObstaclesEasy");
		if(easyTrans != null)
		{
			m_easyObstacleGO = easyTrans.gameObject;
			m_easyObstacleGO.SetActive(false);
		}

		Transform mediumTrans =   m_transform.Find("ObstaclesMedium");
		if(mediumTrans != null)
		{
			m_mediumObstacleGO = mediumTrans.gameObject;
			m_mediumObstacleGO.SetActive(false);
		}

		Transform hardTrans =   m_transform.Find("ObstaclesHard");
		if(hardTrans != null)
		{
			m_hardObstacleGO = hardTrans.gameObject;
			m_hardObstacleGO.SetActive(false);
		}

		Transform beginerTrans =   m_transform.Find("ObstaclesBeginner");
		if(beginerTrans != null)
		{
			m_beginerObstacleGO = beginerTrans.gameObject;
			m_beginerObstacleGO.SetActive(false);
		}
	}

	/// <summary>
	/// GetComponentsInChildren(true) includes inactive children and the lane root itself, so the
	/// root is filtered out. With an even lane count only a warning is logged, and m_waypointsList
	/// stays null.
	/// </summary>
	void CounstructWayPoints()
	{
		if(m_waypointsLanes != null)
		{
			if(m_waypointsLanes.Length %2== 1) //odd
			{
				// chuk always have a odd number of lanes such that average is always from the center of the chunk
				m_midWayPointsLaneNo = m_waypointsLanes.Length/2;
				m_waypointsList =  new List< List<Transform> > ();

				for(int i = 0 ; i < m_waypointsLanes.Length ; i++)
				{
					List<Transform> temp = new List<Transform>();
					Transform[] tempTransArr = m_waypointsLanes[i].transform.GetComponentsInChildren<Transform>(true);
					foreach( Transform child in tempTransArr )
					{
						if( m_waypointsLanes[i].transform != child )
						{
							temp.Add(child);
						}
					}
					m_waypointsList.Add(temp);
				}

				// The last waypoint of lane 2 serves as the anchor for UpdateLensFlare.
				m_lenseFlareTrans = m_waypointsList[2][ m_waypointsList[2].Count-1];
			}
			else
			{
				Debug.LogWarning("Total waypoint lanes no shoiuld always (2*n)+1 (odd) where n+1 is always the middle lane. currently it is : " + m_waypointsLanes.Length);
			}
		}
	}

	/// <summary>
	/// Needs exactly two side roots, otherwise it returns and leaves m_structureLaneList null.
	/// Iterating a Transform yields only its direct children, so the layout is side, then lane
	/// child, then point grandchildren.
	/// </summary>
	void ConstructStructureMarkerLanePoints()
	{
		if(m_structureLaneSides == null || m_structureLaneSides.Length != 2)
		{
			return;
		}
		m_structureLaneList = new List<List< List<Transform> >  >();

		for(int s = 0 ; s < m_structureLaneSides.Length ; ++s)
		{
			List<List<Transform>> laneList = new List< List<Transform> >();
			foreach(Transform child in m_structureLaneSides[s].transform)
			{
				if(m_structureLaneSides[s].transform != child)
				{
					List<Transform> tempTransArr = new List<Transform>();
					foreach( Transform structurePoints in child )
					{
						if( child != structurePoints )
						{
							tempTransArr.Add(structurePoints);
						}
					}
					laneList.Add(tempTransArr);
				}
			}
			m_structureLaneList.Add(laneList);
		}

	}

	/// <summary>
	/// Example: middle-lane waypoints at (0,0,0), (0,0,10) and (6,0,18) give 10 + 10 = 20.
	/// </summary>
	void CalculateChunkDistance()
	{
		// calculate the distance covered when going from start node to end node for all waypoints along mid lane of the chunk
		List<Transform> trans = m_waypointsList[m_midWayPointsLaneNo];
		m_chunkDistance = 0;

		for(int i = 1 ; i < trans.Count ; i ++ )
		{
		 	Vector3 v3_prev =trans[i-1].position;
			Vector3 v3_curr = trans[i].position;
			float distance =  Vector3.Distance(v3_curr,v3_prev);
			m_chunkDistance +=  distance;
		}
	}

	/// <summary>
	/// Each plane passes through waypoint i, a point above it and a point offset sideways by the
	/// cross product. The plane is therefore vertical and, for level lanes, perpendicular to the
	/// segment from i to i+1. GetLanePoint compares the sides of neighbouring planes.
	/// </summary>
	void ConstructLanePlanes()
	{
		//set plane along mid lane of the chunk
		m_lanePlanes.Clear();
		List<Transform> trans = m_waypointsList[m_midWayPointsLaneNo];
		int i =0;
		for(i = 0 ; i < (trans.Count - 1) ; i ++ )
		{
			Vector3 v3_prev =trans[i].position;
			Vector3 v3_curr = trans[i+1].position;
			//this forms a polygon with the lane dividng the polygon in 2 parts
			m_lanePlanes.Add(new Plane(v3_prev,v3_prev + Vector3.up,Vector3.Cross(Vector3.up,v3_curr-v3_prev) +v3_prev));

		}
		// last lane plane
		Vector3 v3_Endprev =trans[i].position;
		Vector3 v3_Endcurr = trans[i-1].position;
		m_lanePlanes.Add(new Plane(v3_Endprev,v3_Endprev + Vector3.up,Vector3.Cross(Vector3.up,v3_Endprev-v3_Endcurr)+ v3_Endprev));
	}

	/// <summary>
	/// Sets the collider's local y to -0.95, and writes only when it is not already approximately
	/// that value.
	/// </summary>
	void MoveWaterSurfaceColliderDown()
	{
		// move water collider value
		float f_delta = -0.95f;
		Vector3 v3_colliderTransformLocalPos = m_waterSurfaceColliderTransform.localPosition;
		if(!Mathf.Approximately(f_delta,v3_colliderTransformLocalPos.y))
		{
			v3_colliderTransformLocalPos.y = f_delta ;
			m_waterSurfaceColliderTransform.localPosition = v3_colliderTransformLocalPos;
		}
	}
	/// <summary>
	/// Called from Awake; unlike Reset it leaves powerups, the marker and obstacle groups
	/// untouched.
	/// </summary>
	public void Init()
	{
		m_hasCheckPointEndMarker = false;
		m_prevChunk = null;
		m_nextChunk = null;
		m_hasPassThroughedTrigger = false;
		m_lanePlanes = new List<Plane>();
	}
	/// <summary>
	/// Clears the next chunk's back link and this chunk's own links. It resets and returns every
	/// powerup and the checkpoint marker to the pool and hides all obstacle groups.
	/// </summary>
	public void Reset()
	{
		m_hasCheckPointEndMarker = false;
		if(m_nextChunk != null && m_nextChunk.m_prevChunk != null)
		{
			m_nextChunk.m_prevChunk = null;
		} 
		m_prevChunk = null;
		m_nextChunk = null;
		m_hasPassThroughedTrigger = false;

		for(int i = 0 ; i < m_powerupList.Count ; i++)
		{
			m_powerupList[i].Reset();
			ObjectPoolManager.DestroyPooled(m_powerupList[i].gameObject);
		}
		m_powerupList.Clear();

		if(m_chunkPointMarker != null)
		{
			ObjectPoolManager.DestroyPooled(m_chunkPointMarker.gameObject);
			m_chunkPointMarker = null;
		}

		DeactivateOnChunkObstacleSet();
	}
	public GameObject GetPlacementMarker(ePlacementMarkerType inPlacemnetMarkType)
	{
		return m_placementMarkers[(int)inPlacemnetMarkType];
	}

	public Transform GetBridgeMarker(int inIndex)
	{
		return m_bridgeMarkers[inIndex];
	}
	public Transform GetStructureMarker(int inSide , int inLane , int inLanePoint)
	{
		return m_structureLaneList[inSide][inLane][ inLanePoint] ;
	}
	/// <summary>
	/// World position of the end marker, where a following chunk's start would sit; currChunk is
	/// this, so the null check always passes.
	/// </summary>
	public Vector3 GetNextPlacement()
	{
		CChunk currChunk = this;
		Vector3 v3_Position =  Vector3.zero;

		if(currChunk != null)
		{
			GameObject nextPlacementMarker = currChunk.GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerEnd);
			v3_Position = nextPlacementMarker.transform.position;
		}
		return v3_Position;
	}
	/// <summary>
	/// Faces along the vector from the post-end marker to the end marker.
	/// </summary>
	public Quaternion GetNextRotation()
	{
		CChunk currChunk = this;
		Quaternion q_Rotation = Quaternion.identity;
		if(currChunk != null)
		{
			GameObject nextPlacementMarker = currChunk.GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerEnd);
			GameObject postPlacementMarker = currChunk.GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPostEnd);
			Vector3 v3_Dir = nextPlacementMarker.transform.position - postPlacementMarker.transform.position;
			q_Rotation = Quaternion.LookRotation(v3_Dir);

		}
		return q_Rotation;
	}


	/// <summary>
	/// Links this chunk behind inPrevChunk, or makes it the first chunk at distance 0 when
	/// inPrevChunk is null. Lane planes use waypoint world positions at call time, so the chunk
	/// must already be placed. inPropSet is not read here.
	/// </summary>
	public void SetAtfer(  CChunk inPrevChunk , CPropSet inPropSet)
	{
		//calculate distance such far in planning
		if(inPrevChunk != null)
		{
			inPrevChunk.nextChunk = this;
			m_distanceTillThisChunk =  inPrevChunk.distanceTillThisChunk + inPrevChunk.chunkDistance;
		}
		else
		{
			m_distanceTillThisChunk = 0;
		}
		prevChunk = inPrevChunk;
		ConstructLanePlanes();

		if( ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint)
		{
			float checkPointDistance = ControlSystem.SharedInstance().GetCurrentCheckPointTargetDistance();
			// The start is inclusive and the end exclusive, so a checkpoint exactly on a boundary
			// gets its marker from the next chunk.
			if(checkPointDistance>= m_distanceTillThisChunk && checkPointDistance < m_distanceTillThisChunk+m_chunkDistance)
			{
				AddCheckPointMarker(checkPointDistance);
			}
		}
	}

	/// <summary>
	/// Returns null for an index at or past the lane count; a negative index throws.
	/// </summary>
	public List<Transform> GetWayPoints(int laneIndex)
	{
		if(laneIndex < m_waypointsList.Count)
		{
			return m_waypointsList[laneIndex];
		}
		return null;
	}


	/// <summary>
	/// Returns a transform only when the array has index 3 and that entry is not null.
	/// </summary>
	public Transform GetPowerupMarker ()
	{
		Transform finalTrans = null;
		if(m_placementMarkers.Length-1 >= (int)ePlacementMarkerType.ePlacementMarkerPowerUp)
		{
			if(GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPowerUp) != null)
			{
				finalTrans = GetPlacementMarker(ePlacementMarkerType.ePlacementMarkerPowerUp).transform;
				return finalTrans;
			}
			else
			{
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// Always returns true; the list is emptied and its entries pooled in Reset.
	/// </summary>
	public bool AddPowerUp(CPowerUp inPowerUp)
	{
		m_powerupList.Add(inPowerUp);
		return true;
	}
	/// <summary>
	/// Returns the unnormalised middle-lane segment vector at inPos, or the zero vector when
	/// GetLanePoint returns -1.
	/// </summary>
	public Vector3 GetDirectionAt(Vector3 inPos)
	{
		Vector3 v3_dir = Vector3.zero;
		int index = GetLanePoint(inPos);
		if(index == -1)
		{
			return v3_dir;
		}
		else
		{
			List<Transform> laneList = GetWayPoints(m_midWayPointsLaneNo);
			v3_dir = laneList[index+1].position - laneList[index].position;
		}
		return v3_dir;
	}
	/// <summary>
	/// Walks neighbouring plane pairs; the first pair on which the point's sides differ means it
	/// lies between waypoints i and i+1, and i is returned. For planes at z = 0, 10 and 20 and a
	/// point at z = 12, pair 0-1 agrees and pair 1-2 differs, giving 1. It returns -1 when no pair
	/// differs, and 0 when there are one or no planes, including before SetAtfer.
	/// </summary>
	public int GetLanePoint(Vector3 inPos)
	{
		int linePointIndex = -1;

		if(m_lanePlanes.Count <= 1)
		{
			return 0;
		}
		for(int i = 0 ; i < m_lanePlanes.Count-1 ; i ++)
		{
			if (m_lanePlanes[i].GetSide(inPos) == m_lanePlanes[i+1].GetSide(inPos))
			{
				continue;
			}
			else
			{
				linePointIndex = i ; 
				break;
			}
		}
		return linePointIndex;
	}
	

	float[] m_distanceToLanes;

	/// <summary>
	/// Uses the middle-lane segment index for every lane, so each lane needs a waypoint at that
	/// index.
	/// </summary>
	public int GetNearestLane(Vector3 inPos)
	{
		// first figure out current lane from all lanes in the chunk
		int lanePointIndex = GetLanePoint(inPos);
		if(lanePointIndex == -1)
		{
			lanePointIndex = 0;
		}
		// then figure which one is nearest
		for(int i = 0 ; i < m_waypointsList.Count ; i ++)
		{
			float distance = Vector3.Distance(inPos , m_waypointsList[i][lanePointIndex].position);
			m_distanceToLanes[i] = distance;
		}
		// calbulate the disatnces
		int index = 0;
		// Keeps the lowest distance seen so far, and ties keep the lower lane; distances [3, 1, 2]
		// give 1.
		for(int i = 0 ; i < m_waypointsList.Count -1 ; i ++)
		{
			if(m_distanceToLanes[index] > m_distanceToLanes[i+1])
			{
				index = i +1;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Walks forward through nextChunk while the target is at or past the current chunk's end, then
	/// interpolates along lane inWaypointIndex. Example: a chunk at 100 with length 40, target 150
	/// and a next chunk of length 30 moves on (150 &gt;= 140, end becomes 170) and lands 10 units
	/// into the next chunk. Running off the chain, or a target before this chunk's start, yields
	/// the zero position and a null chunk.
	/// </summary>
	public ChunkPoint GetChunkPointAtDistance(float inDistance , int inWaypointIndex)
	{
		// Find chunk which has the distance passed , then figure out the lane
		ChunkPoint chunkPoint = new ChunkPoint(null);
		
		chunkPoint.position = Vector3.zero;
		chunkPoint.chunk = null;
		CChunk currChunk =  this;
		float travelledDist =  inDistance;
		float currChunkDist =  distanceTillThisChunk+chunkDistance;
		int noOfChunkMoved = 0;

		while(currChunk != null )
		{
			if( travelledDist >= currChunkDist)
			{
				currChunk = currChunk.nextChunk;
				if(currChunk != null)
				{
					noOfChunkMoved ++;
					currChunkDist += currChunk.chunkDistance;
				}
			}
			else
			{
				List<Transform> currChunkWayPoints = currChunk.GetWayPoints(inWaypointIndex);
				float distSoFar =  currChunk.distanceTillThisChunk;
				
				for(int i = 1 ; i < currChunkWayPoints.Count  ; i ++)
				{	
					
					Vector3 v3_prev =currChunkWayPoints[i-1].position;
					Vector3 v3_curr = currChunkWayPoints[i].position;
					
					float distance =  Vector3.Distance(v3_curr,v3_prev);
					// check if the travelled distance is compatible with the distance in chunk so far
					if(travelledDist >= distSoFar && travelledDist <  distSoFar + distance)
					{
						float remainingDist =  Mathf.Abs(travelledDist - distSoFar );
						Vector3 dir = (v3_curr - v3_prev).normalized;
						Vector3 pos = v3_prev + dir * remainingDist;
						chunkPoint.position = pos;
						chunkPoint.chunk  = currChunk;
						chunkPoint.noOfChunksMoved = noOfChunkMoved;
						// check if this has crossed the chunk enter trigger
						float distFromTrigToStart =  Vector3.Distance(currChunkWayPoints[0].position,currChunk.ChunkEnterTrigger.position);
						float distFromPosToStart = Vector3.Distance(currChunkWayPoints[0].position,pos);
						if(distFromPosToStart > distFromTrigToStart)
						{
							chunkPoint.hasCrossedTrigger = true;
						}
						return chunkPoint;
					} 
					else
					{
						distSoFar += distance;
					}
				}
				// Reached when no segment of that lane contains the target; the default point is
				// returned.
				return chunkPoint;
			}
		}
		return chunkPoint;
	}

	/// <summary>
	/// Adds the lengths of lane segments before the found index, the chunk start distance, and the
	/// point's offset projected on the current segment. A point 3 units past a segment start
	/// heading along +z gives 3, because Abs turns the negative dot positive. It returns 0 when
	/// GetLanePoint gives -1.
	/// </summary>
	public float GetDistanceToPoint(Vector3 inPos , int inWaypointIndex)
	{
		int index = GetLanePoint(inPos);
		float finalDist = 0;
		float currDist = 0;
		float tempDistTobeChunkStart = 0;
		if(index != -1)
		{
			List<Transform> laneList = GetWayPoints(inWaypointIndex);
			Vector3 v3_lanepos = laneList[index].position;
			Vector3 v3_lanenext ;
			// At the lane's last waypoint the direction comes from the next chunk's first
			// waypoint, so nextChunk must be set there.
			if(index >= laneList.Count-1)
			{
				List<Transform> nextLanelaneList = nextChunk.GetWayPoints(inWaypointIndex);
				v3_lanenext  = nextLanelaneList[0].position;
			}
			else
			{
				v3_lanenext =laneList[index+1].position;
			}

			for(int i = 0 ; i <index ; i ++)
			{
				Vector3 v3_Currlanepos = laneList[i].position;
				Vector3 v3_Currlanenext = laneList[i+1].position;
				float distance =  Vector3.Distance(v3_Currlanenext,v3_Currlanepos);
				tempDistTobeChunkStart += distance;
			}

			// get a user to line aprallel distance to basically get the closest line me to ship distance
			Vector3 v3_prevToPos = v3_lanepos - inPos;
			// get current chunk lane direction
			Vector3 dir = (v3_lanenext - v3_lanepos);
			currDist = Mathf.Abs(Vector3.Dot(v3_prevToPos,dir.normalized));

			finalDist =  tempDistTobeChunkStart +m_distanceTillThisChunk + currDist;
		}
		return finalDist;
	}

	/// <summary>
	/// The set is reset before attaching and overwrites any set already attached;
	/// RemoveTrackElemSet is what returns a set to the pool.
	/// </summary>
	public void AddTrackElemSet(CTrackElementSet inTrackElemSet)
	{
		inTrackElemSet.Reset();
		m_currentTrackElementSet = inTrackElemSet;
	}

	public void RemoveTrackElemSet()
	{
		if(m_currentTrackElementSet != null)
		{
			m_currentTrackElementSet.Reset();
			ObjectPoolManager.DestroyPooled(m_currentTrackElementSet.gameObject);
			m_currentTrackElementSet = null;
		}
	}

	/// <summary>
	/// Finds the checkpoint position on the middle lane starting from this chunk, and turns the
	/// marker to face the lane direction there.
	/// </summary>
	void AddCheckPointMarker(float inCheckPointDistance)
	{
	
		ChunkPoint point = GetChunkPointAtDistance(inCheckPointDistance , m_midWayPointsLaneNo);
		Vector3 pos = point.position;
		Vector3 direction = GetDirectionAt(pos).normalized;

		m_chunkPointMarker = CChunkManager.SharedInstance.GetChunkPointEndMarker();
		m_chunkPointMarker.transform.position = pos;
		m_chunkPointMarker.transform.rotation = Quaternion.LookRotation(direction);
		m_hasCheckPointEndMarker = true;
	}

	/// <summary>
	/// Stores the code before loading because LoadOnChunkObstacle reads it from the field.
	/// </summary>
	public void ActivateOnChunkObstacleSet(string inMode)
	{
		m_currentObstacleCategory = inMode;
		LoadOnChunkObstacle();

	}
	public void DeactivateOnChunkObstacleSet()
	{

		if(m_easyObstacleGO != null && m_easyObstacleGO.activeSelf)
		{
			m_easyObstacleGO.SetActive(false);
		}
		
		if(m_mediumObstacleGO != null && m_mediumObstacleGO.activeSelf)
		{
			m_mediumObstacleGO.SetActive(false);
		}
		
		if(m_hardObstacleGO != null && m_hardObstacleGO.activeSelf)
		{
			m_hardObstacleGO.SetActive(false);
		}
		
		if(m_beginerObstacleGO != null && m_beginerObstacleGO.activeSelf)
		{
			m_beginerObstacleGO.SetActive(false);
		}

	}
	/// <summary>
	/// Enables the group matching the stored code; the match is case-sensitive, and groups enabled
	/// earlier stay on until DeactivateOnChunkObstacleSet.
	/// </summary>
	void LoadOnChunkObstacle()
	{
		switch(m_currentObstacleCategory)
		{
		case "E": // easy
		{
			if(m_easyObstacleGO != null && m_easyObstacleGO.activeSelf == false)
			{
				m_easyObstacleGO.SetActive(true);
			}
		}
			break;
		case "M": // medium
		{
			if(m_mediumObstacleGO != null && m_mediumObstacleGO.activeSelf == false)
			{
				m_mediumObstacleGO.SetActive(true);
			}
		}
			break;
		case "H":
		{
			if(m_hardObstacleGO != null && m_hardObstacleGO.activeSelf == false)
			{
				m_hardObstacleGO.SetActive(true);
			}
		}
			break;
		case "B":
		{
			if(m_beginerObstacleGO != null && m_beginerObstacleGO.activeSelf == false)
			{
				m_beginerObstacleGO.SetActive(true);
			}
		}
			break;
		default:
			break;
		}

	}
	Transform m_lenseFlareTrans ;
	/// <summary>
	/// Places the flare at the anchor's x and z with a fixed height of 50.15, facing the
	/// middle-lane segment direction at the end marker.
	/// </summary>
	void UpdateLensFlare()
	{
		Vector3 dir = GetDirectionAt(m_placementMarkers[(int)ePlacementMarkerType.ePlacementMarkerEnd].transform.position);
		GameObject lenseFlare = LenseFlare.GetLenseFlare();
		lenseFlare.transform.position = new Vector3( m_lenseFlareTrans.position.x,50.15f,m_lenseFlareTrans.position.z);
		lenseFlare.transform.forward = dir;
	}
}
