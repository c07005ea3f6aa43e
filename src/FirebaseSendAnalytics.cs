/*
 * Builds Firebase Analytics event names from ad, button, content and progress data and logs them
 * with no parameters. Ad events branch by network and, for rewarded ads, by whether the view
 * started or finished. A finished rewarded view logs a per-content event plus a network event and
 * a shared total. The enum overloads put the enum member name into the same patterns as the string
 * overloads.
 */
using Firebase.Analytics;

public static class FirebaseSendAnalytics 
{
    public enum AdsType { BANNER, INTERSTITIAL_UNITY, INTERSTITIAL_ADMOB, REWARDED_UNITY, REWARDED_ADMOB }
    public enum StandartButton { START, MORE_GAMES, RATING, SHARE, INAPP_STORE }
    public enum StandartProgress { TUTOR, LEVEL, QUEST}
    public static void SendAdsEvent(AdsType type)
    {
        // Passes null content and isStart true. A rewarded type then logs AD_REWARDED__START,
        // because string.Format renders null as empty. Banner and interstitial types ignore both
        // arguments.
        SendAdsEvent(type, null, true);
    }
    public static void SendAdsEvent(AdsType type, string content, bool isStart)
    {
        switch (type)
        {
            case AdsType.BANNER:
                FirebaseAnalytics.LogEvent("AD_BANNER");
                break;
            case AdsType.INTERSTITIAL_ADMOB:
                FirebaseAnalytics.LogEvent("AD_INTERSITIAL_ADMOB");
                FirebaseAnalytics.LogEvent("AD_INTERSITIAL");
                break;
            case AdsType.INTERSTITIAL_UNITY:
                FirebaseAnalytics.LogEvent("AD_INTERSITIAL_UNITY");
                FirebaseAnalytics.LogEvent("AD_INTERSITIAL");
                break;
            case AdsType.REWARDED_UNITY:
                // For example, content RecoverTime with isStart false logs
                // AD_REWARDED_RecoverTime_FINISH, then AD_REWARDED_UNITY and AD_REWARDED.
                if(isStart)
                    FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_START", content));
                else
                {
                    FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_FINISH", content));
                    FirebaseAnalytics.LogEvent("AD_REWARDED_UNITY");
                    FirebaseAnalytics.LogEvent("AD_REWARDED");
                }
                break;
            case AdsType.REWARDED_ADMOB:
                if (isStart)
                    FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_START", content));
                else
                {
                    FirebaseAnalytics.LogEvent(string.Format("AD_REWARDED_{0}_FINISH", content));
                    FirebaseAnalytics.LogEvent("REWARDED_ADMOB");
                    FirebaseAnalytics.LogEvent("AD_REWARDED");
                }
                break;
        }
    }
    public static void SendButtonEvent(string nameOfScreen, string nameOfButton)
    {
        // Screen MENU and button PLAY give BUTTON_MENU_PLAY. The enum overload below formats its
        // member name instead, for example BUTTON_MENU_START.
        FirebaseAnalytics.LogEvent(string.Format("BUTTON_{0}_{1}", nameOfScreen, nameOfButton));
    }
    public static void SendButtonEvent(string nameOfScreen, StandartButton nameOfButton)
    {
        FirebaseAnalytics.LogEvent(string.Format("BUTTON_{0}_{1}", nameOfScreen, nameOfButton));
    }
    public static void SendContentEvent(string nameOfContent, int indexOfContent)
    {
        FirebaseAnalytics.LogEvent(string.Format("CONTENT_{0}_{1}", nameOfContent, indexOfContent));
    }
    public static void SendProgressEvent(string nameOfProgress, int stepOfProgress)
    {
        FirebaseAnalytics.LogEvent(string.Format("{0}_COMPLETE_{1}", nameOfProgress, stepOfProgress));
    }
    /// <summary>
    /// With StandartProgress.LEVEL and step 3, the event name is LEVEL_COMPLETE_3.
    /// </summary>
    public static void SendProgressEvent(StandartProgress nameOfProgress, int stepOfProgress)
    {
        FirebaseAnalytics.LogEvent(string.Format("{0}_COMPLETE_{1}", nameOfProgress, stepOfProgress));
    }
}
