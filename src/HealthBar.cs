using UnityEngine;

/// <summary>
/// The health bar of the race HUD: its fill follows the health, from 0 (none) to 1 (full).
/// </summary>
public class HealthBar : MonoBehaviour
{
	public UISprite m_healthSprite;

	public void SetHealthLevel(float healthLevel)
	{
		m_healthSprite.fillAmount = Mathf.Clamp01(healthLevel);
	}
}
