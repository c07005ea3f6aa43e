/*
 * Drives a quest panel whose quest number is kept in PlayerPrefs under QuestDescription. Start
 * loads that number. windowAppear fills the title and description, picks which task panel shows
 * and copies the number into QuestTag. While the panel is active, Update redraws the progress bars
 * and counters every frame and enables the finish button only when the raw amounts meet the goals
 * and the quest is not yet recorded as completed.
 * Finish branches on QuestTag, spends the required energy and resources, records completion flags
 * and then hides the panel, so windowAppear must run before Finish for the matching case to fire.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class QuestWindow : MonoBehaviour {
    /// <summary>
    /// Quest number from 1 to 3: quests 1 and 2 need only energy, while quest 3 also needs wood,
    /// water and food. It is read in Start and raised by Finish in quest 2.
    /// </summary>
    public int currentQuest;

    public GameObject QuestName;
    public GameObject QuestDescription;
    public GameObject ButtonFinish;

    public GameObject Quest1;
    public GameObject Quest2;

    public GameObject panelTask2Bar1;
    public GameObject panelTask2Bar2;
    public GameObject panelTask2Text1;
    public GameObject panelTask2Text2;

    public GameObject panelTask3Bar1;
    public GameObject panelTask3Bar2;
    public GameObject panelTask3Bar3;
    public GameObject panelTask3Bar4;

    public GameObject panelTask3Text1;
    public GameObject panelTask3Text2;
    public GameObject panelTask3Text3;
    public GameObject panelTask3Text4;

    public GameObject objects;

    /// <summary>
    /// Snapshot of currentQuest taken in windowAppear. Finish branches on this string, not on
    /// currentQuest, so changing currentQuest after the panel opens does not change which case
    /// runs.
    /// </summary>
    public string QuestTag = "1";
    public GameObject world;

	// Use this for initialization
	void Start () {
        // Defaults to quest 1 when nothing has been saved yet.
        currentQuest = PlayerPrefs.GetInt("QuestDescription", 1);
	}
	
	// Update is called once per frame
	void Update () {
        // Looked up by name until found, then kept in the field so later frames skip the search.
        if (world == null)
        {
            world = GameObject.Find("WorldControl");
        }


        if (currentQuest == 3)
        {
            int food = PersonResources.GetResource(PersonResources.AvailibleResources.Food);
            int water = PersonResources.GetResource(PersonResources.AvailibleResources.Water);
            int wood = PersonResources.GetResource(PersonResources.AvailibleResources.Wood);
            int energy = PersonState.GetEnergy();



            // Clamping here only affects the display, so bars and counters stop at the goal: 350
            // wood shows 200/200 and a full bar, while 137 wood shows 137/200 with fill 0.685.
            if (wood > 200)
            {
                wood = 200;
            }

            if (water > 50)
            {
                water = 50;
            }

            if (food > 50)
            {
                food = 50;
            }

            if (energy > 50)
            {
                energy = 50;
            }



            StoryBarUpdate(panelTask3Bar1, wood, 200);
            StoryBarUpdate2(panelTask3Bar2, water, 50);
            StoryBarUpdate3(panelTask3Bar3, food, 50);
            StoryBarUpdate4(panelTask3Bar4, energy, 50);


            // The button test reads the unclamped amounts again, because the local copies were
            // capped above. Each goal equals its cap, so the result would match either way.
            // Interactable is reassigned every frame from the current amounts.
            if ((PersonState.GetEnergy() >= 50) && (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 200) &&
                (PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 50) && (PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 50) &&
                PlayerPrefs.GetString("task6completed", "false").Equals("false"))
            {
                ButtonFinish.GetComponent<Button>().interactable = true;

            }
            else
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }



            panelTask3Text1.GetComponent<Text>().text = wood + "/200";
            panelTask3Text2.GetComponent<Text>().text = water + "/50";
            panelTask3Text3.GetComponent<Text>().text = food + "/50";
            panelTask3Text4.GetComponent<Text>().text = energy + "/50";

        }

        // Quests 1 and 2 share one layout with a single energy bar out of 50.
        if ((currentQuest == 1) || (currentQuest == 2))
        {
            int energy = PersonState.GetEnergy();


            // Energy of 73 is shown as 50/50 with a full bar, and 20 shows 20/50 with fill 0.4.
            if (energy >= 50)
            {
                energy = 50;
            }


            StoryBarUpdate(panelTask2Bar1, energy, 50);


            if (PersonState.GetEnergy() >= 50 && PlayerPrefs.GetString("task5completed", "false").Equals("false"))
            {
                ButtonFinish.GetComponent<Button>().interactable = true;

            }
            else
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }



            panelTask2Text1.GetComponent<Text>().text = energy + "/50";


        }
	}


    /// <summary>
    /// Centers the panel in its parent, shows it and logs an analytics event, then sets the texts
    /// and the finish button for the saved quest number.
    /// </summary>
    public void windowAppear()
    {
        FirebaseAnalytics.LogEvent("Окно квеста", "Появление", "Карта");
        QuestTag = currentQuest.ToString();
        gameObject.transform.localPosition = new Vector3(0,0,0);
        gameObject.SetActive(true);


        // Starts enabled, and each quest branch below may turn it off again.
        ButtonFinish.GetComponent<Button>().interactable = true;

        if (currentQuest == 1)
        {
            QuestName.GetComponent<Text>().text = Localizator.GetTextValue("quest11");
            QuestDescription.GetComponent<Text>().text = Localizator.GetTextValue("quest12");

            // The button stays enabled only with at least 50 energy and task5completed still
            // false. Once that flag is true, the check below disables it regardless of energy.
            if (PersonState.GetEnergy() >= 50)
            {
                if (PlayerPrefs.GetString("task5completed", "false").Equals("false"))
                {
                    ButtonFinish.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }

            if (PlayerPrefs.GetString("task5completed", "false").Equals("true"))
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }


                 // Quests 1 and 2 both use the Quest1 panel, and only quest 3 switches to Quest2.
                 Quest1.SetActive(true);
            Quest2.SetActive(false);

        }

        if (currentQuest == 2)
        {
            QuestName.GetComponent<Text>().text = Localizator.GetTextValue("quest21");
            QuestDescription.GetComponent<Text>().text = Localizator.GetTextValue("quest22");

            // Quest 2 reads the same task5completed flag as quest 1.
            if (PersonState.GetEnergy() >= 50)
            {
                if (PlayerPrefs.GetString("task5completed", "false").Equals("false"))
                {
                    ButtonFinish.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }

            if (PlayerPrefs.GetString("task5completed", "false").Equals("true"))
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }


            Quest1.SetActive(true);
            Quest2.SetActive(false);
        }

        if (currentQuest == 3)
        {
            QuestName.GetComponent<Text>().text = Localizator.GetTextValue("quest31");
            QuestDescription.GetComponent<Text>().text = Localizator.GetTextValue("quest32");

            // Quest 3 needs all four goals met and its own task6completed flag unset.
            if ((PersonState.GetEnergy() >= 50) && (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 200) &&
                (PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 50) && (PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 50))
            {

                if (PlayerPrefs.GetString("task6completed", "false").Equals("false"))
                {
                    ButtonFinish.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }

            if (PlayerPrefs.GetString("task6completed", "false").Equals("true"))
            {
                ButtonFinish.GetComponent<Button>().interactable = false;
            }

            Quest1.SetActive(false);
            Quest2.SetActive(true);
        }

    }

    public void windowClose()
    {
        // Every way of leaving the panel adds one to the shared ADS.countADS counter.
        ADS.countADS += 1;
        gameObject.SetActive(false);
    }

    public void setQuestName(string name)
    {
        QuestName.GetComponent<Text>().text = name;
    }

    public void setQuestDescripttion(string name)
    {
        QuestDescription.GetComponent<Text>().text = name;
    }

    public void Ok()
    {
        ADS.countADS += 1;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Every branch ends with the panel hidden, whether or not the goals were met. If QuestTag
    /// matches no case, nothing is spent.
    /// </summary>
    public void Finish()
    {
        ADS.countADS += 1;
        switch (QuestTag)
        {
            case "1":
                // Finishing quest 1 spends 50 energy, saves it and sets task5completed and
                // newTaskAvailible, but leaves currentQuest unchanged.
                if (PersonState.GetEnergy() >= 50)
                {
                    PersonState.DecEnergy(50);
                    PersonState.SaveEnergyState();
                    PlayerPrefs.SetString("task5completed", "true");
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    FirebaseAnalytics.LogEvent("Окно квеста", "Завершен квест 1", "Карта");
                }
                 
                break;
            case "2":
                // Advances and saves the quest number first, so the next Start loads quest 3
                // whether or not the energy spend below runs.
                currentQuest += 1;
                PlayerPrefs.SetInt("QuestDescription", currentQuest);

                if (PersonState.GetEnergy() >= 50)
                {
                    PersonState.DecEnergy(50);
                    PersonState.SaveEnergyState();
                    PlayerPrefs.SetString("task5completed", "true");
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    FirebaseAnalytics.LogEvent("Окно квеста", "Завершен квест 1", "Карта");
                }
                break;
            case "3":

                // Quest 3 rechecks all four goals here, so a press with too little does nothing.
                // On success it spends 50 energy, 200 wood, 50 food and 50 water, and saves both
                // energy and resources before setting the completion flags.
                if ((PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 50) && (PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 50) &&
                    (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 200) && (PersonState.GetEnergy() >= 50))
                {
                    PersonState.DecEnergy(50);
                    PersonState.SaveEnergyState();

                    PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 200);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Food, 50);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Water, 50);

                    PersonResources.SaveAllResourcesValues();


                    PlayerPrefs.SetString("task6completed", "true");
                    PlayerPrefs.SetString("task6completed", "true");
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    FirebaseAnalytics.LogEvent("Окно квеста", "Завершен квест 2", "Карта");
                }
                break;
            default:
                break;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the bar's fill to value/maxValue after capping value at maxValue. The two comparisons
    /// together move the fill up or down to that ratio and leave it untouched when equal. maxValue
    /// must be non-zero, and callers here pass 50 or 200. For value 30 and max 50, the fill becomes
    /// 0.6.
    /// </summary>
    public void StoryBarUpdate(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }

        if (bar.GetComponent<Image>().fillAmount > ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }

        if (bar.GetComponent<Image>().fillAmount < ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }
    }

    /// <summary>
    /// Same calculation as StoryBarUpdate, used for the water bar.
    /// </summary>
    public void StoryBarUpdate2(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }

        if (bar.GetComponent<Image>().fillAmount > ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }

        if (bar.GetComponent<Image>().fillAmount < ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }
    }

    /// <summary>
    /// Same calculation, used for the food bar.
    /// </summary>
    public void StoryBarUpdate3(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }

        if (bar.GetComponent<Image>().fillAmount > ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }

        if (bar.GetComponent<Image>().fillAmount < ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }
    }

    /// <summary>
    /// Same calculation, used for the energy bar of quest 3.
    /// </summary>
    public void StoryBarUpdate4(GameObject bar, int value, int maxValue)
    {
        if (value > maxValue)
        {
            value = maxValue;
        }

        if (bar.GetComponent<Image>().fillAmount > ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }

        if (bar.GetComponent<Image>().fillAmount < ((float)value / maxValue))
        {
            bar.GetComponent<Image>().fillAmount = ((float)value / maxValue);
        }
    }
}
