using UnityEngine;

public class GameController : MonoBehaviour
{
	// The race's members come with the race scene.
	public	static	float	m_sessionTime;
}
