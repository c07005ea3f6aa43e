/*
 * Runs a countdown that locks the event location after use and unlocks it once _Timer reaches
 * TimeToNextReward. The timer and the flag are static. Update advances them while the game runs,
 * and DeltaAsume adds the time since the last saved exit, read from NISTTime, so time spent away
 * also counts. State is written to PlayerPrefs on destroy, quit and pause and reloaded on start
 * and resume. Update also refreshes the map timer text and panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EventLocationSheduler : MonoBehaviour
{
    public GameObject TimerPanel;
    public GameObject TimerText;
    public GameObject LocationPic;

    public static bool EventAvailible = true;
    /// <summary>
    /// Both values are seconds: 43200 gives a twelve-hour wait, shown as 12:00:00 right after
    /// RelaunchTimer.
    /// </summary>
    static float TimeToNextReward = 43200f;
    static float _Timer = 43200f;

	void Start ()
    {

        // With background running off, Update stops while the app is away, and the gap is added
        // back from the saved exit date instead.
        Application.runInBackground = false;
        LoadTimer();
        DeltaAsume();

    }
	
	void Update ()
    {
        AddTime();
        SetToMapTimer();
        LocationView();
    }

    static void AddTime()
    {
        if (!EventAvailible)
        {
            _Timer += Time.deltaTime;
            if (_Timer >= TimeToNextReward) EventAvailible = true;
        }
    }

    static void LoadTimer()
    {
        _Timer = PlayerPrefs.GetFloat("EventLocationSheduler._Timer", TimeToNextReward);

        if (PlayerPrefs.GetInt("EventLocationSheduler.EventAvailible",1) == 0) EventAvailible = false;
        else EventAvailible = true;
    }

    static void DeltaAsume()
    {
        string _time = PlayerPrefs.GetString("EventLocationSheduler.OutTime", string.Empty);

        if (!_time.Equals(string.Empty))
        {
            System.DateTime _date;
            if (!System.DateTime.TryParse(_time, out _date)) return;

            double _delta = 0;
            // With no connection the elapsed time counts as zero. A date that fails to parse, or a
            // negative gap, leaves the timer unchanged.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Connection lost");
                _delta = 0;

            }
            else
            {
                _delta = (NISTTime.GetNISTDate() - _date).TotalSeconds;     // DATE
            }
            if (_delta < 0) return;

            if (!EventAvailible)
            {
                _Timer += (float)_delta;
                if (_Timer >= TimeToNextReward) EventAvailible = true;
            }
        }
    }

    // Запоминаем дату выхода
    public static void SaveOutDate()
    {
        string _time = NISTTime.GetNISTDate().ToString();   // DATE

        if (EventAvailible) PlayerPrefs.SetInt("EventLocationSheduler.EventAvailible", 1);
        else                PlayerPrefs.SetInt("EventLocationSheduler.EventAvailible", 0);

        PlayerPrefs.SetFloat("EventLocationSheduler._Timer", _Timer);
        PlayerPrefs.SetString("EventLocationSheduler.OutTime", _time);      // SAVE
    }

    /// <summary>
    /// Resets only the stored values; the static _Timer and EventAvailible in memory keep their
    /// state until the next LoadTimer.
    /// </summary>
    public static void ClearOutDate()
    {
        PlayerPrefs.SetInt("EventLocationSheduler.EventAvailible", 1);
        PlayerPrefs.SetFloat("EventLocationSheduler._Timer", TimeToNextReward);
        PlayerPrefs.SetString("EventLocationSheduler.OutTime", string.Empty);     // CLEAR
    }

    public static void RelaunchTimer()
    {
        _Timer = 0;
        EventAvailible = false;
        PlayerPrefs.SetInt("EventLocationSheduler.EventAvailible", 0);
        PlayerPrefs.SetFloat("EventLocationSheduler._Timer", 0f);
        PlayerPrefs.SetString("EventLocationSheduler.OutTime", string.Empty);     // CLEAR

    }

    public void OnEventLocationEnter()
    {
        if(PersonState.GetHealth() > 0) SceneManager.LoadScene("Event");
        else SceneManager.LoadScene("Home");
    }

    void SetToMapTimer()
    {
        // Remaining time is TimeToNextReward minus _Timer: _Timer 40000 leaves 3200 s, formatted
        // 00:53:20, and an overrun shows 00:00:00.
        if (TimeToNextReward - _Timer >= 0f)
        {
            System.TimeSpan span = System.TimeSpan.FromSeconds((double)(TimeToNextReward - _Timer));
            string str = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);

            if (TimerText != null) TimerText.GetComponent<Text>().text = str;
        }
        else
        {
            if (TimerText != null) TimerText.GetComponent<Text>().text = "00:00:00";
        }
            


        // The timer panel is visible only while the event is locked.
        if (EventAvailible) { if (TimerPanel != null) TimerPanel.SetActive(false); }
        else { if (TimerPanel != null) TimerPanel.SetActive(true); }

    }

    void LocationView() {
    }

    void OnDestroy()
    {
        SaveOutDate();
    }
    void OnApplicationQuit()
    {
        SaveOutDate();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            OnApplicationQuit();
        }
        else
        {
            // LoadTimer must run first, so that the away time from DeltaAsume is added to the
            // saved timer rather than the in-memory one.
            LoadTimer();
            DeltaAsume();
        }
    }
}
