using UnityEngine;

/// <summary>
/// The camera rig behind the jet ski. It shakes when the ski hits an obstacle; at the end of a
/// checkpoint run it stops following and watches the ski ride on (the cinematic camera).
/// </summary>
public class CBoatFollow : MonoBehaviour
{
	public static bool isInCinematicCameraMode;
	public static bool isInCheckpointCinematicCameraMode;

	public Vector3 m_offset = new Vector3(0f, 4f, -9f);
	public float m_shakeTime = 0.4f;
	public float m_shakeAmount = 0.3f;

	static float s_shakeEndTime;

	// The modes are static: a new race starts without them.
	void Awake()
	{
		OnGameReset();
	}

	void OnEnable()
	{
		JetSki.OnCollisionWithObstacle += StartCameraShake;
		GameController.OnGameReset += OnGameReset;
	}

	void OnDisable()
	{
		JetSki.OnCollisionWithObstacle -= StartCameraShake;
		GameController.OnGameReset -= OnGameReset;
	}

	void OnGameReset()
	{
		isInCinematicCameraMode = false;
		isInCheckpointCinematicCameraMode = false;
		StopCameraShake();
	}

	void StartCameraShake()
	{
		s_shakeEndTime = Time.time + m_shakeTime;
	}

	public static void StopCameraShake()
	{
		s_shakeEndTime = 0f;
	}

	public void EnableCinematicCameraCheckpoint()
	{
		isInCinematicCameraMode = true;
	}

	void LateUpdate()
	{
		if(JetSki.instance == null)
		{
			return;
		}
		Transform target = JetSki.instance.Trans;
		if(!isInCinematicCameraMode)
		{
			transform.position = target.TransformPoint(m_offset);
			if(Time.time < s_shakeEndTime)
			{
				transform.position += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * m_shakeAmount;
			}
		}
		transform.LookAt(target);
	}
}
