/*
 * Spawns short-lived particle effects from pooled prefab copies and parents them to a target
 * transform. Awake registers the scene instance and warms the pool by creating the configured
 * number of copies of each of the three prefabs, then handing them all back. Collectable and box
 * explosion effects return to the pool by coroutine after a fixed delay, while the invisibility
 * effect stays until HideInvissibleEffect is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CEffectsManager : MonoBehaviour {
    public int m_collectableEfxCopies;
    public GameObject m_collectableEfxPrefab;

    public int m_maxInvissibleEfxCopies;
    public GameObject m_invissibleEfxPrefab;

    public int m_maxBoxExplotionEfxCopies;
    public GameObject m_boxExplotionEfxPrefab;
	
    private GameObject m_invissibleObject;
	private static CEffectsManager m_instance;

    /// <summary>
    /// Searches the scene when called before Awake or after OnDestroy, and returns null if no
    /// instance exists.
    /// </summary>
    public static CEffectsManager SharedInstance() {
        if (m_instance == null) {
            m_instance = FindObjectOfType(typeof(CEffectsManager)) as CEffectsManager;
        }
        return m_instance;
    }

    void Awake() {
        m_instance = this;
        InitializePool();
    }

    void Start() {
        
    }

    /// <summary>
    /// Clearing the static reference makes SharedInstance search again rather than return a
    /// destroyed component.
    /// </summary>
    void OnDestroy() {
        m_instance = null;
    }

    void Update() {
    }

    /// <summary>
    /// All copies of a prefab are created before any is returned, so that many separate instances
    /// exist at once; a count of zero or less skips that prefab.
    /// </summary>
    protected void InitializePool() {
        List<GameObject> efxObjList = new List<GameObject>();

        //Collectable Efx
        for (int i = 0; i < m_collectableEfxCopies; i++) {
            GameObject efxObj = ObjectPoolManager.CreatePooled(m_collectableEfxPrefab);
            efxObjList.Add(efxObj);
        }

        while (efxObjList.Count > 0) {
            ObjectPoolManager.DestroyPooled(efxObjList[0]);
            efxObjList.RemoveAt(0);
        }

        efxObjList.Clear();

        for (int i = 0; i < m_maxInvissibleEfxCopies; i++) {
            GameObject efxObj = ObjectPoolManager.CreatePooled(m_invissibleEfxPrefab);
            efxObjList.Add(efxObj);
        }

        while (efxObjList.Count > 0) {
            ObjectPoolManager.DestroyPooled(efxObjList[0]);
            efxObjList.RemoveAt(0);
        }

        efxObjList.Clear();

        //Box Explotion Efx
        for (int i = 0; i < m_maxBoxExplotionEfxCopies; i++) {
            GameObject efxObj = ObjectPoolManager.CreatePooled(m_boxExplotionEfxPrefab);
            efxObjList.Add(efxObj);
        }

        while (efxObjList.Count > 0) {
            ObjectPoolManager.DestroyPooled(efxObjList[0]);
            efxObjList.RemoveAt(0);
        }

    }

    public void PlayPowerUpCollectableEffect(Transform trans) {
        //Calculate position
        Vector3 pos = trans.position + (trans.forward * -2.0f);
        //Play Effect
        GameObject efxObj = ObjectPoolManager.CreatePooled(m_collectableEfxPrefab, pos, Quaternion.identity);
        // The offset is 2 units behind the target, so negating it gives the target's own forward:
        // a target at the origin facing +z gets an effect at (0,0,-2) facing +z.
        efxObj.transform.forward = -(efxObj.transform.position - trans.position).normalized;
        // Setting the parent keeps the world position, and the effect follows the target until it
        // is returned after 1 second.
        efxObj.transform.parent = trans;
        StartCoroutine(PushBackToPool(efxObj, 1.0f));
    }

    public void PlayBoxExplotionEffect(Transform trans) {
        Vector3 pos = trans.position;
        GameObject efxObj = ObjectPoolManager.CreatePooled(m_boxExplotionEfxPrefab, pos, Quaternion.identity);
        // Stopping before playing restarts the reused particle system from its beginning.
        efxObj.particleSystem.Stop();
        efxObj.particleSystem.Play();
        efxObj.transform.position = new Vector3(efxObj.transform.position.x, efxObj.transform.position.y + 1.0f, efxObj.transform.position.z);
        efxObj.transform.parent = trans;
        StartCoroutine(PushBackToPool(efxObj, 2.0f));
    }

	/// <summary>
	/// Waits in scaled game time; if this component is destroyed first, the coroutine stops and
	/// does not return the object.
	/// </summary>
	IEnumerator PushBackToPool(GameObject gameObj, float delay) {
		yield return new WaitForSeconds(delay);
		ObjectPoolManager.DestroyPooled(gameObj);
	}

    public void PlayInvissibleEffect(Transform trans) {
        // Only skips while the last spawned copy is still active, so repeated calls show one
        // effect.
        if (m_invissibleObject != null && m_invissibleObject.activeSelf) {
            return;
        }

        //Calculate position
        Vector3 pos = trans.position + (trans.forward * -0.7f);
        //Play Effect
        GameObject efxObj = ObjectPoolManager.CreatePooled(m_invissibleEfxPrefab, pos, Quaternion.identity);
        efxObj.transform.forward = trans.forward;
        efxObj.transform.parent = trans;
        m_invissibleObject = efxObj;
    }

    /// <summary>
    /// The field keeps its reference after the object is returned, which is why
    /// PlayInvissibleEffect also checks activeSelf.
    /// </summary>
    public void HideInvissibleEffect() {
        if (m_invissibleObject != null) {
			ObjectPoolManager.DestroyPooled(m_invissibleObject);
        }
    }

}
