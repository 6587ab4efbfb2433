using UnityEngine;

public class AdManager : MonoBehaviour
{
    private string bannerID, interstitialID;

    public static AdManager Instance { set; get; }

    void Start()
    {
        // Instance is assigned in Start, so it is unset before this runs. DontDestroyOnLoad keeps
        // this object across scene loads.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        bannerID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        interstitialID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        admob.Admob.Instance().initAdmob(bannerID, interstitialID);
        // The first interstitial is loaded here, and the next one each time one is shown.
        admob.Admob.Instance().loadInterstitial();
    }

    //Show a banner ad at the top of the screen
    public void ShowBannerAdTop()
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.TOP_CENTER, 0, "defaultBanner");
    }

    //Show a banner ad at the bottom of the screen
    public void ShowBannerAdBottom()
    {
        admob.Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
    }

    //Load a fullscreen ad upon reaching certain checkpoints in the game
    public void ShowInterstitialAd()
    {
        if(admob.Admob.Instance().isInterstitialReady())
        {
            admob.Admob.Instance().showInterstitial();
            admob.Admob.Instance().loadInterstitial();
        }
    }

    //Clear all the banner ads from the screen is play is starting or the game is restarted
    public void ClearBannerAds()
    {
        admob.Admob.Instance().removeAllBanner();
    }
}
