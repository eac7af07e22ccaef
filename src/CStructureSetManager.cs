/*
 * Pools structure and bridge prefabs and builds structure sets for chunks. Init must run first: it
 * loads the pattern data, registers prefabs by name, groups their names by CStructure type in
 * m_buildTypeDict, and prewarms the pool. LoadStructureSet picks a random pattern for the chunk's
 * family and attaches a new CStructureSet to the chunk. That set later calls AddStructure, which
 * chooses a random prefab of the requested type and spawns it from the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStructureSetManager : MonoBehaviour 
{
	public GameObject[]  m_structurePrefabArray;
	public GameObject[]  m_bridgePrefabArray;
	
	public int m_maxStructureCopies;
	public int m_maxBridgeCopies;

	Dictionary<string, object> m_structureDict;
	Dictionary<string, object> m_bridgeDict;

	List<object> 	m_patternDataList;
	
	Dictionary< int, List<string> > m_buildTypeDict = null;
	Dictionary<string, object> m_structPatternDataDict = null;

	/// <summary>
	/// Found lazily with FindObjectOfType and cleared in OnDestroy, so a later lookup searches the
	/// scene again.
	/// </summary>
	private static CStructureSetManager s_instance = null;
	public static CStructureSetManager SharedInstance
	{
		get
		{
			if( s_instance == null ) 
			{
				s_instance = GameObject.FindObjectOfType(typeof(CStructureSetManager)) as CStructureSetManager;
			}
			
			return s_instance;
		}

		set {s_instance = value;}
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	void LoadStructurePatternData()
	{
		string fileName = "StructurePatternData.txt";
		XmlParser.SharedInstance().loadFromResourceFolder(fileName, ref m_structPatternDataDict, false);
	}

	void InitializePool(GameObject[] inPrefabRefs, Dictionary<string, object> inReferenceDict, int inMaxCopies, Dictionary< int, List<string> >  inDict = null)
	{
		if(inPrefabRefs == null)
		{
			return ;
		}
		for(int i = 0; i < inPrefabRefs.Length; i++)
		{
			GameObject go = inPrefabRefs[i] ;
			// Prefabs are keyed by name, so a second prefab with the same name is skipped
			// entirely, including its pooled copies.
			if(!inReferenceDict.ContainsKey(go.name))
			{
				inReferenceDict.Add(go.name, go);

				if(inDict != null)
				{
					// When a type dictionary is given, every prefab must carry a CStructure
					// component, or reading m_structureType throws.
					CStructure cs = go.GetComponent<CStructure>();
					int goStructTypeIndex = (int)cs.m_structureType;
					if(inDict.ContainsKey(goStructTypeIndex))
					{
						List<string> classNameList = inDict[goStructTypeIndex];
						classNameList.Add(go.name);
						inDict[goStructTypeIndex] = classNameList;
					}
					else
					{
						List<string> classNameList = new List<string>();
						classNameList.Add(go.name);
						inDict[goStructTypeIndex] = classNameList;
					}
				}

				List<GameObject> go_list =  new List<GameObject>();
				// All copies are created before any is passed to DestroyPooled, so inMaxCopies
				// distinct instances are made up front.
				for(int goidx = 0; goidx < inMaxCopies; goidx++)
				{
					
					GameObject tempGo =  ObjectPoolManager.CreatePooled(go);
					go_list.Add(tempGo);
				}
				while(go_list.Count > 0)
				{
					ObjectPoolManager.DestroyPooled(go_list[0]);
					go_list.RemoveAt(0);
				}
			}
		}
	}

	public void Init()
	{
		m_structureDict = new Dictionary<string, object>();
		m_bridgeDict = new Dictionary<string, object>();
		m_buildTypeDict = new Dictionary< int, List<string> >();
		LoadStructurePatternData();
		InitializePool(m_structurePrefabArray, m_structureDict, m_maxStructureCopies, m_buildTypeDict);
		// Bridges share m_buildTypeDict, so their names join the same per-type lists as the
		// structures.
		InitializePool(m_bridgePrefabArray, m_bridgeDict, m_maxBridgeCopies, m_buildTypeDict);
	}

	public CStructure AddStructure(CStructure.eStructureType inStructureType, Vector3 inPosition, Quaternion inRotation)
	{
		// GetStructureName throws KeyNotFoundException when no prefab of this type was registered.
		string structName = GetStructureName(inStructureType );
		// Bridges (type 0) are pooled apart from the buildings.
		Dictionary<string, object> prefabDict = m_structureDict.ContainsKey(structName) ? m_structureDict : m_bridgeDict;
		
		// Height is forced to 1 whatever the marker's y.
		inPosition.y = 1;
		
		GameObject go = ObjectPoolManager.CreatePooled((prefabDict[structName] as GameObject), inPosition, inRotation);
		
		CStructure cStr = go.GetComponent<CStructure>();
		// Without a CStructure component, the error is logged and null is returned to the caller.
		if(cStr == null)
		{
			Debug.LogError("GetStructure Error! CStructure not found not found for Structure "+ structName + " " + (prefabDict[structName] as GameObject).name);
		}
		return cStr;
	}
	
	public void RemoveStructure(GameObject inStructureGO)
	{
		ObjectPoolManager.DestroyPooled(inStructureGO);
	}
	
	public CStructureSet LoadStructureSet(CChunk inChunk)
	{
		int chunkType = -1;
		// Straight chunks use pattern key "0", left ones "3" and right ones "4"; any other type
		// leaves -1, so the lookup uses key "-1".
		if(inChunk.m_chunkType == CChunk.eChunkType.eChunkType_StPlain ||
			 inChunk.m_chunkType == CChunk.eChunkType.eChunkType_StBendSingle ||
			 inChunk.m_chunkType == CChunk.eChunkType.eChunkType_StBendDouble)
		{	
			chunkType = 0 ;
		}
		else if(inChunk.m_chunkType == CChunk.eChunkType.eChunkType_LtPlain ||
				   inChunk.m_chunkType == CChunk.eChunkType.eChunkType_LtCenterUp)
		{	
			chunkType = 3 ;	
		}
		else if(inChunk.m_chunkType == CChunk.eChunkType.eChunkType_RtCenterUp ||
				   inChunk.m_chunkType == CChunk.eChunkType.eChunkType_RtPlain)
		{	
			chunkType = 4 ;	
		}
		
		Debug.Log("LoadStructureSet : " + chunkType);
		
		List<object> structPatternDataList = m_structPatternDataDict[chunkType+""] as List<object>;
		// Random.Range with ints excludes the maximum, so a list of 3 yields 0, 1 or 2.
		int index = Random.Range(0, structPatternDataList.Count);
		Dictionary<string, object> structPatternDataDict = structPatternDataList[index] as Dictionary<string, object>;

		// The new set is both stored on the chunk and returned, always with pattern index 0.
		return inChunk.structureSet = new CStructureSet(inChunk, 0 , structPatternDataDict);
	}
	
	public void RemoveStructureSet(CChunk inChunk)
	{
		if(inChunk.structureSet != null)
		{
			inChunk.structureSet.RemoveAllStructures();
			inChunk.structureSet = null;
		}
	}
	
	string GetStructureName(CStructure.eStructureType inStructureType)
	{
		List<string> classNameListByType = m_buildTypeDict[(int)inStructureType];

		// Picks uniformly among the prefab names registered for this type.
		int r = Random.Range(0,  classNameListByType.Count);
		return classNameListByType[r];
	}
}
