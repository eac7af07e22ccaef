/*
 * Runs the store page: it shows coin and gem packs, fetches their store prices once, buys packs
 * through InappPurchaseInterface and scrolls the active pack panel with up and down buttons.
 * Purchases, price fetches and carrier-billing taps first pass through CheckNetworkReachability,
 * which hands a bool to a callback; with no network the user goes to the UIAlert page, whose OK
 * returns here. A purchase sets m_currentPurchaseState to Initiated, which spins the activity
 * indicator and blocks new purchases and the on-screen back button until the store callback resets
 * it. Start must run before the balance properties are set.
 */
using System.Collections.Generic;
using UIConstants;
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SocialPlatforms;
using NPSDK;

namespace UIConstants {
public class StorePage : UIPageBase {
    /// <summary>
    /// Initiated while a store purchase is pending and Default otherwise; Update, OnBackButtonClick
    /// and OnClickCoinPacks all branch on it.
    /// </summary>
    public enum PurchaseState {
        Initiated = 0,
        Default,
    }

    public UIScrollView m_scrollViewCoin;

    public UIScrollView m_scrollViewGems;

    public GameObject m_coinFbPackBtn;

    public GameObject m_coinPack1Btn;

    public GameObject m_coinPack2Btn;

    public GameObject m_coinPack3Btn;

    public GameObject m_coinPack4Btn;

    public GameObject m_coinPack5Btn;

    public GameObject m_gemsPack1Btn;

    public GameObject m_gemsPack2Btn;

    public GameObject m_gemsPack3Btn;

    public GameObject m_gemsPack4Btn;

    public GameObject m_gemsPack5Btn;

    public UILabel m_coinPack1Price;

    public UILabel m_coinPack2Price;

    public UILabel m_coinPack3Price;

    public UILabel m_coinPack4Price;

    public UILabel m_coinPack5Price;

    public UILabel m_gemsPack1Price;

    public UILabel m_gemsPack2Price;

    public UILabel m_gemsPack3Price;

    public UILabel m_gemsPack4Price;

    public UILabel m_gemsPack5Price;

    private UILabel m_coinsLabel;

    private UILabel m_gemsLabel;
    public GameObject m_mobileButton;
    /// <summary>
    /// Set once the store price callback has run, so OnEnter keeps requesting prices only until one
    /// request has come back.
    /// </summary>
    private bool m_listingInfoLoaded;

	/// <summary>
	/// Target y for the next SpringPanel move. The up and down handlers overwrite it from the
	/// panel's current y before adding or subtracting 160.
	/// </summary>
	private float SpringPanely=163;
	/// <summary>
	/// Multiplier for the up-scroll limit in OnClickButtonUp (m_initialposY + m_totalelement *
	/// 170). OnEnterComplete sets it to 1, which gives a limit 170 above the start.
	/// </summary>
	private int m_totalelement=2;


	public GameObject m_buttonUp;
	public GameObject m_buttonDown;

	/// <summary>
	/// The pack panel being scrolled, chosen in OnEnterComplete; it stays null until then, which is
	/// why Update checks it before use.
	/// </summary>
	private GameObject m_panel;

	public GameObject m_panelCoin;

	public GameObject m_panelGems;
	/// <summary>
	/// Local y of m_panel when the page finished entering; the scroll thresholds in Update and in
	/// the button handlers are offsets from it.
	/// </summary>
	private float m_initialposY;
	public GameObject m_coingrid;
	public GameObject m_gemsgrid;
	public GameObject m_activitySpinner;
    public GameObject m_disableAdDialogueGO;
    public GameObject m_unsupportedMPDLG;    
    /// <summary>
    /// True while a SpringPanel move is running. EnableClickButton clears it when the spring
    /// finishes, so up or down presses during a move are ignored.
    /// </summary>
    private bool m_isScrolling = false;
    private PurchaseState m_currentPurchaseState = PurchaseState.Default;
    /// <summary>
    /// Setting the balance also rewrites the TopBar coin label, so the setter needs Start to have
    /// fetched m_coinsLabel first; the gem property below works the same way.
    /// </summary>
    public int TotalCoinsUserHas {
        get {
            return m_totalCoinsUserHas;
        }
        set {
            m_totalCoinsUserHas = value;
            m_coinsLabel.text = m_totalCoinsUserHas.ToString();
        }
    }

    public int TotalGemsUserHas {
        get {
            return m_totalGemsUserHas;
        }
        set {
            m_totalGemsUserHas = value;
            m_gemsLabel.text = m_totalGemsUserHas.ToString();
        }
    }

