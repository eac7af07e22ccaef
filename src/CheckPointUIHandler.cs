using UnityEngine;

/// <summary>
/// The checkpoint HUD: time left, coins, level and stars, and the accelerate and brake buttons the
/// jet ski reads.
/// </summary>
public class CheckPointUIHandler : MonoBehaviour
{
	public UILabel m_timeLabel;
	public UILabel m_coinLabel;
	public UILabel m_levelLabel;
	public UISprite[] m_stars;
	public RepeatButton m_accelerationButton;
	public RepeatButton m_brakeButton;

	public void SetCoin(int coins)
	{
		m_coinLabel.text = coins.ToString("00000000");
	}

	public void SetLevel(int level)
	{
		m_levelLabel.text = level.ToString();
	}

	/// <summary>
	/// Shown as minutes and seconds, so 75 shows "01:15".
	/// </summary>
	public void SetRemainingTime(int seconds)
	{
		m_timeLabel.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
	}

	public void SetStars(int stars)
	{
		for(int i = 0; i < m_stars.Length; i++)
		{
			m_stars[i].color = i < stars ? Color.white : Color.gray;
		}
	}

	public void Reset()
	{
		SetStars(0);
		m_accelerationButton.Reset();
		m_brakeButton.Reset();
	}
}
