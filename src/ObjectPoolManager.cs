using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps instances of prefabs for reuse: a returned object is deactivated and handed out again,
/// re-activated, by the next CreatePooled of the same prefab, so OnDisable/OnEnable mark its reuse.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
	static Dictionary<GameObject, List<GameObject>> s_freeObjects = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, GameObject> s_prefabOfObject = new Dictionary<GameObject, GameObject>();

	public static GameObject CreatePooled(GameObject inPrefab)
	{
		return CreatePooled(inPrefab, inPrefab.transform.position, inPrefab.transform.rotation);
	}

	public static GameObject CreatePooled(GameObject inPrefab, Vector3 inPosition, Quaternion inRotation)
	{
		List<GameObject> freeList;
		if(!s_freeObjects.TryGetValue(inPrefab, out freeList))
		{
			freeList = new List<GameObject>();
			s_freeObjects[inPrefab] = freeList;
		}
		// Objects destroyed with their scene compare equal to null and are dropped.
		freeList.RemoveAll(go => go == null);

		GameObject pooledGO;
		if(freeList.Count > 0)
		{
			pooledGO = freeList[freeList.Count - 1];
			freeList.RemoveAt(freeList.Count - 1);
			pooledGO.transform.position = inPosition;
			pooledGO.transform.rotation = inRotation;
			pooledGO.SetActive(true);
		}
		else
		{
			pooledGO = (GameObject)Instantiate(inPrefab, inPosition, inRotation);
			s_prefabOfObject[pooledGO] = inPrefab;
		}
		return pooledGO;
	}

	/// <summary>
	/// An object the pool did not create is destroyed.
	/// </summary>
	public static void DestroyPooled(GameObject inPooledGO)
	{
		GameObject prefab;
		if(inPooledGO == null)
		{
			return;
		}
		if(!s_prefabOfObject.TryGetValue(inPooledGO, out prefab))
		{
			Destroy(inPooledGO);
			return;
		}
		inPooledGO.transform.parent = null;
		inPooledGO.SetActive(false);
		if(!s_freeObjects[prefab].Contains(inPooledGO))
		{
			s_freeObjects[prefab].Add(inPooledGO);
		}
	}
}
