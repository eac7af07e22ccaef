/*
 * Sells coins and gems through carrier billing and credits them only after the payment is
 * confirmed. Awake turns on the payment broadcast before any answer can arrive. Update then takes
 * one broadcast id per frame and queries its response, and OnPaymentResponse turns a billed answer
 * into a wallet change and an analytics event. PurchaseCoins and PurchaseGems only start a
 * payment; the credit always comes later through that path. The one piece of shared state is
 * isOperatorSupportCoins, which the operator check sets asynchronously.
 */
using UnityEngine;
using mp;

/// <summary>
/// Carrier billing (Fortumo, Android): buys coins or gems through mp.MpUtils. Whether the player's operator is supported
/// is asked once, at creation. A payment's answer comes later as a payment broadcast, polled every frame; a billed answer
/// adds the credits it carries to the coins or gems.
/// </summary>
public class FortumoInAppInterface : MonoBehaviour
{
	private const string m_paymentPermission 	= "YOUR_PACKAGE_NAME.PAYMENT_BROADCAST_PERMISSION";
	private const string m_coinsServiceId 		= "YOUR_FORTUMO_COINS_SERVICE_ID";
	private const string m_coinsAppSecret 		= "YOUR_FORTUMO_COINS_APP_SECRET";
	private const string m_gemsServiceId 		= "YOUR_FORTUMO_GEMS_SERVICE_ID";
	private const string m_gemsAppSecret 		= "YOUR_FORTUMO_GEMS_APP_SECRET";
	private const string m_coinsProductName 	= "coins";
	private const string m_gemsProductName 		= "gems";

	/// <summary>
	/// Stays false until the operator check calls back, and is decided by the coins service alone,
	/// not the gems one.
	/// </summary>
	public bool isOperatorSupportCoins;

	void Awake()
	{
		MpUtils.EnablePaymentBroadcast(m_paymentPermission);
		MpUtils.IsSupportedOperator(m_coinsServiceId, m_coinsAppSecret, (bool supported) => { isOperatorSupportCoins = supported; });
	}

	void Update()
	{
		// A zero id means no broadcast is waiting. Only one id is handled per frame, so several
		// pending answers take several frames.
		long messageId = MpUtils.PullBroadcastMessageId();
		if (messageId != 0)
		{
			MpUtils.QueryPaymentResponse(messageId, OnPaymentResponse);
		}
	}

	public void PurchaseCoins()
	{
		MakePayment(m_coinsServiceId, m_coinsAppSecret, m_coinsProductName);
	}

	public void PurchaseGems()
	{
		MakePayment(m_gemsServiceId, m_gemsAppSecret, m_gemsProductName);
	}

	void MakePayment(string serviceId, string appSecret, string productName)
	{
		PaymentRequest request = new PaymentRequest();
		request.ServiceId = serviceId;
		request.AppSecret = appSecret;
		request.ProductName = productName;
		request.Type = ProductType.Consumable;
		MpUtils.MakePayment(request);
	}

	void OnPaymentResponse(PaymentResponse response)
	{
		DebugUtility.Log("FortumoInAppInterface : " + response.ProductName + " " + response.BillingStatus);
		// Answers that are not billed are logged above but credit nothing.
		if (response.BillingStatus != MessageStatus.Billed)
		{
			return;
		}
		ControlSystem controlSys = ControlSystem.SharedInstance();
		// The shared analytics dictionary is cleared first so that parameters from an earlier
		// event are not sent along.
		FlurryInterface.FlurryDict.Clear();
		// Any product name other than the gems one credits coins.
		if (response.ProductName == m_gemsProductName)
		{
			// For example, 120 gems held plus a credit of 50 sets the total to 170.
			controlSys.SetTotalGems(controlSys.GetTotalGemsInLifetime() + response.CreditAmount);
			FlurryInterface.FlurryDict.Add(FlurryKeys.cEventParameterName_MobilePaymentGems, response.CreditAmount.ToString());
		}
		else
		{
			controlSys.SetTotalCoins(controlSys.GetTotalCoinsInLifetime() + response.CreditAmount);
			FlurryInterface.FlurryDict.Add(FlurryKeys.cEventParameterName_MobilePaymentCoins, response.CreditAmount.ToString());
		}
		FlurryInterface.SharedInstance.LogEventWithParameters(FlurryKeys.cEventName_MobilePaymentSuccess, FlurryInterface.FlurryDict);
	}

	#region SINGLETON
	public static FortumoInAppInterface SharedInstance()
	{
		if (GlobalRef == null)
		{
			GameObject fortumo = new GameObject("FortumoInAppInterface");
			fortumo.transform.parent = InterfaceUtility.GetInterfaceUtilityParent().transform;
			GlobalRef = fortumo.AddComponent<FortumoInAppInterface>();
		}
		return GlobalRef;
	}

	private static FortumoInAppInterface GlobalRef = null;
	#endregion
}
