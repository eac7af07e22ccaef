/*
 * Holds tag and name strings and layer numbers in one place, so other code can refer to them by
 * name instead of repeating literals. Because they are const, they can be read without any
 * instance of the component.
 */
using UnityEngine;

public class Tags : MonoBehaviour {
	
	public const string cChunkType = "ChunkType";
	public const string cChunkEnterTrigger = "ChunkEnterTrigger";
	public const string cChunkSpawnTrigger = "ChunkSpawnTrigger";
	public const string cChunkExitTrigger = "ChunkExitTrigger";
	public const string cWall = "Wall";
	public const string cHeliAvoidEnterTrigger = "HeliAvoidEnterTrigger";
	public const string cHeliAvoidExitTrigger = "HeliAvoidExitTrigger";
	/// <summary>
	/// These four obstacle values match the damage names CS_HealthHandler uses as config keys in
	/// its DamageType mapping.
	/// </summary>
	public const string cHighDamageObstacle = "HighDamage";
	public const string cMediumDamageObstacle = "MediumDamage";
	public const string cLowDamageObstacle = "LowDamage";
	public const string cNoDamageObstacle = "NoDamage";
	
	public const string cPlayer = "Player";
	/// <summary>
	/// Layer constants are plain layer indices, which Unity limits to 0 through 31, not bit masks;
	/// the mask for one of them would be 1 &lt;&lt; value.
	/// </summary>
	public const int cDefaultLayer = 0;
	public const int cChunksLayer = 8;
	public const int cObstacleLayer = 9;
	public const int cAddonLayer = 10;
	public const int cInvincibleLayer = 11;
	public const int cCollectableLayer = 12;
	public const int cBombLayer = 18;
	public const string cMegaCoin = "MegaCoins";
	public const string cScoreMultiplier = "ScoreMultiplier";
	public const string cCoinMagnet = "CoinMagnet";
	public const string cNearMiss = "NearMiss";
	public const string cCoin = "Coin";
	public const string cChildCoin = "ChildCoin";
	public const string cGem = "Gem";
	public const string cJumpTrigger = "JumpTrigger";
	public const string cJump = "Jump";
	public const string cAIBoat = "AIBoat";
	public const string cInGameUIController = "InGameUIController";
	public const string cPolicePatrol = "PolicePatrol";
	
	
}
