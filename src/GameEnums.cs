/*
 * Declares the game's shared enums and one struct; none has methods, so meaning comes only from
 * member values. Most enums number members implicitly from zero in declaration order, so inserting
 * or reordering a member changes every later value and any stored integer. Several enums fix
 * values explicitly, including Invalid sentinels at -1, codes offset by hundreds and power-of-two
 * flags. UnityEngine is imported for the Transform and GameObject fields of ElementData.
 */
using UnityEngine;

public enum ActionType
{
	kActionTypeGet,
	kActionTypeCollide,
	kActionTypePerform,
	kActionTypePlay,
	kActionTypeRun,
	kActionTypeUsePowerup,
	kActionTypeNearMiss,
	kActionTypePurchase,
	kActionTypeSpend,
	kActionTypeUseAll,
	kActionTypeDie,
	kActionTypeSurviveBomb,
	kActionTypeSurviveRocket
}

/// <summary>
/// Shares member names with Powerup but not all values: CoinMagnet is 2 here and 1 in Powerup, and
/// Armour is 4 here and 6 there, so casting one to the other through int pairs different names.
/// </summary>
public enum AddOn
{
	Invalid = -1,
	MegaCoins = 0,
	NearMiss = 1,
	CoinMagnet = 2,
	ScoreMultiplier = 3,
	Armour = 4,
	SaveMe = 5
}

/// <summary>
/// Same names and values as PowerState, from Invalid at -1 to Consumed at 3, so an int cast between
/// the two keeps the name.
/// </summary>
public enum AddOnState
{
	Invalid = -1,
	Started = 0,
	AboutToFinish = 1,
	Finished = 2,
	Consumed = 3
}

public enum AddOnType
{
	Consumable,
	TimeBased,
	DistanceBased
}

public enum AxisAlignmentMode
{
	None,
	Cardinal
}

public enum CapsuleDirection
{
	X,
	Y,
	Z
}

/// <summary>
/// Numbering starts at 1, so a default-initialised field holds 0, which matches no named member.
/// </summary>
public enum CheckPointState
{
	kCheckPointInProgress = 1,
	kCheckPointSuccess = 2,
	kCheckPointFail = 3
}

public enum ControlSystemNotificationType
{
	kCSNReserved,
	kCSNInsufficientCoins,
	kCSNInsufficientLevel,
	kCSNObjectiveFinished,
	kCSNScoreUpdate,
	kCSNHighScore,
	kCSNCoinSpent,
	kCSNLevelup,
	kCSNGemsSpent
}

public enum ControlType
{
	kControlAccelerometer,
	kControlTouch
}

public enum DamageType
{
	kDamageTypeHigh,
	kDamageTypeMedium,
	kDamageTypeLow,
	kDamageTypeNone,
	kDamageHeadon
}

public enum DefinitionRequirement
{
	Mandatory,
	Optional
}

public enum DisableRagdollMode
{
	Normal,
	Kill
}

/// <summary>
/// A struct, so assignment copies its five fields, while the Transform and GameObject fields still
/// point at the same objects; a default instance has null references and isCollectable false.
/// </summary>
public struct ElementData
{
	public Transform elemMarkerTransform;
	public GameObject pooledElemGO;
	public bool isCollectable;
	public GameObject elementChildGO;
	public CBoatInfo boatInfo;
}

public enum EnableRagdollMode
{
	Normal,
	Duplicate
}

public enum FbRequestType
{
	Login,
	TellAFriend,
	SubmitScore,
	PostScoreWithScreenShot,
	GetMyDetails,
	GetFriendsDetails,
	GetFriends
}

public enum FollowerState
{
	Invalid = -1,
	Normal = 0,
	UsingNitro = 1,
	JumpingStunt = 2,
	JumpingStuntToNormal = 3
}

public enum GUIAnchor
{
	LowerLeft,
	LowerRight,
	TopLeft,
	TopRight
}

