/*
 * Places a boat part way along a chunk and drives it along a lane's waypoints for a set distance.
 * InitPlacement resets state, turns m_from and m_to into distances along the chunk, puts the boat
 * on the matching segment and loads the lane's waypoints. ActivateMovement then enables movement
 * after m_delay seconds. Each frame the boat steps toward its current waypoint, advances when
 * within 4 units, and moves into the next or previous chunk when a list runs out, until the
 * horizontal distance travelled reaches the span between from and to. Center-up chunks use a
 * raycast water level, others a fixed -3.5.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTrackBoat : CTrackElement
{
    public int m_instanceID;
    public CChunk m_placedChunk;
    List<Transform> m_lanePoints;
    /// <summary>
    /// Fractions of the chunk's chunkDistance; an m_from greater than m_to makes the boat run
    /// against waypoint order.
    /// </summary>
    [Range(0f,1f)]
    public float m_from;
    [Range(0f,1f)]
    public float m_to;
    public float m_delay;

    float m_fromDistance;
    float m_toDistance;

    public  int m_currentLanepoint;

    public float m_speed = 10;
    /// <summary>
    /// -1 means not yet captured; Awake stores the speed once so that each InitPlacement can
    /// restore it.
    /// </summary>
    float m_speedBackup = -1;

    public int m_laneType;

    public bool m_isInOppDirection = false;
    public bool m_isInitialized = false;
    public bool m_canMakeMove = false;
    public bool m_isUnderSonicEffect = false;

    public bool m_debug = false;
    bool m_isStaticBoat = false;

    /// <summary>
    /// Shared by all boats and incremented on every InitPlacement, so IDs start at 111.
    /// </summary>
    static int glabalInstanceID = 111;

    float m_yShift = -3.5f;
    
    int m_raycastLayerMask;

    float m_distanceToBeCovered;
    float m_distanceTravelled;
    Vector3 m_currentPos;
    Vector3 m_prevPos;

    public GameObject m_nearMiss;


    // Use this for initialization
    void Awake()
    {
        if (m_speedBackup < -Mathf.Epsilon)
        {
            m_speedBackup = m_speed;
        }
        Init();
    }

    void Start()
    {
        if (m_debug)
        {
            InitPlacement(m_placedChunk);
            if (!m_isStaticBoat)
            {
                ActivateMovement();
            }
        }
    }

    CChunk.eChunkType m_chunkType = CChunk.eChunkType.eChunkType_Unknown;

    public void InitPlacement(CChunk inChunk)
    {

        m_debug = false;

        m_chunkType = inChunk.m_chunkType;

        m_debug = false;

        m_isUnderSonicEffect = false;

        m_isInitialized = false;

        m_canMakeMove = false;

        m_distanceTravelled = 0;

        // Restores the speed captured at Awake, undoing any change made to the public m_speed
        // since; a stored speed of 0 marks the boat as static, and nothing in this class clears
        // that flag again.
        m_speed = m_speedBackup;

        if (m_speed == 0)
        {
            m_isStaticBoat = true;
        }

        m_instanceID = glabalInstanceID++;
        if (gameObject.rigidbody)
        {
            gameObject.rigidbody.isKinematic = true;
        }

        // Direction must be set before PlaceOnChunk, which uses it to choose the facing and the
        // first target waypoint.
        if (m_from > m_to)
        {
            m_isInOppDirection = true;
        }
        else
        {
            m_isInOppDirection = false;
        }
        PlaceOnChunk(inChunk);

        // Computed after placement because it needs both distances: chunkDistance 200, from 0.2
        // and to 0.7 give 40 and 140, so 100 units to cover.
        m_distanceToBeCovered = Mathf.Abs(m_toDistance - m_fromDistance);

        // m_placedChunk is updated only when placement finds a segment, so a failed placement
        // keeps the previous chunk.
        if (m_placedChunk != null)
        {
            m_lanePoints = m_placedChunk.GetWayPoints(m_laneType);
            m_isInitialized = true;
        }
    }

    public void ActivateMovement()
    {
        // MakeMove runs by name after m_delay seconds, and it is what sets m_canMakeMove.
        Invoke("MakeMove", m_delay);
    }

    public void PlaceOnChunk(CChunk inChunk)
    {
        if (inChunk == null)
        {
            return;
        }

        float chunkDist =  inChunk.chunkDistance ;

        m_fromDistance = chunkDist * m_from;
        m_toDistance = chunkDist * m_to;

        float distSoFar = m_fromDistance;
        CChunk chunk = inChunk;

        // Distance is measured along lane 2's waypoints, and the same index i is then used in the
        // boat's own lane, so that lane needs at least as many waypoints.
        List<Transform> waypoints = chunk.GetWayPoints(2);
        float length = 0;
        for (int i = 1; i < waypoints.Count; i++)
        {
            Vector3 prevPos = waypoints[i - 1].position;
            Vector3 currentPos = waypoints[i].position;
            float dist = Vector3.Distance(currentPos, prevPos);
            // This half-open test finds the segment holding the start distance: segments of 30, 50
            // and 40 with a distance of 60 match i = 2 with 30 remaining; a distance at or past
            // the total length matches none, and the boat is not moved.
            if (distSoFar >= length && distSoFar < length + dist)
            {
                float remaining = Mathf.Abs(distSoFar - length);

                List<Transform> waypointsInLane = null;
                if (m_laneType == 2)
                {
                    waypointsInLane = waypoints;
                }
                else
                {
                    waypointsInLane = chunk.GetWayPoints(m_laneType);
                }

                Vector3 prevPos2 = waypointsInLane[i - 1].position;
                Vector3 currentPos2 = waypointsInLane[i].position;

                Vector3 forward;
                // Both directions start at waypoint i - 1 and go the remaining units toward
                // waypoint i, because the opposite case faces backward and translates by a
                // negative amount; the next target is i going forward or i - 1 going backward.
                if (m_isInOppDirection)
                {
                    forward = prevPos2 - currentPos2;
                    m_currentLanepoint = i - 1;
                }
                else
                {
                    forward = currentPos2 - prevPos2;
                    m_currentLanepoint = i;
                }

                elemTransform.rotation = Quaternion.LookRotation(forward);
                elemTransform.position = prevPos2;
                if (m_isInOppDirection)
                {
                    elemTransform.Translate(Vector3.forward * -remaining, Space.Self);
                }
                else
                {
                    elemTransform.Translate(Vector3.forward * remaining, Space.Self);
                }

                if (m_isStaticBoat)
                {
                    // Static boats keep their initial local rotation rather than facing along the
                    // lane.
                    elemTransform.localRotation = m_initRotation;
                }


                Vector3 tPos = elemTransform.position;
                if (m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp ||
                   m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp)
                {
                    tPos.y = GetWaterLevel();
                }
                else
                {
                    tPos.y = m_yShift;
                }
                 elemTransform.position = tPos;

                // Seeds the previous position so the travelled distance is measured from the
                // placed spot.
                m_prevPos = elemTransform.position;

                m_placedChunk = chunk;
                break;
            }

            length += dist;
        
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isUnderSonicEffect)
        {
            return;
        }

        if (m_isStaticBoat)
        {
            return;
        }

        // HasCoveredDistance runs first on every non-static frame, so travel is tallied even while
        // waiting; when stopped, the height is still pinned.
        if (HasCoveredDistance() || m_speed <= 0 || m_canMakeMove == false)
        {
            Vector3 stPos = elemTransform.position;
            if (m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp ||
                m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp)
            {
                stPos.y = GetWaterLevel();
            }
            else
            {
                stPos.y = m_yShift;
            }
            elemTransform.position = stPos;
            return;
        }

        NavigateTowardsWaypoint();
    }

    float GetWaterLevel()
    {
        float retVal = 1;
        Ray ray = new Ray(m_transform.position + Vector3.up * 10, Vector3.down);
        RaycastHit hit;
        int layer = 1 << Tags.cChunksLayer;
        if (Physics.Raycast(ray, out hit, 100, layer))
        {
            retVal = hit.point.y + retVal;
        }
        return retVal;
    }

    void NavigateTowardsWaypoint()
    {
        Vector3 sPos = elemTransform.position;

        if (m_currentLanepoint < 0 || m_currentLanepoint > m_lanePoints.Count - 1)
        {
            return;
        }

        Vector3 ePos = m_lanePoints[m_currentLanepoint].position;

        if (m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp ||
           m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp)
        {
            ePos.y = sPos.y = GetWaterLevel();
        }
        else
        {
            ePos.y = sPos.y = m_yShift;
        }

        elemTransform.position = Vector3.MoveTowards(sPos, ePos, Time.deltaTime * m_speed);

        Vector3 forward = (ePos - elemTransform.position).normalized;

        Quaternion rot = Quaternion.LookRotation(forward);

        if(m_speed > 0)
        {
            // Turn rate scales with speed: speed 10 at 0.02 s per frame slerps 4% of the way to
            // the target heading.
            elemTransform.rotation = Quaternion.Slerp(elemTransform.rotation, rot, Time.deltaTime * m_speed/5);
        }else
        {
            elemTransform.rotation = Quaternion.Slerp(elemTransform.rotation, rot, 0);
        }

        float dist = (ePos - elemTransform.position).magnitude;
        // Within 4 units the target moves to the next index in the travel direction; running off
        // either end switches to the neighbouring chunk's waypoints and starts from its far or
        // near end.
        if (dist < 4)
        {
            if (m_isInOppDirection)
            {
                m_currentLanepoint--;

                if (m_currentLanepoint < 0)
                {
                    m_placedChunk = m_placedChunk.prevChunk;
                    if (m_placedChunk)
                    {
                        m_lanePoints = m_placedChunk.GetWayPoints(m_laneType);
                    }
                    m_currentLanepoint = m_lanePoints.Count - 1;
                }
            }
            else
            {
                m_currentLanepoint++;

                if (m_currentLanepoint > m_lanePoints.Count - 1)
                {
                    m_placedChunk = m_placedChunk.nextChunk;
                    if (m_placedChunk)
                    {
                        m_lanePoints = m_placedChunk.GetWayPoints(m_laneType);
                    }
                    m_currentLanepoint = 0;
                }
            }
        }
    }

    bool HasCoveredDistance()
    {
        m_currentPos = elemTransform.position;
        // Matching the y values first means only horizontal motion counts, so height pinning never
        // adds distance.
        m_prevPos.y = elemTransform.position.y;
        m_distanceTravelled += (m_currentPos - m_prevPos).magnitude;
        m_prevPos = m_currentPos;

        if (m_distanceTravelled >= m_distanceToBeCovered)
        {
            return true;
        }
        return false;
    }

    void MakeMove()
    {
        m_canMakeMove = true;
    }
}
