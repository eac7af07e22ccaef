using UnityEngine;
using System;

/// <summary>
/// The game's in-app purchase wrapper over the platform store (IAP). AllowStorePurchase switches store purchases on for
/// the whole game: the store's packs, the store offer of the not-enough-coins alert and the paid save-me.
/// </summary>
public class InappPurchaseInterface : MonoBehaviour
{
	public static bool AllowStorePurchase = true;

	private const string m_androidPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	void Awake()
	{
		IAP.init(m_androidPublicKey);
	}

	/// <summary>
	/// Buys one product from the store and calls completion once with Successfull when it was paid, else Failed.
	/// </summary>
	public void purchaseProduct(string productId, bool isRestore, eProductType productType, Action<ePurchaseState, string> completion)
	{
		Action<bool, string> answer = (bool paid, string error) =>
		{
			DebugUtility.Log("InappPurchaseInterface : " + productId + " paid " + paid + " " + error);
			completion(paid ? ePurchaseState.Successfull : ePurchaseState.Failed, productId);
		};
		if (productType == eProductType.Consumable)
		{
			IAP.purchaseConsumableProduct(productId, answer);
		}
		else
		{
			IAP.purchaseNonconsumableProduct(productId, answer);
		}
	}

	#region SINGLETON
	public static InappPurchaseInterface SharedInstance()
	{
		if (GlobalRef == null)
		{
			GameObject purchase = new GameObject("InappPurchaseInterface");
			purchase.transform.parent = InterfaceUtility.GetInterfaceUtilityParent().transform;
			GlobalRef = purchase.AddComponent<InappPurchaseInterface>();
		}
		return GlobalRef;
	}

	private static InappPurchaseInterface GlobalRef = null;
	#endregion
}
