/*
 * Shows rewarded video ads from Unity Ads or AdMob and grants the in-game reward chosen by
 * AdIndex. A caller sets AdIndex through ShowAd, setting TypeOfBuild first for building rewards.
 * ShowAd picks a network, and the reward is applied later by HandleShowResult for Unity Ads or by
 * HandleRewardBasedVideoRewarded for AdMob, or at once when TestMode is set. Most state is static
 * and shared through one persistent instance set up in Awake, which also loads the first AdMob ad;
 * another ad is reloaded each time one closes. After a reward, the ad buttons are disabled once
 * the cap is hit or no ad is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class UnityAds : MonoBehaviour
{
    private AsyncOperation async; // Ссылка на асинхронную операцию загрузки



    /// <summary>
    /// The one surviving instance, set by the first Awake and kept across scene loads.
    /// </summary>
    public static UnityAds instance;

    /// <summary>
    /// When true, ShowAd skips both networks and grants the reward at once. It is separate from the
    /// serialized testMode passed to Advertisement.Initialize.
    /// </summary>
    private static bool TestMode = false;
    /// <summary>
    /// Counts ads shown through ShowAd. Once it reaches MaxAdCounter (8), ShowAd shows no more and
    /// the reward handlers disable the ad buttons. Its parity also picks which network is tried
    /// first.
    /// </summary>
    public static int AdCounter = 0;
    public static int MaxAdCounter = 8;
    [SerializeField]
    private bool testMode;

    /// <summary>
    /// Chooses the reward: 1 coma speed-up, 2 a quarter of max energy, 3 building time, 4 backpack
    /// extraction then Date.BackWithSave or Home, 5 event PostAds, 6 ten crystals, 7 backpack and
    /// conditions extraction then Home, 8 five extra moves, 9 nothing granted. It stays set after
    /// ShowAd so the callbacks can read it.
    /// </summary>
    public static int AdIndex;
    /// <summary>
    /// Building parameter for reward 3, cast to BuildingsState.BuildingsTimeParameters; it must be
    /// set before ShowAd.
    /// </summary>
    public static int TypeOfBuild;
    public static RewardBasedVideoAd rewardBasedVideo;


    /// <summary>
    /// True from AdMob's opening event until its reward or close event.
    /// </summary>
    public static bool isRewardedShowing = false;
    private void Awake()
    {
        
                // Only the first instance initializes the SDKs and attaches handlers. Later
                // copies, such as one from reloading a scene that holds this object, are destroyed
                // at once, so the handlers are never attached twice.
                if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);


            string myAppId = null;
     
            myAppId = "YOUR_UNITY_GAME_ID";
            if (Advertisement.isSupported && !Advertisement.isInitialized)
            {           
            Advertisement.Initialize(myAppId, testMode);
            }
            // Get singleton reward based video ad reference.
            rewardBasedVideo = RewardBasedVideoAd.Instance;

            AttachHandlers();
            // Starts loading the first AdMob rewarded ad; later loads come from
            // HandleRewardBasedVideoClosed.
            RequestRewardedVideo();
        }
        else { DestroyImmediate(gameObject); }
        

    }

    private void RequestRewardedVideo()
    {
        string adUnitId = null;
        
        adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";

        // The npa extra set to 1 asks AdMob for non-personalized ads on every request.
        AdRequest request = new AdRequest.Builder()
            .AddExtra("npa", "1").Build();
        rewardBasedVideo.LoadAd(request, adUnitId);   // Load the rewarded video ad with the request.
    }

    private void AttachHandlers() {

        // Subscribed once, from the first instance's Awake.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

        // Called when the ad starts to play.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpening;
        

    }
    /// <summary>
    /// Sets AdIndex, then tries to show one rewarded ad while under the cap. Even counts try Unity
    /// Ads first and fall back to AdMob; odd counts do the reverse. For example, when both are
    /// ready, counter 0 plays Unity Ads and counter 1 plays AdMob. If neither is ready, nothing
    /// happens: no reward is given and AdCounter is unchanged.
    /// </summary>
    public static void ShowAd(int index)
    {

        AdIndex = index;
        if (!TestMode)
        {
            if (AdCounter < MaxAdCounter)
            {
                if (AdCounter % 2 == 0)
                {
                    if (Advertisement.IsReady("rewardedVideo"))
                    {
                        var options = new ShowOptions { resultCallback = HandleShowResult };
                        Advertisement.Show("rewardedVideo", options);

                        AnalyticsPack("UnityAds", "Показ");
                        // The counter rises when Show is called, not when the ad finishes, so
                        // skipped ads still count toward the cap.
                        AdCounter++;
                    }
                    else if (rewardBasedVideo.IsLoaded())
                    {
                        rewardBasedVideo.Show();
                        AnalyticsPack("GoogleRewarded", "Показ");
                        AdCounter++;
                    }
                }
                else
                {
                    if (rewardBasedVideo.IsLoaded())
                    {
                        rewardBasedVideo.Show();
                        AnalyticsPack("GoogleRewarded", "Показ");
                        AdCounter++;
                    }
                    else if (Advertisement.IsReady("rewardedVideo"))
                    {

                        var options = new ShowOptions { resultCallback = HandleShowResult };
                        Advertisement.Show("rewardedVideo", options);
                        AnalyticsPack("UnityAds", "Показ");
                        AdCounter++;
                    }
                }
            }
        }
        else
        {
            // These branches mirror the rewards in HandleShowResult and
            // HandleRewardBasedVideoRewarded, so a reward changed in one place needs the same
            // change in the other two. No ad plays here, and AdCounter is not raised.
            if (AdIndex == 1) { ComaState.SpeedLimit = ComaState._Timer + (60f * 30f); ComaState.SpeedUp = true; }
            if (AdIndex == 2) { PersonState.AddEnergy(PersonState.MaxEnergy / 4); }

            if (AdIndex == 3) { BuildingsState.AddTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild, 300f); }
            if (AdIndex == 4) 
            {
                UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
                if(uIBackPack != null)
                {
                    uIBackPack.ExtractAllResources();
                }
                // A gathering level pays its cleared tiles as its crystals button does.
                Date date = FindObjectOfType<Date>();
                if (date != null) date.BackWithSave();
                else
                SceneManager.LoadScene("Home");
            }
            if (AdIndex == 5)
            {
                GameObject ev = GameObject.Find("Event Controller");
                if (ev != null)
                {
                    ev.GetComponent<EventScript>().PostAds();
                }
            }
            if (AdIndex == 6) { PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 10); }
            if (AdIndex == 7)
            {
                UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
                if (uIBackPack != null)
                {
                    uIBackPack.ExtractAllResources();
                }
                UIConditions uIConditions = FindObjectOfType<UIConditions>();
                if (uIConditions != null)
                {
                    uIConditions.ExtractAllResources();
                }
                Time.timeScale = 1;
                SceneManager.LoadScene("Home");

            }
            if(AdIndex == 8)
            {
                GameOverCondition_Move MoveCondition = FindObjectOfType<GameOverCondition_Move>();
                GameSystem.CalledPre = true;
                MoveCondition._move += 5;
                Time.timeScale = 1;
            }
            if(AdIndex == 9)
            {

            }
        }
    }

    /// <summary>
    /// Every index logs through the REWARDED_UNITY type with isStart false. For example, index 2
    /// gives AD_REWARDED_Energy_ForADS_FINISH, AD_REWARDED_UNITY and AD_REWARDED. ShowAd calls it
    /// right after Show, before the ad's outcome is known.
    /// </summary>
    private static void AnalyticsPack(string AdType, string AdsState)
    {
        if (AdIndex == 1)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "RecoverTime_ForADS", false);
        }
        if (AdIndex == 2)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "Energy_ForADS", false);
        }
        if (AdIndex == 3)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "BuildingSpeedUp_ForADS", false);
        }
        if (AdIndex == 4)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "WolfHide_ForADS", false);
        }
        if (AdIndex == 5)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "MoreContainer_ForADS", false);
        }
        if (AdIndex == 6)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "Crystals_ForADS", false);
        }
        if (AdIndex == 7)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "DoubleBag_ForADS", false);
        }
        if (AdIndex == 8)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "GetStep_ForADS", false);
        }
        if (AdIndex == 9)
        {
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "Booster_ForADS", false);
        }
    }
    /// <summary>
    /// Unity Ads callback that rewards only a Finished view; Skipped and Failed grant nothing and
    /// leave the buttons as they are. Each reward index also logs its own event name.
    /// </summary>
    static void HandleShowResult(ShowResult result)
    {

        switch (result)
        {
            case ShowResult.Finished:
                if (AdIndex == 1)
                {
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "RecoverTime", false);
                    // The speed-up ends 1800 (60 × 30) past the current ComaState._Timer, and
                    // ComaSpeedUpDisabler locks the coma button while SpeedUp is set.
                    ComaState.SpeedLimit = ComaState._Timer + (60f * 30f);
                    ComaState.SpeedUp = true;
                }
                if (AdIndex == 2)
                {

                    // With MaxEnergy 100, this adds 25.
                    PersonState.AddEnergy(PersonState.MaxEnergy / 4);
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "EnergyTime", false);


                }

                if (AdIndex == 3)
                {
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "BuildeBoost", false);
                    BuildingsState.AddTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild, 300f);

                }

                if (AdIndex == 4)
                {
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "WoldHide", false);
                    UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
                    if (uIBackPack != null)
                    {
                        uIBackPack.ExtractAllResources();
                    }
                    // A gathering level pays its cleared tiles as its crystals button does.
                    Date date = FindObjectOfType<Date>();
                    if (date != null) date.BackWithSave();
                    else
                    SceneManager.LoadScene("Home");
                    
                }
                if (AdIndex == 5)
                {

                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "MoreContainer", false);
                    GameObject ev = GameObject.Find("Event Controller");
                    if (ev != null)
                    {
                        ev.GetComponent<EventScript>().PostAds();
                    }
                }
                if (AdIndex == 6)
                {

                    PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 10);
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "Crystls_forADS", false);

                }
                if (AdIndex == 7)
                {
                    UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
                    if (uIBackPack != null)
                    {
                        uIBackPack.ExtractAllResources(); 
                    }
                    UIConditions uIConditions = FindObjectOfType<UIConditions>();
                    if (uIConditions != null)
                    {
                        uIConditions.ExtractAllResources(); 
                    }
                    Time.timeScale = 1;
                    // LoadScene takes effect on the next frame, so the analytics call after it
                    // still runs.
                    SceneManager.LoadScene("Home");
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "DoubleBag", false);
                }
                if (AdIndex == 8)
                {
                    GameOverCondition_Move MoveCondition = FindObjectOfType<GameOverCondition_Move>();
                    GameSystem.CalledPre = true;
                    MoveCondition._move += 5;
                    Time.timeScale = 1;
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "MoreStep", false);
                }
                if (AdIndex == 9)
                {
                    FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.REWARDED_UNITY, "Booster_forADS", false);
                }
                // Turns off the Button on every active object with a DisableAdsButtons component
                // once AdCounter reaches MaxAdCounter, or when neither network has an ad ready.
                // This method never turns them back on.
                if (AdCounter >= MaxAdCounter || (!Advertisement.IsReady("rewardedVideo") && !UnityAds.rewardBasedVideo.IsLoaded()))
                {
                    DisableAdsButtons[] buttons = FindObjectsOfType<DisableAdsButtons>();
                    foreach (DisableAdsButtons element in buttons)
                    {
                        if (element.gameObject.GetComponent<UnityEngine.UI.Button>() != null)
                            element.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
                    }
                }

                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// AdMob reward callback that applies the same rewards as HandleShowResult but logs no Firebase
    /// event, then runs the same button check.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {

        string type = args.Type;
        double amount = args.Amount;
        isRewardedShowing = false;

        if (AdIndex == 1) { ComaState.SpeedLimit = ComaState._Timer + (60f * 30f); ComaState.SpeedUp = true; }
        if (AdIndex == 2)
        {
            Debug.Log(PersonState.MaxEnergy / 4);
            PersonState.AddEnergy(PersonState.MaxEnergy / 4);

        }

        if (AdIndex == 3) { BuildingsState.AddTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild, 300f); }
        if (AdIndex == 4)
        {
            UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
            if (uIBackPack != null)
            {
                uIBackPack.ExtractAllResources();
            }
            // A gathering level pays its cleared tiles as its crystals button does.
            Date date = FindObjectOfType<Date>();
            if (date != null) date.BackWithSave();
            else
            SceneManager.LoadScene("Home");

        }
        if (AdIndex == 5)
        {
            GameObject ev = GameObject.Find("Event Controller");
            if (ev != null)
            {
                ev.GetComponent<EventScript>().PostAds();
            }
        }
        if (AdIndex == 6) { PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 10); }
        if (AdIndex == 7)
        {
            UIBackPack uIBackPack = FindObjectOfType<UIBackPack>();
            if (uIBackPack != null)
            {
                uIBackPack.ExtractAllResources();
            }
            UIConditions uIConditions = FindObjectOfType<UIConditions>();
            if (uIConditions != null)
            {
                uIConditions.ExtractAllResources();
            }
            Time.timeScale = 1;
            SceneManager.LoadScene("Home");
            
        }
        if (AdIndex == 8)
        {
            GameOverCondition_Move MoveCondition = FindObjectOfType<GameOverCondition_Move>();
            GameSystem.CalledPre = true;
            MoveCondition._move += 5;
            Debug.Log("Moves Added");
            Time.timeScale = 1;
            
        }
        if (AdIndex == 9)
        {

        }

        if (AdCounter >= MaxAdCounter || (!Advertisement.IsReady("rewardedVideo") && !UnityAds.rewardBasedVideo.IsLoaded()))
        {
            DisableAdsButtons[] buttons = FindObjectsOfType<DisableAdsButtons>();
            foreach (DisableAdsButtons element in buttons)
            {
                if (element.gameObject.GetComponent<UnityEngine.UI.Button>() != null)
                    element.gameObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
            }
        }
    }


    /// <summary>
    /// Requests the next AdMob ad as soon as one closes, so a fresh ad can be loading by the next
    /// ShowAd, since a shown AdMob ad cannot be shown again.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {

        RequestRewardedVideo();
        isRewardedShowing = false;

    }
    /// <summary>
    /// Marks an AdMob ad as on screen; the reward and close handlers clear the flag.
    /// </summary>
    public void HandleRewardBasedVideoOpening(object sender, System.EventArgs args)
    {
        isRewardedShowing = true;
    }


    /// <summary>
    /// Coroutine that spawns the LoadMask prefab from Resources and starts one asynchronous scene
    /// load. Later calls skip both steps and wait on the load already running, whatever level name
    /// they pass.
    /// </summary>
    IEnumerator LoadALevel(string levelName)
    { 
        if (async == null)
        {

            Instantiate(Resources.Load("Load/LoadMask"));
            async = SceneManager.LoadSceneAsync(levelName);
        }
        yield return async;

    }

}