    /// <summary>
    /// Only assigned in Start when AllowStorePurchase is true; OnClickCoinPacks returns early in
    /// the other case before it is used.
    /// </summary>
    private InappPurchaseInterface m_inAppInterface;

    private int m_totalCoinsUserHas;


    private int m_totalGemsUserHas;


    /// <summary>
    /// Looks up the scene's TopBar to share its balance labels, and subscribes UIUpdate to the
    /// static ControlSystem event, which OnDestroy removes again.
    /// </summary>
    public override void Start () {
        m_disableAdDialogueGO.SetActive(false);
        if(InappPurchaseInterface.AllowStorePurchase){
            m_inAppInterface = InappPurchaseInterface.SharedInstance();
        }
        TopBar topBar= (TopBar)FindObjectOfType(typeof(TopBar));
        m_coinsLabel = topBar.m_coinslabel;
        m_gemsLabel = topBar.m_gemslabel;
        Init (eMenuStates.MS_STORE_PAGE, "Store");
        ControlSystem.OnControlSystemUpdate += UIUpdate;

    }

    /// <summary>
    /// The ten pack buttons and the extra coin button all share OnClickCoinPacks, which tells them
    /// apart by GameObject name.
    /// </summary>
    protected override void RegisterButtons () {
       
        UIEventListener.Get (m_coinFbPackBtn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_coinPack1Btn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_coinPack2Btn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_coinPack3Btn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_coinPack4Btn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_coinPack5Btn).onClick += OnClickCoinPacks;
        UIEventListener.Get (m_gemsPack1Btn).onClick +=OnClickCoinPacks;
        UIEventListener.Get (m_gemsPack2Btn).onClick +=OnClickCoinPacks;
        UIEventListener.Get (m_gemsPack3Btn).onClick +=OnClickCoinPacks;
        UIEventListener.Get (m_gemsPack4Btn).onClick +=OnClickCoinPacks;
        UIEventListener.Get (m_gemsPack5Btn).onClick +=OnClickCoinPacks;
		UIEventListener.Get (m_buttonUp).onClick += OnClickButtonUp;
		UIEventListener.Get (m_buttonDown).onClick += OnClickButtonDown;
        UIEventListener.Get(m_mobileButton).onClick += OnClickButtonMobile;
    }

