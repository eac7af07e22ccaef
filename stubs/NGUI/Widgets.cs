// Stands in for NGUI: the widgets (UIWidget, UILabel, UISprite, UITexture), UIPanel, UIButton, UIAnchor and UICamera,
// keeping the values the scripts set (nothing is drawn).
using UnityEngine;

/// <summary>What TweenAlpha fades: a widget or a panel.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color m_color = Color.white;
	[SerializeField] protected Pivot m_pivot = Pivot.Center;
	[SerializeField] protected int m_width = 100;
	[SerializeField] protected int m_height = 100;
	[SerializeField] protected int m_depth;

	public Color color { get { return m_color; } set { m_color = value; } }
	public override float alpha { get { return m_color.a; } set { m_color.a = Mathf.Clamp01(value); } }
	public Pivot pivot { get { return m_pivot; } set { m_pivot = value; } }
	// As NGUI, a widget is at least 2 units wide and high.
	public int width { get { return m_width; } set { m_width = Mathf.Max(2, value); } }
	public int height { get { return m_height; } set { m_height = Mathf.Max(2, value); } }
	public int depth { get { return m_depth; } set { m_depth = value; } }
	public void MarkAsChanged() { }
}

public class UILabel : UIWidget
{
	[SerializeField] string m_text = "";
	public string text { get { return m_text; } set { m_text = value ?? ""; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string m_spriteName = "";
	[SerializeField] float m_fillAmount = 1f;
	public string spriteName { get { return m_spriteName; } set { m_spriteName = value ?? ""; } }
	public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	[SerializeField] float m_alpha = 1f;
	public override float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
}

/// <summary>A disabled button turns its collider off, so taps (OnClick) no longer reach its listener.</summary>
public class UIButton : MonoBehaviour
{
	[SerializeField] bool m_isEnabled = true;
	public bool isEnabled
	{
		get { return enabled && m_isEnabled; }
		set
		{
			m_isEnabled = value;
			if (collider != null) collider.enabled = value;
		}
	}
}

public class UIAnchor : MonoBehaviour
{
	// NGUI's order: MenuController indexes its anchors by this value.
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }
}

public class UICamera : MonoBehaviour { }
