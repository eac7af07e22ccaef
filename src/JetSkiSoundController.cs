using UnityEngine;

/// <summary>
/// The engine sounds of the jet ski.
/// </summary>
public class JetSkiSoundController : MonoBehaviour
{
	public void MuteAllBikeSound(bool mute)
	{
		foreach(AudioSource source in GetComponentsInChildren<AudioSource>())
		{
			source.mute = mute;
		}
	}
}
