using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A layout of coins, gems, obstacles and boats for one chunk: each child is a marker named after
/// the pooled track element to place on it (a CBoatInfo on the marker sets up a boat). The set is
/// placed with the chunk's position and rotation.
/// </summary>
public class CTrackElementSet : MonoBehaviour
{
	List<ElementData> m_elementDataList = new List<ElementData>();

	public void PlaceOnChunk(CChunk inChunk)
	{
		foreach(Transform marker in transform)
		{
			ElementData data = new ElementData();
			data.elemMarkerTransform = marker;
			data.boatInfo = marker.GetComponent<CBoatInfo>();
			data.pooledElemGO = CTrackElementPoolManager.SharedInstance.GetTrackElement(marker.name, marker.position, marker.rotation);
			if(data.pooledElemGO == null)
			{
				continue;
			}
			CTrackElement element = data.pooledElemGO.GetComponent<CTrackElement>();
			data.isCollectable = element != null && element.m_trackElementType == CTrackElement.eTrackElementType.eTrackElementType_Collectable;
			CCoinParent coinParent = data.pooledElemGO.GetComponent<CCoinParent>();
			if(coinParent != null)
			{
				data.elementChildGO = coinParent.m_childRef;
			}

			CTrackBoat boat = data.pooledElemGO.GetComponent<CTrackBoat>();
			if(boat != null)
			{
				if(data.boatInfo != null)
				{
					boat.m_laneType = data.boatInfo.m_laneType;
					boat.m_from = data.boatInfo.m_from;
					boat.m_to = data.boatInfo.m_to;
					boat.m_delay = data.boatInfo.m_delay;
				}
				boat.InitPlacement(inChunk);
				if(data.boatInfo != null)
				{
					boat.m_speed = data.boatInfo.m_speed;
				}
				boat.ActivateMovement();
			}
			CCrossingBoat crossingBoat = data.pooledElemGO.GetComponent<CCrossingBoat>();
			if(crossingBoat != null)
			{
				crossingBoat.InitWithChunk(inChunk);
				crossingBoat.ActivateMovement();
			}
			m_elementDataList.Add(data);
		}
	}

	/// <summary>
	/// Returns every placed element to the pool, with collected coins shown again for their next use.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < m_elementDataList.Count; i++)
		{
			ElementData data = m_elementDataList[i];
			if(data.elementChildGO != null)
			{
				data.elementChildGO.SetActive(true);
			}
			CTrackElement element = data.pooledElemGO.GetComponent<CTrackElement>();
			if(element != null)
			{
				element.Reinit();
			}
			CTrackElementPoolManager.SharedInstance.RemoveTrackElement(data.pooledElemGO);
		}
		m_elementDataList.Clear();
	}
}
