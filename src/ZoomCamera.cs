using UnityEngine;

/// <summary>
/// Holds no behaviour; attaching it has no effect.
/// </summary>
public class ZoomCamera : MonoBehaviour
{
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
