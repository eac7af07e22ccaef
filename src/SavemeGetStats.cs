/*
 * Shows the lifetime gem total, which OnEnable reads once from ControlSystem, in a label that
 * Update rewrites every frame. Update also adds up elapsed time from Time.realtimeSinceStartup, so
 * the time advances even while timeScale is zero. LerpNumber scales a value from 0 up to its full
 * amount by that time and reaches it after about 0.77 s at the default multiplier of 1.3.
 */
using UnityEngine;

public class SavemeGetStats : MonoBehaviour 
{
    public UILabel              uilbl_gemsCount;
    
    float       timeSinceStart;
    float       oldTimeSinceStart;
    float       myDeltaTime;
    float       time;
    
    int gemsCount;

	// Use this for initialization

	void OnEnable () 
	{
        time            = 0f;
        myDeltaTime     = 0f;
        timeSinceStart  = oldTimeSinceStart = Time.realtimeSinceStartup;
        
        gemsCount       = ControlSystem.SharedInstance().GetTotalGemsInLifetime();

    }
		
	// Update is called once per frame
	void Update () 
	{
        timeSinceStart  = Time.realtimeSinceStartup;
        myDeltaTime     = timeSinceStart - oldTimeSinceStart;
        
        uilbl_gemsCount.text    = gemsCount.ToString();
        
        time                    +=  myDeltaTime;
        oldTimeSinceStart       = timeSinceStart;
	}

    int LerpNumber(int number, float multiplier = 1.3f)
    {
        return (int) Mathf.Lerp(0,number,time*multiplier);
    }
}
