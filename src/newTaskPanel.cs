/*
 * Runs a chain of six tasks shown one at a time in this panel. The task number lives in the static
 * currentTask and is saved under taskV2. Start shows the matching task object, and Update fills
 * that task's progress bars from resources and energy, then calls TaskConditioner, which reads a
 * per-task completion flag from PlayerPrefs. Reward grants the task's items and unlock flags,
 * advances and saves the number, and refreshes the camp or map. The bars only display progress;
 * completion comes from the saved flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class newTaskPanel : MonoBehaviour
{
    /// <summary>
    /// Shown by Reward when the sixth task is finished in the Camp scene.
    /// </summary>
    public GameObject Credits;

    public GameObject finishText;
    public GameObject finishButton;

    /// <summary>
    /// mapobj needs a MapState for the WorldScreen scene; camp is replaced by the CampData object
    /// when Reward runs in the Camp scene.
    /// </summary>
    public GameObject mapobj;
    public GameObject camp;

    /// <summary>
    /// Objects tagged infoResTasks, shown while the current task is unfinished and hidden once it
    /// is complete.
    /// </summary>
    public GameObject[] infoRes;

    public Sprite stateActive;
    public Sprite stateInactive;
    /// <summary>
    /// One object per task in order, so task n is tasks[n - 1]; Update finds its text and image
    /// children under Background/Panel by path.
    /// </summary>
    public GameObject[] tasks;
    public GameObject[] rewards;
    /// <summary>
    /// Static, so all instances share it; Start overwrites it from the saved value.
    /// </summary>
    public static int currentTask = 1;
    public bool complited = false;
    /// <summary>
    /// True after each Start until Update has shown or hidden the infoRes objects once.
    /// </summary>
    private bool stopper = true;

    public void Appear()
    {
        // Logs the opening to Firebase Analytics, then shows the panel and reruns Start, so each
        // opening shows the saved task.
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Окно заданий", "Появление", "Игровые экраны");
        gameObject.SetActive(true);
        Start();
    }
    public void Disappear()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Окно заданий", "Закрыто", "Игровые экраны");
        gameObject.SetActive(false);
    }
    void Start()
    {
        currentTask = PlayerPrefs.GetInt("taskV2", 1);
        stopper = true;
        // Hide every task first so only one stays visible.
        foreach (GameObject a in tasks)
        {
            a.SetActive(false);
        }
        tasks[currentTask - 1].SetActive(true);
    }
    void Update()
    {
        // FindGameObjectsWithTag returns only active objects, so the search comes back empty once
        // the info objects are hidden. Keeping the old array then lets them be shown again later.
        GameObject[] foundInfoRes = GameObject.FindGameObjectsWithTag("infoResTasks");
        if (foundInfoRes.Length > 0 || infoRes == null)
        {
            infoRes = foundInfoRes;
        }
        // With no braces this guards only the switch; TaskConditioner and the stopper block run
        // every frame regardless.
        if(gameObject.activeSelf)
        switch (currentTask)
        {
            case 1:
                // Task 1's bar targets 1 wood; each case passes the live amount and a fixed
                // target, and BarUpdate caps the bar at the target.
                BarUpdate(tasks[0].transform.Find("Background/Panel/Text1").gameObject, tasks[0].transform.Find("Background/Panel/Image11").gameObject,
                    PersonResources.GetResource(PersonResources.AvailibleResources.Wood), 1);
                    break;
                case 2:
                    BarUpdate(tasks[1].transform.Find("Background/Panel/Text1").gameObject, tasks[1].transform.Find("Background/Panel/Image11").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Wood), 30);
                    break;
                case 3:
                    // Task 3 tracks three bars: 40 wood, 30 water and 30 food.
                    BarUpdate(tasks[2].transform.Find("Background/Panel/Text1").gameObject, tasks[2].transform.Find("Background/Panel/Image11").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Wood), 40);
                    BarUpdate(tasks[2].transform.Find("Background/Panel/Text2").gameObject, tasks[2].transform.Find("Background/Panel/Image22").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Water), 30);
                    BarUpdate(tasks[2].transform.Find("Background/Panel/Text3").gameObject, tasks[2].transform.Find("Background/Panel/Image33").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Food), 30);
                    break;
                case 4:
                    // Task 4 asks for 60 wood, with lower water and food targets of 20.
                    BarUpdate(tasks[3].transform.Find("Background/Panel/Text1").gameObject, tasks[3].transform.Find("Background/Panel/Image11").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Wood), 60);
                    BarUpdate(tasks[3].transform.Find("Background/Panel/Text2").gameObject, tasks[3].transform.Find("Background/Panel/Image22").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Water), 20);
                    BarUpdate(tasks[3].transform.Find("Background/Panel/Text3").gameObject, tasks[3].transform.Find("Background/Panel/Image33").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Food), 20);
                    break;
                case 5:
                    // Task 5 measures the player's energy rather than a resource, against 50.
                    BarUpdate(tasks[4].transform.Find("Background/Panel/Text1").gameObject, tasks[4].transform.Find("Background/Panel/Image11").gameObject,
    PersonState.GetEnergy(), 50);
                    break;
                case 6:
                    // Task 6 has four bars: 200 wood and 50 each of water, food and energy.
                    BarUpdate(tasks[5].transform.Find("Background/Panel/Text1").gameObject, tasks[5].transform.Find("Background/Panel/Image11").gameObject,
       PersonResources.GetResource(PersonResources.AvailibleResources.Wood), 200);
                    
                    BarUpdate(tasks[5].transform.Find("Background/Panel/Text2").gameObject, tasks[5].transform.Find("Background/Panel/Image22").gameObject,
      PersonResources.GetResource(PersonResources.AvailibleResources.Water), 50);
                    BarUpdate(tasks[5].transform.Find("Background/Panel/Text3").gameObject, tasks[5].transform.Find("Background/Panel/Image33").gameObject,
    PersonResources.GetResource(PersonResources.AvailibleResources.Food), 50);
                    BarUpdate(tasks[5].transform.Find("Background/Panel/Text4").gameObject, tasks[5].transform.Find("Background/Panel/Image44").gameObject,
    PersonState.GetEnergy(), 50);
                    break;
                default:
                    break;
        }
        // TaskConditioner runs before the stopper block, so complited is current when the info
        // objects are toggled.
        TaskConditioner();
        if(stopper) { 
        // The info objects are toggled only once per Start; a later change in completion does not
        // toggle them until the panel opens again.
        if (complited == true)
        {
            foreach (GameObject gamo in infoRes)
            {
                gamo.SetActive(false);
            }
        }
        else
        {
                foreach (GameObject gamo in infoRes)
                {
                    gamo.SetActive(true);
                }
            }
            stopper = false;
        }
    }
    public void TaskConditioner()
    {
        // Each case reads the string flag task<n>completed, which this class never writes, and
        // treats only the exact value true as done; any other value or a missing key leaves the
        // task open.
        switch (currentTask)
        {
            case 1:
            
                if (PlayerPrefs.GetString("task1completed", "false").Equals("true"))
                {
                    // A finished task gets the active sprite, the finish text, complited and the
                    // TaskButton notification; this method sets the notification only to true and
                    // never clears it.
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    // An unfinished task resets the button and complited but leaves
                    // TaskButton.NotifyEnabled as it was.
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
            case 2:
                if (PlayerPrefs.GetString("task2completed", "false").Equals("true"))
                {
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
            case 3:
                if (PlayerPrefs.GetString("task3completed", "false").Equals("true"))
                {
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
            case 4:
                if (PlayerPrefs.GetString("task4completed", "false").Equals("true"))
                {
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
            case 5:
                if (PlayerPrefs.GetString("task5completed", "false").Equals("true"))
                {
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
            case 6:
                if (PlayerPrefs.GetString("task6completed", "false").Equals("true"))
                {
                    finishButton.GetComponent<Image>().sprite = stateActive;
                    finishText.SetActive(true);
                    complited = true;
                    TaskButton.NotifyEnabled = true;
                }
                else
                {
                    finishButton.GetComponent<Image>().sprite = stateInactive;
                    finishText.SetActive(false);
                    complited = false;
                }
                break;
                // Any other task number changes nothing, so complited keeps its last value.
                default:
                    break;

        }
    }
    public void Reward()
    {
        // Does nothing until TaskConditioner has marked the task complete, so a second press
        // before the next flag is read grants nothing.
        if(complited == true)
        {
            if (SceneManager.GetActiveScene().name.Equals("Camp"))
            {
                // In the Camp scene, camp is refreshed from CampData and its bars are updated
                // before the rewards are added; in other scenes camp keeps its earlier value.
                camp = GameObject.Find("CampData");
                camp.GetComponent<CampControl>().UpdateBars();
            }
            // Any finished task sets tutorialCampSecond to 1 if it was still 0.
            if (PlayerPrefs.GetInt("tutorialCampSecond", 0) == 0)
            {
                PlayerPrefs.SetInt("tutorialCampSecond", 1);
            }
            switch (currentTask)
            {
                // Task 1 gives 5 food and 5 water and opens the second build panel and the easy
                // food and water flags.
                case 1:
                    PlayerPrefs.SetInt("CampControl.CanShowBuildPanel2", 1);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food, 5);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water, 5);
                    PlayerPrefs.SetString("FoodEasyOpen", "true");
                    PlayerPrefs.SetString("WaterEasyOpen", "true");
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 1 выполнено");
                    Debug.Log("Задания Выполнение Задание 1 выполнено ");
                    break;
                // Tasks 2 and 3 each give 10 food and 10 water, open the next build panel and the
                // medium or hard food and wood flags, and set showWhenLeave.
                case 2:
                    PlayerPrefs.SetInt("CampControl.CanShowBuildPanel3", 1);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food, 10);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water, 10);
                    PlayerPrefs.SetString("FoodMediumOpen", "true");
                    PlayerPrefs.SetString("WoodMediumOpen", "true");
                    PlayerPrefs.SetInt("showWhenLeave", 1);
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 2 выполнено");
                    Debug.Log("Задания Выполнение Задание 2 выполнено ");
                    break;
                case 3:
                    PlayerPrefs.SetInt("CampControl.CanShowBuildPanel4", 1);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food, 10);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water, 10);
                    PlayerPrefs.SetString("FoodHardOpen", "true");
                    PlayerPrefs.SetString("WoodHardOpen", "true");
                    PlayerPrefs.SetInt("showWhenLeave", 1);
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 3 выполнено");
                    Debug.Log("Задания Выполнение Задание 3 выполнено ");
                    break;
                // Task 4 gives no items; it opens all three water levels and sets Quest1Open
                // together with Quest1OpenRemember.
                case 4:
                    PlayerPrefs.SetString("WaterEasyOpen", "true");
                    PlayerPrefs.SetString("WaterMediumOpen", "true");
                    PlayerPrefs.SetString("WaterHardOpen", "true");
                    PlayerPrefs.SetString("Quest1Open", "true");
                    PlayerPrefs.SetString("Quest1OpenRemember", "true");
                    PlayerPrefs.SetInt("showWhenLeave", 1);
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 4 выполнено");
                    Debug.Log("Задания Выполнение Задание 4 выполнено ");
                    break;
                case 5:
                    PlayerPrefs.SetString("Quest2Open", "true");
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 5 выполнено");
                    Debug.Log("Задания Выполнение Задание 5 выполнено ");
                    break;
                case 6:
                    // Task 6 saves Credits as true and hides the panel. In the Camp scene the
                    // credits object is shown at once and the flag is reset to false, so it stays
                    // true only when the task is finished elsewhere.
                    PlayerPrefs.SetString("Credits", "true");
                    gameObject.SetActive(false);
                    if (SceneManager.GetActiveScene().name.Equals("Camp"))
                    {
                        Credits.SetActive(true);
                        PlayerPrefs.SetString("Credits", "false");
                    }
                    GameObject adsControl = GameObject.Find("AdsControl");
                    if (adsControl != null)
                    {
                        adsControl.GetComponent<ADS>().BannerViewHide();
                    }
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Задания", "Выполнение", "Задание 6 выполнено");
                    Debug.Log("Задания Выполнение Задание 6 выполнено ");
                    break;
                default:
                    break;
            }
           
            // camp may hold an object from an earlier Camp-scene call or the inspector, so this
            // can also run outside the Camp scene.
            if (camp != null)
            {
                camp.GetComponent<CampControl>().ShowScreenAccordingTaskStates();
            }
            // The number advances and is saved, but the visible task object stays the same until
            // Start runs on the next Appear; after task 6 the number becomes 7.
            currentTask += 1;
            PlayerPrefs.SetInt("taskV2", currentTask);
            if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
            {
                // MapState.Start is called directly again after the new number is saved.
                mapobj.GetComponent<MapState>().Start();
            }
            // Only active objects tagged rewards are found, and each plays its Resource1
            // animation.
            rewards = GameObject.FindGameObjectsWithTag("rewards");
            foreach (GameObject rewar in rewards)
            {
                rewar.GetComponent<Animator>().Play("Resource1");
            }
            // Clearing complited blocks further rewards until TaskConditioner reads the next
            // task's flag.
            complited = false;
        }
    }
    public void BarUpdate(GameObject text, GameObject bar, int value, int maxValue)
    {
        // Caps the shown value at the target: 45 wood against 40 shows 40/40 with a full bar,
        // while 12 of 30 shows 12/30 and fills 0.4.
        if (value >= maxValue)
        {
            value = maxValue;
        }
        text.GetComponent<Text>().text = value + "/" + maxValue;
        bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
    }
}
