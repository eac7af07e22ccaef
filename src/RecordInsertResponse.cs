using System;
using com.shephertz.app42.paas.sdk.csharp;

/// <summary>
/// Answer to a new challenge document. The sent list is fetched again on the challenge page, which brings its id.
/// </summary>
public class RecordInsertResponse : App42CallBack
{
	public void OnSuccess(object obj)
	{
		DebugUtility.Log("RecordInsertResponse : " + obj);
	}

	public void OnException(Exception e)
	{
		DebugUtility.Log("RecordInsertResponse Exception is : " + e);
	}
}
