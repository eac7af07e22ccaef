/*
 * Keeps one persistent component that decides which ad network may show an interstitial, using a
 * ten-slot rotation table of ad types. GetSposnorConfigurationFromServer reads the ad type, skip
 * count, sponsor type and ad_order from the server, and ConfigAdDistribution merges ad_order into
 * the table. The table and the current slot are persisted to AdDistribution.txt under
 * persistentDataPath. GameStateChanged counts result screens and starts the ShowInterstitial
 * coroutine every skip_count-th time; that coroutine picks the slot's network, calls its manager
 * and advances m_currentAdSlot. The network managers call back into CanShowAd, so all of them
 * share the single slot index.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;


public class AdsInterface : MonoBehaviour
{

    /// <summary>
    /// Reads and writes m_sponsorType, which starts at 1 and is replaced by the "sponsor_type"
    /// preference and then by the server value.
    /// </summary>
    public int sponsorType
    {
        get { return m_sponsorType; }
        set { m_sponsorType = value; }
    }


    /// <summary>
    /// Backed by m_sponsorGulfPlaces, which starts at 15 and is changed only through this property.
    /// </summary>
    public int sponsorGulfPlaces
    {
        get { return m_sponsorGulfPlaces; }
        set { m_sponsorGulfPlaces = value; }
    }


    #region PRIVATE_MEMBER_VARIABLES
    /// <summary>
    /// Holds the server's ad_type until ShowInterstitial overwrites it with the current slot's type
    /// when rotation is on.
    /// </summary>
    private eAdsType                m_adsType;
    private int m_sponsorType = 1;
    private int m_sponsorGulfPlaces = 15;

    /// <summary>
    /// Comes from the server's skip_count; while it is 0, as before any response arrives,
    /// GameStateChanged never shows an ad.
    /// </summary>
    private int                     m_resultScreenSkipCount;
    /// <summary>
    /// Counts result screens since the last interstitial and is reset to 0 each time one is
    /// triggered.
    /// </summary>
    private int                     m_resultScreenEnteredCount;
    private int                     m_homeScreenEnteredCount;

    private bool                    m_showingLaunchScreenAdIsPending;
    private bool                    m_alreadyInHomeScreen;
    private bool                    m_gameLaunched;
    private bool                    m_allowedToShowVservAds;
    /// <summary>
    /// Index into m_AdDstrbtnSlot; it stays -1 until ConfigAdDistribution sets it, and readers wrap
    /// it to 0 on reaching 10.
    /// </summary>
    private int                     m_currentAdSlot = -1;
    /// <summary>
    /// When false, CanShowAd returns false for every network, so ShowInterstitial only advances the
    /// slot.
    /// </summary>
    private bool                    m_rotationBasedAdSelection = true;
    public bool rotationBasedAdSelection
    {
        get { return m_rotationBasedAdSelection; }
        set { m_rotationBasedAdSelection = value; }
    }
    /// <summary>
    /// Ten ad type values, one per rotation slot; it stays null until the first
    /// ConfigAdDistribution.
    /// </summary>
    private int[]                   m_AdDstrbtnSlot;
    private string                  m_fileName = "/Million Dollar Arm Game Times";
    /// <summary>
    /// Written to and read from LevelTimings.txt by StoreLevelTimings and LoadLevelTimings.
    /// </summary>
    public List<float>              m_levelTimings;
    #endregion

    #region PRIVATE METHODS
    #region MONO_METHODS
    /// <summary>
    /// Setting GlobalRef here makes SharedInstance return this component even when it was not
    /// created by SharedInstance, and DontDestroyOnLoad keeps the rotation state across scene
    /// loads.
    /// </summary>
    void    Awake()
    {
        GlobalRef = this;
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        m_gameLaunched = true;
    }
    #endregion

    /// <summary>
    /// Gets the ad configuration from the server
    /// </summary>
    public    void    GetSposnorConfigurationFromServer()
    {
       
        // The cached value is used until the asynchronous response arrives; a failed response
        // leaves it and the rest of the configuration unchanged.
        m_sponsorType = PlayerPrefs.GetInt("sponsor_type", 1);
       
        ServerInterface.SharedInstance().getSponsorConfiguration((ServerResponse response) =>
        {
            if (response.m_status == eResponseStatus.Success)
            {
                String str = response.m_data as string;
                Debug.Log("RData : " + str);
                

                // The dictionary is expected to hold the keys ad_type, skip_count, sponsor_type
                // and ad_order.
                Dictionary<string, object> responseDict = response.m_data as Dictionary<string, object>;
              
                m_adsType                   =    (eAdsType)Convert.ToInt32(responseDict["ad_type"]);
               
               m_resultScreenSkipCount     =   Convert.ToInt32(responseDict["skip_count"]);



               m_sponsorType               =  Convert.ToInt32(responseDict["sponsor_type"]);
               // Persisting the value lets the next launch start from the last server value.
               PlayerPrefs.SetInt("sponsor_type", m_sponsorType);

              ConfigAdDistribution(responseDict);




            }
        });
    }

    /// <summary>
    /// Only asks the current slot's network to cache an ad; nothing is displayed.
    /// </summary>
    private void ShowAd()
    {
        LoadInterstitial();
    }


    /// <summary>
    /// CanShowAd is true only for the type stored in the current slot, so at most one of the three
    /// managers is asked to cache per call.
    /// </summary>
    public void LoadInterstitial()
    {

        // A stored "appinpur" value of 1 turns off all ad loading.
        if (PlayerPrefs.GetInt("appinpur", 0) == 1)
        {
            return;
        }


        if (CanShowAd(eAdsType.InMobi))
        {
            InMobManager.LoadInterstitial();
        }

        if (CanShowAd(eAdsType.AdMob))
        {
            AdMobiManager.LoadInterstitial();
        }

        if (CanShowAd(eAdsType.Chartboost))
        {
            ChartBoostManager.LoadInterstitial();
        }

    }

    /// <summary>
    /// Waits delay seconds, then shows the current slot's network and moves to the next slot.
    /// Example: slot 3 holds Chartboost, so Chartboost is shown and the slot becomes 4.
    /// </summary>
    public IEnumerator ShowInterstitial(float delay)
    {

        
        yield return new WaitForSeconds(delay);

        Debug.Log("showing ads+++++++++++++++1");

        Debug.Log("showing ads+++++++++++++++2");

        DebugUtility.Log("AdsInterface: ShowInterstitial() will show now " + m_adsType);

        if (m_rotationBasedAdSelection)
        {

            // Skips Invalid slots, so m_currentAdSlot may jump forward before the network is
            // chosen.
            m_adsType = GetNextAdType();

            DebugUtility.Log("ShowInterstitial : " + m_currentAdSlot + " " + (int)m_adsType);
        }

        // PlayHaven and Vserv have no show call here but still use up their slot, so the rotation
        // keeps moving.
        if (m_adsType == eAdsType.PlayHaven)
        {
            m_currentAdSlot += 1;
        }
        else if (m_rotationBasedAdSelection && m_adsType == eAdsType.Chartboost)
        {
            // ChartBoostManager.ShowInterstitial checks CanShowAd again; it still passes because
            // the slot is only incremented afterwards.
            ChartBoostManager.ShowInterstitial();
            Debug.Log(" Showing chartboost ShowInterstitial *****************************");
            m_currentAdSlot += 1;
        }
        else if (m_rotationBasedAdSelection && m_adsType == eAdsType.InMobi)
        {
            InMobManager.ShowInterstitial();
            Debug.Log(" Showing InMobi ShowInterstitial *****************************");
            m_currentAdSlot += 1;
        }
        else if (m_rotationBasedAdSelection && m_adsType == eAdsType.AdMob)
        {
            AdMobiManager.ShowInterstitial();
            Debug.Log(" Showing AdMob ShowInterstitial ******************************");
            m_currentAdSlot += 1;
        }
        else if (m_rotationBasedAdSelection && m_adsType == eAdsType.Vserv)
        {
            m_currentAdSlot += 1;
        }
        else
        {
            //if we didn't find the proper ad network to show we will still increment the current ad slot
            m_currentAdSlot += 1;
        }
        yield return null;
    }

    public void ShowInMobiInterstitial()
    {
    }

    public void CacheInterstitial()
    {
    }

    private void SetInputState(bool enabled)
    {
    }

    void ShowAdsInHomeScreen()
    {
        if (m_alreadyInHomeScreen && m_showingLaunchScreenAdIsPending)
        {
            m_showingLaunchScreenAdIsPending = false;
        }
    }
    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// Example: with skip_count 3, an interstitial starts on the 3rd, 6th and 9th result screen,
    /// because the counter is reset before the coroutine starts.
    /// </summary>
    public void GameStateChanged(eGameState state)
    {

        if (PlayerPrefs.GetInt("appinpur", 0) == 1)
        {
            return;
        }

        if (state == eGameState.ResultScreen)
        {
            m_resultScreenEnteredCount++;
            Debug.Log("m_resultScreenEnteredCount ads+++++++++++++++" + m_resultScreenEnteredCount);
            Debug.Log("m_resultScreenSkipCount ads+++++++++++++++" + m_resultScreenSkipCount);
            // A skip count of zero or less never shows an ad.
            if (m_resultScreenSkipCount > 0 && m_resultScreenEnteredCount >= m_resultScreenSkipCount)
            {
                m_resultScreenEnteredCount = 0;
                StartCoroutine(ShowInterstitial(0));
            }
        }
    } // end method

    /// <summary>
    /// Returns true only when rotation is on, the table exists and the current slot holds inAdType.
    /// It also wraps the slot index to 0 once it reaches 10, which changes shared state.
    /// </summary>
    public bool CanShowAd(eAdsType inAdType)
    {
        if (m_currentAdSlot >= 10)
        {
            m_currentAdSlot = 0;
        }

        if (m_rotationBasedAdSelection && m_AdDstrbtnSlot != null)
        {
            Debug.Log("** AdsInterface " + m_adsType + " current slot " + m_currentAdSlot + " no of slots " + m_AdDstrbtnSlot.Length + " " + inAdType);
            eAdsType currentSlotAd = (eAdsType)m_AdDstrbtnSlot[m_currentAdSlot];
            if (currentSlotAd == inAdType)
                return true;
            else
                return false;
        }
        Debug.Log("** CanShowAd m_AdDstrbtnSlot == null" + inAdType);
        return false;

    }
    /// <summary>
    /// With rotation on, this is true if any of the ten slots is InMobi, whatever the current slot.
    /// Otherwise the ad type must be InMobi and the result-screen count must equal the skip count
    /// exactly.
    /// </summary>
    public bool CanShowInMobiAds()
    {
        bool canShow = false;
        Debug.Log("** AdsInterface " + m_adsType + " " + m_resultScreenEnteredCount + " " + m_resultScreenSkipCount);
        if (m_rotationBasedAdSelection && m_AdDstrbtnSlot != null)
        {
            for (int i = 0; i < 10; ++i)
            {
                if (m_AdDstrbtnSlot[i] == (int)eAdsType.InMobi)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {
            if (m_adsType == eAdsType.InMobi && m_resultScreenEnteredCount == m_resultScreenSkipCount)
            {
                canShow = true;
                Debug.Log("Can Show In Mobi Ads");
            }
            else
            {
                Debug.Log("Can't Show In Mobi Ads");
            }
        }

        return canShow;
    }

    /// <summary>
    /// On the first call the table is restored from AdDistribution.txt, or is filled with zeros
    /// starting at slot 0. The server's ad_order then overrides it, and the merged result is saved.
    /// </summary>
    void ConfigAdDistribution(Dictionary<string, object> inResponseDict)
    {
        int  selectedAdType = -1;
        Debug.Log("ConfigAdDistribution ----------------- START");

        if (m_AdDstrbtnSlot == null)
        {
            
            Dictionary<string, object> times = null;

            bool isTimingsConfigured = Load("AdDistribution.txt", ref times);
            m_AdDstrbtnSlot = new int[10];

            if (isTimingsConfigured == false)
            {
                for (int i = 0; i < 10; ++i)
                {
                    m_AdDstrbtnSlot[i] = 0;
                }
                m_currentAdSlot = 0;
            }
            else
            {
                int r_selectedSlot = (int)times["SelectedSlot"];
                // DstrbtnSlots is the space-separated list of ten integers that Save writes.
                String r_slotDstrbtn = (String)times["DstrbtnSlots"];

                char[] separatingChars = { ' ' };
                var tokens = r_slotDstrbtn.Split(separatingChars);


                for (int i = 0; i < tokens.Length; ++i)
                {
                    int rAdType = Convert.ToInt32(tokens[i]);
                    m_AdDstrbtnSlot[i] = rAdType;
                }
                // A slot shown last before the app paused is saved as 10; it wraps to 0 as CanShowAd wraps it.
                m_currentAdSlot = r_selectedSlot % 10;
                selectedAdType = m_AdDstrbtnSlot[m_currentAdSlot];
            }
        }//end if (m_AdDstrbtnSlot == null)

        // Entries past the end of ad_order stay 0. Example: an ad_order of four entries fills
        // slots 0 to 3 and sets slots 4 to 9 to 0.
        List<object> adOrder = inResponseDict["ad_order"] as List<object>;
        if (adOrder != null)
        {
            int[] serverSlots = new int[10];
            for (int i = 0; i < 10; ++i)
            {
                serverSlots[i] = 0;
            }
            for (int i = 0; i < adOrder.Count; ++i)
            {
                int adType = Convert.ToInt32(adOrder[i]);
                serverSlots[i] = adType;
            }


            // The rotation restarts at slot 0 only when some entry differs, so a resume that
            // returns the same order keeps the saved position.
            bool bChanged = false;
            for (int i = 0; i < 10; ++i)
            {
                if (serverSlots[i] != m_AdDstrbtnSlot[i])
                {
                    m_AdDstrbtnSlot[i] = serverSlots[i];
                    bChanged = true;
                }
            }


            if (bChanged)
            {
                m_currentAdSlot = 0;
            }

        }
        else
        {
            Debug.LogWarning("AdServerInterface : Ad distribution not found");
        }

      

        // Runs even when ad_order is missing, so the restored or zeroed table is still written.
        Save();
        Debug.Log("ConfigAdDistribution ----------------- END");
    }

    /// <summary>
    /// True if any slot holds Chartboost; false while the table is null.
    /// </summary>
    private bool isChartBoostEnabled()
    {
        if (m_AdDstrbtnSlot != null)
        {
            for (int i = 0; i < 10; ++i)
            {
                if (m_AdDstrbtnSlot[i] == (int)eAdsType.Chartboost)
                    return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Starts at the current slot and advances past Invalid entries at most ten times. Example:
    /// slots 8 and 9 are Invalid and slot 0 is AdMob, so a start at 8 leaves the slot at 0 and
    /// returns AdMob. If all slots are Invalid, it returns Invalid.
    /// </summary>
    eAdsType    GetNextAdType()
    {
        if (m_currentAdSlot >= 10)
        {
            m_currentAdSlot = 0;
        }

        int       slotsTried = 0;
        eAdsType currentSlotAd = (eAdsType)m_AdDstrbtnSlot[m_currentAdSlot];
        while (currentSlotAd == eAdsType.Invalid && slotsTried < 10)
        {
            m_currentAdSlot += 1;
            if (m_currentAdSlot >= 10)
            {
                m_currentAdSlot = 0;
            }
            currentSlotAd = (eAdsType)m_AdDstrbtnSlot[m_currentAdSlot];
            ++slotsTried;
        }

        return currentSlotAd;
    }


   /// <summary>
   /// Writes SelectedSlot and the ten slot values as one string, such as "1 0 2 0 0 0 0 0 0 0",
   /// with no trailing space. It does nothing before the table exists.
   /// </summary>
   public void Save()
    {
        if (m_AdDstrbtnSlot != null)
        {
            Dictionary<string, object> store = new Dictionary<string, object>();
            store.Add("SelectedSlot", m_currentAdSlot);
            string str = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                str += m_AdDstrbtnSlot[i].ToString();
                if (i != 9)
                {
                    str += " ";
                }
            }
            store.Add("DstrbtnSlots", str);

            Store("AdDistribution.txt", store);
        }
    }

    /// <summary>
    /// Tries the file under persistentDataPath first, then the resource-folder loader with the same
    /// path, and returns whether either one filled copyToHash.
    /// </summary>
    bool Load(string fileName, ref Dictionary<string, object> copyToHash)
    {
        string path     =   Application.persistentDataPath + "/";

        string filePath = path + fileName;

        bool loadStatus = XmlParser.SharedInstance().loadFromPathFromNonResourceFolder(filePath, ref copyToHash, false);
        if (loadStatus == false)
        { loadStatus = XmlParser.SharedInstance().loadFromResourceFolder(filePath, ref copyToHash, false); }

        return loadStatus;
    }

    public void     Store(string fileName, Dictionary<string, object> sourceHash)
    {
        string path     =   Application.persistentDataPath + "/";

        string filePath = path + fileName;
        XmlParser.SharedInstance().writeToDisk(filePath, sourceHash, false);
    }

    /// <summary>
    /// Each float is saved as its string form in the level_details list.
    /// </summary>
    void StoreLevelTimings()
    {
        Dictionary<string, object> store = new Dictionary<string, object>();

        List<object> list = new List<object>();
        for (int i = 0; i < m_levelTimings.Count; ++i)
        {
            float f = m_levelTimings[i];
            list.Add(f.ToString());
        }
        store["level_details"] = list;

        Store("LevelTimings.txt", store);
    }

    /// <summary>
    /// Strings are parsed through Convert.ToDecimal and cast to float. A non-empty saved list
    /// replaces m_levelTimings; an empty one leaves it as it was.
    /// </summary>
    void LoadLevelTimings()
    {
        Dictionary<string, object> times = null;

        bool   isTimingsConfigured      = Load("LevelTimings.txt", ref times);


        if (isTimingsConfigured)
        {
            List<object> timingList     =   times["level_details"] as List<object>;

            if (timingList.Count > 0)
            {
                m_levelTimings = new List<float>();
            }


            for (int i = 0; i < timingList.Count; ++i)
            {
                String timingText           =   timingList[i].ToString();
                float  timing               =   (float)Convert.ToDecimal(timingText);
                m_levelTimings.Add(timing);
            }
        }
    }
    #endregion

    #region CALLBACK_METHODS
    public void ApplicationEntersForeGround()
    {
        DebugUtility.Log("AdsInterface : ApplicationEntersForeGround ");
    }

    /// <summary>
    /// Pausing saves the slot position. Resuming fetches the configuration again unless "appinpur"
    /// is 1; the table is already in memory, so the merge uses it and does not reread the file.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            DebugUtility.Log("AdsInterface : OnApplicationPause ");
            int adFreePlayerPref = PlayerPrefs.GetInt("appinpur", 0);
            if (adFreePlayerPref == 0)
            {
                GetSposnorConfigurationFromServer();
            }
        }
        else
        {
            Save();
        }
    }

    public void OnApplicationQuit()
    {
        Save();
    }
    #endregion

    #region SINGLETON
    /// <summary>
    /// Builds the component lazily under the InterfaceUtility parent, together with the three
    /// network managers. It starts the server fetch only when it creates the component here, and
    /// only if "appinpur" is 0.
    /// </summary>
    public static AdsInterface SharedInstance()
    {
        if (GlobalRef == null)
        {
            GameObject parent   =   InterfaceUtility.GetInterfaceUtilityParent();
            GameObject adsInt   =   new GameObject("AdsInterface");
            adsInt.transform.parent     =   parent.transform;
            GlobalRef   =   adsInt.AddComponent<AdsInterface>();
            adsInt.AddComponent<InMobManager>();
            adsInt.AddComponent<AdMobiManager>();
            adsInt.AddComponent<ChartBoostManager>();

            int adFreePlayerPref = PlayerPrefs.GetInt("appinpur", 0);

            if (adFreePlayerPref == 0)
            {
                GlobalRef.GetSposnorConfigurationFromServer();
            }
        }
        return GlobalRef;
    }

    private static AdsInterface GlobalRef = null;
    #endregion

}
