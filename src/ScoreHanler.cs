/*
 * Shows a score on one label, starting at "0".
 */
using UnityEngine;

public class ScoreHanler : MonoBehaviour {
	
	public UILabel m_uilevel;
	
	void Start () {
		m_uilevel.text=""+0;
	}
	
	public void UpadteScore (long score) {
		// Pads to eight digits, so 42 shows as "00000042".
		m_uilevel.text=score.ToString("00000000");
	}
}
