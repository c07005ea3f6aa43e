using System;
using UnityEngine;
using UnityEngine.Networking;

public class NISTTime : MonoBehaviour {
    private static NISTTime instance;
    private static bool _Initialize;
    public static bool SecureTime = true;
    
	
    // устройство на Андроид может посчитать время только после загрузки ОС и в милисекундах
    public static long GetElapsedTimeAndroid() {
        if (Application.platform != RuntimePlatform.Android) 
            return 0;
        AndroidJavaClass cls = new AndroidJavaClass("android.os.SystemClock");
        return cls.CallStatic<long> ("elapsedRealtime");
    }
	
    public static DateTime GetNISTDate()
    {
        // если "SecureTime" значение - true. устройство не сможет испортить время.
        if (!SecureTime)
            return DateTime.Now;
        DateTime d;
        long currentTimemilliseconds = GetElapsedTimeAndroid ();
        // если устройства не на Андроид, берем обычное время самого устройства.
        if (Application.platform != RuntimePlatform.Android) {
            d = DateTime.Now;
        } else {
            // Это значение Номер 0. Мы задаем. 
            DateTime elapsedTimeStart = new DateTime(1970, 1, 1);
			
            d = elapsedTimeStart.AddMilliseconds(currentTimemilliseconds);
        }
        return d;
    }
	
}
