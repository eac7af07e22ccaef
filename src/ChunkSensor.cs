using UnityEngine;

/// <summary>
/// On the jet ski: keeps the chunk it rides on, which the chunk manager, the wall slider and the
/// helicopter read. Passing a chunk's spawn trigger makes it the current chunk, has the next one laid
/// and calls the helicopter in (it keeps its own delay and cool-down); the helicopter stays away
/// between a chunk's avoid enter and exit triggers.
/// </summary>
public class ChunkSensor : MonoBehaviour
{
	public CChunk m_currentChunk;

	HelicopterAttack m_helicopterAttack;

	void Start()
	{
		m_helicopterAttack = GameObject.Find("HelicopterAttack").GetComponent<HelicopterAttack>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == Tags.cHeliAvoidEnterTrigger || other.tag == Tags.cHeliAvoidExitTrigger)
		{
			m_helicopterAttack.m_isInAvoidSpace = other.tag == Tags.cHeliAvoidEnterTrigger;
			return;
		}
		if(other.tag != Tags.cChunkSpawnTrigger)
		{
			return;
		}
		CChunk chunk = other.GetComponentInParent<CChunk>();
		if(chunk != null && !chunk.hasPassThroughedTrigger)
		{
			m_currentChunk = chunk;
			chunk.hasPassThroughedTrigger = true;
			CChunkManager.SharedInstance.OnPassingSpawnTrigger(chunk);
			m_helicopterAttack.TriggerHeli();
		}
	}
}
