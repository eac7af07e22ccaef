/*
 * Loads store item data from Store.txt under the given path, reads the "jetskis" entry as a list
 * of per-item dictionaries, answers cost, unlock-level and purchase queries by item type and
 * position, and writes the list back on Serialize. Init must run before any query, because every
 * lookup goes through GetStoreItemList to the list Init fills. The id passed to each query is an
 * index into that list, not a key.
 */
using UnityEngine;
using System.Collections.Generic;

public enum eStoreItemType
{
	eStoreItemTypeJetskis = 0,
	eStoreItemTypeMax
}
	

public class CS_StoreHandler : CS_ComponentBaseClass {

	#region private members
	List<object> m_storeJetSkisList = null;
	#endregion

	#region public properties
	public List<object> StoreJetSkisList { set{m_storeJetSkisList = value;} get{return m_storeJetSkisList;}}
	#endregion


	#region public methods

	/// <summary>
	/// Init the specified path.
	/// </summary>
	/// <param name="path">Path.</param>
	public void Init(string path)
	{
		Dictionary<string,object> scheme = null;

		FilePath = path + "Store.txt";
		Load (FilePath, ref scheme, false);

		m_storeJetSkisList = scheme ["jetskis"] as List<object>;
	}

	/// <summary>
	/// Serialize store data.
	/// </summary>
	public override void Serialize()
	{
		Dictionary<string, object> scheme = new Dictionary<string, object> ();

		// Uses the same "jetskis" key that Init reads, so the file written here loads back the
		// same way.
		scheme ["jetskis"] = m_storeJetSkisList;

		Store (FilePath, scheme, false);
	}

	public int GetCostOfItem(eStoreItemType type, int id)
	{

		List<object> itemList = GetStoreItemList (type);

		Dictionary<string, object> item = itemList[id] as Dictionary<string , object>;
		// This is an unboxing cast, so the stored value must be a boxed int; a boxed long or
		// double throws InvalidCastException.
		return (int) item ["cost"];
		
	}

	public int GetLevelToUnlock(eStoreItemType type , int id)
	{

		List<object> itemList = GetStoreItemList (type);
		
		Dictionary<string, object> item = itemList[id] as Dictionary<string , object>;
		return (int)item ["unlockLevel"];
	}
	
	public bool GetItemIsPurchased(eStoreItemType type , int id)
	{

		List<object> itemList = GetStoreItemList (type);
		
		Dictionary<string, object> item = itemList[id] as Dictionary<string , object>;
		return (bool)item ["isItemBought"];
	}
	
	public void SetItemIsPurchased(eStoreItemType type , int id)
	{
	
		List<object> itemList = GetStoreItemList (type);
		
		Dictionary<string, object> item = itemList[id] as Dictionary<string , object>;
		// This changes the dictionary held in the loaded list, so the purchase is written to disk
		// only when Serialize runs later.
		item ["isItemBought"] = true;
	}



	public Dictionary<string, object> GetItemProperties(eStoreItemType type , int id)
	{
		List<object> itemList = GetStoreItemList (type);
		
		return itemList[id] as Dictionary<string , object>;
	}
	#endregion

	#region private methods
	/// <summary>
	/// Returns the list of items of the requested type.
	/// </summary>
	/// <returns>The store item list.</returns>
	/// <param name="itemType">Item type.</param>
	private List<object> GetStoreItemList(eStoreItemType itemType)
	{
		if (itemType == eStoreItemType.eStoreItemTypeJetskis)
						return m_storeJetSkisList;

		// Any other type, including eStoreItemTypeMax, yields null here.
		return null;
	}
	#endregion
}
