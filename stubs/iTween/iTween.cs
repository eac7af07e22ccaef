// Stands in for iTween: PunchScale and Stop, the calls the scripts make.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_baseScale;
	Vector3 m_amount;
	float m_time;
	float m_elapsed;

	/// <summary>Shakes the scale by 'amount' around where it was, dying away over 'time' seconds.</summary>
	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		iTween tween = null;
		foreach (iTween t in target.GetComponents<iTween>()) if (t.enabled) tween = t;
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
			tween.m_baseScale = target.transform.localScale;
		}
		tween.m_amount = amount;
		tween.m_time = time;
		tween.m_elapsed = 0f;
	}

	/// <summary>Ends the tweens on the object where they are.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.enabled = false;
			Destroy(t);
		}
	}

	void Update()
	{
		m_elapsed += Time.deltaTime;
		float progress = m_time > 0f ? Mathf.Clamp01(m_elapsed / m_time) : 1f;
		float punch = progress >= 1f ? 0f : Mathf.Pow(2f, -10f * progress) * Mathf.Sin(progress * 2f * Mathf.PI / 0.3f);
		transform.localScale = m_baseScale + m_amount * punch;
		if (progress < 1f) return;
		enabled = false;
		Destroy(this);
	}
}
