using UnityEngine;

/// <summary>
/// One side of the pre-race challenge page: the player's name, photo, play state and score.
/// </summary>
public class SendChallengeCell : MonoBehaviour
{
	public UILabel m_nameLabel;
	public PhotoTexture m_photoTexture;
	public UILabel m_playLabel;
	public UILabel m_scoreLabel;
}
