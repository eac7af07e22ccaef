using UnityEngine;

public class TweenGameObject : MonoBehaviour {
	Vector3 m_restScale;
	void Awake () {
		m_restScale = transform.localScale;
	}
	void OnEnable () {
		// Punch-scales on every enable. OnDisable stops the tween and puts the scale back, so each
		// enable starts from rest.
		iTween.PunchScale(this.gameObject,new Vector3(0.19f,0.19f,0.0f),0.7f);
	}
	void OnDisable () {
		iTween.Stop (this.gameObject);
		transform.localScale = m_restScale;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
