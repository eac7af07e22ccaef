using UnityEngine;

/// <summary>
/// On the jet ski: keeps the chunk it rides on, which the chunk manager, the wall slider and the
/// helicopter read. Passing a chunk's spawn trigger makes it the current chunk and has the next one laid.
/// </summary>
public class ChunkSensor : MonoBehaviour
{
	public CChunk m_currentChunk;

	void OnTriggerEnter(Collider other)
	{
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
		}
	}
}
