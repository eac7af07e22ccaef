/// <summary>
/// Holds one session's running totals of distance, coins, gems, score and bonus; the score handler
/// adds to them each frame and folds them into the cumulative score when the session ends.
/// </summary>
public class SessionScore
{
	float m_distanceCovered;
	int m_coinsCollected;
	int m_gemsCollected;
	float m_score;
	int m_bonus;

	public SessionScore()
	{
		m_distanceCovered = 0;
		m_coinsCollected = 0;
		m_score = 0;
		m_bonus = 0;
	}

	public float DistanceCovered {get {return m_distanceCovered;} set {m_distanceCovered = value;}}
	public int CoinsCollected {get {return m_coinsCollected;} set {m_coinsCollected = value;}}
	public int GemsCollected {get {return m_gemsCollected;} set {m_gemsCollected = value;}}
	public float Score {get {return m_score;} set {m_score = value;}}
	public int Bonus  {get {return m_bonus;} set {m_bonus = value;}}
}
