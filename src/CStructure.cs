using UnityEngine;

/// <summary>
/// A building or bridge prefab placed on a bank marker of a chunk. The type groups the prefabs the
/// structure patterns choose from (StructType in StructurePatternData; 0 is a bridge).
/// </summary>
public class CStructure : MonoBehaviour
{
	public enum eStructureType
	{
		eStructureTypeUnKnown = 0,
		eStructureTypeHouse = 1,
		eStructureTypeTower = 2,
		eStructureTypeTree = 3
	}

	public eStructureType m_structureType = eStructureType.eStructureTypeUnKnown;
	public int m_side;
	public int m_lane;
	public int m_lanePointIndex;
}