/// <summary>
/// None is the last member, with value 13 rather than zero, so a default value is the first member,
/// not None.
/// </summary>
public enum GameEventType
{
	BRIRINEX,
	Crashed,
	NearMiss,
	Magnet,
	ScoreMultiplier,
	MegaCoins,
	Shield,
	Sonic,
	Nitro,
	Gem,
	OnObjectiveFinished,
	OnCheckPointFinished,
	HighScore,
	None
}

public enum GameMode
{
	kGameModeEndless,
	kGameModeCheckPoint,
	kGameModeChallenge,
	kGameModeAIRacing
}

public enum InGameButton
{
	kInGameButtonNitro,
	kInGameButtonArmour
}

public enum LyingOrientation
{
	Supine,
	Prone
}

public enum MimicPropagationMode
{
	Self,
	Hierarchy
}

public enum MimicTransformationMode
{
	LocalRotation,
	WorldPositionAndRotation
}

public enum MouseState
{
	None,
	LeftButtonDown,
	LeftButtonHeld,
	RightButtonDown,
	RightButtonHeld
}

/// <summary>
/// Values 1 to 3 rise with complexity; as with CheckPointState, 0 is unnamed.
/// </summary>
public enum ObjectiveComplexity
{
	kObjectiveComplexitySimple = 1,
	kObjectiveComplexityMedium = 2,
	kObjectiveComplexityComplex = 3
}

public enum ObjectiveState
{
	kObjectiveStateYetToStart,
	kObjectiveStateInProgress,
	kObjectiveStateFinished
}

public enum PowerState
{
	Invalid = -1,
	Started = 0,
	AboutToFinish = 1,
	Finished = 2,
	Consumed = 3
}

public enum Powerup
{
	Invalid = -1,
	MegaCoins = 0,
	CoinMagnet = 1,
	Nitro = 2,
	ScoreMultiplier = 3,
	Headstart = 4,
	SonicPulse = 5,
	Armour = 6,
	SaveMe = 7,
	NearMiss = 8
}

public enum PowerupState
{
	kPowerupStarted,
	kPowerupAboutToFinish,
	kPowerupFinished,
	kPowerupUpdated
}

public enum PowerupType
{
	kPowerupNitro
}

public enum RemoveRagdollMode
{
	RemoveCollidersAndRigidbodies,
	RetainColliders,
	RetainCollidersAndRigidbodies
}

public enum RigidbodyMode
{
	NotKinematic,
	Kinematic
}

public enum ScoreUpdateType
{
	kScoreUpdateTypeNormal,
	kScoreUpdateTypeHighScore,
	kScoreUpdateTypeTotalCoinsChanged,
	kScoreUpdateTypeTotalGemsChanged,
	kScoreUpdateTypeLevelup
}

public enum ShapeType
{
	None,
	Box,
	Capsule,
	Sphere
}

public enum SymmetryMode
{
	Normal,
	MatchScale
}

public enum UINotificationType
{
	ScoringContentsChanged,
	TotalCoinsValueChanged,
	HighScore,
	Levelup,
	Objective,
	Error,
	InsufficientBalance
}

public enum UpgradeType
{
	kUpgradeSpeed,
	kUpgradeAcceleration,
	kUpgradeHandling,
	kUpgradeHealth
}

public enum VectorComparisonMode
{
	Dot,
	Angle
}

public enum VectorInterpolationMode
{
	Lerp,
	Slerp
}

public enum eAdsType
{
	Invalid,
	Vserv,
	PlayHaven,
	Chartboost,
	InMobi,
	AdMob
}

public enum eChallengeGameState
{
	eChallengeGameState_None,
	eChallengeGameState_Pending,
	eChallengeGameState_Over,
	eChallengeGameState_UnKnown
}

public enum eChallengeMode
{
	eChallengeMode_Send,
	eChallengeMode_Accept,
	eChallengeMode_UnKnown
}

