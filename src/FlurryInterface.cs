/*
 * Sends analytics events to Flurry through FlurryAndroid.logEvent, either by name alone or with a
 * string-to-string parameter dictionary. LogEvent dispatches on an eFlurryEvents value: device
 * info, frame rate and checkpoint events build their own names and parameters, while other values
 * are logged by the string passed as data or, for a dictionary, under the name
 * GetEventNameFromEvent takes from FlurryKeys. The static FlurryDict is a shared scratch
 * dictionary that LogDeviceInfo and LogDeviceFPS clear and refill on each call, so its contents
 * last only until the next such call. SharedInstance creates a single instance on first use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FlurryInterface {

    private static FlurryInterface ms_sharedInstance;
    private static Dictionary<string, string> m_flurryDict;

    /// <summary>
    /// Created on the first read and kept for the rest of the run; the class has no per-instance
    /// fields, so every instance would behave alike.
    /// </summary>
    public static FlurryInterface SharedInstance {
        get {
            if (ms_sharedInstance == null) {
                ms_sharedInstance = new FlurryInterface();
            }
            return ms_sharedInstance;
        }
    }

    /// <summary>
    /// Created empty on first read; assigning null makes the next read create a fresh dictionary.
    /// </summary>
    public static Dictionary<string, string> FlurryDict {
        get {
            if (m_flurryDict == null) {
                m_flurryDict = new Dictionary<string, string>();
            }
            return m_flurryDict;
        }
        set {
            m_flurryDict = value;
        }
    }

    /// <summary>
    /// The runtime type of data decides the default branch: a string is sent as the event name
    /// itself, and a Dictionary&lt;string,string&gt; is sent under the mapped name. Null data or
    /// any other type logs nothing for those events. The CheckPoint case casts data directly, so a
    /// non-dictionary there throws InvalidCastException, and DeviceFPS needs a boxed float.
    /// </summary>
    public void LogEvent(eFlurryEvents eventType, object data = null) {
        Type type = null;
        if (data != null) {
            type = data.GetType();
        }

        switch (eventType) {
            // DeviceInfo ignores data and reads the device properties itself.
            case eFlurryEvents.DeviceInfo: {
                    LogDeviceInfo(eventType);
                }
              break;
            case eFlurryEvents.DeviceFPS: {
                    LogDeviceFPS(eventType, data);
                }
              break;
            case eFlurryEvents.CheckPoint: {
                // A null dictionary passes the cast and fails later inside LogCheckPointEvent.
                LogCheckPointEvent(eventType, (Dictionary<string,string>)data);
            }
              break;
            default: {
                    if (type == typeof(string)) {
                        //log event with only name
                        string eventName = (string)data;
                        // Here eventType plays no part in what is sent; the string alone names the
                        // event.
                        LogEventoFlurry(eventName);
                    } else if (type == typeof(Dictionary<string, string>)) {
                        // log event with parameters
                        string eventName = GetEventNameFromEvent(eventType);
                        // If the event has no case in GetEventNameFromEvent, the name passed on is
                        // null.
                        LogEventoFlurry(eventName, (Dictionary<string, string>)data);
                    }

                }
              break;
        }
    }

    /// <summary>
    /// Takes the checkpoint number out of the parameters and appends it to the event name, so
    /// CheckPointNo "3" logs "Race: Checkpoint3" with the remaining pairs. The key is removed from
    /// the caller's own dictionary, and a missing key throws KeyNotFoundException.
    /// </summary>
    public void LogCheckPointEvent(eFlurryEvents eventType, Dictionary<string,string> eventdata) {
            // Writes the event type's name to the Unity console at error level on every call.
            Debug.LogError( eventType.ToString());

            string checkpointNo= eventdata[FlurryKeys.cParameterName_CheckPointNo];

            eventdata.Remove(FlurryKeys.cParameterName_CheckPointNo);
            string eventName=FlurryKeys.cEventName_checkPoint;
            eventName += checkpointNo;
            LogEventoFlurry(eventName, eventdata);
      
    }

    /// <summary>
    /// The two LogEventoFlurry overloads are the only calls to FlurryAndroid in this class; every
    /// logging path ends in one of them.
    /// </summary>
    protected void LogEventoFlurry(string eventName) {
        FlurryAndroid.logEvent(eventName);
    }

    /// <summary>
    /// Public entry points that bypass the enum mapping and send the given name unchanged.
    /// </summary>
    public void LogEventWithEventName(string eventName) {
        LogEventoFlurry(eventName);
    }
    public void LogEventWithParameters(string eventName, Dictionary<string, string> eventdata) {
        LogEventoFlurry(eventName, eventdata);
    }

    protected void LogEventoFlurry(string eventName, Dictionary<string, string> eventdata) {
        FlurryAndroid.logEvent(eventName, eventdata);
    }

    /// <summary>
    /// Maps an event enum to its name constant in FlurryKeys; some names differ from the enum, such
    /// as LevelvsCheckPointGames giving "Level vs.CheckPoint" and WatchTrailerClicks giving "Watch
    /// Trailer Clicks". Values without a case return null.
    /// </summary>
    protected string GetEventNameFromEvent(eFlurryEvents eventType) {

        switch (eventType) {
            case eFlurryEvents.HomeViews: {
                    return FlurryKeys.cEventName_HomeViews;
                }
            case eFlurryEvents.HomeTapEndless: {
                    return FlurryKeys.cEventName_HomeTapEndless;
                }
            case eFlurryEvents.HomeTapChallenge: {
                    return FlurryKeys.cEventName_HomeTapChallenge;
                }
            case eFlurryEvents.HomeTapCheckpoint: {
                    return FlurryKeys.cEventName_HomeTapCheckpoint;

                }
            case eFlurryEvents.HomeTapCoinsStore: {
                    return FlurryKeys.cEventName_HomeTapCoinsStore;

                }
            case eFlurryEvents.HomeTapGemsStore: {
                    return FlurryKeys.cEventName_HomeTapGemsStore;

                }
            case eFlurryEvents.HomeTapJetSkiStore: {
                    return FlurryKeys.cEventName_HomeTapJetSkiStore;

                }
            case eFlurryEvents.HomeTapPowerUpStore: {
                    return FlurryKeys.cEventName_HomeTapPowerUpStore;

                }
            case eFlurryEvents.HomeTapGifts: {
                    return FlurryKeys.cEventName_HomeTapGifts;

                }
            case eFlurryEvents.HomeTapMoreGames: {
                    return FlurryKeys.cEventName_HomeTapMoreGames;

                }
            case eFlurryEvents.HomeTapFacebookChallenge: {
                    return FlurryKeys.cEventName_HomeTapFacebookChallenge;

                }
            case eFlurryEvents.HomeTapLeaderboard: {
                    return FlurryKeys.cEventName_HomeTapLeaderboard;

                }
            case eFlurryEvents.HomeTapProfile: {
                    return FlurryKeys.cEventName_HomeTapProfile;
                }
            case eFlurryEvents.HomeTapOptions: {
                    return FlurryKeys.cEventName_HomeTapOptions;

                }
            case eFlurryEvents.PlayerCrashvsChunk: {
                    return FlurryKeys.cEventName_PlayerCrashvsChunk;

                }
            case eFlurryEvents.DeviceInfo: {
                    return FlurryKeys.cEventName_DeviceInfo;
                }
            case eFlurryEvents.DeviceFPS:{
                    return FlurryKeys.cEventName_DeviceFPS;
                }

            case eFlurryEvents.PurchaseGemPack: {
                    return FlurryKeys.cEventName_PurchaseGemPack;

                }
            case eFlurryEvents.PurchaseCoinPack: {
                    return FlurryKeys.cEventName_PurchaseCoinPack;

                }
            case eFlurryEvents.LevelvsDay: {
                    return FlurryKeys.cEventName_LevelvsDay;
                }
            case eFlurryEvents.LevelvsCoins: {
                    return FlurryKeys.cEventName_LevelvsCoins;
                }
            case eFlurryEvents.LevelvsGems: {
                    return FlurryKeys.cEventName_LevelvsGems;
                }
            case eFlurryEvents.LevelvsDistance: {
                    return FlurryKeys.cEventName_LevelvsDistance;
                }
            case eFlurryEvents.LevelvsScore: {
                    return FlurryKeys.cEventName_LevelvsScore;
                }
            case eFlurryEvents.LevelvsShares: {
                    return FlurryKeys.cEventName_LevelvsShares;
                }
            case eFlurryEvents.LevelvsEndlessGames: {
                    return FlurryKeys.cEventName_LevelvsEndlessGames;

                }
            case eFlurryEvents.LevelvsCheckPointGames: {
                    return FlurryKeys.cEventName_CheckPoint_Name;

                }
            case eFlurryEvents.LevelvsChallengeGames: {
                    return FlurryKeys.cEventName_Challenge_Name;

                }
            case eFlurryEvents.ObjectiveBreakUp: {
                    return FlurryKeys.cEventName_ObjectiveBreakUp;
                }
            case eFlurryEvents.PowerUpMagnet: {
                    return FlurryKeys.cEventName_PowerUpMagnet;
                }
            case eFlurryEvents.PowerUpScoreMultiplier: {
                    return FlurryKeys.cEventName_PowerUpScoreMultiplier;
                }
            case eFlurryEvents.PowerUpMegaCoin: {
                    return FlurryKeys.cEventName_PowerUpMegaCoin;
                }
            case eFlurryEvents.PowerUpBonus: {
                    return FlurryKeys.cEventName_PowerUpBonus;
                }
            case eFlurryEvents.PowerUpSaveMe: {
                    return FlurryKeys.cEventName_PowerUpSaveMe;
                }
            case eFlurryEvents.ProfileScreenStats: {
                    return FlurryKeys.cEventName_ProfileScreenStats;

                }
            case eFlurryEvents.ProfileScreenAchievement: {
                    return FlurryKeys.cEventName_ProfileScreenAchievement;

                }
            case eFlurryEvents.FacebookChallenge: {
                    return FlurryKeys.cEventName_FacebookChallenge;

                }
            case eFlurryEvents.LeaderboardViews: {
                    return FlurryKeys.cEventName_LeaderboardViews;

                }
            case eFlurryEvents.FacebookLoginBonusClicks: {
                    return FlurryKeys.cEventName_FacebookLoginBonusClicks;

                }
            case eFlurryEvents.FacebookLoginSuccess: {
                    return FlurryKeys.cEventName_FacebookLoginSuccess;

                }
            case eFlurryEvents.SubmitScore: {
                    return FlurryKeys.cEventName_SubmitScore;
                }
            case eFlurryEvents.WatchTrailerClicks: {
                    return FlurryKeys.cEventName_WatchTrailer;
                }
            case eFlurryEvents.OptionsScreenAudio: {
                    return FlurryKeys.cEventName_OptionsScreenAudio;

                }
            case eFlurryEvents.OptionsScreenSensitivity: {
                    return FlurryKeys.cEventName_OptionsScreenSensitivity;

                }
            case eFlurryEvents.OptionsScreenQuality: {
                    return FlurryKeys.cEventName_OptionsScreenQuality;

                }
            case eFlurryEvents.OptionsScreenControls: {
                    return FlurryKeys.cEventName_OptionsScreenControls;

                }
            case eFlurryEvents.OptionsScreenTaponSupport: {
                    return FlurryKeys.cEventName_OptionsScreenTaponSupport;

                }
            default:
                return null;
        }
    }

    protected void LogDeviceInfo(eFlurryEvents eventType) {
        // Clearing first keeps Add from throwing ArgumentException on keys left by an earlier
        // call, and discards anything a caller stored in the shared dictionary.
        FlurryDict.Clear();
        FlurryDict.Add(FlurryKeys.cEventParameterName_DeviceInfo_DeviceName, SystemInfo.deviceModel);
        // Height comes first: a screen 1920 wide and 1080 high gives "1080x1920".
        string resolution = Screen.currentResolution.height.ToString() + "x" + Screen.currentResolution.width.ToString();
        FlurryDict.Add(FlurryKeys.cEventParameterName_DeviceInfo_DeviceResolution, resolution);
        FlurryDict.Add(FlurryKeys.cEventParameterName_DeviceInfo_DeviceOS, SystemInfo.operatingSystem);

        string eventName = GetEventNameFromEvent(eventType);
        LogEventoFlurry(eventName, FlurryDict);
    }

    /// <summary>
    /// data is unboxed straight to float, so it must hold a float; a boxed int or double throws
    /// InvalidCastException.
    /// </summary>
    void LogDeviceFPS(eFlurryEvents eventType, object data) {
        FlurryDict.Clear();
        float currentFPS = (float)data;
        string fpsRange = string.Empty;
        // Each band runs from just above the one below to its whole-number top: 14.0 and 10.5 land in
        // "11-15", and a rate above 30 in "Greater than 30".
        if (currentFPS >= 0f && currentFPS <= 10f) {
            fpsRange = "0-10";
        } else if (currentFPS > 10f && currentFPS <= 15f) {
            fpsRange = "11-15";
        } else if (currentFPS > 15f && currentFPS <= 20f) {
            fpsRange = "16-20";
        } else if (currentFPS > 20f && currentFPS <= 25f) {
            fpsRange = "21-25";
        } else if (currentFPS > 25f && currentFPS <= 30f) {
            fpsRange = "26-30";
        } else if (currentFPS > 30f) {
            fpsRange = "Greater than 30";
        }
        // The band label is the parameter key and the device model its value, so 24.5 fps sends
        // {"21-25": model}. A negative rate or NaN matches no band and leaves fpsRange as
        // string.Empty.
        FlurryDict.Add(fpsRange, SystemInfo.deviceModel);
        string eventName = GetEventNameFromEvent(eventType);
        LogEventoFlurry(eventName, FlurryDict);
    }
    /// <summary>
    /// Buckets a count into a text label; every int falls in exactly one branch, so the result is
    /// never empty. Values below 5, including zero and negatives, come back as their own digits: 3
    /// gives "3", -2 gives "-2", 150 gives "101 to 200", and 500001 gives "Greater than 500001".
    /// </summary>
    public string GetRange(int value) {
        string range = string.Empty;

        if (value < 5) {
            range = value.ToString();
        } else if (value >= 5 && value <= 10) {
            range = "5 to 10";
        } else if (value >= 11 && value <= 20) {
            range = "11 to 20";
        } else if (value >= 21 && value <= 50) {
            range = "21 to 50";
        } else if (value >= 51 && value <= 100) {
            range = "51 to 100";
        } else if (value >= 101 && value <= 200) {
            range = "101 to 200";
        } else if (value >= 201 && value <= 500) {
            range = "201 to 500";
        } else if (value >= 501 && value <= 1000) {
            range = "501 to 1000";
        } else if (value >= 1001 && value <= 5000) {
            range = "1001 to 5000";
        } else if (value >= 5001 && value <= 10000) {
            range = "5001 to 10000";
        } else if (value >= 10001 && value <= 20000) {
            range = "10001 to 20000";
        } else if (value >= 20001 && value <= 50000) {
            range = "20001 to 50000";
        } else if (value >= 50001 && value <= 100000) {
            range = "50001 to 100000";
        } else if (value >= 100001 && value <= 500000) {
            range = "100001 to 500000";
        } else if (value >= 500001) {
            range = "Greater than 500001";
        }

        return range;
    }
}
