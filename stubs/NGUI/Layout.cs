// Stands in for NGUI: UIGrid, UIScrollView, SpringPanel and NGUITools, moving transforms as the scripts ask.
using UnityEngine;

/// <summary>Lays its active children out in cells, at Start and in the next Update after it is enabled.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public bool repositionNow { set { if (value) enabled = true; } }

	void Start()
	{
		Reposition();
		enabled = false;
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
	}
}

/// <summary>The scrolled content is this object's transform (the panel's); its position at start is the top.</summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 m_startPosition;
	bool m_hasStart;

	void Start() { RememberStart(); }
	void RememberStart()
	{
		if (m_hasStart) return;
		m_hasStart = true;
		m_startPosition = transform.localPosition;
	}

	public void ResetPosition()
	{
		RememberStart();
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		transform.localPosition = m_startPosition;
	}

	public void MoveRelative(Vector3 relative)
	{
		RememberStart();
		transform.localPosition += relative;
	}
}

/// <summary>Springs the object's transform to a target position (on unscaled time), then calls onFinished.</summary>
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		// Closes a share of the distance every millisecond: 'strength' thousandths of it.
		float ms = Mathf.Round(Mathf.Min(Time.unscaledDeltaTime, 1f) * 1000f);
		Vector3 pos = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Pow(1f - Mathf.Clamp01(0.001f * strength), ms));
		bool done = (pos - target).sqrMagnitude < 0.01f;
		if (done)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public static class NGUITools
{
	/// <summary>A new child object of 'parent' (same layer, at its origin) holding a widget of type T.</summary>
	public static T AddWidget<T>(GameObject parent) where T : UIWidget
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = parent.layer;
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}
}
