using UnityEngine;
using System.Collections;
using UIConstants;

/// <summary>
/// On "JetSkiCrashHandler": when the player dies the crash plays in slow motion for a while of real
/// time, then the run's end opens: the objectives summary in endless mode, the result screen else. A
/// challenge race ends in the menu's challenge result page, with the run's score taken into the
/// challenge.
/// </summary>
public class CrashSceneController : MonoBehaviour
{
	public float m_crashTime = 2.0f;

	public void OnCrash(Collision collision)
	{
		InGameUIController.SharedInstance().HideAllInGameNotifications();
		StartCoroutine(ShowRunEnd(Time.realtimeSinceStartup + m_crashTime));
	}

	IEnumerator ShowRunEnd(float showAt)
	{
		while(Time.realtimeSinceStartup < showAt)
		{
			yield return null;
		}
		Time.timeScale = 1;
		GameMode mode = ControlSystem.SharedInstance().Mode;
		if(mode == GameMode.kGameModeEndless)
		{
			InGameUIController.SharedInstance().m_completePanelRef.gameObject.SetActive(true);
		}
		else if(mode == GameMode.kGameModeChallenge)
		{
			ChallengeFriendManager.SharedInstance().SyncWithGameStats();
			PlayerPrefs.SetInt("StartWithPage", (int)UIPageBase.eMenuStates.MS_FACEBOOKSENTCHALLENGERESULT_PAGE);
			SceneLoader.LoadScene("UI");
		}
		else
		{
			GameResultMenuHandler.I.ShowResultScreen();
		}
	}
}
