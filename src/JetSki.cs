using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's craft. It drives forward with the acceleration of its upgrade (in checkpoint mode only
/// while the accelerate button is held, and slows down on the brake), turns by its Steering, is held
/// by the water through its buoyancy handler and capped at its top speed by the speed limiter, which
/// nitro raises. It reports the distance it covers to the ControlSystem, shows the add-ons it carries
/// and dies when its health runs out or a bomb or rocket hits it. It waits for the start countdown.
/// </summary>
public class JetSki : MonoBehaviour
{
	public static JetSki instance;
	public static Action OnCollisionWithObstacle;

	public Vector3 m_sizeHalf = new Vector3(0.6f, 0.5f, 1.6f);
	public float m_volume = 150.0f;
	public float m_turnSpeed = 60.0f;
	public float m_brakeFactor = 2.0f;
	public float m_jumpTime = 1.0f;
	public float m_nitroCeasingTime = 0.5f;
	public float m_blinkTime = 3.0f;
	public GameObject m_armour;
	public GameObject m_coinMagnet;

	Transform m_transform;
	Rigidbody m_rigidbody;
	CJS_BuoyancyHandler m_buoyancy;
	CJS_SpeedLimiter m_speedLimiter;
	ChunkSensor m_chunkSensor;
	Steering m_steering;
	Vector3 m_startPosition;
	Quaternion m_startRotation;
	Vector3 m_lastPosition;
	bool m_isRaceStarted;
	bool m_isDead;
	bool m_hasCrashed;
	bool m_isJumping;
	bool m_isBlinking;

	public Transform Trans { get { return m_transform; } }
	public Steering Steering { get { return m_steering; } }
	public float currentSpeed { get { return m_rigidbody.velocity.magnitude; } }

	#region LifeCycle
	void Awake()
	{
		instance = this;
		m_transform = transform;
		m_rigidbody = rigidbody;
		m_buoyancy = new CJS_BuoyancyHandler(this);
		m_speedLimiter = GetComponent<CJS_SpeedLimiter>();
		m_chunkSensor = GetComponent<ChunkSensor>();
		m_steering = new Steering();
		m_startPosition = m_lastPosition = m_transform.position;
		m_startRotation = m_transform.rotation;
		m_speedLimiter.TopSpeed = ControlSystem.SharedInstance().GetJetSkiTopSpeed();
	}

	// The add-on children are awake by now (the magnet has its target); they show only while their add-on runs.
	void Start()
	{
		m_armour.SetActive(false);
		m_coinMagnet.SetActive(false);
	}

	void OnEnable()
	{
		CS_PowerupHandler.OnPowerup += OnPowerup;
		CS_HealthHandler.OnHealthUpdate += OnHealthUpdate;
		CS_AddOnHandler.OnAddonUpdate += OnAddonUpdate;
		CommonScreenHandler.OnCountdownFinish += OnCountdownFinish;
	}

