/// <summary>
/// Holds the string constants used as Flurry event names and as parameter texts inside the
/// dictionaries sent with them. Event names reach Flurry through
/// FlurryInterface.GetEventNameFromEvent or are passed directly to LogEventWithEventName and
/// LogEventWithParameters, and the checkpoint name is built by appending a number. Because each
/// value is const, it is compiled into the code that uses it. Flurry groups events by their name
/// text, so changing a value starts a separate event series rather than renaming the old one.
/// </summary>
public class FlurryKeys{

    //Enum Keys Strings
    public const string cEventParameterName_Level = "Level";
    /// <summary>
    /// Several constants here and below hold the same text, such as the three equal to "Friends"
    /// and the two equal to "Package Name"; if two equal texts were used as keys in one dictionary,
    /// Dictionary.Add would throw.
    /// </summary>
    public const string cEventParameterName_Coins = "coins";
    public const string cEventParameterName_Gems = "Gems";
    public const string cEventParameterName_On = "ON";
    public const string cEventParameterName_OFF = "OFF";
    public const string cEventParameterName_FacebookPage_Home = "Friends";
    public const string cEventParameterName_FacebookPage_Rank = "Rank";
    public const string cEventParameterName_status = "Status";
    public const string EventParameterName_Distance = "Distance";
    public const string cParameterNamee_LevelvsShares_Twiiter = "Twitter";
    public const string cParameterNamee_LevelvsShares_Facebook = "Facebook";
    public const string cParameterNamee__SubmitScore_Global ="Gloabl";
    public const string cParameterName__SubmitScore_Friends = "Friends";


    /// <summary>
    /// The fourteen names from here through Home Tap Options are returned by the Home cases of
    /// GetEventNameFromEvent.
    /// </summary>
    public const string cEventName_HomeViews = "Home: Views";
    public const string cEventName_HomeTapEndless = "Home:Tap Endless";
    public const string cEventName_HomeTapChallenge = "Home: Tap Challenge";
    public const string cEventName_HomeTapCheckpoint = "Home: Tap Checkpoint";
    public const string cEventName_HomeTapCoinsStore = "Home: Tap Coins Store";
    public const string cEventName_HomeTapGemsStore = "Home: Tap Gems Store";
    public const string cEventName_HomeTapJetSkiStore = "Home: Tap JetSki Store";
    public const string cEventName_HomeTapPowerUpStore = "Home: Tap PowerUp Store";
    public const string cEventName_HomeTapGifts = "Home: TapGifts";
    public const string cEventName_HomeTapMoreGames = "Home: Tap More Games";
    public const string cEventName_HomeTapFacebookChallenge = "Home: Tap Facebook Challenge";
    public const string cEventName_HomeTapLeaderboard = "Home: Tap Leaderboard";
    public const string cEventName_HomeTapProfile = "Home: Tap Profile";
    public const string cEventName_HomeTapOptions = "Home: Home Tap Options";
    public const string cEventName_HomeTapObjectives = "Home: Home Tap Objectives";

    public const string cEventName_PlayerCrashvsChunk = "Player Crash vs Chunk";
    public const string cEventParameterName_PlayerCrashvsChunk_Chunk = "Chunk";

    /// <summary>
    /// The event name and the three keys that LogDeviceInfo fills with the device model, resolution
    /// and operating system.
    /// </summary>
    public const string cEventName_DeviceInfo = "Device Info";
    public const string cEventParameterName_DeviceInfo_DeviceName = "DeviceName";
    public const string cEventParameterName_DeviceInfo_DeviceResolution = "DeviceResolution";
    public const string cEventParameterName_DeviceInfo_DeviceOS = "OS";

    /// <summary>
    /// LogDeviceFPS sends this name, with the frame rate band as its parameter key.
    /// </summary>
    public const string cEventName_DeviceFPS = "Device FPS";
    public const string cEventParameterName_DeviceFPS_Range = "Range";

    /// <summary>
    /// Both purchase events use the same parameter key text, each in its own event's dictionary.
    /// </summary>
    public const string cEventName_PurchaseGemPack = "Purchase Gem Pack";
    public const string cEventParameterName_PurchaseGemPack_Name = "Package Name";

    public const string cEventName_PurchaseCoinPack = "Purchase Coin Pack";
    public const string cEventParameterName_PurchaseCoinPack_Name = "Package Name";