    // Update is called once per frame
    public override void  Update () {

        // Turns the spinner 200 degrees per second around its own position while a purchase is
        // pending.
        if( m_currentPurchaseState == PurchaseState.Initiated ){
            m_activitySpinner.transform.RotateAround (m_activitySpinner.transform.position, -Vector3.forward, 200 * Time.deltaTime);
        }
        if (Input.GetKeyDown (KeyCode.Escape)) {
            RequestPageOnBackButton ();
        }

        // Shows or hides the scroll arrows from the panel's offset above m_initialposY. At 150 or
        // more both show, at 310 or more up hides, and at 10 or less down hides and up shows.
        // Later checks win where ranges overlap. For example, after one up press the offset is 160
        // and both show; after a second press it is 320 and only down shows. The gems branch below
        // uses the same thresholds.
        if ( m_panel!=null && m_panel==m_panelCoin) {
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y >= m_initialposY+150) {
					m_buttonDown.SetActive (true);
					m_buttonUp.SetActive (true);
                }
            }
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y >= m_initialposY+310) {
					m_buttonUp.SetActive (false);
                }
            }
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y <= m_initialposY+10) {
					m_buttonUp.SetActive (true);
					m_buttonDown.SetActive (false);
                }
            }
        }
        if ( m_panel!=null && m_panel==m_panelGems) {
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y >= m_initialposY+150) {
                    m_buttonDown.SetActive (true);
                    m_buttonUp.SetActive (true);
                }
            }
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y >= m_initialposY+310) {
                    m_buttonUp.SetActive (false);
                }
            }
            if (m_panel != null) {
                if (m_panel.transform.localPosition.y <= m_initialposY+10) {
                    m_buttonUp.SetActive (true);
                    m_buttonDown.SetActive (false);
                }
            }
        }
        base.Update ();

    }

    /// <summary>
    /// The on-screen back button is ignored while a purchase is pending; Escape in Update calls
    /// RequestPageOnBackButton directly.
    /// </summary>
    protected override void OnBackButtonClick (GameObject go) {
        if(m_currentPurchaseState == PurchaseState.Default){
            RequestPageOnBackButton ();
        }
    }

    /// <summary>
    /// Back first closes the unsupported-operator dialogue if it is open, and only leaves for the
    /// main menu when it is not.
    /// </summary>
    public void RequestPageOnBackButton () {
        AudioManager.SharedInstance.PlaySFX ("Button");
        if (m_unsupportedMPDLG.activeSelf) {
            m_unsupportedMPDLG.SetActive(false);
        } else {
            MenuHandler.GetInstance ().RequestState (eMenuStates.MS_MAIN_MENU);
        }

    }

    /// <summary>
    /// Carrier-billing button: after the network check it logs a tap event naming the active panel,
    /// then buys coins or gems through FortumoInAppInterface. That interface is fetched only on
    /// Android, so on other platforms, or when isOperatorSupportCoins is false, the unsupported
    /// dialogue opens instead.
    /// </summary>
    void OnClickButtonMobile (GameObject button) {
        CheckNetworkReachability((status) => {
            if (!status)
            {
                                // Captures this page's id before the state change, so the alert's
                                // OK button returns to the store.
                                eMenuStates coPage = PageID;
                                MenuHandler.GetInstance().RequestState(eMenuStates.MS_UIALERT);
                                UIAlert uiAlert = (UIAlert)MenuHandler.GetInstance().GetCurrentPage(eMenuStates.MS_UIALERT);
                                uiAlert.ShowAlert("unable to connect", "please check your \n internet connection \nsettings and try again", "ok", coPage);
                return;
            }
        FortumoInAppInterface FortumoInApp=null;
        if(Application.platform==RuntimePlatform.Android){
            FortumoInApp = FortumoInAppInterface.SharedInstance();
        }
        // The coin panel is checked first. If neither panel is active, the tap does nothing after
        // the network check.
        if (m_panelCoin.activeSelf)
        {
            FlurryInterface.FlurryDict.Clear();
            FlurryInterface.FlurryDict.Add("Taped", "Coins");
            FlurryInterface.SharedInstance.LogEventWithParameters("Fortumo_Button_Tap", FlurryInterface.FlurryDict);
            if(FortumoInApp!=null && FortumoInApp.isOperatorSupportCoins)
            {
                FortumoInApp.PurchaseCoins();
            }
            else{
                m_unsupportedMPDLG.SetActive(true);
            }



        }
        else if (m_panelGems.activeSelf)
        {
            FlurryInterface.FlurryDict.Clear();
            FlurryInterface.FlurryDict.Add("Taped", "Gems");
            FlurryInterface.SharedInstance.LogEventWithParameters("Fortumo_Button_Tap", FlurryInterface.FlurryDict);
            if(FortumoInApp!=null && FortumoInApp.isOperatorSupportCoins)
            {
                FortumoInApp.PurchaseGems();
            }
            else{
                m_unsupportedMPDLG.SetActive(true);
            }

        }
        });
    }

    /// <summary>
    /// Moves the panel up 160 units from its current y, unless a move is running or y already
    /// exceeds m_initialposY + m_totalelement * 170. With m_totalelement at 1 the limit is +170:
    /// from offset 0 a press goes to 160, a second press goes to 320, and a third is refused.
    /// </summary>
    void OnClickButtonUp (GameObject button) {
        if (m_panel.transform.localPosition.y <= m_initialposY + (m_totalelement * 170) && m_isScrolling == false) {
            print ("m_initialposY" + ((m_totalelement * 160) + m_initialposY));
            SpringPanely = m_panel.transform.localPosition.y;
            print ("m_panel.transform.position.y" + m_panel.transform.position.y);
            SpringPanely += 160;
			// SpringPanel animates to the target with strength 10 and x fixed at 10; onFinished
			// re-enables presses through EnableClickButton.
			SpringPanel.Begin (m_panel, new Vector3 (10, SpringPanely, 0), 10).onFinished = EnableClickButton;
            m_isScrolling = true;
        }
    }

    /// <summary>
    /// Moves the panel down 160 units while y is above m_initialposY - 10 and no move is running.
    /// Update hides this button at an offset of 10 or less.
    /// </summary>
    void OnClickButtonDown (GameObject button) {
        if (m_panel.transform.localPosition.y > m_initialposY - 10 && m_isScrolling == false) {
            SpringPanely = m_panel.transform.localPosition.y;
            SpringPanely -= 160;
			SpringPanel.Begin (m_panel, new Vector3 (10, SpringPanely, 0), 10).onFinished = EnableClickButton;
            m_isScrolling = true;
        }
    }

    void EnableClickButton () {
        m_isScrolling = false;
    }

    /// <summary>
    /// Removes the handler from the static event, so a destroyed page no longer receives balance
    /// updates.
    /// </summary>
    void OnDestroy () {
        ControlSystem.OnControlSystemUpdate -= UIUpdate;
    }

    /// <summary>
    /// Copies the new totals from the event's userInfo into the properties, which also refresh the
    /// TopBar labels. The cast assumes each value is a boxed int.
    /// </summary>
    void UIUpdate (ControlSystemNotificationType type, Dictionary<string, object> userInfo) {
        if (type == ControlSystemNotificationType.kCSNCoinSpent) {
            TotalCoinsUserHas = (int)userInfo["TotalCoins"];
        } else if(type == ControlSystemNotificationType.kCSNGemsSpent){
            TotalGemsUserHas = (int)userInfo["TotalGems"];
        }
    }

    /// <summary>
    /// Resets both scroll views, then picks the active panel (gems checked first) and records its y
    /// as the baseline for all scroll limits. If neither panel is active, m_panel keeps its earlier
    /// value.
    /// </summary>
    public override void OnEnterComplete () {     
        m_scrollViewCoin.ResetPosition ();
		m_scrollViewGems.ResetPosition ();
		m_buttonDown.SetActive (false);
        if (m_panelGems.activeSelf) {
			m_totalelement = 1;
			m_panel = m_panelGems;
			m_initialposY = m_panel.transform.localPosition.y;
		} else if (m_panelCoin.activeSelf) {
			m_totalelement = 1;
			m_panel = m_panelCoin;
			m_initialposY = m_panel.transform.localPosition.y;
		}
        base.OnEnterComplete ();

    }

    /// <summary>
    /// Each entry clears a pending purchase state, spinner and dialogue left from a previous visit,
    /// then fetches prices if online and not yet loaded. Entering while offline leaves the price
    /// labels as they are.
    /// </summary>
    public override void OnEnter () {
        m_currentPurchaseState = PurchaseState.Default;
        m_activitySpinner.SetActive(false);
        base.OnEnter ();
        m_unsupportedMPDLG.SetActive(false);

        CheckNetworkReachability((status) => {
            if (!status)
            {
                return;
            }
            if (!m_listingInfoLoaded)
            {
                SetProductPriceFromStore();
            }
        });
    }

    /// <summary>
    /// Buys the pack named by the clicked button, returning at once when store purchases are off or
    /// another purchase is pending. After the network check it sets Initiated and shows the
    /// spinner. The store callback restores Default and hides the spinner on success and failure
    /// alike. On success, ControlSystem credits the pack by button name and a purchase flag is
    /// saved in PlayerPrefs.
    /// </summary>
    void OnClickCoinPacks (GameObject buttonGameObj) {
        if(!InappPurchaseInterface.AllowStorePurchase){
            return;
        }
        if ( m_currentPurchaseState == PurchaseState.Initiated ) {
            return;
        }
        Debug.Log(buttonGameObj);
        
         CheckNetworkReachability((status) => {
            if (!status)
            {
                // As in the carrier-billing handler, the page id is kept so the alert's OK comes
                // back to the store.
                eMenuStates coPage = PageID;
                MenuHandler.GetInstance().RequestState(eMenuStates.MS_UIALERT);
                UIAlert uiAlert = (UIAlert)MenuHandler.GetInstance().GetCurrentPage(eMenuStates.MS_UIALERT);
                uiAlert.ShowAlert("unable to connect", "please check your \n internet connection \nsettings and try again", "ok", coPage);
                return;
            }
			m_currentPurchaseState = PurchaseState.Initiated;
            m_activitySpinner.SetActive(true);
            AudioManager.SharedInstance.PlaySFX("Button");
            
            if (buttonGameObj.name == m_coinFbPackBtn.name) {
            } else if (buttonGameObj.name.Contains("coinpack")) {
                // The product id is the fixed package prefix plus the button name, so a button
                // named coinpack2 buys the prefix followed by coinpack2; scene object names must
                // match the store product ids.
                string productId = buttonGameObj.name;
                productId = "com.garvitra.dhoomjetspeed." + productId;
                eProductType productType = eProductType.Consumable;
                m_inAppInterface.purchaseProduct(productId,false,productType,delegate(ePurchaseState ePurchaseState, string itemId){
                    if (ePurchaseState == ePurchaseState.Successfull)
                    {
                        DebugUtility.Log(buttonGameObj.name + "purchase succesfull");
                         ControlSystem.SharedInstance().UpdateWhenCoinPackIsPurchased(buttonGameObj.name);
                         PlayerPrefs.SetInt("appinpur",1);
                         m_disableAdDialogueGO.SetActive(false);
                         // The level is logged as "L" followed by the current level number, for
                         // example L3.
                         int level = ControlSystem.SharedInstance().GetCurrentLevel();
                         FlurryInterface.FlurryDict.Clear();
                         FlurryInterface.FlurryDict.Add("Level", "L" + level);
                         FlurryInterface.SharedInstance.LogEventWithParameters("Purchase"+buttonGameObj.name, FlurryInterface.FlurryDict);                         
                         m_currentPurchaseState = PurchaseState.Default;
                        m_activitySpinner.SetActive(false);
                    }else{
                        m_currentPurchaseState = PurchaseState.Default;
                        m_activitySpinner.SetActive(false);
                    }
                });
            } else if (buttonGameObj.name.Contains("gempack")) {
                // Gem packs build their id the same way and call UpdateWhenGemsPackIsPurchased on
                // success.
                string productId = buttonGameObj.name;
                productId = "com.garvitra.dhoomjetspeed." + productId;
                Debug.Log(productId);
                eProductType productType = eProductType.Consumable;
                m_inAppInterface.purchaseProduct(productId,false,productType,delegate(ePurchaseState ePurchaseState, string itemId){
                    if (ePurchaseState == ePurchaseState.Successfull)
                    {
                        DebugUtility.Log(buttonGameObj.name + "purchase succesfull");
                         ControlSystem.SharedInstance().UpdateWhenGemsPackIsPurchased(buttonGameObj.name);
                         PlayerPrefs.SetInt("appinpur",1);
                         m_disableAdDialogueGO.SetActive(false);
                         int level = ControlSystem.SharedInstance().GetCurrentLevel();
                         FlurryInterface.FlurryDict.Clear();
                         FlurryInterface.FlurryDict.Add("Level", "L" + level);
                         FlurryInterface.SharedInstance.LogEventWithParameters("Purchase "+buttonGameObj.name, FlurryInterface.FlurryDict);
                         m_currentPurchaseState = PurchaseState.Default;
                        m_activitySpinner.SetActive(false);
                    }else{
                        m_currentPurchaseState = PurchaseState.Default;
                        m_activitySpinner.SetActive(false);
                    }
                });
            }
        });
        return;
    }


    /// <summary>
    /// Requests listings for both platforms' id lists and writes each returned price into the label
    /// whose button name, with the prefix, equals the product id. Products that match no button are
    /// skipped.
    /// </summary>
    void SetProductPriceFromStore()
    {

IAP.requestProductData(Constants.CInapp_Ios_ProductIds, Constants.CInapp_Android_ProductIds, delegate(List<IAPProduct> productList) {
            // Set as soon as the callback runs, even for an empty list, so OnEnter will not ask
            // again.
            m_listingInfoLoaded = true;
            for (int i = 0; i < productList.Count; i++) {
                string productIdPrefix = "com.garvitra.dhoomjetspeed.";
                if (productList[i].productId == productIdPrefix + m_coinPack1Btn.name) {
                    m_coinPack1Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_coinPack2Btn.name) {
                    m_coinPack2Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_coinPack3Btn.name) {
                    m_coinPack3Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_coinPack4Btn.name) {
                    m_coinPack4Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_coinPack5Btn.name) {
                    m_coinPack5Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_gemsPack1Btn.name) {
                    m_gemsPack1Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_gemsPack2Btn.name) {
                    m_gemsPack2Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_gemsPack3Btn.name) {
                    m_gemsPack3Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_gemsPack4Btn.name) {
                    m_gemsPack4Price.text = productList[i].price;
                } else if (productList[i].productId == productIdPrefix + m_gemsPack5Btn.name) {
                    m_gemsPack5Price.text = productList[i].price;
                }
            }
        });
    }

    /// <summary>
    /// Runs the check as a coroutine on this component, so the handler is called later rather than
    /// before this method returns.
    /// </summary>
    void CheckNetworkReachability(Action<bool> completionHandler){
        StartCoroutine(IsNetworkReachable(completionHandler));
    }

/// <summary>
/// Waits for ServerInterface's own availability coroutine, then reads its m_IsNetworkAvailable flag
/// and calls the handler exactly once with the result.
/// </summary>
IEnumerator IsNetworkReachable(Action<bool> completionHandler){

    ServerInterface server = ServerInterface.SharedInstance();
    yield return server.StartCoroutine(server.checkIfNetworkIsAvailable());
        if (!server.m_IsNetworkAvailable)
        {
            completionHandler(false);
            yield break;
        }
        completionHandler(true);
        yield return null;
}
}
}
