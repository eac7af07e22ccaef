/// <summary>
/// Audio library:
/// summary of all the sounds that are used in the game currently.
/// </summary>
public class AudioLibrary
{
    /// <summary>
    /// String keys for sound effects; as const fields they are fixed at compile time, so they also
    /// work as switch case labels.
    /// </summary>
    public const string c_Button_Sfx = "Button";
    public const string c_NearMiss_Sfx = "NearMiss";
    public const string c_PowerUp_Sfx = "Powerup";
    public const string c_BoxExplosion = "BoxExplosion";
    public const string c_CoinGrab = "CoinGrab";
    public const string c_BarrelHit = "BarrelHit";
    public const string c_ContainerHit = "ContainerHit";
    public const string c_BoatHit = "BoatHit";
    public const string c_RockHit = "RockHit";
    public const string c_WaterSplash = "WaterSplash";

    /// <summary>
    /// Holds the same string as c_Button_Sfx, so either constant matches the same key wherever the
    /// value is compared.
    /// </summary>
    public const string c_Button = "Button";
    /// <summary>
    /// The keys from here on name music tracks for the menu, gameplay, player loss and result
    /// screen.
    /// </summary>
    public const string c_MenuBg_Music = "MainMenuBG";
    /// <summary>
    /// The Low, Medium and High gameplay scores differ only in their key suffix.
    /// </summary>
    public const string c_Bg_Music_Low = "BgScore_Low";
    public const string c_Bg_Music_Medium = "BgScore_Medium";
    public const string c_Bg_Music_High = "BgScore_High";
    public const string c_Bg_PlayerLoose = "PlayerLoose";
    public const string c_Bg_InitialBgMusic = "InitialBackgroundMusic";
    public const string c_Bg_ResultBgMusic = "ResultScreenBgScore";
}