    /// <summary>
    /// Level-based event names; the last two are returned for LevelvsCheckPointGames and
    /// LevelvsChallengeGames, whose constant names do not follow the LevelvsX pattern.
    /// </summary>
    public const string cEventName_LevelvsDay = "Level vs. Day";
    public const string cEventName_LevelvsCoins = "Level vs. Coins";
    public const string cEventName_LevelvsGems = "Level vs. Gems";
    public const string cEventName_LevelvsDistance = "Level vs. Distance";
    public const string cEventName_LevelvsScore = "Level vs. Score";
    public const string cEventName_LevelvsShares = "Level vs. Shares";
    public const string cEventName_LevelvsEndlessGames = "Level vs. EndlessGames";
    public const string cEventName_CheckPoint_Name = "Level vs.CheckPoint";
    public const string cEventName_Challenge_Name = "Level vs. Challenge";

    public const string cEventName_ObjectiveBreakUp = "ObjectiveBreakUp";
    public const string cEventParameterName_ObjectiveTitle = "ObjectiveTitle";

    /// <summary>
    /// One name per power-up, each returned by the matching PowerUp case.
    /// </summary>
    public const string cEventName_PowerUpMagnet = "PowerUpMagnet";
    public const string cEventName_PowerUpScoreMultiplier = "PowerUpScoreMultiplier";
    public const string cEventName_PowerUpMegaCoin = "PowerUpMegaCoin";
    public const string cEventName_PowerUpBonus = "PowerUpBonus";
    public const string cEventName_PowerUpSaveMe = "PowerUpSaveMe";

    public const string cEventName_ProfileScreenStats = "Profile: Screen Stats";
    public const string cEventName_ProfileScreenAchievement = "Profile: Screen Achievement";


    /// <summary>
    /// The Facebook challenge event name, followed by parameter texts for it.
    /// </summary>
    public const string cEventName_FacebookChallenge = "Facebook Challenge";
    public const string cEventParameterName_FacebookChallenge_ChallengeTpe = "Challenge";
    public const string cEventParameterName_FacebookChallenge_Accept = "Accept";
    public const string cEventParameterName_FacebookChallenge_Send = "Send";

    /// <summary>
    /// Returned by the LeaderboardViews case, followed by parameter texts for leaderboard views.
    /// </summary>
    public const string cEventName_LeaderboardViews = "Leaderboard Views";
    public const string cEventParameterName_Leaderboard_Friends = "Friends";
    public const string cEventParameterName_Leaderboard_Global = "Global";
    public const string cEventParameterName_Leaderboard_views = "Views";


    public const string cEventName_FacebookLoginBonusClicks = "FacebookLogin Bonus Clicks";

    public const string cEventName_FacebookLoginSuccess = "Facebook Login Success";

    public const string cEventName_SubmitScore = "Submit Score";

    /// <summary>
    /// Returned for WatchTrailerClicks, although the constant name leaves out "Clicks".
    /// </summary>
    public const string cEventName_WatchTrailer = "Watch Trailer Clicks";

    //CheckPoint
    public const string cParameterName_CheckPointNo="CheckPointNo";

    /// <summary>
    /// LogCheckPointEvent appends the CheckPointNo value to this prefix with no separator, so
    /// checkpoint 12 is logged as "Race: Checkpoint12"; the CheckPointNo key itself is removed from
    /// the parameters before sending.
    /// </summary>
    public const string cEventName_checkPoint = "Race: Checkpoint";
    //Options Screen
    public const string cEventName_OptionsScreenAudio = "Options Screen Audio";
    /// <summary>
    /// Parameter texts for the audio event above; each options screen event name is returned by the
    /// matching OptionsScreen case of GetEventNameFromEvent.
    /// </summary>
    public const string cEventParameterName_OptionsScreenAudio_music = "Music";
    public const string cEventParameterName_OptionsScreenAudio_Sfx = "SFX";

    public const string cEventName_OptionsScreenSensitivity = "Options Screen Sensitivity";
    public const string cEventParameterName_OptionsScreenSensitivity = "Sensitiviity";

    public const string cEventName_OptionsScreenQuality = "Options Screen Quality";

    public const string cEventName_OptionsScreenControls = "Options Screen Controls";

    public const string cEventName_OptionsScreenTaponSupport = "Options ScreenTapon Support";
    public const string cEventParameterName_OptionsScreenTaponSupport_Controls = "Controls";
    public const string cEventParameterName_OptionsScreenTaponSupport_Tap = "Tap";
    public const string cEventParameterName_OptionsScreenTaponSupport_Tilt = "Tilt";

    //MobilePayment
    public const string cEventName_MobilePaymentTap = "Fortumo_Button_Tap";
    /// <summary>
    /// GetEventNameFromEvent has no case for the mobile payment names, so they reach Flurry only
    /// through LogEventWithEventName, LogEventWithParameters or a string passed to LogEvent.
    /// </summary>
    public const string cEventParameterName_TapedBtn = "Taped";
    public const string cEventName_MobilePaymentSuccess = "Fortumo_Purchase_Success";
    public const string cEventParameterName_MobilePaymentCoins = "Coins";
    public const string cEventParameterName_MobilePaymentGems = "Gems";
}
