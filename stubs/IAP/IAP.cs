// Stand-in for the in-app purchase plug-in (IAP, IAPProduct: the platform store's billing): it knows no products and
// answers every purchase unpaid, unless a test's own call adds a product or approves one purchase.
using System;
using System.Collections.Generic;

public class IAPProduct
{
	public string productId;
	public string price;
}

public static class IAP
{
	/// <summary>The products the store lists; none unless a test adds them.</summary>
	public static readonly List<IAPProduct> Products = new List<IAPProduct>();
	/// <summary>Product ids a test has approved: each approval pays for one purchase of that id.</summary>
	public static readonly List<string> ApprovedPurchases = new List<string>();

	public static void init(string androidPublicKey) { }

	/// <summary>Answers with the listed products whose id is among the ids asked for.</summary>
	public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
	{
		completionHandler(Products.FindAll(p => Array.IndexOf(androidSkus, p.productId) >= 0));
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	// Paid only when a test approved this id (the approval is used up); else the store's "not paid" answer.
	static void Purchase(string productId, Action<bool, string> completionHandler)
	{
		bool paid = ApprovedPurchases.Remove(productId);
		completionHandler(paid, paid ? null : "purchase not paid");
	}
}
