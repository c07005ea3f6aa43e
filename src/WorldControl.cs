/*
 * Keeps one persistent controller that drives the survival stats across scenes. Start reads the
 * saved coma flag, loads the energy, thirst, hunger, health, bleeding, poison and boosted states,
 * and applies DataKeeper.DeltaAsume to energy, hunger and thirst. Update then runs every frame. It
 * tracks the zero-food-or-water state and entry into coma, rescales the canvas, and on each
 * limitTime tick changes the stats. Pausing or quitting saves the out dates, and resuming repeats
 * Start's DeltaAsume calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldControl : MonoBehaviour
{
    public GameObject objectWithAllMap;

    public int campLevel;
    public int wood;
    public bool ComaState;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        // Each copy runs Awake when it loads, so a copy arriving with a later scene sees the
        // earlier one, finds more than 1, and destroys itself. This keeps the first instance and
        // its state.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }

    public GameObject canvas;

    public GameObject descriptionPanel;
    public GameObject ratePanel;

    private void Start()
    {
        GameObject resourcesPanel = GameObject.Find("ResourcesPanel");
        panelY1 = resourcesPanel.transform.position.y;


        // For example, a panel y of 100 with a banner height of 50 gives panelY2 150.
        panelY2 = resourcesPanel.transform.position.y + GoogleMobileAds.Api.AdSize.SmartBanner.Height;


        
        oneTimeTransit = false;
        campLevel = PlayerPrefs.GetInt("campLevel", 0);

        adsObject = GameObject.Find("AdsControl");
        if (adsObject != null)
        {
            adsObject.GetComponent<ADS>().BannerViewShow();
        }

        // The coma flag is stored as a string. Any saved value other than "true", or none at all,
        // reads as not in coma.
        if (PlayerPrefs.GetString("coma", "false").Equals("true"))
        {ComaState = true;}
        else
        ComaState = false;


        PersonState.LoadEnergyState();
        PersonState.LoadDryState();
        PersonState.LoadHungryState();
        PersonState.LoadHealthState();
        PersonState.LoadBleedingState();
        PersonState.LoadPoisonState();
        PersonState.LoadBoostedEnergyState();
        PersonState.LoadBoostedHealthState();

        DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Energy, 60);
        DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Hunger, 60);
        DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Dry, 60);
    }

    public GameObject progressFoodFirst, progressWaterFirst, progressEnergyFirst, home, comaCounter;

    //Таймер для уменьшения показателей
    public float limitTime;
    public float timer;
    public float pauseTime1;
    public float pauseTime2;
    public bool transit;
    private string savedDate;
    private System.DateTime launchDate;
    private System.DateTime launchDate324;
    private string savedDate2;
    private string savedDate324;
    private System.DateTime launchDate2;
    bool oneTime;
    /// <summary>
    /// Update resets this to 2 every frame in WorldScreen, Camp and PlayScene, so a value set in
    /// the Inspector only holds in other scenes.
    /// </summary>
    public int resourceDecreaser = 2;//ПОКАЗАТЕЛИ

    public int resourcesLowLimit = 10;
    private long restoreTime = 60;

    public GameObject adsObject;

    public GameObject waterWarning, foodWarning;

    public float panelY1, panelY2;

    private void Update()
    {
        if (!SceneManager.GetActiveScene().name.Equals("WorldScreen"))
        {
            oneTime = false;
        }


        // Update zero state if water or food is zero
        if (!this.ComaState)
        {
            // Outside coma, the zero state is raised while either thirst or hunger is at or below
            // zero and lowered otherwise. In coma it is always lowered.
            if (PersonState.GetDry() <= 0 || PersonState.GetHungry() <= 0)
            {
                PersonState.AddZeroDryOrHungryState();
            }
            else
            {
                PersonState.DecZeroDryOrHungryState();
            }
        }       
        else
        {
            PersonState.DecZeroDryOrHungryState();
        }
        

        if (this.comaCounter == null)
        {
            this.comaCounter = GameObject.Find("ComaCounter");
        }

        // Entering coma happens once per coma. It clears bleeding and poison, resets the coma
        // timer when a ComaCounter object was found, and saves the flag so it survives restarts.
        // This class sets ComaState back to false only in Start, from the saved flag.
        if (PersonState.GetHealth() <= 0 && !this.ComaState)
        {
            PersonState.DecBleeding();
            PersonState.DecPoison();
            if (this.comaCounter != null)
            {
                global::ComaState._Timer = 0f;
            }
            ComaState = true;
            PlayerPrefs.SetString("coma", "true");
        }
        if (!this.ComaState) { PlayerPrefs.SetString("LaunchDate4", string.Empty); }

        if (SceneManager.GetActiveScene().name.Equals("WorldScreen")) 
        {
            GameObject canvas = GameObject.Find("Canvas");
            canvas.GetComponent<CanvasScaler>().screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        }

        if (SceneManager.GetActiveScene().name.Equals("WorldScreen") || SceneManager.GetActiveScene().name.Equals("Camp"))
        {
            resourceDecreaser = 2;
            GameObject canvas = GameObject.Find("Canvas");
            // Canvas scale follows screen height against a 1280-pixel reference, so a 1920-pixel
            // screen gives 1.5. Canvas is looked up without a null check, so these scenes need an
            // object with that name.
            canvas.GetComponent<CanvasScaler>().scaleFactor = 1f * (Screen.height / 1280f);
            if (descriptionPanel == null) { descriptionPanel = GameObject.Find("Canvas/DescriptionLevelPanel"); }
        }
        if (SceneManager.GetActiveScene().name.Equals("PlayScene"))
        { resourceDecreaser = 2; }

        timer += Time.deltaTime;
        // Each time the accumulated time passes limitTime, the timer restarts and energy rises by
        // 1, even in coma. Outside coma, thirst and hunger each drop by resourceDecreaser. Health
        // drops by 2 for bleeding, 5 for poison and 2 for the zero state, so all three together
        // cost 9 per tick.
        if (timer > limitTime)
        {
            timer = 0;
            PersonState.AddEnergy(1);
            if (!this.ComaState)
            {
                PersonState.DecDry(resourceDecreaser);
                PersonState.DecHungry(resourceDecreaser);
                if (PersonState.Bleeding) { PersonState.DecHealth(2); }
                if (PersonState.Poison) { PersonState.DecHealth(5); }
                if (PersonState.ZeroDryOrHungryState) { PersonState.DecHealth(2); }
            }
        }
        this.objectWithAllMap = GameObject.Find("ObjectWithMap");
        if (PersonState.GetEnergy() >= PersonState.MaxEnergy)
        {
            PlayerPrefs.SetInt("energyAdsWatchCount", 0);
            PlayerPrefs.SetInt("energyAdsWatchLimit", 0);
        }
        // Energy is saved every frame. The god flag then pins health and energy to their maxima.
        PersonState.SaveEnergyState();
        if (PersonState.GetGod()) // GOD
        {
            PersonState.SetHealth(PersonState.MaxHealth);
            PersonState.SetEnergy(PersonState.MaxEnergy);
        }
    }

    /// <summary>
    /// Moves the BarSecond fill toward value/maxValue by half of deltaTime per frame, so a full
    /// sweep takes about 2 seconds. The Counter text shows the exact figures. For example, 30 of 60
    /// targets a fill of 0.5.
    /// </summary>
    public void BarUpdate(GameObject bar, int value, int maxValue)
    {
        if (bar != null)
        {
            GameObject barSecond = bar.transform.Find("BarSecond").gameObject;
            GameObject barCounter = bar.transform.Find("Counter").gameObject;
            if (barSecond.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
            {
                float a = barSecond.GetComponent<Image>().fillAmount;
                a -= (Time.deltaTime) / 2;
                barSecond.GetComponent<Image>().fillAmount = a;
            }
            if (barSecond.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
            {
                float a = barSecond.GetComponent<Image>().fillAmount;
                a += (Time.deltaTime) / 2;
                barSecond.GetComponent<Image>().fillAmount = a;
            }
            barCounter.GetComponent<Text>().text = value + "/" + maxValue;
        }
    }

    /// <summary>
    /// Same approach on the BarFirst child at 2 × deltaTime per frame, so a full sweep takes about
    /// half a second. No text is written.
    /// </summary>
    public void BarUpdateFirst(GameObject bar, int value, int maxValue)
    {
        if (bar != null)
        {
            GameObject barCounter = bar.transform.Find("BarFirst").gameObject;
            if (barCounter.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
            {
                float a = barCounter.GetComponent<Image>().fillAmount;
                a -= (Time.deltaTime) * 2;
                barCounter.GetComponent<Image>().fillAmount = a;
            }
            if (barCounter.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
            {
                float a = barCounter.GetComponent<Image>().fillAmount;
                a += (Time.deltaTime) * 2;
                barCounter.GetComponent<Image>().fillAmount = a;
            }
        }
    }

    public void Back()
    {
        SceneManager.LoadScene("Startscreen");
        // LoadScene takes effect on the next frame, so this event still logs the current scene's
        // name.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
    }

    //Between Scenes
    private void LateUpdate()
    {
        // On WorldScreen, Escape logs the transition and then calls Back, which logs it again.
        // Because the scene load finishes only on the next frame, the Startscreen check below does
        // not fire in this same frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Назад", "Клик", "Карта");
                Back();
            }
            if (SceneManager.GetActiveScene().name.Equals("Startscreen"))
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Выход", "Клик", "Стартскрин");
                Application.Quit();
            }
        }
    }

    void OnApplicationQuit()
    {
        DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Energy);
        DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Hunger);
        DataKeeper.SaveOutDate(DataKeeper.ParametrsForSave.Dry);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // True means the app is going to the background, so dates are saved as on quit. False
        // means it has returned, and Start's DeltaAsume calls run again.
        if (pauseStatus)
        {
            OnApplicationQuit();
        }
        else {
            DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Energy, 60);
            DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Hunger, 60);
            DataKeeper.DeltaAsume(DataKeeper.ParametrsForSave.Dry, 60); 
        }
    }

    public static bool one;
    public bool oneTimeTransit;
}
