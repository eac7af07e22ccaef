/*
 * Flashes four corner overlay textures when a health update reports damage. Start caches the
 * TweenAlpha on each texture's object, moves the textures to the four screen corners through the
 * UI camera, then hides them. While enabled, the component listens to
 * CS_HealthHandler.OnHealthUpdate. When the reported health is non-negative and differs from the
 * health upgrade's current value, it restarts all four alpha tweens from their beginning.
 * Completion of the right-bottom tween hides the four objects again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BloodDamageEffect : MonoBehaviour 
{
	public UITexture m_leftTop;
	public UITexture m_leftBottom;
	public UITexture m_rightTop;
	public UITexture m_rightBottom;
	
	private TweenAlpha m_leftTopTweenAlpha;
	private TweenAlpha m_leftBottomTweenAlpha;
	private TweenAlpha m_rightTopTweenAlpha;
	private TweenAlpha m_rightBottomTweenAlpha;
	
	private void Start()
	{	
    	m_leftTopTweenAlpha = m_leftTop.gameObject.GetComponent<TweenAlpha>();
		m_leftBottomTweenAlpha = m_leftBottom.gameObject.GetComponent<TweenAlpha>();
		m_rightTopTweenAlpha = m_rightTop.gameObject.GetComponent<TweenAlpha>();
		m_rightBottomTweenAlpha = m_rightBottom.gameObject.GetComponent<TweenAlpha>();
		
		// With no UICamera in the scene, FindObjectOfType returns null and this line throws.
		Camera camera = GameObject.FindObjectOfType<UICamera> ().gameObject.camera;
		
		//Blood Effect Positions
		Vector3 cameraPos = new Vector3();
		// Screen point (0,0) is the bottom-left corner; only x and y are copied, so each texture
		// keeps its own z.
		cameraPos = camera.ScreenToWorldPoint(new Vector3(0,0,camera.nearClipPlane));
		m_leftBottomTweenAlpha.gameObject.transform.position = new Vector3(cameraPos.x,cameraPos.y, m_leftBottomTweenAlpha.gameObject.transform.position.z);
		
		cameraPos = camera.ScreenToWorldPoint(new Vector3(0,Screen.height,camera.nearClipPlane));
		m_leftTopTweenAlpha.gameObject.transform.position = new Vector3(cameraPos.x,cameraPos.y, m_leftTopTweenAlpha.gameObject.transform.position.z);
		
		cameraPos = camera.ScreenToWorldPoint(new Vector3(Screen.width,0,camera.nearClipPlane));
		m_rightBottomTweenAlpha.gameObject.transform.position = new Vector3(cameraPos.x,cameraPos.y, m_rightBottomTweenAlpha.gameObject.transform.position.z);
		
		cameraPos = camera.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,camera.nearClipPlane));
		m_rightTopTweenAlpha.gameObject.transform.position = new Vector3(cameraPos.x,cameraPos.y, m_rightTopTweenAlpha.gameObject.transform.position.z);

		SetactiveGameObjects(false);	
	}

    private void OnEnable()
    {
        // Removing in OnDisable with a new delegate of the same method still works, since
        // delegates compare by target and method.
        CS_HealthHandler.OnHealthUpdate += new CS_HealthHandler.healthNotification(HealthSystemNotification);
		StopAnimations();
    }

    private void OnDisable()
    {
        CS_HealthHandler.OnHealthUpdate -= new CS_HealthHandler.healthNotification(HealthSystemNotification);
   		StopAnimations();
    }		
	
	public void HealthSystemNotification( Dictionary<string, object> userInfo ) 
	{
		// Convert.ToDecimal accepts any boxed numeric type; the int cast truncates, so 7.9 becomes
		// 7.
		int currentHealth = (int)System.Convert.ToDecimal( userInfo[ "CurrentHealth"] );
		Debug.Log("calling this +++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++life   = "+currentHealth);
		int maxHealth     = Mathf.RoundToInt (ControlSystem.SharedInstance().GetJetSkiUpgradeCurrentValue(UpgradeType.kUpgradeHealth));
		
		// A report equal to the maximum, such as after a refill, shows no flash.
		if( maxHealth == currentHealth)
		{
			return;	
		}
		
		// Zero health still flashes; negative values are ignored.
		if (currentHealth >= 0)
		{
			PlayBloodDamageAnimation();
		}
	}
	
	private void Update()
	{
	}
	
	
	private void StopAnimations()
	{	
		m_leftTop.enabled = false;
		m_leftBottom.enabled = false;
		m_rightTop.enabled = false;
		m_rightBottom.enabled = false;
	}
	
	private void PlayBloodDamageAnimation()
	{
		ResetAllAnimations();
		m_leftBottomTweenAlpha.PlayForward();
		m_leftTopTweenAlpha.PlayForward();
		m_rightTopTweenAlpha.PlayForward();
		m_rightBottomTweenAlpha.PlayForward();
		// ResetAllAnimations clears this list first, so repeated hits leave a single completion
		// callback.
		m_rightBottomTweenAlpha.onFinished.Add(new EventDelegate(this,"OnAnimationCompleted"));
	}
	
	public void OnAnimationCompleted()
	{
		SetactiveGameObjects(false);
	}
	
	public void ResetAllAnimations()
	{
		SetactiveGameObjects(true);
		m_rightBottomTweenAlpha.onFinished.Clear();
		m_leftTopTweenAlpha.ResetToBeginning();
		m_leftBottomTweenAlpha.ResetToBeginning();
		m_rightTopTweenAlpha.ResetToBeginning();
		m_rightBottomTweenAlpha.ResetToBeginning();
	}
	
	private void SetactiveGameObjects(bool active)
	{
		m_leftTop.gameObject.SetActive(active);
		m_leftBottom.gameObject.SetActive(active);
		m_rightTop.gameObject.SetActive(active);
		m_rightBottom.gameObject.SetActive(active);
		
		// The textures are re-enabled even when hiding, undoing StopAnimations.
		m_leftTop.enabled = true;
		m_leftBottom.enabled = true;
		m_rightTop.enabled = true;
		m_rightBottom.enabled = true;
	}
}
