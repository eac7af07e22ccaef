using UnityEngine;

/// <summary>
/// A set of props (ePropType) for a chunk's prop markers, given to the chunk when it is set after the
/// previous one; the river is laid without props.
/// </summary>
public class CPropSet : MonoBehaviour
{
}
