/*
 * Pools track element prefabs by name and spawns or releases them on request. The singleton is
 * found with FindObjectOfType on first access and initialized there. Initialization registers each
 * prefab with a copy count from the parallel m_maxElementCopies array and prewarms that many
 * pooled instances. A separate buoyancy prefab is spawned and released through the same pool
 * without a name lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CTrackElementPoolManager : MonoBehaviour 
{
	public GameObject[] m_elementPrefabArray;
	public int[] m_maxElementCopies;
	
	Dictionary<string, object> m_elementDict;
	
	private static CTrackElementPoolManager st_instance = null;
	
	public GameObject m_buoyencyPrefab;
	public int m_maxBuoyencyPrefabCopies = 10;
	
	void Start()
	{
	}
	
	public static CTrackElementPoolManager SharedInstance
	{
		get 
		{
			if( st_instance == null ) 
			{
				st_instance = GameObject.FindObjectOfType(typeof(CTrackElementPoolManager)) as CTrackElementPoolManager;
				// Init runs only on this first lookup; an instance assigned through the setter is
				// returned without it.
				if(st_instance != null)
				{
					st_instance.Init();
				}else
				{
					Debug.Log("st_instance == null");
				}
			}
			
			return st_instance;
		}
		
		set {st_instance = value;}
	}
	
	public void Create()
	{
	}

	void InitializePool(GameObject[] inPrefabRefs, Dictionary<string, object> inReferenceDict, int[] inMaxElementCopies)
	{
		// Both arrays must exist and have equal length; otherwise nothing is registered and the
		// error is logged.
		if(inPrefabRefs == null || inMaxElementCopies == null || inPrefabRefs.Length != inMaxElementCopies.Length )
		{
			Debug.LogError("CTrackElementPoolManager : inPrefabRefs.Length != inMaxElementCopies.Length");
			return ;
		}
		
		for(int i = 0; i < inPrefabRefs.Length; i++)
		{
			GameObject go = inPrefabRefs[i] ;
			int max = inMaxElementCopies[i];
			// Null or unnamed prefabs are skipped, and a repeated name keeps the first prefab and
			// its count.
			if(go != null && string.IsNullOrEmpty(go.name) == false)
			{
				if(!inReferenceDict.ContainsKey(go.name))
				{
					inReferenceDict.Add(go.name, go);

					List<GameObject> go_list =  new List<GameObject>();
					// All copies are created before any is released, so max distinct instances are
					// made up front.
					for(int goidx = 0; goidx < max; goidx++)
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
	}
	
	void Init ()
	{
		m_elementDict = new Dictionary<string, object> ();
		InitializePool(m_elementPrefabArray, m_elementDict, m_maxElementCopies);
	}
	
	void InitBuoyencyPool()
	{
		Debug.Log("InitBuoyencyPool");
		List<GameObject> go_list =  new List<GameObject>();
		for(int goidx = 0; goidx < m_maxBuoyencyPrefabCopies; goidx++)
		{
			
			GameObject tempGo =  ObjectPoolManager.CreatePooled(m_buoyencyPrefab);
			
			go_list.Add(tempGo);
		}
		while(go_list.Count > 0)
		{
			ObjectPoolManager.DestroyPooled(go_list[0]);
			go_list.RemoveAt(0);
		}
	}
	
	public GameObject GetTrackElement(string inElementName, Vector3 inPosition, Quaternion inRotation)
	{
		// Unknown names return null instead of spawning, so callers must check the result.
		if(!m_elementDict.ContainsKey(inElementName))
		{
			return null;
		}
		
		return ObjectPoolManager.CreatePooled((m_elementDict[inElementName] as GameObject), inPosition, inRotation);
	}
	
	public void RemoveTrackElement(GameObject inElemObj)
	{
		ObjectPoolManager.DestroyPooled(inElemObj);
	}
	
	public GameObject GetBuoyencyPrefab(Vector3 inPosition, Quaternion inRotation)
	{

		return ObjectPoolManager.CreatePooled(m_buoyencyPrefab, inPosition, inRotation);
	}
	
	public void RemoveBuoyency(GameObject inBuoyencyObj)
	{
		ObjectPoolManager.DestroyPooled(inBuoyencyObj);
	}
}
