using UnityEngine;

public class BoatRotation : MonoBehaviour
{
    public bool b_scaleboat = false;
    bool b_descaleboat;
	// Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
    void Update()
    {
        // Spins around the world up axis through its own position at 20 degrees per second.
        transform.RotateAround(transform.position, new Vector3(0, 1, 0), 20 * Time.deltaTime);
    }
}
