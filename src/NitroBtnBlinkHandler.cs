/*
 * Watches the nitro button and its fill sprite every frame and reacts only to changes between
 * frames. A rising fill dims the sprite, a falling fill brightens it, and the button going from
 * disabled to enabled starts a coroutine that flashes the sprite. The Old fields hold last frame's
 * readings, and a GameController reset rewrites them along with the colour.
 */
using UnityEngine;
using System.Collections;

public class NitroBtnBlinkHandler : MonoBehaviour {
    
	//Nitro button for blinking status
	public UIButton nitroBtn;
	public UISprite nitroFillSprite;

	private bool nitroBtnOldState = false;
	private bool nitroBtnCurState = false;

	private float nitroCurFillStatus = 0f;
	private float nitroOldFillStatus = 0f;
	private bool  isNitroFillingUp = false;
	private bool  isNitroFillingOldStatus = false;

	void Start () {
        // Seeding old and current from the live values means the first Update sees no change and
        // starts no blink.
        nitroBtnCurState = nitroBtnOldState = nitroBtn.isEnabled;
        nitroCurFillStatus = nitroOldFillStatus = nitroFillSprite.fillAmount;

        GameController.OnGameReset += new GameController.GameResetHandler(onGameReset);
	}
    void OnDestroy()
    {
        // A new delegate still removes the one added in Start, because C# delegates compare equal
        // by target and method.
        GameController.OnGameReset -= new GameController.GameResetHandler(onGameReset);
    }
    void onGameReset()
    {
        nitroBtnCurState = nitroBtnOldState = true;
		nitroCurFillStatus = nitroOldFillStatus = 1f;
        nitroFillSprite.color = new Color(1f,1f,1f,1f);
    }
	// Update is called once per frame
	void Update () {
		
		nitroBtnCurState = nitroBtn.isEnabled;
		nitroCurFillStatus = nitroFillSprite.fillAmount;

		float deltaFillStatus = nitroCurFillStatus - nitroOldFillStatus;
		if( nitroCurFillStatus != nitroOldFillStatus ){
			// Reached only when the fill changed, so a zero delta never lands here; 0.4 to 0.5
			// marks filling up.
			isNitroFillingUp = (deltaFillStatus >= 0)? true:false;
			nitroOldFillStatus = nitroCurFillStatus;
		}

		if( isNitroFillingUp != isNitroFillingOldStatus ) {
			if( isNitroFillingUp ){ //It's chargin, make sprite dim
				nitroFillSprite.color = new Color(0.7f, 0.7f, 0.7f, 0.4f);
			}else{
				nitroFillSprite.color = new Color(1f,1f,1f,0.7f);
			}
			isNitroFillingOldStatus = isNitroFillingUp;
		}//End of If

		//Check if button status changed
		if( nitroBtnCurState != nitroBtnOldState
			) {
			if(nitroBtnCurState){ //Just turned to able
				StartCoroutine( BlinkNitroButton(10) );
			}
			nitroBtnOldState = nitroBtnCurState;
		}//end of If
	}//eof Update()

	/// <summary>
	/// Runs numBlinks+1 steps of delay each; for 10, steps 0,2,4,6,8 hide the sprite and
	/// 1,3,5,7,9,10 show it, ending fully visible after 1.1 s.
	/// </summary>
	IEnumerator BlinkNitroButton(int numBlinks, float delay = 0.1f)
	{
		int i;
		for (i = 0; i <= numBlinks; ++i)
		{

			if( i%2 == 0 && i != numBlinks ){
				nitroFillSprite.color = new Color(1f,1f,1f,0f);
			}
			else{
				nitroFillSprite.color = new Color(1f,1f,1f,1f);
			}
			yield return new WaitForSeconds(delay);
		}
	}//end of BlinkNitroButton


}//eof class