public enum eFlurryEvents
{
	HomeViews,
	HomeTapEndless,
	HomeTapChallenge,
	HomeTapCheckpoint,
	HomeTapCoinsStore,
	HomeTapGemsStore,
	HomeTapJetSkiStore,
	HomeTapPowerUpStore,
	HomeTapGifts,
	HomeTapObjectives,
	HomeTapMoreGames,
	HomeTapFacebookChallenge,
	HomeTapLeaderboard,
	HomeTapProfile,
	HomeTapOptions,
	PlayerCrashvsChunk,
	DeviceInfo,
	DeviceFPS,
	PurchaseGemPack,
	PurchaseCoinPack,
	LevelvsDay,
	LevelvsCoins,
	LevelvsGems,
	LevelvsDistance,
	LevelvsScore,
	LevelvsShares,
	LevelvsEndlessGames,
	LevelvsCheckPointGames,
	LevelvsChallengeGames,
	LevelInfo,
	ObjectiveBreakUp,
	PowerUpMagnet,
	PowerUpScoreMultiplier,
	PowerUpMegaCoin,
	PowerUpBonus,
	PowerUpSaveMe,
	ProfileScreenStats,
	ProfileScreenAchievement,
	FacebookChallenge,
	LeaderboardViews,
	FacebookLoginBonusClicks,
	FacebookLoginSuccess,
	SubmitScore,
	WatchTrailerClicks,
	OptionsScreenAudio,
	OptionsScreenSensitivity,
	OptionsScreenQuality,
	OptionsScreenControls,
	OptionsScreenTaponSupport,
	CheckPoint
}

public enum eGameState
{
	GameLaunched,
	Homescreen,
	GameStarted,
	ResultScreen
}

public enum eLastGameState
{
	eLastGameState_UnKnown,
	eLastGameState_Won,
	eLastGameState_Lost,
	eLastGameState_Draw
}

public enum eProductType
{
	Consumable,
	NonConsumable
}

/// <summary>
/// Each member after UnKnown has a distinct single bit, from 1 to 4096. For example, Bench |
/// BusStop gives 48, and a bitwise AND of that with 16 recovers Bench; UnKnown at 0 carries no bit.
/// </summary>
public enum ePropType
{
	ePropType_UnKnown = 0,
	ePropType_AdBaloon = 1,
	ePropType_AdBoard_01 = 2,
	ePropType_AdBoard_02 = 4,
	ePropType_AdBoard_03 = 8,
	ePropType_Bench = 16,
	ePropType_BusStop = 32,
	ePropType_Generator = 64,
	ePropType_GiantWheel = 128,
	ePropType_HeliumBaloon = 256,
	ePropType_HeliumShip = 512,
	ePropType_LightPole = 1024,
	ePropType_TreePot = 2048,
	ePropType_Umbrella = 4096
}

public enum ePurchaseState
{
	Failed,
	Successfull
}

/// <summary>
/// Explicit codes in the 100 range; declaration order is not numeric order, since AdsConfiguration
/// 103 follows SetLeaderboard 104.
/// </summary>
public enum eRequestMessageType
{
	GetLeaderboard = 101,
	SetLeaderboard = 104,
	AdsConfiguration = 103,
	GetDailyLeaderBoard = 107,
	SponsorConfiguration = 110,
	NewSponsorConfiguration = 112
}

/// <summary>
/// Each response code is its namesake request code plus 100, for example GetLeaderboard 101 and
/// 201.
/// </summary>
public enum eResponseMessageType
{
	GetLeaderboard = 201,
	SetLeaderboard = 204,
	AdsConfiguration = 203
}

/// <summary>
/// Status codes sit in the 300 range, apart from the 100 and 200 message codes, so no status equals
/// a message type value.
/// </summary>
public enum eResponseStatus
{
	Success = 301,
	Failure = 302,
	FailedToConnect = 320
}

