/*
 * Runs one helicopter attack pass against the jet ski as a state machine. Init places the
 * helicopter ahead of the player on the current chunk's middle lane and starts a descent. It then
 * follows the lane waypoints, attacks with a bomb or a rocket, and climbs back up to end the pass.
 * Each frame Update runs the current state's handler, and handlers only request the next state.
 * The switch happens at the end of Update through SetState, which stamps the start time and runs
 * entry actions. MaintainDistance is the shared movement step and also drives the rocket target
 * and rocket flight.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CHeli : MonoBehaviour
{
    /// <summary>
    /// AT_COUNT is not an attack; HelicopterAttack only picks the first two values.
    /// </summary>
    public enum eAttackType : int
    {
        AT_DROP_BOMB,
        AT_ROCKET,
        AT_COUNT,
    };
    public enum eHeliStates : int
    {
        HS_NONE,
        HS_DROP_DOWN,
        HS_FOLLOW_BIKE,
        HS_ATTACK,
        HS_LOOKAT_PLAYER,
        HS_GO_UP,
    };
    public float m_dropDownSpeed = 1.0f;
    public float m_goUpSpeed = 1.0f;
    public float m_distanceFromBike = 10.0f;
    public Vector2 m_attackWaitTimeBomb;
    public Vector2 m_attackWaitTimeRocket;
    public Vector2 m_postAttackWaitTime;
    public Vector2 m_heightRange;

    public float m_RocketDistance = 10.0f;


    public GameObject m_topRotar;
    public float m_topRotarSpeed = 10.0f;
    public GameObject m_bomb;
    Bomb m_bombScropt;
    public GameObject m_bombGlow;
    public GameObject m_rocket;
    public GameObject m_rocketTarget;
    public GameObject m_rocketGlow;
    public GameObject m_rocketFire;
    public Vector2 m_rockectTargetLaneChangeInterval;
    public float m_rocketSpeed = 1.0f;

    public float m_heliSound = 1.0f;
    public float m_rocketExplosionDistance = 3.0f;
    public GameObject m_explosion;

    ChunkSensor m_sensor;
    JetSki m_jetSki;

    public CHeli.eAttackType m_attackType = CHeli.eAttackType.AT_DROP_BOMB;
    /// <summary>
    /// Time.time when the current state was entered; GetStateTime measures against it for the wait
    /// timers.
    /// </summary>
    public float m_stateTime;
    public CHeli.eHeliStates m_state = CHeli.eHeliStates.HS_NONE;
    /// <summary>
    /// Target state applied at the end of Update; SetState keeps it equal to m_state, so nothing
    /// switches until a handler requests again.
    /// </summary>
    public CHeli.eHeliStates m_requestedState = CHeli.eHeliStates.HS_NONE;
    /// <summary>
    /// Index into m_lanePoints of the waypoint the helicopter is currently flying toward.
    /// </summary>
    private int m_currentLanePoint = 0;
    private List<Transform> m_lanePoints;
    private Transform m_transform;
    private float m_speed = 0;
    private float m_currentHeight = 0;
    /// <summary>
    /// Seconds to stay in FOLLOW_BIKE before attacking, or in ATTACK before climbing; rolled on
    /// entry to each of those states.
    /// </summary>
    private float m_waitTime = 0;
    private CChunk m_currentChunk = null;
    private CChunk.eChunkType m_chunkType = CChunk.eChunkType.eChunkType_Unknown;

    /// <summary>
    /// Last per-frame step of the rocket target, reused to extrapolate when no chunk point can be
    /// found.
    /// </summary>
    private Vector3 m_rocketTragetPreviousDir;
    private bool m_rocketTargetSpawned;
    private float m_rocketTargetLaneChangeWait;
    int m_rocketLane;
    private bool m_rocketFired;
    private bool m_attacked;
    private HelicopterAttack m_helicopterAttack;
    /// <summary>
    /// Lane index used for waypoints and rocket target points; it is 2 until Init asks the chunk.
    /// </summary>
    int m_midWayPointIndex;
    private Vector3 m_rocketInitLocalPos;
    private Quaternion m_rocketInitLocalRot;
    private Transform m_rocketParentTrans;
    private bool m_hasRocketKilledPlayer;

    void Awake()
    {
        m_midWayPointIndex = 2;
        m_transform = transform;
        // The rocket is reparented back here after each shot, and its starting local pose is
        // cached so RemoveRocketTarget can restore it exactly.
        m_rocketParentTrans = m_transform.Find("HelicopterBody");
        m_rocketInitLocalPos = m_rocket.transform.localPosition;
        m_rocketInitLocalRot = m_rocket.transform.localRotation;
        m_bombScropt = m_bomb.GetComponent<Bomb>();
        m_explosion.SetActive(false);
        m_hasRocketKilledPlayer = false;
    }

    /// <summary>
    /// Deferred: the change takes effect when Update calls SetState at the end of the frame, and a
    /// later request in the same frame overwrites an earlier one.
    /// </summary>
    public void RequestState(CHeli.eHeliStates state)
    {
        m_requestedState = state;
    }

    float GetStateTime()
    {
        return Time.time - m_stateTime;
    }

    void SetState(CHeli.eHeliStates state)
    {
        m_stateTime = Time.time;
        m_requestedState = state;
        m_state = state;

        // Entry actions for the new state; HS_NONE falls to the default case and deactivates the
        // helicopter.
        switch (m_state)
        {
            case CHeli.eHeliStates.HS_FOLLOW_BIKE:
                if (m_attackType == CHeli.eAttackType.AT_DROP_BOMB)
                {
                    m_waitTime = UnityEngine.Random.Range(m_attackWaitTimeBomb.x, m_attackWaitTimeBomb.y);
                }
                else
                {
                    m_waitTime = UnityEngine.Random.Range(m_attackWaitTimeRocket.x, m_attackWaitTimeRocket.y);
                    // Arms the rocket target. The cleared spawn flag makes the first
                    // MoveRocketTarget snap it into place, and the lane is an integer roll from 0
                    // to 4.
                    m_rocketTargetSpawned = false;
                    m_rocketTarget.SetActive(true);
                    m_rocketTargetLaneChangeWait = UnityEngine.Random.Range(m_rockectTargetLaneChangeInterval.x, m_rockectTargetLaneChangeInterval.y);
                    m_rocketLane = UnityEngine.Random.Range(0, 5);
                    MoveRocketTarget();
                }
                break;
            case CHeli.eHeliStates.HS_DROP_DOWN:
                m_currentHeight = m_heightRange.y;
                break;
            case CHeli.eHeliStates.HS_GO_UP:

                break;
            case CHeli.eHeliStates.HS_ATTACK:
                // Fires immediately on entry, then rolls how long to linger before climbing.
                Attack();
                m_waitTime = UnityEngine.Random.Range(m_postAttackWaitTime.x, m_postAttackWaitTime.y);
                break;
            case CHeli.eHeliStates.HS_LOOKAT_PLAYER:
                m_currentHeight = m_heightRange.y;
                break;
            default:
                gameObject.SetActive(false);
                break;
        }
    }

    void Reset()
    {

    }

    /// <summary>
    /// Hands shutdown to HelicopterAttack, which deactivates the helicopter object.
    /// </summary>
    public void Deinit()
    {
        if (m_helicopterAttack != null)
        {
            m_helicopterAttack.HeliKilled();
        }
    }

    /// <summary>
    /// Starts a pass: clears the attack flags, shows only the chosen weapon and enters HS_DROP_DOWN
    /// at the top of the height range.
    /// </summary>
    public void Init(CHeli.eAttackType type, HelicopterAttack heliAttack)
    {
        SetupJetSki();
        m_helicopterAttack = heliAttack;
        m_currentHeight = m_heightRange.y;
        m_attackType = type;
        m_currentChunk = m_sensor.m_currentChunk;

        m_rocketFired = false;
        m_attacked = false;
        m_rocketFire.SetActive(false);
        m_explosion.SetActive(false);

        if (m_currentChunk == null)
        {
            Debug.LogWarning("Helicopter: no chunk found, not spawning");
            return;
        }
        m_chunkType = m_currentChunk.m_chunkType;
        // Chunks flagged to avoid the helicopter end the pass before it is placed.
        if (m_currentChunk.avoidHeliOnThis)
        {
            Deinit();
            return;
        }
        m_currentLanePoint = m_currentChunk.GetLanePoint(m_jetSki.transform.position); 
        // Clamped to at least 1 because the spawn direction below needs the previous waypoint.
        if (m_currentLanePoint <= 0)
        {
            m_currentLanePoint = 1;
        }

        m_midWayPointIndex = m_currentChunk.GetMidWayPointLaneNumber();
        m_lanePoints = m_currentChunk.GetWayPoints(m_midWayPointIndex);

        Vector3 a = m_lanePoints[m_currentLanePoint - 1].position;
        Vector3 b = m_lanePoints[m_currentLanePoint].position;
        Vector3 dir = b - a;
        dir.Normalize();
        // The spawn point lies along the direction from waypoint a toward b, past the bike by
        // m_distanceFromBike. For example, a bike 4 units from a with a distance of 10 gives a
        // point 14 units from a, lifted to the top of the height range.
        dir = a + dir * (m_distanceFromBike + (a - m_jetSki.Trans.position).magnitude);
        dir.y = m_currentHeight;
        m_transform.position = dir;
        m_transform.rotation = Quaternion.LookRotation(m_jetSki.Trans.position - dir);
        // Targets the waypoint after the one nearest the new position, clamped to 1 through
        // Count-1 so it is a valid index.
        m_currentLanePoint = m_currentChunk.GetLanePoint(m_transform.position) + 1;
        if (m_currentLanePoint <= 0)
        {
            m_currentLanePoint = 1;
        }
        else if (m_currentLanePoint >= m_lanePoints.Count)
        {
            m_currentLanePoint = m_lanePoints.Count - 1;
        }

        m_rocketTarget.SetActive(false);
        if (m_attackType == CHeli.eAttackType.AT_DROP_BOMB)
        {
            m_bomb.SetActive(true);
            m_rocket.SetActive(false);
        }
        else
        {
            m_bomb.SetActive(false);
            m_rocket.SetActive(true);
        }
        SetState(CHeli.eHeliStates.HS_DROP_DOWN);
    }

    /// <summary>
    /// Moves the helicopter horizontally toward the current waypoint at 0.29 times the jet ski
    /// speed and holds it at m_currentHeight. It also turns the helicopter according to the state
    /// and advances waypoints and chunks.
    /// </summary>
    void MaintainDistance()
    {
        if (JetSki.instance.IsPlayerDead())
        {
            return;
        }
        // Past the last waypoint with no next chunk, the index stays out of range, so later calls
        // return here.
        if (m_currentLanePoint >= m_lanePoints.Count)
        {
            return;
        }
        Transform t = m_lanePoints[m_currentLanePoint];
        Vector3 dir = t.position - m_transform.position;
        dir.y = 0;
        Vector3 a = new Vector3(m_transform.position.x, t.position.y, m_transform.position.z);
        float dis = (t.position - a).magnitude;
        dir.Normalize();

        // Step length this frame: speed 20 at 0.02 s gives 0.116 units.
        float move = m_speed * 0.29f * Time.deltaTime;
        Vector3 dest = m_transform.position + dir * move;
        dest.y = m_currentHeight;          
        m_transform.position = dest;
     

        if (m_state == CHeli.eHeliStates.HS_ATTACK)
        {

            // While attacking, it eases toward the waypoint at the same index in lane 1 rather
            // than facing the bike.
            Transform t2 = m_currentChunk.GetWayPoints(1)[m_currentLanePoint];
            Quaternion rot = Quaternion.LookRotation(t2.position - m_transform.position);
            m_transform.rotation = Quaternion.Slerp(m_transform.rotation, rot, Time.deltaTime);
        }
        else if (m_state == CHeli.eHeliStates.HS_GO_UP)
        {
            Vector3 dir2 = m_jetSki.Trans.position - m_transform.position;
            Quaternion rot = Quaternion.LookRotation(dir2);
            Vector3 newRot = rot.eulerAngles;
            // While climbing, only yaw follows the bike; pitch and roll are kept, and the blend
            // uses five times the frame time.
            newRot.x = m_transform.eulerAngles.x;
            newRot.z = m_transform.eulerAngles.z;
            m_transform.eulerAngles = Vector3.Lerp(m_transform.eulerAngles, newRot, Time.deltaTime * 5.0f);
        }
        else
        {
            Vector3 dir2 = m_jetSki.Trans.position - m_transform.position;
            m_transform.rotation = Quaternion.LookRotation(dir2);
        }

        // dis is a horizontal distance measured at the waypoint's height, so altitude never blocks
        // arrival.
        if (dis <= move)
        {
            m_currentLanePoint++;
            if (m_currentLanePoint > m_lanePoints.Count - 1)
            {
                m_currentChunk = m_currentChunk.nextChunk;
                if (m_currentChunk != null)
                {
                    m_chunkType = m_currentChunk.m_chunkType;
                    m_lanePoints = m_currentChunk.GetWayPoints(m_midWayPointIndex);                    
                    // A new chunk starts from its first waypoint on the same lane index.
                    m_currentLanePoint = 0;


                    if (m_currentChunk.avoidHeliOnThis)
                    {
                        RequestState(CHeli.eHeliStates.HS_GO_UP);
                    }
                }
            }
        }
        MoveRocketTarget();
    }

    /// <summary>
    /// Places the rocket target ahead of the jet ski on m_rocketLane, eased and pinned to a fixed
    /// height, then always advances the rocket.
    /// </summary>
    void MoveRocketTarget()
    {
        if (m_rocketTarget.activeSelf)
        {
            Vector3 dest;
            bool calculated = true;


            // A zero distance is treated as failure, like a zero point below; both fall back to
            // extrapolating with the last step.
            float dis = m_sensor.m_currentChunk.GetDistanceToPoint(m_jetSki.Trans.position, m_rocketLane);


            if (dis != 0.0f)
            {
                dest = m_sensor.m_currentChunk.GetChunkPointAtDistance(dis + m_RocketDistance, m_midWayPointIndex).position;
                if (dest == Vector3.zero)
                {
                    dest = m_rocketTarget.transform.position + m_rocketTragetPreviousDir;
                    calculated = false;
                }
            }
            else
            {
                dest = m_rocketTarget.transform.position + m_rocketTragetPreviousDir;
                calculated = false;
            }


            m_rocketTargetLaneChangeWait -= Time.deltaTime;
            if (m_rocketTargetLaneChangeWait <= 0.0f)
            {
                // Lane re-rolls stop once the rocket is fired, so the target no longer jumps while
                // the rocket is in flight; the timer keeps cycling.
                if (!m_rocketFired)
                {
                    m_rocketLane = UnityEngine.Random.Range(0, 5);
                }
                m_rocketTargetLaneChangeWait = UnityEngine.Random.Range(m_rockectTargetLaneChangeInterval.x, m_rockectTargetLaneChangeInterval.y);
            }

            // The first placement teleports the target and unparents it, so it moves in world
            // space independently of the helicopter.
            if (!m_rocketTargetSpawned)
            {
                m_rocketTargetSpawned = true;
                m_rocketTarget.transform.position = dest;
                m_rocketTarget.transform.parent = null;
            }

            if (calculated)
            {
                m_rocketTragetPreviousDir = dest - m_rocketTarget.transform.position;
            }
            // Eases toward dest; at 0.02 s per frame the factor is 0.1, covering a tenth of the
            // gap.
            dest = Vector3.Lerp(m_rocketTarget.transform.position, dest, Time.deltaTime * 5.0f);

            if (m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp || m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp)
            {
                dest.y = -2.6f;
            }
            else
            {
                dest.y = -2.6f;
            }
            m_rocketTarget.transform.position = dest;
            m_rocketTarget.transform.rotation = Quaternion.identity;

        }
        UpdateRocket();
    }

    // Use this for initialization
    void Start()
    {
        AudioSource heli = gameObject.GetComponent<AudioSource>();
        heli.volume = m_heliSound * AudioManager.SharedInstance.SFXVolume;
        SetupJetSki();
    }

    /// <summary>
    /// After the wait, requests an attack unless the chunk is one of the two center-up types; in
    /// that case it keeps following and retries each frame.
    /// </summary>
    void UpdateFollowBike()
    {
        MaintainDistance();
        if (GetStateTime() > m_waitTime)
        {
            if (m_chunkType != CChunk.eChunkType.eChunkType_LtCenterUp && m_chunkType != CChunk.eChunkType.eChunkType_RtCenterUp)
            {
                RequestState(CHeli.eHeliStates.HS_ATTACK);
            }
        }
    }

    void UpdateDropDown()
    {
        // Descends at m_dropDownSpeed units per second and switches to following once below the
        // range's minimum.
        m_currentHeight -= Time.deltaTime * m_dropDownSpeed;
        if (m_currentHeight < m_heightRange.x)
        {
            m_currentHeight = m_heightRange.x;
            RequestState(CHeli.eHeliStates.HS_FOLLOW_BIKE);
        }
        MaintainDistance();
    }

    /// <summary>
    /// The bomb path releases the bomb with a downward velocity of a fifth of the jet ski speed, so
    /// speed 30 gives -6. The rocket path parents the rocket to the target, so its local position
    /// becomes its offset from the target, which UpdateRocket then shrinks.
    /// </summary>
    void Attack()
    {
        m_attacked = true;
        if (m_attackType == CHeli.eAttackType.AT_DROP_BOMB)
        {
            m_bombScropt.Drop();
            m_bomb.rigidbody.isKinematic = false;
            m_bomb.transform.parent = null;
			m_bomb.rigidbody.velocity = new Vector3(0.0f, -m_jetSki.currentSpeed/5, 0.0f);
        }
        else
        {
            m_rocketFired = true;
            m_rocket.transform.parent = m_rocketTarget.transform;
            m_rocketFire.SetActive(true);
        }

    }

    /// <summary>
    /// Runs five seconds after the rocket explodes. It hides the target, restores the rocket's
    /// parent and pose, and requests the climb. It reports the survive-rocket objective unless the
    /// blast killed the player.
    /// </summary>
    void RemoveRocketTarget()
    {
        m_rocketTarget.SetActive(false);
        m_rocketTarget.transform.parent = transform;
        m_rocket.transform.parent = m_rocketParentTrans;
        m_rocketTarget.transform.localRotation = Quaternion.identity;
        m_rocketTarget.transform.position = Vector3.zero;
        m_rocketTarget.transform.parent = transform;
        m_rocket.transform.localPosition = m_rocketInitLocalPos;
        m_rocket.transform.localRotation = m_rocketInitLocalRot;
        RequestState(CHeli.eHeliStates.HS_GO_UP);

        if (!m_hasRocketKilledPlayer)
        {
            ControlSystem.SharedInstance().CheckObjectiveWithIntTarget(ActionType.kActionTypeSurviveRocket, "HeliAttack", 1, -1);
        }
        m_hasRocketKilledPlayer = false;
    }

    /// <summary>
    /// Flies the rocket along its local offset toward the target at m_rocketSpeed. An offset of 10
    /// at speed 5 drops under 1 unit after about 1.8 s, and the rocket then explodes at the target.
    /// </summary>
    void UpdateRocket()
    {
        if (m_rocketTarget.activeSelf && m_rocketFired)
        {
            m_rocket.transform.localRotation = Quaternion.LookRotation(m_rocketTarget.transform.position - m_rocket.transform.position);
            Vector3 offsetDir = m_rocket.transform.localPosition;
            offsetDir.Normalize();
            m_rocket.transform.localPosition -= offsetDir * (m_rocketSpeed * Time.deltaTime);
            // Checking activeSelf makes the explosion fire once, even though this runs every frame
            // until RemoveRocketTarget.
            if (m_rocket.transform.localPosition.magnitude < 1.0f && m_rocket.activeSelf)
            {
                m_rocket.SetActive(false); 
                m_explosion.SetActive(true);
                m_explosion.transform.position = m_rocketTarget.transform.position;
                m_explosion.particleSystem.Stop();
                m_explosion.particleSystem.Play();
                m_explosion.audio.Play();
                float dis = (m_jetSki.Trans.position - m_rocketTarget.transform.position).magnitude;

                if (dis < m_rocketExplosionDistance)
                {
                    // Nitro boost makes the player immune to the blast.
                    if (!JetSki.instance.IsApplyingNitroBoost())
                    {
                        m_hasRocketKilledPlayer = true;
                        m_jetSki.Kill();
                    }
                }
                RequestState(CHeli.eHeliStates.HS_GO_UP);
                Invoke("RemoveRocketTarget", 5.0f);
            }
        }
    }

    void UpdateAttack()
    {
        MaintainDistance();
        // While the rocket target is active, the rocket path ends the attack itself; only the bomb
        // path uses the post-attack wait.
        if (m_rocketTarget.activeSelf)
        {
        }
        else
        {
            if (GetStateTime() > m_waitTime)
            {
                RequestState(CHeli.eHeliStates.HS_GO_UP);
            }
        }
    }

    void UpdateLookAtPlayer()
    {
        m_currentHeight = m_heightRange.y;
        MaintainDistance();
    }

    void UpdateGoUp()
    {
        // Climbs at m_goUpSpeed; at the top of the range it requests HS_NONE and calls Deinit to
        // end the pass.
        m_currentHeight += Time.deltaTime * m_goUpSpeed;
        if (m_currentHeight > m_heightRange.y)
        {
            m_currentHeight = m_heightRange.y;
            RequestState(CHeli.eHeliStates.HS_NONE);
            Deinit();
        }

        // A helicopter that has not attacked yet and is not over an avoided chunk turns back down;
        // this request overrides an HS_NONE requested above in the same frame.
        if (!m_attacked && !m_currentChunk.avoidHeliOnThis)
        {
            RequestState(CHeli.eHeliStates.HS_DROP_DOWN);
        }
        MaintainDistance();
    }

    // Update is called once per frame
    void Update()
    {
        // The jet ski's current speed sets this frame's pace in MaintainDistance.
        m_speed = m_jetSki.currentSpeed;

        switch (m_state)
        {
            case CHeli.eHeliStates.HS_FOLLOW_BIKE:
                UpdateFollowBike();
                break;
            case CHeli.eHeliStates.HS_DROP_DOWN:
                UpdateDropDown();
                break;
            case CHeli.eHeliStates.HS_GO_UP:
                UpdateGoUp();
                break;
            case CHeli.eHeliStates.HS_ATTACK:
                UpdateAttack();
                break;
            case CHeli.eHeliStates.HS_LOOKAT_PLAYER:
                UpdateLookAtPlayer();
                break;
        }
        // Glows toggle every quarter second, as the floor of time times four alternates between
        // even and odd.
        int blinkStep = (int)(Time.time * 4);
        if (blinkStep % 2 == 0)
        {
            m_rocketGlow.SetActive(true);
            m_bombGlow.SetActive(true);
        }
        else
        {
            m_rocketGlow.SetActive(false);
            m_bombGlow.SetActive(false);
        }
        // The rotor angle is time times speed in degrees, so it turns at a constant rate without
        // stored state.
        m_topRotar.transform.localRotation = Quaternion.AngleAxis(Time.time * m_topRotarSpeed, Vector3.up);

        // Applied last so every request made this frame is seen, and SetState runs at most once
        // per frame.
        if (m_state != m_requestedState)
        {
            SetState(m_requestedState);
        }
    }

    void OnDestroy()
    {

    }

    void SetupJetSki()
    {
        m_jetSki = JetSki.instance;
        m_sensor = CChunkManager.SharedInstance.chunkSensor;

    }

    float GetWaterLevel()
    {
        float waterLevel = 1.0f;
        Ray ray = new Ray(m_transform.position + Vector3.up * 10.0f, Vector3.down);
        RaycastHit rayHit;
        if (Physics.Raycast(ray, out rayHit, 100.0f, 1 << Tags.cChunksLayer))
        {
            waterLevel = rayHit.point.y + waterLevel;
        }
        return waterLevel;
    }
}
