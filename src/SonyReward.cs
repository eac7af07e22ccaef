/*
 * When the reward button is clicked, stores a PlayerPrefs flag and sets the coin total to the
 * lifetime total plus m_rewardCoins (100 by default). It then hides this object and instantiates a
 * prefab loaded from Resources.
 */
using UnityEngine;

public class SonyReward : MonoBehaviour
{
	public GameObject	m_rewardCoinsBtn;
	public int 			m_rewardCoins =	100;
	private GameObject 	m_specialEffect;
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get (m_rewardCoinsBtn).onClick += OnRewardOK;			
			
	}
	void OnRewardOK(GameObject button){
		

		PlayerPrefs.SetInt("doneWithSonyAd",1);
		ControlSystem controlSys = ControlSystem.SharedInstance();
		int currentTotalCoins = controlSys.GetTotalCoinsInLifetime() + m_rewardCoins;
		controlSys.SetTotalCoins(currentTotalCoins);
		gameObject.SetActive(false);
		Instantiate(Resources.Load("HappyNewYearUI",typeof(GameObject)));
	}
	void OnDestroy(){
		
	}
}
