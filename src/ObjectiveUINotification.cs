using UnityEngine;

/// <summary>
/// The banner for distance milestones and level-ups: the text shows and fades out. A new text
/// restarts the banner.
/// </summary>
public class ObjectiveUINotification : MonoBehaviour
{
	public UILabel m_text;
	public TweenAlpha m_alphaTween;

	public void PlayObjectveAnimation(string notificationText)
	{
		m_text.text = notificationText;
		m_alphaTween.onFinished.Clear();
		m_alphaTween.onFinished.Add(new EventDelegate(this, "CompleteObjectiveUINotification"));
		m_alphaTween.ResetToBeginning();
		m_alphaTween.Play(true);
	}

	public void CompleteObjectiveUINotification()
	{
		m_text.text = string.Empty;
		m_alphaTween.ResetToBeginning();
	}
}
