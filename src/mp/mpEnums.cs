/*
 * Declares four message states and three product kinds, numbered from zero.
 */
namespace mp
{
	public enum MessageStatus
	{
		NotSent,
		Pending,
		Billed,
		Failed
	}
	
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}
}