	void OnDisable()
	{
		CS_PowerupHandler.OnPowerup -= OnPowerup;
		CS_HealthHandler.OnHealthUpdate -= OnHealthUpdate;
		CS_AddOnHandler.OnAddonUpdate -= OnAddonUpdate;
		CommonScreenHandler.OnCountdownFinish -= OnCountdownFinish;
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	void FixedUpdate()
	{
		if(!m_isRaceStarted)
		{
			return;
		}
		m_buoyancy.FixedUpdate();
		if(m_isDead || m_hasCrashed)
		{
			return;
		}
		ControlSystem system = ControlSystem.SharedInstance();
		m_transform.Rotate(0f, m_steering.CurrentSteering() * system.GetJetSkiSteerSensitivityMultiplier() * m_turnSpeed * Time.deltaTime, 0f);

		float throttle = 1.0f;
		if(system.Mode == GameMode.kGameModeCheckPoint)
		{
			InGameUIController ui = InGameUIController.SharedInstance();
			throttle = ui.IsAccelerationPressed() ? 1.0f : 0.0f;
			// The brake slows the ski down to a stop, never backwards.
			if(ui.IsBrakePressed() && Vector3.Dot(m_rigidbody.velocity, m_transform.forward) > 0f)
			{
				throttle = -m_brakeFactor;
			}
		}
		m_rigidbody.AddForce(m_transform.forward * throttle * system.GetJetSkiAcceleration(), ForceMode.Acceleration);
	}

	void Update()
	{
		Vector3 moved = m_transform.position - m_lastPosition;
		moved.y = 0f;
		m_lastPosition = m_transform.position;
		ControlSystem.SharedInstance().UpdatePlayerDisplacement(moved.magnitude);
	}

	// A head-on hit with a traffic boat takes all health.
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == Tags.cAIBoat)
		{
			ControlSystem.SharedInstance().OnHeadonCollision();
		}
	}
	#endregion

	#region Notifications
	void OnCountdownFinish()
	{
		m_isRaceStarted = true;
	}

	void OnPowerup(PowerupType type, PowerupState state)
	{
		if(state == PowerupState.kPowerupStarted)
		{
			m_speedLimiter.IsNitroBoostApplied = true;
		}
		else if(state == PowerupState.kPowerupFinished)
		{
			m_speedLimiter.IsNitroBoostApplied = false;
		}
		// In its last moments the boost winds down to the speed the ski had before it.
		else if(m_speedLimiter.IsNitroBoostApplied && ControlSystem.SharedInstance().GetCurrentNitroStrength() < m_nitroCeasingTime)
		{
			m_speedLimiter.StartCeasingNitroBoost = true;
		}
	}

	void OnHealthUpdate(Dictionary<string, object> userInfo)
	{
		if((int)Convert.ToDecimal(userInfo["CurrentHealth"]) <= 0)
		{
			Kill();
		}
	}

	void OnAddonUpdate(AddOn addon, AddOnState state)
	{
		if(state != AddOnState.Started && state != AddOnState.Finished)
		{
			return;
		}
		bool isRunning = state == AddOnState.Started;
		if(addon == AddOn.Armour)
		{
			m_armour.SetActive(isRunning);
			if(isRunning)
			{
				CEffectsManager.SharedInstance().PlayInvissibleEffect(m_transform);
			}
			else
			{
				CEffectsManager.SharedInstance().HideInvissibleEffect();
			}
		}
		else if(addon == AddOn.CoinMagnet)
		{
			m_coinMagnet.SetActive(isRunning);
		}
	}
	#endregion

	#region State
	public bool IsPlayerDead()
	{
		return m_isDead;
	}

	public bool IsApplyingNitroBoost()
	{
		return m_speedLimiter.IsNitroBoostApplied;
	}

	public bool IsJumping()
	{
		return m_isJumping;
	}

	public bool IsInvinsible()
	{
		return m_armour.activeSelf || m_isBlinking;
	}

	public bool IsBlinking()
	{
		return m_isBlinking;
	}

	public float GetTopSpeed()
	{
		return m_speedLimiter.TopSpeed;
	}

	public CChunk GetCurrentChunk()
	{
		return m_chunkSensor.m_currentChunk;
	}
	#endregion

	#region Actions
	public void Kill()
	{
		if(m_isDead)
		{
			return;
		}
		m_isDead = true;
		GetComponent<CJS_LifeSaver>().OnDead();
	}

	/// <summary>
	/// The end of a checkpoint run: the ski stops driving and drifts out.
	/// </summary>
	public void OnCrash()
	{
		m_hasCrashed = true;
	}

	public void StartJump()
	{
		InAirJump();
	}

	public void InAirJump()
	{
		m_isJumping = true;
		CancelInvoke("Land");
		Invoke("Land", m_jumpTime);
	}

	void Land()
	{
		m_isJumping = false;
	}

	/// <summary>
	/// Clears the ski's state for a revive (false) or puts it back at the start to wait for the
	/// countdown (true).
	/// </summary>
	public void Reset(bool toStart)
	{
		m_isDead = false;
		m_hasCrashed = false;
		m_isJumping = false;
		m_speedLimiter.Reset();
		GetComponent<CJS_CollisionHandler>().Reset();
		GetComponent<CJS_TriggerObserver>().Reset();
		GetComponent<CJS_LifeSaver>().Reset();
		GetComponentInChildren<CJS_NearMissDetector>().Reset();
		if(toStart)
		{
			m_isRaceStarted = false;
			m_transform.position = m_lastPosition = m_startPosition;
			m_transform.rotation = m_startRotation;
			m_rigidbody.velocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Puts the ski back on the middle lane of its chunk, facing down the river, and keeps it from
	/// harm (blinking) for a while.
	/// </summary>
	public void Respawn()
	{
		CChunk chunk = GetCurrentChunk();
		Vector3 direction = chunk.GetDirectionAt(m_transform.position).normalized;
		Vector3 lanePoint = chunk.GetWayPoints(chunk.GetMidWayPointLaneNumber())[Mathf.Max(0, chunk.GetLanePoint(m_transform.position))].position;
		Vector3 position = lanePoint + direction * Vector3.Dot(m_transform.position - lanePoint, direction);
		position.y = m_transform.position.y;
		m_transform.position = m_lastPosition = position;
		if(direction != Vector3.zero)
		{
			m_transform.rotation = Quaternion.LookRotation(direction);
		}
		m_rigidbody.velocity = Vector3.zero;
		m_isBlinking = true;
		CancelInvoke("StopBlinking");
		Invoke("StopBlinking", m_blinkTime);
	}

	void StopBlinking()
	{
		m_isBlinking = false;
	}

	public void ApplyStartVelocityAfterDelay(float speed, float delay)
	{
		StartCoroutine(ApplyStartVelocity(speed, delay));
	}

	IEnumerator ApplyStartVelocity(float speed, float delay)
	{
		yield return new WaitForSeconds(delay);
		m_speedLimiter.ApplyStartVelocity(speed);
	}
	#endregion
}
