using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays the river: pooled chunks placed end to end from this object's position, each dressed with an
/// obstacle set for the distance reached, a track element set, a power-up and bank structures. When the
/// jet ski passes a chunk's spawn trigger the next chunk is laid ahead and those behind the previous
/// one are recycled. In checkpoint mode the river ends with the chunk holding the finish marker.
/// </summary>
public class CChunkManager : MonoBehaviour
{
	public GameObject[] m_chunkPrefabs;
	public GameObject[] m_trackElementSetPrefabs;
	public GameObject[] m_powerUpPrefabs;
	public GameObject m_checkPointEndMarkerPrefab;
	public int m_chunksAhead = 3;
	public int m_chunksPerObstacleLevel = 3;
	public int m_powerUpEveryChunks = 2;

	static readonly string[] s_obstacleSetCodes = { "B", "E", "M", "H" };

	List<CChunk> m_chunkList = new List<CChunk>();
	int m_chunkRunningIndex;

	private static CChunkManager s_instance;
	public static CChunkManager SharedInstance
	{
		get
		{
			if(s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(CChunkManager)) as CChunkManager;
			}
			return s_instance;
		}
	}

	public ChunkSensor chunkSensor
	{
		get
		{
			return JetSki.instance.GetComponent<ChunkSensor>();
		}
	}

	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	void Start()
	{
		CStructureSetManager.SharedInstance.Init();
		ResetTrack();
	}

	void Update()
	{
		for(int i = 0; i < m_chunkList.Count; i++)
		{
			if(m_chunkList[i].structureSet != null)
			{
				m_chunkList[i].structureSet.Update();
			}
		}
	}

	/// <summary>
	/// Recycles the whole river and lays it again from the start, with the jet ski on the first chunk.
	/// </summary>
	public void ResetTrack()
	{
		while(m_chunkList.Count > 0)
		{
			RecycleFirstChunk();
		}
		m_chunkRunningIndex = 0;
		// The first chunk's spawn trigger, passed at the start, lays the last of the chunks ahead.
		for(int i = 0; i < m_chunksAhead; i++)
		{
			AddChunk();
		}
		chunkSensor.m_currentChunk = m_chunkList[0];
	}

	public GameObject GetChunkPointEndMarker()
	{
		return ObjectPoolManager.CreatePooled(m_checkPointEndMarkerPrefab);
	}

	/// <summary>
	/// Called by the jet ski's ChunkSensor the first time it passes a chunk's spawn trigger.
	/// </summary>
	public void OnPassingSpawnTrigger(CChunk inChunk)
	{
		AddChunk();
		while(m_chunkList.Count > 1 && m_chunkList[0] != inChunk && m_chunkList[1] != inChunk)
		{
			RecycleFirstChunk();
		}
	}

	void AddChunk()
	{
		CChunk lastChunk = m_chunkList.Count > 0 ? m_chunkList[m_chunkList.Count - 1] : null;
		if(lastChunk != null && lastChunk.hasCheckPointEndMarker)
		{
			return;
		}
		Vector3 position = lastChunk != null ? lastChunk.GetNextPlacement() : transform.position;
		Quaternion rotation = lastChunk != null ? lastChunk.GetNextRotation() : transform.rotation;

		GameObject prefab = m_chunkPrefabs[Random.Range(0, m_chunkPrefabs.Length)];
		CChunk chunk = ObjectPoolManager.CreatePooled(prefab, position, rotation).GetComponent<CChunk>();
		chunk.chunkRunningIndex = m_chunkRunningIndex++;
		chunk.SetAtfer(lastChunk, null);
		m_chunkList.Add(chunk);

		// The first chunk is the start: clear water for the countdown.
		if(chunk.chunkRunningIndex > 0)
		{
			chunk.ActivateOnChunkObstacleSet(s_obstacleSetCodes[Mathf.Min(chunk.chunkRunningIndex / m_chunksPerObstacleLevel, s_obstacleSetCodes.Length - 1)]);
			if(m_trackElementSetPrefabs.Length > 0)
			{
				GameObject setPrefab = m_trackElementSetPrefabs[Random.Range(0, m_trackElementSetPrefabs.Length)];
				CTrackElementSet elementSet = ObjectPoolManager.CreatePooled(setPrefab, position, rotation).GetComponent<CTrackElementSet>();
				chunk.AddTrackElemSet(elementSet);
				elementSet.PlaceOnChunk(chunk);
			}
			Transform powerUpMarker = chunk.GetPowerupMarker();
			if(powerUpMarker != null && m_powerUpPrefabs.Length > 0 && chunk.chunkRunningIndex % m_powerUpEveryChunks == 0)
			{
				GameObject powerUpPrefab = m_powerUpPrefabs[Random.Range(0, m_powerUpPrefabs.Length)];
				chunk.AddPowerUp(ObjectPoolManager.CreatePooled(powerUpPrefab, powerUpMarker.position, powerUpMarker.rotation).GetComponent<CPowerUp>());
			}
		}
		CStructureSetManager.SharedInstance.LoadStructureSet(chunk);
	}

	void RecycleFirstChunk()
	{
		CChunk chunk = m_chunkList[0];
		m_chunkList.RemoveAt(0);
		chunk.RemoveTrackElemSet();
		CStructureSetManager.SharedInstance.RemoveStructureSet(chunk);
		chunk.Reset();
		ObjectPoolManager.DestroyPooled(chunk.gameObject);
	}
}
