/*
 * Keeps the coin packs read from CoinsList.txt, finds a pack by its productId to read its coin
 * amount or cost or to mark it purchased, and writes the list back on Serialize. Init must run
 * first, because it sets FilePath and fills the list that every other member reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_BuyCoinsHandler : CS_ComponentBaseClass
{
    private List<object> m_coinPacksList;
    
    public List<object> CoinPacksList {
        get { return m_coinPacksList; }
        set { m_coinPacksList = value; }
    }
    
    public void Init(string path)
    {
        Dictionary<string, object> copyToHash = null;
        FilePath = path + "CoinsList.txt";
        Load(FilePath, ref copyToHash);
        // Each entry under "CoinsPack" is read as a dictionary with productId, coins, cost and
        // purchased keys.
        m_coinPacksList = copyToHash["CoinsPack"] as List<object>;
    }
    
    public override void Serialize()
    {
        Dictionary<string,object> sourceHash = new Dictionary<string,object>();
        sourceHash["CoinsPack"] = m_coinPacksList;
        Store(FilePath, sourceHash);
    }
    
    public void SetPackIsPurchased(string productId)
    {
        Dictionary<string,object> packWithIdHash = GetPackWithId(productId);
        // The pack dictionary is changed in place inside the list, so the flag reaches the file
        // only when Serialize runs.
        packWithIdHash["purchased"] = true;
    }
    
    public int GetWorthOfPack(string productId)
    {
        Dictionary<string,object> packWithIdHash = GetPackWithId(productId);
        return (int)packWithIdHash["coins"];
    }
    
    public string GetCostOfPack(string productId)
    {
        Dictionary<string,object> packWithIdHash = GetPackWithId(productId);
        return packWithIdHash["cost"].ToString();
    }
    
    /// <summary>
    /// Linear search that returns the first pack whose productId equals the argument, or null when
    /// no pack matches.
    /// </summary>
    private Dictionary<string,object> GetPackWithId(string productId)
    {
        for (int i = 0; i < m_coinPacksList.Count; i++)
        {
            Dictionary<string,object> packHash = m_coinPacksList[i] as Dictionary<string,object>;
            string currProdId = packHash["productId"] as string;
            if (currProdId == productId)
            {
            	return packHash;
            }
        }
        return null;
    }
}
