/*
 * Stretches the x scale by the screen aspect relative to 4:3; for example, 1136x640 gives about
 * 1.33.
 */
using UnityEngine;

public class WidthHandler : MonoBehaviour
{
		void Start ()
		{
		
				transform.localScale = new Vector3 (Screen.width * 768 / (Screen.height * 1024.0f), transform.localScale.y, transform.localScale.z);
		}
}
