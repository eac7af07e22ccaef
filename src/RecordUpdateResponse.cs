using System;
using com.shephertz.app42.paas.sdk.csharp;

/// <summary>
/// Answer to an updated challenge document.
/// </summary>
public class RecordUpdateResponse : App42CallBack
{
	public void OnSuccess(object obj)
	{
		DebugUtility.Log("RecordUpdateResponse : " + obj);
	}

	public void OnException(Exception e)
	{
		DebugUtility.Log("RecordUpdateResponse Exception is : " + e);
	}
}
