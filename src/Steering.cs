using UnityEngine;

/// <summary>
/// The player's steering, from -1 (full left) to 1 (full right): the steer buttons with touch control
/// (PlayerPrefs "CONTROLSTATUS"), else the tilt of the device, scaled by the steer sensitivity.
/// </summary>
public class Steering
{
	public float CurrentSteering()
	{
		float input;
		if((ControlType)PlayerPrefs.GetInt("CONTROLSTATUS") == ControlType.kControlTouch)
		{
			input = UIInputsHandlerCheckpoint.steerValue;
		}
		else
		{
			input = Input.acceleration.x;
		}
		return Mathf.Clamp(input * ControlSystem.SharedInstance().SteerSensitivity, -1f, 1f);
	}
}
