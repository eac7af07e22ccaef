using UnityEngine;

/// <summary>
/// Range limits only the Inspector slider; values set from code can fall outside zero to one.
/// </summary>
[System.Serializable]
public class AudioManagerSettings 
{
    // Background music volume.
    [Range(0,1)]
    public float m_MusicVolume;

    // Sound effects volume.
    [Range(0,1)]
    public float m_SoundEffectsVolume;

    // Fade in curve.
    public AnimationCurve m_MusicFadeInCurve;

    // Fade out curve.
    public AnimationCurve m_MusicFadeOutCurve;
}
