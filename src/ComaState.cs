/*
 * Tracks a coma that starts whenever PersonState reports health at or below zero, advancing a
 * shared static timer each frame until it reaches ComaLimit seconds and then restoring half of
 * MaxHealth. The coma flag, the timer and a departure time string are written to PlayerPrefs on
 * destroy, quit or pause. On start and on resume they are read back, and the seconds between the
 * saved time and NISTTime.GetNISTDate are added, so time spent away also counts. Only the first
 * instance survives scene loads; later copies destroy themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ComaState : MonoBehaviour
{

    /// <summary>
    /// Set by the first Awake and used only to reject duplicates.
    /// </summary>
    public static ComaState instance;

    /// <summary>
    /// Coma length in seconds; 3600 is one hour.
    /// </summary>
    public static float ComaLimit = 3600;
    /// <summary>
    /// Seconds of coma elapsed so far, persisted under "ComaCounter._Timer".
    /// </summary>
    public static float _Timer;
    public static bool IsComa;
    /// <summary>
    /// Multiplier on elapsed time; SpeedUp raises it to 1000 until _Timer passes SpeedLimit.
    /// </summary>
    public static int Speed = 1;
    public static bool SpeedUp;
    public static float SpeedLimit;

    private GameObject TimerText;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // Keeps the first instance and its state when a loaded scene brings another copy.
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        // LoadTimer must run first, because DeltaAsume adds away time only when the restored
        // IsComa is true.
        LoadTimer();
        DeltaAsume();

    }


    private void Update()
    {
        // Health is checked every frame; while in coma, bleeding and poison are reduced each
        // frame.
        if (PersonState.GetHealth() > 0)
        {
            IsComa = false;
        }
        else
        {
            PersonState.DecBleeding();
            PersonState.DecPoison();
            IsComa = true;
        }
        AddTime();
        SetToTextTimer();
    }

    private void AddTime()
    {
        if (IsComa)
        {
            if (SpeedUp)
            {
                Speed = 1000;
            }
            else
            {
                Speed = 1;
            }
            // The limit check comes after Speed is chosen, so the frame that passes SpeedLimit
            // still runs at 1000 and the next frame drops to 1.
            if (SpeedUp)
            {
                if (_Timer > SpeedLimit)
                {
                    SpeedUp = false;
                }
            }
            _Timer += Speed * Time.deltaTime;
            if (_Timer >= ComaLimit)
            {
                SpeedUp = false;
                SpeedLimit = 0;
                Speed = 1;
                // Waking clears any speed-up, restores half health and stores "false" so a restart
                // does not resume the coma.
                PersonState.SetHealth(PersonState.MaxHealth / 2);
                IsComa = false;
                PlayerPrefs.SetString("coma", "false");
                _Timer = 0;
            }
        }
    }

    private static void LoadTimer()
    {
        _Timer = PlayerPrefs.GetFloat("ComaCounter._Timer", 0);
        // Any stored value other than "false" restores the coma.
        if (PlayerPrefs.GetString("coma", "false").Equals("false"))
        {
            IsComa = false;
        }
        else
        {
            IsComa = true;
        }

    }

    private static void SaveOutDate()
    {
        // The current time is saved as a string so DeltaAsume can later measure how long the app
        // was away.
        string _destructionTime = NISTTime.GetNISTDate().ToString();
        if (IsComa)
        {
            PlayerPrefs.SetString("coma", "true");
        }
        else
        {
            PlayerPrefs.SetString("coma", "false");
        }
        PlayerPrefs.SetFloat("ComaCounter._Timer", _Timer);
        if (SpeedUp)
        {
            PlayerPrefs.SetFloat("ComaCounter._Timer", SpeedLimit);

        }
        PlayerPrefs.SetString("ComaCounter.OutTime", _destructionTime);
    }

    public static void ClearOutDate()
    {
        PlayerPrefs.SetInt("coma", 0);
        PlayerPrefs.SetFloat("ComaCounter._Timer", 0);
        PlayerPrefs.SetString("ComaCounter.OutTime", string.Empty);
    }

    /// <summary>
    /// Adds time spent away to a running coma. With no saved time nothing happens; offline, the
    /// delta is forced to 0; a negative delta is ignored. Example: timer 3000, away 900 s gives
    /// 3900, which is at least 3600, so the player wakes with half health and the timer resets to
    /// 0.
    /// </summary>
    private void DeltaAsume()
    {
        string __destructionTime = PlayerPrefs.GetString("ComaCounter.OutTime", string.Empty);
        if (!__destructionTime.Equals(string.Empty))
        {
            DateTime __destructionDateTime;
            bool __parsed = DateTime.TryParse(__destructionTime, out __destructionDateTime);
            double __deltaSeconds = 0;

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Connection lost");
                __deltaSeconds = 0;
            }
            else if (__parsed)
            {
                __deltaSeconds = (NISTTime.GetNISTDate() - __destructionDateTime).TotalSeconds;
            }
            if (__deltaSeconds >= 0)
            {
                if (IsComa)
                {

                    _Timer += (float)__deltaSeconds;

                    if (_Timer >= ComaLimit)
                    {
                        IsComa = false;
                        PlayerPrefs.SetString("coma", "false");
                        PersonState.SetHealth(PersonState.MaxHealth / 2);
                        _Timer = 0;
                    }
                }
            }
        }
    }

    private void SetToTextTimer()
    {
        if ((ComaLimit - _Timer) >= 0)
        {
            // Example: 3600 − 1000 = 2600 s formats as 00:43:20.
            TimeSpan t = TimeSpan.FromSeconds(ComaLimit - _Timer);

            string answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                t.Hours,
                                t.Minutes,
                                t.Seconds);
        }
        else
        {
        }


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
        // Pausing saves exactly as quitting does; resuming reloads and adds the time away.
        if (pauseStatus)
        {
            OnApplicationQuit();
        }
        else
        {
            LoadTimer();
            DeltaAsume();
        }

    }
}
