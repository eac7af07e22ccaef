/*
 * Holds one friend entry's name label and photo; it has no behavior.
 */
using UnityEngine;

public class ChallengeFriend : MonoBehaviour
{
	
	public UILabel 			m_nameLabel;
	public PhotoTexture 	m_photoTexture;
	private int				index;

}
