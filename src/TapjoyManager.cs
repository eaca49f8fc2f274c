/*
 * Bridges the Tapjoy plugin to the game. Awake subscribes handlers to the plugin's static events.
 * Start finds the menu or gameplay controller named by gameLocation and asks for a connection, and
 * OnDisable removes the handlers. From then on the plugin callbacks drive everything: opening the
 * offer wall freezes time, closing it restores time and asks for a fresh point balance, and earned
 * points are added to persisted currency and passed to whichever controller was found. The
 * openingFullScreenAd flag stays set from view open to view close and keeps ShowOffers from asking
 * for another view in the meantime.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tapjoy event Interface
/// </summary>
public interface ITapjoyEvent
{
    /// <summary>
    /// Success reports whether content is available; failure carries an error message.
    /// </summary>
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
}

public enum TapjoyViewType { OFFERWALL, FULL_SCREEN_AD, DAILY_REWARD_AD, VIDEO_AD };
/// <summary>
/// Each size keeps its pixel dimensions in a Description attribute, which can be read through
/// reflection rather than from the member name.
/// </summary>
public enum TapjoyDisplayAdSize 
{ 
    [System.ComponentModel.Description("320x50")]        SIZE_320X50, 
    [System.ComponentModel.Description("640x100")]        SIZE_640X100, 
    [System.ComponentModel.Description("768x90")]         SIZE_768X90 
};

public class TapjoyManager : MonoBehaviour 
{

    private static string TAPJOY_APP_ID = "YOUR_TAPJOY_APP_ID";
    private static string TAPJOY_APP_SECRET_KEY = "YOUR_TAPJOY_APP_SECRET_KEY";

    /// <summary>
    /// Static, so every instance shares it; only the connect callbacks set it, and ShowOffers
    /// checks it.
    /// </summary>
    public static bool TAPJOY_CONNECTED;
    /// <summary>
    /// Expected to be "menu" or "gameplay". Any other value leaves both controllers null, so earned
    /// points are still persisted but no controller is told.
    /// </summary>
    public string gameLocation = "menu";

    /// <summary>
    /// True from a view-opened callback until the matching view-closed callback.
    /// </summary>
    private bool openingFullScreenAd = false;

    private MainMenuController menuController;
    private GameController gameController;

    /// <summary>
    /// The object for the chosen location must exist: if GameObject.Find returns null, the
    /// GetComponent call throws.
    /// </summary>
    void Start()
    {
        if (gameLocation == "menu")
        {
            menuController = GameObject.Find(GameParams.MAIN_CAMERA_NAME).GetComponent<MainMenuController>();
        }
        else if (gameLocation == "gameplay")
        {
            gameController = GameObject.Find(GameParams.GAME_CONTROLLER_NAME).GetComponent<GameController>();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the current thread to the JVM before the plugin makes Android calls.
            AndroidJNI.AttachCurrentThread();
        }

        TapjoyPlugin.EnableLogging(true);

        // Platforms other than Android and iOS send no connect request, yet the balance request
        // below still runs.
        if (Application.platform == RuntimePlatform.Android)
        {
            TapjoyPlugin.RequestTapjoyConnect(TAPJOY_APP_ID, TAPJOY_APP_SECRET_KEY);
        } 
        else if (Application.platform == RuntimePlatform.IPhonePlayer) 
        {
            Dictionary<string,string> ios_params = new Dictionary<string,string>();
            ios_params.Add("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
            TapjoyPlugin.RequestTapjoyConnect(TAPJOY_APP_ID, TAPJOY_APP_SECRET_KEY, ios_params);
        }

        TapjoyPlugin.GetTapPoints();
    }

    /// <summary>
    /// Subscribing here attaches the handlers before Start sends the connect request.
    /// </summary>
    void Awake()
    {
        Debug.Log("[TAPJOY] Awaking and adding Tapjoy Events");
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded += HandleGetCoinsSucceeded;
        TapjoyPlugin.getTapPointsFailed += HandleGetCoinsFailed;
        TapjoyPlugin.tapPointsEarned += HandleCoinsEarned;
        TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
        TapjoyPlugin.viewOpened += HandleViewOpened;
        TapjoyPlugin.viewClosed += HandleViewClosed;
        TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
    }

    /// <summary>
    /// Each handler added in Awake is removed here, so a disabled manager gets no plugin events.
    /// </summary>
    void OnDisable()
    {
        Debug.Log("[TAPJOY] Disabling and removing Tapjoy Events");
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
        TapjoyPlugin.getTapPointsSucceeded -= HandleGetCoinsSucceeded;
        TapjoyPlugin.getTapPointsFailed -= HandleGetCoinsFailed;
        TapjoyPlugin.tapPointsEarned -= HandleCoinsEarned;
        TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
        TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
        TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
        TapjoyPlugin.viewOpened -= HandleViewOpened;
        TapjoyPlugin.viewClosed -= HandleViewClosed;
        TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;
    }

    /// <summary>
    /// Does nothing while a Tapjoy view is open. In gameplay the game controller is warned first,
    /// but only once a connection has succeeded.
    /// </summary>
    public void ShowOffers()
    {

        if (openingFullScreenAd)
        {
            return;
        }

        if (gameLocation == "gameplay" && gameController != null && TAPJOY_CONNECTED)
        {
            gameController.AboutToEarnCoins();
        }

        TapjoyPlugin.ShowOffers();
    }

    public void HandleTapjoyConnectSuccess()
    {
        Debug.Log("[TAPJOY] HandleTapjoyConnectSuccess");

        TAPJOY_CONNECTED = true;
    }
    
    public void HandleTapjoyConnectFailed()
    {
        Debug.Log("[TAPJOY] HandleTapjoyConnectFailed");
        TAPJOY_CONNECTED = false;
    }
    
    void HandleGetCoinsSucceeded(int coins)
    {
        Debug.Log("[TAPJOY] HandleGetCoinsSucceeded, coins -> " + coins);
    }
    
    public void HandleGetCoinsFailed()
    {
        Debug.Log("[TAPJOY] HandleGetCoinsFailed");
    }
    
    /// <summary>
    /// Points are persisted before any controller is notified, so they are kept even when no
    /// controller was found for gameLocation.
    /// </summary>
    public void HandleCoinsEarned(int coins)
    {
        Debug.Log("[TAPJOY] HandleCoinsEarned; coins -> " + coins);
        TapjoyPlugin.ShowDefaultEarnedCurrencyAlert();
        PersistManager.AddGlobalTrashCurrency(coins);

        if (gameLocation == "menu")
        {
            if (menuController != null)
            {
                menuController.CoinsEarned(coins, true);
            }
        }
        else if (gameLocation == "gameplay")
        {
            if(gameController != null)
            {
                gameController.CoinsEarned(coins);
            }
        }
        
    }
    
    public void HandleVideoAdStarted()
    {
        Debug.Log("[TAPJOY] HandleVideoAdStarted");
        
    }
    
    public void HandleVideoAdFailed()
    {
        Debug.Log("[TAPJOY] HandleVideoAdFailed");
    }
    
    public void HandleVideoAdCompleted()
    {
        Debug.Log("[TAPJOY] HandleVideoAdCompleted");
        // Asks for the balance again; the handlers registered in Awake for that reply only log it.
        TapjoyPlugin.GetTapPoints();
    }
    
    /// <summary>
    /// Any view type sets the flag, but only the offer wall stops time. Setting timeScale and
    /// fixedDeltaTime to zero halts game time while the wall is shown.
    /// </summary>
    public void HandleViewOpened(TapjoyViewType viewType)
    {
        Debug.Log("[TAPJOY] HandleViewOpened of view type " + viewType.ToString());

        openingFullScreenAd = true;

        if (viewType == TapjoyViewType.OFFERWALL)
        {
            if (gameLocation == "menu")
            {
                Time.timeScale = 0;
                Time.fixedDeltaTime = 0.0f;
            }
            else if (gameLocation == "gameplay")
            {
                // In gameplay the controller is notified before time stops.
                if(gameController != null)
                {
                    gameController.AboutToEarnCoins();
                }
                Time.timeScale = 0;
                Time.fixedDeltaTime = 0.0f;
            }
        }
    }
    
    /// <summary>
    /// Clears the flag and asks for a fresh balance for every view type. Time goes back to a
    /// timeScale of 1 and the GameParams fixed step only for the offer wall.
    /// </summary>
    public void HandleViewClosed(TapjoyViewType viewType)
    {
        Debug.Log("[TAPJOY] HandleViewClosed of view type " + viewType.ToString());

        openingFullScreenAd = false;

        TapjoyPlugin.GetTapPoints();
        
        if (viewType == TapjoyViewType.OFFERWALL)
        {
            if (gameLocation == "menu")
            {
                if (menuController != null)
                {
                    menuController.OfferWallDismissed();
                }
                // The menu gets time back with the default fixed step, as gameplay does.
                Time.timeScale = 1;
                Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTEP;
            }
            else if (gameLocation == "gameplay")
            {
                gameController.AboutToEarnCoins();
                Time.timeScale = 1;
                Time.fixedDeltaTime = GameParams.DEFAULT_FIXED_TIMESTEP;
            }
        }
    }
    
    public void HandleShowOffersFailed()
    {
        Debug.Log("[TAPJOY] HandleShowOffersFailed");
    }
}
