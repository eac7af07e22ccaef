/*
 * Animates a power-up row's progress sprite toward the value given to SetProgress and sets its
 * cost and increase labels. Update moves fillAmount by at most Time.deltaTime per frame, so going
 * from 0 to 1 takes one second, and stops once the target is reached.
 */
using UnityEngine;

public class PowerUpCell : MonoBehaviour{
	
	private float 	m_updatedProgressValue 	=	0.0f;
	public UISprite m_progressBar;
	public UILabel 	m_costLabel;
	public UILabel	m_increaseByLabel;
	private bool b_updateBar				=	false;

	public void SetProgress(float progress){
		m_updatedProgressValue	=	progress;
		b_updateBar 			=	true;
		print("m_updatedProgressValue"+m_updatedProgressValue);
	}
	public void SetCost(string cost)
	{
		m_costLabel.text 		=	cost;
	}
	public void SetIncreaseBy(string incByTxt)
	{
		m_increaseByLabel.text 	=	incByTxt;
	}
	
	void Update(){
		if(b_updateBar && m_progressBar.fillAmount != m_updatedProgressValue){
			m_progressBar.fillAmount = Mathf.MoveTowards (m_progressBar.fillAmount, m_updatedProgressValue, Time.deltaTime);
			if(m_progressBar.fillAmount == m_updatedProgressValue){
				b_updateBar = false; 
			}
		}
	}
}
