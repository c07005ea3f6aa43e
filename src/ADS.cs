/*
 * The older ad controller on the "AdsControl" object. Show and ShowBack show an interstitial ad, when
 * one is loaded, and then load the scene; BannerViewShow and BannerViewHide put the banner up and take
 * it down. countADS counts the actions other screens mark as ad-worthy; currentScene is the scene the
 * last Show or ShowBack went to, which the screen-change analytics report.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ADS : MonoBehaviour
{
    public static int countADS;
    public static string currentScene = "";

    [SerializeField]
    private string interstitialAdUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
    [SerializeField]
    private string bannerAdUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";

    private InterstitialAd interstitial;
    private BannerView bannerView;

    private void Start()
    {
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialAdUnitId);
        interstitial.LoadAd(new AdRequest.Builder().AddExtra("npa", "1").Build());
    }

    public void Show(string scene)
    {
        currentScene = scene;
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
            FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.INTERSTITIAL_ADMOB);
            countADS = 0;
            RequestInterstitial();
        }
        SceneManager.LoadScene(scene);
    }

    public void ShowBack(string scene)
    {
        Show(scene);
    }

    public void BannerViewShow()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(bannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            bannerView.LoadAd(new AdRequest.Builder().AddExtra("npa", "1").Build());
        }
        else
            bannerView.Show();
        FirebaseSendAnalytics.SendAdsEvent(FirebaseSendAnalytics.AdsType.BANNER);
    }

    public void BannerViewHide()
    {
        if (bannerView != null)
            bannerView.Hide();
    }
}
