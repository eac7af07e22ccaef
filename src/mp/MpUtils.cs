using System;
using System.Collections.Generic;

namespace mp
{
  /// <summary>
  /// Static facade over the native payment bridge. Every call is forwarded unchanged, and results
  /// or callbacks come straight from the bridge.
  /// </summary>
  public class MpUtils
  {
    /// <summary>
    /// Looked up on every access rather than cached, so each call uses whatever
    /// MpJVMBridge.instance holds at that moment.
    /// </summary>
    private static MpBridge bridge
    {
        get { return MpJVMBridge.instance; }
    }
    
    /// <summary>
    /// Enables the IAP Receiver to receive various payment response.
    /// Without this call, calls to MakePayment, GetPaymentStatus, and GetPaymentTransaction will not be handled by mPoint 2.0
    /// </summary>
    /// <param name="permission">Permission.</param>
    public static void EnablePaymentBroadcast(string permission)
    {
      bridge.EnablePaymentBroadcast(permission);
    }

    /// <summary>
    /// Fetch the IAP Price from the Market server
    /// </summary>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="inAppSecret">In app secret.</param>
    public static void FetchPaymentData(string serviceId, string inAppSecret)
    {
      bridge.FetchPaymentData(serviceId, inAppSecret);
    }

    /// <summary>
    /// Returns the payment status of the non-consumable item
    /// </summary>
    /// <returns>The non consumable payment status.</returns>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="appSecret">In app secret.</param>
    /// <param name="productName">Product name.</param>
    public static MessageStatus GetNonConsumablePaymentStatus(String serviceId, String appSecret, String productName)
    {
      return bridge.GetNonConsumablePaymentStatus(serviceId, appSecret, productName);
    }

    /// <summary>
    /// Returns the payment status of the non-consumable item based on the local data. 
    /// So, this function will not call to the Market server.
    /// </summary>
    /// <returns>The local non-consumable payment status.</returns>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="appSecret">In app secret.</param>
    /// <param name="productName">Product name.</param>
    public static MessageStatus GetLocalNonConsumablePaymentStatus(String serviceId, String appSecret, String productName)
    {
      return bridge.GetLocalNonConsumablePaymentStatus(serviceId, productName);
    }

    /// <summary>
    /// Queries for payment response transaction
    /// This call must be sent after EnablePaymentBroadcast is called, and mPoint treats this call as a request to resend the data even if it is duplicated
    /// </summary>
    /// <param name="messageId">The transaction ID.</param>
    /// <param name="callback">Callback action with PaymentResponse parameter.</param>
    public static void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
    {
      // The message ID is the kind of value PullBroadcastMessageId returns. Asking again for the
      // same ID makes the payment service resend the data instead of rejecting it as a duplicate.
      bridge.QueryPaymentResponse(messageId, callback);
    }

    /// <summary>
    /// Queries for the purchase history
    /// </summary>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="appSecret">In app secret.</param>
    /// <param name="callback">Callback action with the list of PaymentResponse parameteres.</param>
    public static void QueryPurchaseHistory(String serviceId, String appSecret, Action<List<PaymentResponse>> callback)
    {
      bridge.QueryPurchaseHistory(serviceId, appSecret, callback);
    }

    /// <summary>
    /// Gets the fetched price data.
    /// </summary>
    /// <returns>The fetched price data.</returns>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="appSecret">In app secret.</param>
    public static String[] GetFetchedPriceData(String serviceId, String appSecret)
    {
      return bridge.GetFetchedPriceData(serviceId, appSecret);
    }
    
    /// <summary>
    /// Determines whether the operator is supported; the result is passed to the callback.
    /// </summary>
    /// <param name="serviceId">Service identifier.</param>
    /// <param name="appSecret">In app secret.</param>
    /// <param name="callback">Callback.</param>
    public static void IsSupportedOperator(String serviceId, String appSecret, Action<Boolean> callback)
    {
      bridge.IsSupportedOperator(serviceId, appSecret, callback);
    }

    /// <summary>
    /// Makes the payment.
    /// </summary>
    /// <param name="request">Request.</param>
    public static void MakePayment(PaymentRequest request)
    {
        bridge.MakePayment(request);
    }
    

    /// <summary>
    /// Pulls the transaction ID of the last payment broadcast.
    /// </summary>
    /// <returns>The broadcast message identifier.</returns>
    public static long PullBroadcastMessageId()
    {
      // Gives the transaction ID of the most recent payment broadcast, for use with
      // QueryPaymentResponse.
      return bridge.PullBroadcastMessageId();
    }
  }
}
