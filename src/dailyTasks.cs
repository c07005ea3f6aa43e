/*
 * Keeps one daily task alive across scenes. It picks a random task number, tracks the task's age
 * in seconds and replaces the task once that age passes taskExistenceLimit. The age survives
 * restarts: OnDestroy saves the accumulated time and a timestamp, and Start adds the wall-clock
 * gap since that timestamp. Food, water and wood counters toward the task are read from
 * PlayerPrefs. Conditions checks them for the current task, and CompleteTask pays the reward,
 * resets them and refreshes the tasks panel. With a taskExistenceLimit of 0, every Start and every
 * frame replace the task.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class dailyTasks : MonoBehaviour
{
    private System.DateTime launchDate;
    private string savedDate;

    public long sec;
    public float time;
    public float taskExistenceLimit;

    public int currentTask;
    public int campLevel;
    public string taskText;

    public bool complete;

    public GameObject camp;

    public GameObject btnFinDaily;

    public int countOfTasks = 6;

    void Awake()
    {
        // Only one instance survives: a later copy finds more than one object of this type in its
        // Awake and destroys itself, which keeps the earlier persistent object.
        DontDestroyOnLoad(gameObject);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }

    }

    private void Start()
    {

        time = PlayerPrefs.GetFloat("dailyTime", 0);

        campLevel = PlayerPrefs.GetInt("campLevel", 0);
        currentTask = PlayerPrefs.GetInt("dailyTaskNumber", 0);
        savedDate = PlayerPrefs.GetString("DailyTasks.LaunchDate", string.Empty);
        // No saved date means a first launch or a cleared date, so the clock restarts from now and
        // a new task is drawn.
        if (savedDate.Equals(string.Empty))
        {
            savedDate = System.DateTime.Now.ToString();
            PlayerPrefs.SetString("DailyTasks.LaunchDate", savedDate);
            PlayerPrefs.SetFloat("dailyTime", 0);
            GenerateNewTask();
        }
        if (!System.DateTime.TryParse(savedDate, out launchDate))
            launchDate = System.DateTime.Now;
        // Counts whole seconds since the saved date: a gap of 1 day 2:03:04 gives 4 + 180 + 7200 +
        // 86400 = 93784.
        sec = (System.DateTime.Now - launchDate).Seconds + (System.DateTime.Now - launchDate).Minutes * 60 + (System.DateTime.Now - launchDate).Hours * 3600 + (System.DateTime.Now - launchDate).Days * 86400;
        time += sec;
        // The saved date moves to now, so the next Start does not count the same gap again.
        savedDate = System.DateTime.Now.ToString();
        PlayerPrefs.SetString("DailyTasks.LaunchDate", savedDate);
        // An age at or above the limit replaces the task and clears the saved date. OnDestroy
        // writes a fresh date later, because the age is then below the limit.
        if (time >= taskExistenceLimit)
        {
            PlayerPrefs.SetString("DailyTasks.LaunchDate", string.Empty);
            PlayerPrefs.SetFloat("dailyTime", 0);
            GenerateNewTask();
            time = 0;
        }

    }
    public void GenerateNewTask()
    {
        PlayerPrefs.SetInt("foodTaskCollected", 0);
        PlayerPrefs.SetInt("waterTaskCollected", 0);
        PlayerPrefs.SetInt("woodTaskCollected", 0);
        // Random.Range with ints excludes the upper bound, so with countOfTasks 6 the task is 1 to
        // 6.
        currentTask = Random.Range(1, countOfTasks + 1);
        PlayerPrefs.SetInt("dailyTaskNumber",currentTask);
    }

    public void CompleteTask()
    {


        // Nothing is paid unless Conditions passes for the current task.
        if (Conditions())
        {
            TaskButton.NotifyEnabled = true;
            var personResourcesFood = PersonResources.GetResource(PersonResources.AvailibleResources.Food);
            var personResourcesWater = PersonResources.GetResource(PersonResources.AvailibleResources.Water);
            var personResourcesWood = PersonResources.GetResource(PersonResources.AvailibleResources.Wood);
            switch (currentTask)
            {
                case 1:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food, 10);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water, 10);
                    break;
                case 2:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood, 10);
                    break;
                case 3:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood, 10);
                    break;
                case 4:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food, 30);
                    break;
                case 5:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood, 30);
                    break;
                case 6:
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water, 30);
                    break;
                default:
                    break;
            }
            // With the counters back at 0, Conditions fails until they reach 20 again. The stored
            // task number 0 matches no case once the next Start reads it.
            PlayerPrefs.SetInt("foodTaskCollected", 0);
            PlayerPrefs.SetInt("waterTaskCollected", 0);
            PlayerPrefs.SetInt("woodTaskCollected", 0);
            PlayerPrefs.SetInt("dailyTaskNumber", 0);

            GameObject p = GameObject.Find("Canvas/tasksPanel");
            if (p != null)
            {
                // tasksWindow.Start is called directly to refresh the tasks panel, if that panel
                // is in the scene.
                p.GetComponent<tasksWindow>().Start();
            }

            GameObject[] resources = GameObject.FindGameObjectsWithTag("day");
            foreach (GameObject resource in resources)
            {
                resource.GetComponent<Animator>().Play("ResourceDaily");
            }
            GameObject[] resources2 = GameObject.FindGameObjectsWithTag("day2");
            foreach (GameObject resource in resources2)
            {
                resource.GetComponent<Animator>().Play("ResourceDaily2");
            }

            FirebaseAnalytics.LogEvent("Окно заданий", "Выполнено ежедневное задание", "Игровые экраны");
        }
    }

    public bool Conditions()
    {
        complete = false;
        // Each task needs one or two counters at 20 or more, and task 0 or an unknown number
        // returns false. Meeting a condition also stores newDailyAvailible as 0.
        switch (currentTask)
        {
            case 1:
                if (PlayerPrefs.GetInt("woodTaskCollected", 0) >= 20 )
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("waterTaskCollected", 0) >= 20)
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            case 3:
                if (PlayerPrefs.GetInt("foodTaskCollected", 0) >= 20)
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            case 4:
                if (PlayerPrefs.GetInt("waterTaskCollected", 0) >= 20 && PlayerPrefs.GetInt("woodTaskCollected", 0) >= 20)
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            case 5:
                if (PlayerPrefs.GetInt("waterTaskCollected", 0) >= 20 && PlayerPrefs.GetInt("foodTaskCollected", 0) >= 20)
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            case 6:
                if (PlayerPrefs.GetInt("foodTaskCollected", 0) >= 20 && PlayerPrefs.GetInt("woodTaskCollected", 0) >= 20)
                {
                    complete = true;
                    PlayerPrefs.SetInt("newDailyAvailible", 0);
                }
                break;
            default:
                break;
        }
        return complete;
    }

    private void Update()
    {

        // The age grows by frame time for as long as this persistent object lives, across scene
        // changes.
        time += Time.deltaTime;
        if (camp == null)
        {
            camp = GameObject.Find("CampData");

        }

        // Update uses a strict greater-than, while Start uses greater-or-equal. On expiry the
        // counters, age and date are reset and the panel is refreshed, as after a completion.
        if (time > taskExistenceLimit)
        {
            PlayerPrefs.SetInt("foodTaskCollected", 0);
            PlayerPrefs.SetInt("waterTaskCollected", 0);
            PlayerPrefs.SetInt("woodTaskCollected", 0);

            PlayerPrefs.SetFloat("dailyTime", 0);
            savedDate = System.DateTime.Now.ToString();
            PlayerPrefs.SetString("DailyTasks.LaunchDate", savedDate);
            GenerateNewTask();
            time = 0;
            GameObject p = GameObject.Find("Canvas/tasksPanel");
            if (p != null)
            {
                p.GetComponent<tasksWindow>().Start();
            }
        }
    }

    void OnDestroy()
    {
        // The age and a timestamp of now are saved only while the task has not expired, so Start
        // can add the time spent closed; an expired age is not saved.
        if (time < taskExistenceLimit)
        {
            savedDate = PlayerPrefs.GetString("DailyTasks.LaunchDate", string.Empty);
            if (savedDate.Equals(string.Empty))
            {
                savedDate = System.DateTime.Now.ToString();
                PlayerPrefs.SetString("DailyTasks.LaunchDate", savedDate);
            }
            savedDate = System.DateTime.Now.ToString();
            PlayerPrefs.SetString("DailyTasks.LaunchDate", savedDate);
            PlayerPrefs.SetFloat("dailyTime", time);
        }
    }
}
