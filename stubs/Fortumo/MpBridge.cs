// Stand-in for the carrier-billing plug-in behind mp.MpUtils (MpBridge, MpJVMBridge, PaymentRequest, PaymentResponse):
// the operator is not supported and payments are not billed, unless a test's own call sets them.
using System;
using System.Collections.Generic;

namespace mp
{
	public class PaymentRequest
	{
		public string ServiceId;
		public string AppSecret;
		public string ProductName;
		public ProductType Type;
	}

	public class PaymentResponse
	{
		public long MessageId;
		public string ProductName;
		public int CreditAmount;
		public MessageStatus BillingStatus;
	}

	public interface MpBridge
	{
		void EnablePaymentBroadcast(string permission);
		void FetchPaymentData(string serviceId, string inAppSecret);
		MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName);
		MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName);
		void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback);
		void QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback);
		string[] GetFetchedPriceData(string serviceId, string appSecret);
		void IsSupportedOperator(string serviceId, string appSecret, Action<bool> callback);
		void MakePayment(PaymentRequest request);
		long PullBroadcastMessageId();
	}

	/// <summary>
	/// The bridge: each payment gets a message id, broadcast once; its answer is Billed with BilledCredits when a test
	/// set them for it (used up), else Failed.
	/// </summary>
	public class MpJVMBridge : MpBridge
	{
		public static bool OperatorSupported;
		public static int BilledCredits;

		static readonly MpJVMBridge s_instance = new MpJVMBridge();
		public static MpBridge instance { get { return s_instance; } }

		readonly List<PaymentResponse> m_payments = new List<PaymentResponse>();
		readonly Queue<long> m_broadcasts = new Queue<long>();

		public void EnablePaymentBroadcast(string permission) { }
		public void FetchPaymentData(string serviceId, string inAppSecret) { }
		public MessageStatus GetNonConsumablePaymentStatus(string serviceId, string appSecret, string productName) { return MessageStatus.NotSent; }
		public MessageStatus GetLocalNonConsumablePaymentStatus(string serviceId, string productName) { return MessageStatus.NotSent; }
		public void QueryPaymentResponse(long messageId, Action<PaymentResponse> callback)
		{
			PaymentResponse response = m_payments.Find(p => p.MessageId == messageId);
			if (response != null) callback(response);
		}
		public void QueryPurchaseHistory(string serviceId, string appSecret, Action<List<PaymentResponse>> callback) { callback(new List<PaymentResponse>()); }
		public string[] GetFetchedPriceData(string serviceId, string appSecret) { return new string[0]; }
		public void IsSupportedOperator(string serviceId, string appSecret, Action<bool> callback) { callback(OperatorSupported); }
		/// <summary>
		/// No payment screen opens: the outcome is decided at once from BilledCredits, and message
		/// ids count up from 1.
		/// </summary>
		public void MakePayment(PaymentRequest request)
		{
			PaymentResponse response = new PaymentResponse { MessageId = m_payments.Count + 1, ProductName = request.ProductName };
			response.BillingStatus = BilledCredits > 0 ? MessageStatus.Billed : MessageStatus.Failed;
			response.CreditAmount = BilledCredits;
			BilledCredits = 0;
			m_payments.Add(response);
			m_broadcasts.Enqueue(response.MessageId);
		}
		public long PullBroadcastMessageId() { return m_broadcasts.Count > 0 ? m_broadcasts.Dequeue() : 0; }
	}
}
