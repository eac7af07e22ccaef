/*
 * Writes text into a child UILabel; the Label property looks the label up lazily, so SetContent
 * works even if called before Start.
 */
using UnityEngine;

public class CheckPointStats : MonoBehaviour
{
    private UILabel m_label;

    public UILabel Label
    {
        get
        {
            if (null == m_label)
            {
                m_label = transform.GetComponentInChildren<UILabel>();
            }
            return m_label;
        }
        set { m_label = value; }
    }
	// Use this for initialization
	void Start () 
    {

        // Start replaces the cached label with a fresh child lookup.
        Label = transform.GetComponentInChildren<UILabel>();
	}

    public void SetContent(string text)
    {
        if (Label != null)
        {
            Label.text = text;
        }
    }
}
