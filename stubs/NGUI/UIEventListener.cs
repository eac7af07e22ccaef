// Stands in for NGUI: UIEventListener, the delegates a tap on an object fires (NGUI's OnClick/OnPress messages).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	// As NGUI: an object whose collider is off receives no touch.
	bool isColliderEnabled { get { return collider == null || collider.enabled; } }

	void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
