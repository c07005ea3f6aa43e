/*
 * Runs the tasks window, which has a story tab and a daily-task tab, and advances the saved
 * tutorial counters as the window is opened, switched or closed. Task opens the window, picks a
 * tab from the newTaskAvailible and newDailyAvailible flags, then clears both flags. StoryButton
 * and TimesButton switch panels and rerun Start, which lays out the daily panel's icons and reward
 * texts for the current daily task. Every frame in WorldScreen or Camp, Update reads the collected
 * wood, water and food counters from PlayerPrefs into the progress bars and texts. It also enables
 * the finish button only when dailyTasks.Conditions returns true.
 */
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class tasksWindow : MonoBehaviour
{
    public GameObject background;
    public GameObject taskBtn;
    public GameObject finDayTask;
    public GameObject textDescription;
    public GameObject panelDescription;
    public GameObject[] tasks;
    public GameObject dailyTasks;

    public int activeTasksCount;

    public int activeTasksNumber = 1;
    public GameObject storyPanel;
    public GameObject timesPanel;

    //DAILY TASKS
    public GameObject image1icon, progressBar11, progressBar, progressText;
    public GameObject image2icon, progressBar2, progressBar22, progressText2;
    public GameObject text1, image1, text2, image2, loc1, loc2;


    public Sprite[] tasksPictures;
    public Sprite[] resourcePictures;

    public void Start()
    {
        // The body only runs while timesPanel is active. StoryButton hides that panel before
        // calling Start, so the call does nothing there. TimesButton shows the panel first and so
        // gets the layout.
        if (this.timesPanel.activeSelf == true)
        {
            if (dailyTasks != null)
            {
                // Tasks 1 to 3 track one resource and hide the second bar and its text, while
                // tasks 4 to 6 track two. Each icon index matches the counter that Update feeds
                // into the same bar: 0 with wood, 1 with water, 2 with food.
                switch (dailyTasks.GetComponent<dailyTasks>().currentTask)
                {
                    case 1:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[0];
                        this.image2icon.SetActive(false);

                        this.progressBar2.SetActive(false);
                        this.progressBar22.SetActive(false);
                        this.progressText2.SetActive(false);

                        // Task 1 is the only one showing two rewards, 10 each. The others show one
                        // reward: 10 for tasks 2 and 3, and 30 for tasks 4 to 6.
                        this.text1.GetComponent<Text>().text = "10";
                        this.text2.GetComponent<Text>().text = "10";

                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[1];
                        this.image2.GetComponent<Image>().sprite = this.resourcePictures[2];
                        break;
                    case 2:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[1];
                        this.text2.SetActive(false);
                        this.image2.SetActive(false);
                        this.image2icon.SetActive(false);

                        this.progressBar2.SetActive(false);
                        this.progressBar22.SetActive(false);
                        this.progressText2.SetActive(false);

                        this.text1.GetComponent<Text>().text = "10";
                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[0];
                        break;
                    case 3:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[2];
                        this.text2.SetActive(false);
                        this.image2.SetActive(false);
                        this.image2icon.SetActive(false);

                        this.progressBar2.SetActive(false);
                        this.progressBar22.SetActive(false);
                        this.progressText2.SetActive(false);

                        this.text1.GetComponent<Text>().text = "10";
                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[0];
                        break;
                    case 4:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[1];
                        this.image2icon.GetComponent<Image>().sprite = this.resourcePictures[0];
                        this.text2.SetActive(false);
                        this.image2.SetActive(false);
                        this.text1.GetComponent<Text>().text = "30";
                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[2];
                        break;
                    case 5:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[1];
                        this.image2icon.GetComponent<Image>().sprite = this.resourcePictures[2];
                        this.text2.SetActive(false);
                        this.image2.SetActive(false);
                        this.text1.GetComponent<Text>().text = "30";
                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[0];
                        break;
                    case 6:
                        this.image1icon.GetComponent<Image>().sprite = this.resourcePictures[0];
                        this.image2icon.GetComponent<Image>().sprite = this.resourcePictures[2];
                        this.text1.GetComponent<Text>().text = "30";
                        this.image1.GetComponent<Image>().sprite = this.resourcePictures[1];
                        this.text2.SetActive(false);
                        this.image2.SetActive(false);
                        break;
                    default:
                        break;
                }
                // A currentTask of 0 hides the daily panel. Any value outside 0 to 6 leaves the
                // layout unchanged.
                if (dailyTasks.GetComponent<dailyTasks>().currentTask == 0)
                {
                    timesPanel.SetActive(false);
                }
            }
        }
    }

    private void Update()
    {
        if (SceneManager.GetActiveScene().name.Equals("WorldScreen") || SceneManager.GetActiveScene().name.Equals("Camp"))
        {
            if (this.dailyTasks == null)
            {
                // The lookup by name happens only while the reference is null. Once found, the
                // object is reused on every later frame.
                this.dailyTasks = GameObject.Find("DailyTasks");
            }
            if (this.dailyTasks != null)
            {
                if (this.dailyTasks.GetComponent<dailyTasks>().Conditions())
                {
                    this.finDayTask.GetComponent<Button>().interactable = true;
                }
                else
                {
                    finDayTask.GetComponent<Button>().interactable = false;
                }

                // Progress comes from PlayerPrefs counters, not from the dailyTasks component.
                // Each counter is capped at 20 for display, so 25 collected wood shows "20/20"
                // with a full bar.
                int currentTaskDaily = this.dailyTasks.GetComponent<dailyTasks>().currentTask;
                int campLevelForTasks = PlayerPrefs.GetInt("campLevel", 0);
                int foodForTasks = PlayerPrefs.GetInt("foodTaskCollected", 0);
                int waterForTasks = PlayerPrefs.GetInt("waterTaskCollected", 0);
                int woodForTasks = PlayerPrefs.GetInt("woodTaskCollected", 0);

                switch (currentTaskDaily)
                {
                    case 1:
                        if (woodForTasks > 20) { woodForTasks = 20; }
                        this.progressText.GetComponent<Text>().text = woodForTasks + "/20";
                        this.DailyBarUpdate(progressBar, woodForTasks, 20);
                        break;
                    case 2:
                        if (waterForTasks > 20) { waterForTasks = 20; }
                        this.progressText.GetComponent<Text>().text = waterForTasks + "/20";
                        this.DailyBarUpdate(progressBar, waterForTasks, 20);
                        break;
                    case 3:
                        if (foodForTasks > 20) { foodForTasks = 20; }
                        this.progressText.GetComponent<Text>().text = foodForTasks + "/20";
                        this.DailyBarUpdate(progressBar, foodForTasks, 20);
                        break;
                    // In two-resource tasks, progressBar and progressText show the first resource
                    // and progressBar2 and progressText2 show the second. Task 4 is water then
                    // wood, 5 is water then food, and 6 is wood then food.
                    case 4:
                        if (waterForTasks > 20) { waterForTasks = 20; }
                        if (woodForTasks > 20) { woodForTasks = 20; }
                        this.progressText2.GetComponent<Text>().text = woodForTasks + "/20";
                        this.progressText.GetComponent<Text>().text = waterForTasks + "/20";
                        this.DailyBarUpdate(progressBar2, woodForTasks, 20);
                        this.DailyBarUpdate(progressBar, waterForTasks, 20);
                        break;
                    case 5:
                        if (waterForTasks > 20) { waterForTasks = 20; }
                        if (foodForTasks > 20) { foodForTasks = 20; }
                        this.progressText2.GetComponent<Text>().text = foodForTasks + "/20";
                        this.progressText.GetComponent<Text>().text = waterForTasks + "/20";
                        this.DailyBarUpdate(progressBar2, foodForTasks, 20);
                        this.DailyBarUpdate(progressBar, waterForTasks, 20);
                        break;
                    case 6:
                        if (foodForTasks > 20) { foodForTasks = 20; }
                        if (woodForTasks > 20) { woodForTasks = 20; }
                        this.progressText2.GetComponent<Text>().text = foodForTasks + "/20";
                        this.progressText.GetComponent<Text>().text = woodForTasks + "/20";
                        this.DailyBarUpdate(progressBar2, foodForTasks, 20);
                        this.DailyBarUpdate(progressBar, woodForTasks, 20);
                        break;
                    default:
                        break;
                }
                if (this.dailyTasks.GetComponent<dailyTasks>().currentTask == 0)
                {
                    timesPanel.SetActive(false);
                }
            }
        }

    }

    public void Task()
    {
        // When an object tagged Tutorial exists, its TutorialConstructor is told that action 1 is
        // complete.
        if (GameObject.FindGameObjectWithTag("Tutorial") != null)
        {
            GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(1);
        }
        FirebaseAnalytics.LogEvent("Кнопка задания Клик");
        if (this.background != null)
        { this.background.SetActive(true); }
        // Opening the window at camp tutorial step 5 advances it to step 6.
        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 5)
        {
            PlayerPrefs.SetInt("tutorialCamp", 6);
            FirebaseAnalytics.LogEvent("Туториал", "Действие", "Лагерь Шаг 2.4 ");
            Debug.Log("Туториал Действие Лагерь Шаг 2.4 ");
        }
        // The story tab is set first as the default. From step 18, a pending daily flag switches
        // to the daily tab. A pending story flag then switches back, so the story tab wins when
        // both flags are set.
        StoryButton();

        if (PlayerPrefs.GetInt("tutorialCamp", 0) >= 18)
        {
            if (PlayerPrefs.GetInt("newDailyAvailible", 0) == 1)
            {
                this.TimesButton();
            }
            if (PlayerPrefs.GetInt("analytic1", 0) == 0)
            {
                FirebaseAnalytics.LogEvent("Туториал", "Действие", "Лагерь Шаг 2.11 ");
                Debug.Log("Туториал Действие Лагерь Шаг 2.11 ");
                PlayerPrefs.SetInt("analytic1", 1);
            }

        }

        if (PlayerPrefs.GetInt("newTaskAvailible", 0) == 1)
        {
            StoryButton();
        }
        // Both availability flags are cleared only after the checks above have read them. The task
        // button then returns to its Idle animation and disabled sprite.
        GetComponent<newTaskPanel>().Appear();
        this.gameObject.SetActive(true);
        this.taskBtn.GetComponent<Animator>().Play("Idle");
        this.taskBtn.GetComponent<Image>().sprite = this.disabledTasks;
        PlayerPrefs.SetInt("newTaskAvailible", 0);
        PlayerPrefs.SetInt("newDailyAvailible", 0);

        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 1)
        {
            // At camp tutorial step 1, the tutor hand plays its extra animation and the window's
            // Close button is made non-interactive.
            GameObject.Find("TutorHand").GetComponent<Animator>().Play("tutorCampFingerAdditional");
            GameObject.Find("tasksPanel/Close").GetComponent<Button>().interactable = false;
        }
    }

    public void CloseTask()
    {
        FirebaseAnalytics.LogEvent("Кнопка закрыть задания", "Клик", "Игровые экраны");
        if (this.background != null)
        { this.background.SetActive(false); }
        // World tutorial step 12 moves to 13, and ObjectWithAllMap.Start runs again.
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 12)
        {
            PlayerPrefs.SetInt("tutorialWorld", 13);
            GameObject.Find("ObjectWithMap").GetComponent<ObjectWithAllMap>().Start();
        }
        // Step 7 moves to 8 and loads WorldScreen. The step-9 check that follows cannot match the
        // 8 just written, so at most one camp branch runs per close. If TimesButton already moved
        // step 7 to 8, closing does not load WorldScreen.
        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 7)
        {
            PlayerPrefs.SetInt("tutorialCamp", 8);
            SceneManager.LoadScene("WorldScreen");
        }
        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 9)
        {
            PlayerPrefs.SetInt("tutorialCamp", 11);
        }
        this.gameObject.SetActive(false);
    }

    public GameObject btnStory;
    public GameObject btnTimes;
    public GameObject nameTask;
    public Sprite activeStory;
    public Sprite disabledStory;
    public Sprite activeTimes;
    public Sprite disabledTimes;
    public Sprite activeTasks;
    public Sprite disabledTasks;
    public void StoryButton()
    {
        this.btnStory.GetComponent<Image>().sprite = this.activeStory;
        this.btnTimes.GetComponent<Image>().sprite = this.disabledTimes;
        this.storyPanel.SetActive(true);
        this.timesPanel.SetActive(false);
        Start();
    }
    public void TimesButton()
    {
        this.btnStory.GetComponent<Image>().sprite = this.disabledStory;
        this.btnTimes.GetComponent<Image>().sprite = this.activeTimes;
        // tutorialCampSecond is only raised from 0 to 1. TimesButton also shares the 7-to-8 camp
        // step with CloseTask, so whichever runs first takes it.
        if (PlayerPrefs.GetInt("tutorialCampSecond", 0) == 0)
        {
            PlayerPrefs.SetInt("tutorialCampSecond", 1);
        }
        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 7)
        {
            PlayerPrefs.SetInt("tutorialCamp", 8);
        }

        // From camp step 17 the story button becomes clickable. Nothing in this class makes it
        // non-interactive again.
        if (PlayerPrefs.GetInt("tutorialCamp", 0) >= 17)
        {
            this.btnStory.GetComponent<Button>().interactable = true;
        }

        this.storyPanel.SetActive(false);
        this.timesPanel.SetActive(true);
        Start();
    }
    public void DailyTaskComplete()
    {
        // Uses the reference that Update finds by name. Before the first lookup, this is whatever
        // the Inspector assigned.
        this.dailyTasks.GetComponent<dailyTasks>().CompleteTask();
    }

    /// <summary>
    /// Clamps value to maxValue and sets the fill straight to value/maxValue whenever the two
    /// differ, with no gradual step. For example, 15 of 20 gives 0.75. A negative value is not
    /// clamped.
    /// </summary>
    public void DailyBarUpdate(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
    }

    public GameObject day;
    public int maxLimit, maxLimit2;

    /// <summary>
    /// Same body as DailyBarUpdate. StoryBarUpdate2 and StoryBarUpdate3 repeat it unchanged.
    /// </summary>
    public void StoryBarUpdate(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
    }

    public void StoryBarUpdate2(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
    }

    public void StoryBarUpdate3(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount > (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
        if (bar.GetComponent<Image>().fillAmount < (float)value / (float)maxValue)
        {
            bar.GetComponent<Image>().fillAmount = (float)value / (float)maxValue;
        }
    }
    public void DescriptionForWindow(int i)
    {
        // The localization key is "rewardDescription" followed by the number, so an argument of 3
        // reads "rewardDescription3".
        textDescription.GetComponent<Text>().text = Localizator.GetTextValue("rewardDescription" + i);
        FirebaseAnalytics.LogEvent("Кнопка открыть описание", "Клик", "Игровые экраны");
        panelDescription.SetActive(true);
    }

    public void DescriptionClose()
    {
        FirebaseAnalytics.LogEvent("Кнопка закрыть описание", "Клик", "Игровые экраны");
        panelDescription.SetActive(false);
    }
}
