/*
 * Keeps the gem packs read from GemsList.txt, finds a pack by its productId to read its gem amount
 * or cost or to mark it purchased, and writes the list back on Serialize. Init must run first,
 * because it sets FilePath and fills the list that every other member reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_BuyGemsHandler : CS_ComponentBaseClass
{
    private List<object> m_gemsPacksList;
    
    public List<object> GemsPacksList {
        get { return m_gemsPacksList; }
        set { m_gemsPacksList = value; }
    }
    
    public void Init(string path)
    {
        Dictionary<string, object> copyToHash = null;
        FilePath = path + "GemsList.txt";
        Load(FilePath, ref copyToHash);
        // Each entry under "GemsPack" is read as a dictionary with productId, gems, cost and
        // purchased keys.
        m_gemsPacksList = copyToHash["GemsPack"] as List<object>;
    }
    
    public override void Serialize()
    {
        Dictionary<string,object> sourceHash = new Dictionary<string,object>();
        sourceHash["GemsPack"] = m_gemsPacksList;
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
        return (int)packWithIdHash["gems"];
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
        for (int i = 0; i < m_gemsPacksList.Count; i++)
        {
            Dictionary<string,object> packHash = m_gemsPacksList[i] as Dictionary<string,object>;
            string currProdId = packHash["productId"] as string;
            if (currProdId == productId)
            {
            	return packHash;
            }
        }
        return null;
    }
}
