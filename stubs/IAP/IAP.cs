// Stand-in for the in-app purchase plug-in (IAP, IAPProduct: the platform store's billing): it knows no products and
// answers every purchase unpaid, unless a test's own call sets purchases to succeed.
using System;
using System.Collections.Generic;

public class IAPProduct
{
	public string productId;
	public string price;
}

public static class IAP
{
	/// <summary>Purchases a test has set to succeed: each pays for the next purchase.</summary>
	public static int PaidPurchases;

	public static void init(string androidPublicKey) { }

	/// <summary>The store lists no products.</summary>
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		completionHandler(new List<IAPProduct>());
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	// Paid only when a test set a purchase to succeed (it is used up); else the store's "not paid" answer.
	static void Purchase(string productId, Action<bool, string> completionHandler)
	{
		bool paid = PaidPurchases > 0;
		if (paid) PaidPurchases--;
		completionHandler(paid, paid ? null : "purchase not paid");
	}
}
