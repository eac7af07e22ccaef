/*
 * Shared base for the handler components. It holds the file path each handler saves to, loads and
 * stores keyed data through XmlParser, and provides empty session and per-tick hooks that handlers
 * override as needed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CS_ComponentBaseClass : MonoBehaviour 
{
    private string m_filePath;
    
    public string FilePath 
    {
    	get { return m_filePath; }
    	set { m_filePath = value; }
    }
    
    public bool Load(string path, ref Dictionary<string, object> copyToHash, bool needsDecryption = false)
    {
        // The non-resource folder is tried first, and the bundled resource folder only when that
        // load fails. The result tells whether either load succeeded.
        bool loadedFromFilePath = XmlParser.SharedInstance().loadFromPathFromNonResourceFolder(path, ref copyToHash, true);
        if (!loadedFromFilePath)
        {
            loadedFromFilePath = XmlParser.SharedInstance().loadFromResourceFolder(path, ref copyToHash, needsDecryption);
        }
        return loadedFromFilePath;
    }
    
    public void Store(string path, Dictionary<string, object> sourceHash, bool needsEncryption = false)
    {
        XmlParser.SharedInstance().writeToDisk(path, sourceHash, true);
    }
    
    public virtual void Serialize()
    {
    }
    
    public virtual void OnSessionStart()
    {
    }
    
    public virtual void ResetAfterSession()
    {
    }

    public virtual void OnSessionFinished()
    {
    }
    
	public virtual void Scheduler(float displacedAmount, float deltatTime)
	{
	}
}
