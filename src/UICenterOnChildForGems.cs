using UnityEngine;

/// <summary>
/// The challenge grids' snapping (the game's copy of NGUI's centre-on-child, first made for the gems grid): the
/// page turns it on only while a grid holds more rows than fit. The headless scroll views are moved only by the
/// arrows' springs, which stop on a row, so there is never a drag to snap.
/// </summary>
public class UICenterOnChildForGems : MonoBehaviour
{
}
