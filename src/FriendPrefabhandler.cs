/*
 * At start, fills this object with ten copies of the Friends/FRIEND resource prefab.
 */
using UnityEngine;

public class FriendPrefabhandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
		for (int i=0; i<10; i++) {

			GameObject friend = (GameObject)(Instantiate (Resources.Load ("Friends/FRIEND", typeof(GameObject))));
			friend.transform.parent = gameObject.transform;
			friend.transform.localPosition = new Vector3 (0f, 10f, 0f);
			friend.transform.localScale = new Vector3 (1f, 1f, 1f);
						
		}

		// The UIGrid is enabled only after the loop, once all ten children are parented here.
		UIGrid  grid=GetComponent<UIGrid> ();
		grid.enabled=true;
	}
	

}
