/*
 * Turns one structure pattern for a chunk into marker entries and spawns each structure once the
 * jet ski approaches it. The constructor reads the Left, Right and optional Middle lists into
 * StructureData records resolved to chunk marker transforms. Update then asks CStructureSetManager
 * for a pooled structure when a marker lies ahead of the jet ski within 600 units, and stores it
 * back into the record. RemoveAllStructures hands the spawned objects back to the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public struct StructureData
{
	public Transform transform;
	public CStructure.eStructureType structureType;
	public int side;
	public int lane;
	public int lanePointIndex;
	public CStructure structureObj;

	int patternIndex;
	
	public StructureData(int inPatternIndex)
	{
		patternIndex = inPatternIndex;
		transform = null;
		structureType = CStructure.eStructureType.eStructureTypeUnKnown;
		structureObj  = null;
		// -1 marks side, lane and lane point as unset; bridge entries keep side and lane at -1 and
		// keep the unknown structure type.
		side = lane = lanePointIndex = -1;
	}	
}

public class CStructureSet 
{
	List<StructureData> m_structureDataList;
	List<CStructure> m_bridgeList;
	CChunk m_chunk ;
	float m_maxPlacementDistance = 600;

	public CStructureSet()
	{
	}

	public CStructureSet(CChunk inChunk, int inPatternIndex, Dictionary<string, object> inLaneSides)
	{
		m_structureDataList = new List<StructureData>();
		m_chunk = inChunk;
		// Left is side 0, Right side 1 and Middle side 3; Left and Right must exist or the indexer
		// throws KeyNotFoundException.
		GetLanes(inChunk, inPatternIndex, 0 , inLaneSides["Left"] as List<object>);
		GetLanes(inChunk, inPatternIndex, 1 , inLaneSides["Right"] as List<object>);
		
		if(inLaneSides.ContainsKey("Middle"))
		{
			GetLanes(inChunk, inPatternIndex, 3 , inLaneSides["Middle"] as List<object>);
		}
	}

	void GetLanes ( CChunk inChunk, int inPatternIndex, int inSide, List<object> inLaneList)
	{
		for(int i = 0; i < inLaneList.Count;  i++)
		{
			Dictionary<string, object> posesDict =  inLaneList[i] as Dictionary<string, object>;
		
			StructureData data = new StructureData(inPatternIndex);

			string structTypeStr = posesDict["StructType"].ToString();
			// Values go through ToString and int.Parse, so numbers stored as text or as numbers
			// both work; non-numeric text throws FormatException.
			int structType = int.Parse(structTypeStr);
			if(structType == 0)
			{ // bridge type
				string PosIndexStr = posesDict["PosIndex"].ToString();
				int bridgePosIndex = int.Parse(PosIndexStr);
				data.lanePointIndex = bridgePosIndex;
				data.transform = inChunk.GetBridgeMarker(bridgePosIndex);
			}
			else
			{// structure type
				string laneNoStr 	= posesDict["LaneNo"].ToString();
				int laneNo 			= int.Parse(laneNoStr);
				
				string PosIndexStr 	= posesDict["PosIndex"].ToString();
				int posIndex 		= int.Parse(PosIndexStr);				
				
				data.side = inSide;
				data.lane = laneNo;
				data.lanePointIndex = posIndex;			
				// Any non-zero StructType is cast straight to the enum, so StructType 2 becomes
				// (eStructureType)2.
				data.structureType = (CStructure.eStructureType)structType;
				data.transform = inChunk.GetStructureMarker( data.side, data.lane, data.lanePointIndex);
			}
			
			m_structureDataList.Add(data);		
		}
	}

	public void RemoveAllStructures()
	{
		for(int i = 0; i < m_structureDataList.Count; i++)
		{
			StructureData data = m_structureDataList[i];
			if(data.structureObj != null)
			{
				CStructureSetManager.SharedInstance.RemoveStructure(data.structureObj.gameObject);
			}
			if(data.transform != null)
			{
				data.transform = null;
			}
		}
	}

	public void Update ()
	{
		if(m_structureDataList != null)
		{
			Vector3 jetPosition = JetSki.instance.Trans.position;
			Vector3 jetForwardVector = JetSki.instance.Trans.forward;

			for(int i = 0 ; i < m_structureDataList.Count; i++)
			{
				// StructureData is a struct, so this is a copy; the write-back below is what makes
				// the spawn stick.
				StructureData data = m_structureDataList[i];

				if(data.structureObj == null)
				{
					Transform tf = data.transform;
					Vector3 tPos = tf.position;

					Vector3 relativeJetPositionToMarker = (jetPosition - tPos);
					// Negative when the marker is ahead: a jet at z=0 facing +z and a marker at
					// z=50 give -50, which qualifies; a marker behind gives a positive dot and
					// waits.
					float dot = Vector3.Dot(relativeJetPositionToMarker, jetForwardVector) ;

					bool _canActivate = false;
					if(dot < -1)
					{
						_canActivate = true;
					}
					
					float dist = Vector3.Distance(jetPosition, tPos);
					
					if(_canActivate == true && dist <= m_maxPlacementDistance )
					{						
						
						CStructure structObj = CStructureSetManager.SharedInstance.AddStructure(data.structureType, tf.position, tf.rotation);	
						structObj.m_side = data.side;
						structObj.m_lane = data.lane;
						structObj.m_lanePointIndex = data.lanePointIndex;
						structObj.m_structureType = data.structureType;

						data.structureObj = structObj ;

						// Storing the non-null structureObj stops this marker from spawning again
						// on later frames.
						m_structureDataList[i] = data;
					}
				}
				
			}
		}
	}
}
