using UnityEngine;

/// <summary>
/// One side of the challenge result page: the player's name, photo and score.
/// </summary>
public class ChallengeResultCell : MonoBehaviour
{
	public UILabel m_nameLabel;
	public PhotoTexture m_photoTexture;
	public UILabel m_scoreLabel;
}
