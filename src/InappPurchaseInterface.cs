using UnityEngine;

/// <summary>
/// The game's in-app purchase wrapper. AllowStorePurchase switches store purchases on for the whole
/// game: the store's packs, the store offer of the not-enough-coins alert and the paid save-me.
/// </summary>
public class InappPurchaseInterface : MonoBehaviour
{
	public static bool AllowStorePurchase = true;
}
