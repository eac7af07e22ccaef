/*
 * Spawns the helicopter found by name and paces its passes. TriggerHeli schedules a check one
 * second later, except in checkpoint mode. The check activates the helicopter and inits it with a
 * random attack type only when the cooldown is over, the helicopter is inactive and the avoid flag
 * is clear. It restarts the cooldown even when the spawn is skipped.
 */
using UnityEngine;

public class HelicopterAttack : MonoBehaviour
{
    public float m_spawnTimeDelaySinceLastSpawn = 30.0f;
    public float m_intialspawnTimeDelay = 3;

    GameObject m_helicopter;
    JetSki m_jetSki;
    CHeli m_heli;
    public bool m_isInAvoidSpace;
    ChunkSensor m_chunkSensor;
    private float m_triggerTime;

    void Awake()
    {
        if (m_helicopter == null)
        {
            m_helicopter = GameObject.Find("Helicopter");
        }
        m_helicopter.SetActive(false);
        m_triggerTime = m_intialspawnTimeDelay;
        m_heli = m_helicopter.GetComponent<CHeli>();
    }

    // Use this for initialization
    void Start()
    {
        SetupJetSki();

    }

    public bool IsLive()
    {
        return m_helicopter.activeSelf;
    }

    public void TriggerHeli()
    {
        if (ControlSystem.SharedInstance().Mode != GameMode.kGameModeCheckPoint)
        {
            Invoke("TriggerDelay", 1.0f);
        }
    }

    void TriggerDelay()
    {
        if (m_triggerTime <= 0 && !m_helicopter.activeSelf)
        {
            if (!m_isInAvoidSpace)
            {
                m_helicopter.SetActive(true);
                // Random.Range with ints excludes the upper bound, so only bomb or rocket is
                // chosen.
                m_heli.Init((CHeli.eAttackType)Random.Range(0, 2), this);
            }
            m_triggerTime = m_spawnTimeDelaySinceLastSpawn;
        }
    }

    public void HeliKilled()
    {
        m_helicopter.SetActive(false);
    }


    public void KillHelicopter()
    {
        if (m_heli != null)
        {
            m_heli.Deinit();
        }
        m_isInAvoidSpace = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_triggerTime > 0)
        {
            // Counts down ten times faster than real time: the 30-second default lasts 3 seconds,
            // and the initial 3 lasts 0.3.
            m_triggerTime -= (Time.deltaTime * 10);
        }

    }

    public void ResetComponent()
    {
        KillHelicopter();
    }

    void OnDestroy()
    {

    }

    void SetupJetSki()
    {
        m_jetSki = JetSki.instance;
        m_chunkSensor = CChunkManager.SharedInstance.chunkSensor;

    }

}
