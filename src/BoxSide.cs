using UnityEngine;

/// <summary>
/// One side of a floating crate, knowing the crate it belongs to.
/// </summary>
public class BoxSide : MonoBehaviour
{
	public BoxObstacle m_MyParent;
}
