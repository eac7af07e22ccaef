/*
 * Keeps the screen awake, uncaps the frame rate and unloads unused assets, then checks challenges
 * when the stored fetch flag is zero or absent.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour 
{

	void Start () 
	{

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = -1;
		Resources.UnloadUnusedAssets();

		int checkChallangesData = PlayerPrefs.GetInt("HasFetchedChallengeData", 0);

		if(checkChallangesData==0)
		{
			ChallengeFriendManager.SharedInstance().CheckForAcceptChallanges(true);
		}
			
	}		
}
