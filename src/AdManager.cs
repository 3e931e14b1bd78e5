using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

/// <summary>
/// A single instance persists across scenes and owns the banner, interstitial and rewarded ads.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager instance;

    string appID = "YOUR_ADMOB_APP_ID"; //change this with your own app ID
    string bannerID = "YOUR_ADMOB_BANNER_ID"; // change this with your own banner ID
    string fullscreenAdID = "YOUR_ADMOB_FULLSCREEN_AD_ID"; // change this with your own fullscreen ad ID
    string rewardAdID = "YOUR_ADMOB_REWARD_AD_ID"; // change this wih your own  rewardad ID

    ShopManager shopManager;

    BannerView bannerView;
    InterstitialAd fullscreenAd;
    RewardBasedVideoAd rewardAd;
    
    public static bool RewardCanBeGiven = false;

    private void Awake()
    {
        // The first instance is kept. A copy that appears on a scene reload destroys itself.
        if(instance == null)
        {
            instance = this;
        }else if(instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    void LoadShopManager()
    {
        Debug.Log("I've found shop Manager");
        shopManager = GameObject.FindObjectOfType<ShopManager>();
        shopManager.ShowRewardPanel();
    }
    void Start()
    {
        RequestFullScreenAd();

        rewardAd = RewardBasedVideoAd.Instance;
        RequestRewardedAd();
        // Handlers are attached once, in Start, to the shared rewarded-ad instance.
        rewardAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardAd.OnAdClosed += HandleRewardBasedVideoClosed;
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
    {
        Debug.Log("Reward video has closed");
        // A shown rewarded ad has to be loaded again before it can show next time.
        RequestRewardedAd();
        HideBanner();
    }

    private void FixedUpdate()
    {
        // The flag is cleared even when SetReward finds no ShopManager, so that reward panel never
        // appears.
        if (RewardCanBeGiven)
        {
            SetReward();
            RewardCanBeGiven = false;
        }
    }
    /// <summary>
    /// The rewarded callback only raises a flag, so a video closed before its end gives nothing. The
    /// shop panel is shown later from FixedUpdate on the Unity main thread.
    /// </summary>
    private void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        RewardCanBeGiven = true;
    }

    void SetReward()
    {
        if(shopManager == null)
        {
            return;
        }
        shopManager.ShowRewardPanel();
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log("Failed to load reward video ad: " + e.Message);
    }

    private void HandleRewardBasedVideoLoaded(object sender, System.EventArgs e)
    {
        Debug.Log("Reward video ad loaded successfully");
    }

    public void RequestBanner()
    {
        // Each call destroys the previous BannerView and creates a new one, once per StartGame.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(bannerID, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }
    public void HideBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    public void RequestFullScreenAd()
    {

    
        fullscreenAd = new InterstitialAd(fullscreenAdID);

        AdRequest request = new AdRequest.Builder().Build();

        fullscreenAd.LoadAd(request);
    }

    public void ShowFullScreenAd()
    {
        // If nothing is loaded, no ad shows, and EndGame still resets the death counter.
        if(fullscreenAd.IsLoaded()) //Check if ad is loaded
        {
            fullscreenAd.Show();
        }
        else
        {
            Debug.Log("Full Screen ad not loaded!");
        }
    }
    public void RequestRewardedAd()
    {
        AdRequest request = new AdRequest.Builder().Build();

        rewardAd.LoadAd(request, rewardAdID);
    }

    public void ShowRewardAd()
    {
        // Cached here so SetReward can open this scene's reward panel.
        shopManager = FindObjectOfType<ShopManager>();
        //Show reward ad
        if(rewardAd.IsLoaded()) //check if ad is loaded
        {
            rewardAd.Show();
        }
        else
        {
            Debug.Log("Reward ad not loaded!");
        }
    }
}
