using UnityEngine;
using System.Collections;

/// <summary>
/// On "JetSkiCrashHandler": when the player dies the crash plays in slow motion for a while of real
/// time, then the run's end opens: the objectives summary in endless mode, else the result screen.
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
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeEndless)
		{
			InGameUIController.SharedInstance().m_completePanelRef.gameObject.SetActive(true);
		}
		else
		{
			GameResultMenuHandler.I.ShowResultScreen();
		}
	}
}
