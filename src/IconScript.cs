/*
 * On scene start, requests an icon ad under a fixed app ID, then shows it.
 */
using UnityEngine;

public class IconScript: MonoBehaviour
{

    public const string AppacheID = "YOUR_APPACHE_APP_ID";
    void Start()
    {
        RequestAppAcheAds();
        // Show runs immediately after LoadAd, in the same Start call.
        AppAcheAdsIcon.Show();
    }

    private void RequestAppAcheAds()
    {
        string appacheAdsID = AppacheID;
        AppAcheAdsIcon.LoadAd(appacheAdsID, this);
    }
}
