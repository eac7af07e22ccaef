/// <summary>
/// Lifetime totals kept by the score handler: the coin and gem wallets, games played, total distance
/// and the best single run.
/// </summary>
public class CumulativeScore
{
	float m_totalDistanceCovered;
	int m_totalCoinsCollected;
	int m_totalGemsCollected;
	int m_sessionCount;
	float m_maxDistanceCoveredInSingleRun;
	int m_maxCoinsInSingleRun;
	int m_maxGemsInSingleRun;
	float m_maxScoreInSingleRun;

	public CumulativeScore(float totalDistance, int totalCoins, int totalGems, int sessionCount, float maxDistanceInSingleRun, int maxCoinsInSingleRun, int maxGemsInSingleRun, float maxScoreInSingleRun)
	{
		m_totalDistanceCovered = totalDistance;
		m_totalCoinsCollected = totalCoins;
		m_totalGemsCollected = totalGems;
		m_sessionCount = sessionCount;
		m_maxDistanceCoveredInSingleRun = maxDistanceInSingleRun;
		m_maxCoinsInSingleRun = maxCoinsInSingleRun;
		m_maxGemsInSingleRun = maxGemsInSingleRun;
		m_maxScoreInSingleRun = maxScoreInSingleRun;
	}

	public float TotalDistanceCovered {get {return m_totalDistanceCovered;}}
	public int TotalCoinsCollected {get {return m_totalCoinsCollected;} set {m_totalCoinsCollected = value;}}
	public int TotalGemsCollected {get {return m_totalGemsCollected;} set {m_totalGemsCollected = value;}}
	public int SessionCount {get {return m_sessionCount;}}
	public float MaxDistanceCoveredInSingleRun {get {return m_maxDistanceCoveredInSingleRun;}}
	public int MaxCoinsInSingleRun {get {return m_maxCoinsInSingleRun;}}
	public int MaxGemsInSingleRun {get {return m_maxGemsInSingleRun;}}
	public float MaxScoreInSingleRun {get {return m_maxScoreInSingleRun;}}

	/// <summary>
	/// Folds a finished run into the totals: its coins go into the wallet, the bests rise to the run's
	/// values. Gems are not added here: they reach the gem wallet when picked up.
	/// </summary>
	public void AddSessionToCumulativeScore(SessionScore session)
	{
		m_totalDistanceCovered += session.DistanceCovered;
		m_totalCoinsCollected += session.CoinsCollected;
		m_sessionCount++;

		if (session.DistanceCovered > m_maxDistanceCoveredInSingleRun)
			m_maxDistanceCoveredInSingleRun = session.DistanceCovered;
		if (session.CoinsCollected > m_maxCoinsInSingleRun)
			m_maxCoinsInSingleRun = session.CoinsCollected;
		if (session.GemsCollected > m_maxGemsInSingleRun)
			m_maxGemsInSingleRun = session.GemsCollected;
		if (session.Score > m_maxScoreInSingleRun)
			m_maxScoreInSingleRun = session.Score;
	}
}
