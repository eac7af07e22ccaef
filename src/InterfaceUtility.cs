using UnityEngine;

/// <summary>
/// Holds the root object the interface singletons are parented under. It is kept across scene loads, so their state
/// survives the trip to the race and back.
/// </summary>
public static class InterfaceUtility
{
	private static GameObject m_parent = null;

	public static GameObject GetInterfaceUtilityParent()
	{
		if (m_parent == null)
		{
			m_parent = new GameObject("InterfaceUtility");
			Object.DontDestroyOnLoad(m_parent);
		}
		return m_parent;
	}
}
