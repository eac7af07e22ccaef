/// <summary>
/// The store's product ids: StorePage's store id prefix followed by the name of the pack's button in the store page.
/// </summary>
public static class Constants
{
	private const string CInapp_IdPrefix = "com.garvitra.dhoomjetspeed.";

	public static string[] CInapp_Android_ProductIds = {
		CInapp_IdPrefix + "coinpack1", CInapp_IdPrefix + "coinpack2", CInapp_IdPrefix + "coinpack3", CInapp_IdPrefix + "coinpack4", CInapp_IdPrefix + "coinpack5",
		CInapp_IdPrefix + "gempack1", CInapp_IdPrefix + "gempack2", CInapp_IdPrefix + "gempack3", CInapp_IdPrefix + "gempack4", CInapp_IdPrefix + "gempack5" };

	public static string[] CInapp_Ios_ProductIds = CInapp_Android_ProductIds;
}
