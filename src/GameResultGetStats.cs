using UnityEngine;

/// <summary>
/// Endless result screen: the run's score, coins and distance count up from zero on
/// Time.realtimeSinceStartup, as the checkpoint result screen's figures do, so the paused game does
/// not hold them.
/// </summary>
public class GameResultGetStats : MonoBehaviour {

	public UILabel		uilbl_Score;
	public UILabel		uilbl_Coins;
	public UILabel		uilbl_Distance;

	private float oldTimeSinceStart;
	private float time;

	private long score;
	private int coins;
	private int distance;

	void OnEnable() {

		time = 0;
		oldTimeSinceStart = Time.realtimeSinceStartup;

		ControlSystem sys = ControlSystem.SharedInstance();
		score		= sys.GetSessionScore();
		coins		= sys.GetSessionCoins();
		distance	= sys.GetSessionDistanceCovered();
	}

	void Update() {

		time += Time.realtimeSinceStartup - oldTimeSinceStart;
		oldTimeSinceStart = Time.realtimeSinceStartup;

		uilbl_Score.text	= LerpNumber(score).ToString();
		uilbl_Coins.text	= LerpNumber(coins).ToString();
		uilbl_Distance.text	= LerpNumber(distance).ToString();
	}

	long LerpNumber(long number, float multiplier = 1.3f) {

		// Lerp clamps t to 0..1, so the figure reaches its value after about 0.77 s and stays.
		return (long)Mathf.Lerp(0, number, time*multiplier);
	}
}
