/*
 * When the saved control type is touch, shows the on-screen steering buttons and lays out the four
 * control buttons; otherwise it hides steering. Each frame it turns the steering buttons' pressed
 * state into a shared static steer value of -1, 0 or 1, with left taking priority over right.
 */
using UnityEngine;

public class UIInputsHandlerCheckpoint : MonoBehaviour 
{	
	
	public RepeatButton repeatBtn_SteerLeft;
	public RepeatButton repeatBtn_SteerRight;

	public GameObject btn_Brake;
	public GameObject btn_Accel;

	private ControlType curControlType;
	public static float steerValue;

	void Start()
	{

		curControlType = (ControlType)PlayerPrefs.GetInt("CONTROLSTATUS");

		if(curControlType==ControlType.kControlTouch)
		{
			repeatBtn_SteerLeft.gameObject.SetActive(true);
			repeatBtn_SteerRight.gameObject.SetActive(true);

			float screenRatio = (float)Screen.width/(float)Screen.height;

			// Aspect ratios strictly between 1.3 and 1.5 (1024x768 gives 1.333) also move the
			// steer buttons and put accel at 400; other ratios keep the steer positions and put
			// accel at 440.
			if(screenRatio > 1.3f && screenRatio < 1.5f)
			{
				repeatBtn_SteerLeft.transform.localPosition = new Vector3(-400f,repeatBtn_SteerLeft.transform.localPosition.y,0f);
				repeatBtn_SteerRight.transform.localPosition = new Vector3(-200f,repeatBtn_SteerRight.transform.localPosition.y,0f);

				btn_Brake.transform.localPosition = new Vector3(200f,btn_Brake.transform.localPosition.y,0f);
				btn_Accel.transform.localPosition = new Vector3(400f,btn_Accel.transform.localPosition.y,0f);

			}
			else
			{
				btn_Brake.transform.localPosition = new Vector3(200f,btn_Brake.transform.localPosition.y,0f);
				btn_Accel.transform.localPosition = new Vector3(440f,btn_Accel.transform.localPosition.y,0f);
			}
			
		}
		else
		{
			repeatBtn_SteerLeft.gameObject.SetActive(false);
			repeatBtn_SteerRight.gameObject.SetActive(false);
		}
	}

	void Update () 
	{
		if(repeatBtn_SteerLeft.IsPressed)
		{
			steerValue = -1f;
		}
		else if(repeatBtn_SteerRight.IsPressed)
		{
			steerValue = 1f;
		}
		else
		{
			steerValue = 0f;
		}	

	}

}
