/*
 * On click, switches ControlSystem to challenge mode and loads the ChunkTestBed scene.
 */
using UnityEngine;
namespace UIConstants
{
	public class PlayChallangeButtonHandler : UIPageBase
	{
		void OnClick ()
		{
			ControlSystem.SharedInstance().Mode = GameMode.kGameModeChallenge;
			SceneLoader.LoadScene("ChunkTestBed");
		}
	}

}
