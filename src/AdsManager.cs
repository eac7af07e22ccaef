/*
 * Wraps the Chartboost binding for the "Default" interstitial location: it initializes on Awake
 * and caches or shows an interstitial only when AdsInterface reports that the current rotation
 * slot is Chartboost. DisplayVServeAd is a separate MonoBehaviour defined alongside it.
 */
using UnityEngine;

public class ChartBoostManager : MonoBehaviour
{

	private const string m_chartBoostAndroidID 			= 	"YOUR_CHARTBOOST_ANDROID_APP_ID";
    private const string m_chartBoostAndroidSignature   =   "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";


    private const string m_chartBoostIOSID              =   "YOUR_CHARTBOOST_IOS_APP_ID";
    private const string m_chartBoostIOSSignature       =   "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";


    private const string m_chartBoostNokiaXID             =   "YOUR_CHARTBOOST_NOKIAX_APP_ID";
    private const string m_chartBoostNokiaXSignature      =   "YOUR_CHARTBOOST_NOKIAX_APP_SIGNATURE";

    void     Awake()
    {
        // Runs when AdsInterface.SharedInstance adds this component, so the binding is initialized
        // before any load or show request.
        Chartboost.CBBinding.init(m_chartBoostAndroidID, m_chartBoostAndroidSignature);
    }
	/// <summary>
	/// Requests a new cache only when none is held, so repeated calls do not queue extra requests.
	/// </summary>
	public static void LoadInterstitial ()
    {
        if (AdsInterface.SharedInstance().CanShowAd(eAdsType.Chartboost))
        {
            bool	cachedAdIsAvailable			=	Chartboost.CBBinding.hasCachedInterstitial("Default");
            
            if (!cachedAdIsAvailable)
            {
                Chartboost.CBBinding.cacheInterstitial("Default");
            }
        }
	}

    /// <summary>
    /// Shows only an already cached ad; without one nothing is displayed, though AdsInterface still
    /// advances its slot.
    /// </summary>
    public static void ShowInterstitial()
    {
        if (AdsInterface.SharedInstance().CanShowAd(eAdsType.Chartboost))
        {
            bool cachedAdIsAvailable    =   Chartboost.CBBinding.hasCachedInterstitial("Default");
            Debug.Log("Showing chartboost adloaded :" + cachedAdIsAvailable);
            if (cachedAdIsAvailable)
            { 
                Chartboost.CBBinding.showInterstitial("Default"); 
            }
        }
    }
}

public class DisplayVServeAd : MonoBehaviour
{

	public DisplayVServeAd()
	{}
	public void DisplayAd()
	{
	}
}
