/*
 * At start, sets the scale to a fixed 0.8 by 0.8 while keeping the sign of each axis, so mirrored
 * text stays mirrored.
 */
using UnityEngine;

public class FloatingTextDriver : MonoBehaviour {	


	private float  m_scaleXvalue = 0.8f;
	private float  m_scaleyvalue = 0.8f;



	// Use this for initialization
	void Start () {

		// For example, a scale of (-2, 3, 5) becomes (-0.8, 0.8, 1): zero counts as positive and z
		// always becomes 1.
		if (transform.localScale.x <0 && transform.localScale.y <0) 
		{
			transform.localScale = new Vector3(-m_scaleXvalue,-m_scaleyvalue,1);
		}
		else if (transform.localScale.x <0 && transform.localScale.y >=0) 
		{
			transform.localScale = new Vector3(-m_scaleXvalue,m_scaleyvalue,1);
		}
		else if (transform.localScale.x >=0 && transform.localScale.y <0) 
		{
			transform.localScale = new Vector3(m_scaleXvalue,-m_scaleyvalue,1);
		}
		else 
		{
			transform.localScale = new Vector3(m_scaleXvalue,m_scaleyvalue,1);
		}


		   
	}
	
	// Update is called once per frame
	void Update () {
	



	}


}
