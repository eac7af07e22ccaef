using UnityEngine;

/// <summary>
/// A set of props for a chunk's prop markers; a chunk is set after its previous one with the props
/// chosen for it (none for now).
/// </summary>
public class CPropSet : MonoBehaviour
{
}
