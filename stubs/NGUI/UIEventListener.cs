// Stands in for NGUI: UIEventListener, the delegate a tap on an object fires (NGUI's OnClick message).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	// As NGUI: an object whose collider is off receives no touch.
	bool isColliderEnabled { get { return collider == null || collider.enabled; } }

	void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
