/*
 * Restarts an alpha tween from its beginning whenever the object is enabled or the game reset
 * event fires, subscribing to that event only while enabled.
 */
using UnityEngine;

public class UIInputsBlinkHandler : MonoBehaviour 
{
	
	public TweenAlpha tweenAlpha_UIInputs;

	void OnEnable()
	{
		GameController.OnGameReset += onReset;

		tweenAlpha_UIInputs.ResetToBeginning();
		tweenAlpha_UIInputs.PlayForward();
	}

	void OnDisable()
	{
		GameController.OnGameReset -= onReset;
	}

	void onReset()
	{
		tweenAlpha_UIInputs.ResetToBeginning();
		tweenAlpha_UIInputs.PlayForward();		
	}

	void Update()
	{
		
	}
}
