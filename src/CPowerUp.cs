using UnityEngine;

/// <summary>
/// An add-on pick-up (tag MegaCoins, ScoreMultiplier or CoinMagnet, layer 10) standing on a chunk's
/// power-up marker; the jet ski hides it when it takes it.
/// </summary>
public class CPowerUp : MonoBehaviour
{
	public void Reset()
	{
		gameObject.SetActive(true);
	}
}
