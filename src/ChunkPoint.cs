using UnityEngine;

/// <summary>
/// A point on a lane at some distance down the track: where it is, on which chunk, how many chunks
/// ahead of the asking chunk, and whether it lies past that chunk's spawn trigger.
/// </summary>
public struct ChunkPoint
{
	public Vector3 position;
	public CChunk chunk;
	public int noOfChunksMoved;
	public bool hasCrossedTrigger;

	public ChunkPoint(CChunk inChunk)
	{
		position = Vector3.zero;
		chunk = inChunk;
		noOfChunksMoved = 0;
		hasCrossedTrigger = false;
	}
}
