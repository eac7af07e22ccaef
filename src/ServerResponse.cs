/*
 * Pairs a response status with an untyped data payload.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using App42Unity;

public class ServerResponse
{
	public eResponseStatus m_status;
	public object m_data;
}
