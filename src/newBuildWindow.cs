/*
 * Runs the camp's construction dialog for four building kinds. windowAppear fills in the icon,
 * description, cost and build time for one kind and shows the window. Build checks the cost,
 * spends it, starts a timed build through BuildingsState and then closes the window. BuildUponTime
 * reveals the matching camp part once it receives a task number. currentBuild is the state shared
 * between windowAppear and Build, so Build acts on whatever windowAppear last selected. Each
 * finished building is marked in PlayerPrefs, which stops it from being completed twice, and
 * analytics events are logged on open, close and completion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class newBuildWindow : MonoBehaviour
{
    public GameObject buildTimeText;
    public GameObject resource1text;
    public GameObject resource2text;
    public GameObject resource3text;

    public GameObject resource1icon;
    public GameObject resource2icon;
    public GameObject resource3icon;

    public GameObject iconBuildItem;
    public GameObject textBuildItem;

    public GameObject buildButton;
    public GameObject buildButtonText;

    /// <summary>
    /// windowAppear uses entries 0 to 3, in the same order as build numbers 1 to 4.
    /// </summary>
    public Sprite[] buildingSprites;

    /// <summary>
    /// BuildUponTime reads indices 2 to 6, so this array needs at least seven entries.
    /// </summary>
    public GameObject[] campParts; // [2] костёр [3] костёр уже с огнём-активна [4] строита лагерь активна [5] Палисад [6] Плот
    public GameObject[] btns; // [0] костёр [1] строить лагерь [2] палисад [3] Плот
    public GameObject[] buildPanels;
    public GameObject camp;

    /// <summary>
    /// This is 1 to 4 when set by a known build; any other value makes Build spend nothing and only
    /// close the window.
    /// </summary>
    public int currentBuild;

    /// <summary>
    /// Build numbers 1 to 4 are Fire, Hut, Palisade and Raft. Any other number skips setup but
    /// still shows the window, so it keeps the texts and button state from the previous call.
    /// </summary>
    public void windowAppear(int build)
    {
        {
            currentBuild = build;
            switch (currentBuild)
            {
                case 1:
                    // Tutorial step 6 is reported only when an object tagged Tutorial exists in
                    // the scene.
                    if (GameObject.FindGameObjectWithTag("Tutorial") != null)
                    {
                        GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(6);
                    }
                    // tutorialCamp works as a stage counter: this step sets stage 2, and Build
                    // moves it from 3 to 4.
                    if(PlayerPrefs.GetInt("tutorialCampAdd", 0) == 2)
                    {
                        PlayerPrefs.SetInt("tutorialCamp", 2);  
                    }
                    // Only the first cost slot (wood) is used here, at 1 unit. These displayed
                    // costs must match the checks in Build, because infoSetter only shows them and
                    // enforces nothing.
                    infoSetter(buildingSprites[0], Localizator.GetTextValue("campBuild1"), true, false, false, 1, 0, 0);
                    // The build-time index is the build number minus one, the same as the sprite
                    // index.
                    TimeBuildSetter(0);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Появление (Костер)", "Экран лагеря");
                    break;
                case 2:
                    infoSetter(buildingSprites[1], Localizator.GetTextValue("campBuild2"), true, false, false, 30, 0, 0);
                    TimeBuildSetter(1);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Появление (Лагерь)", "Экран лагеря");
                    break;
                case 3:
                    // Palisade uses all three slots: 40 wood, 30 food and 30 water, the same
                    // amounts Build later deducts.
                    infoSetter(buildingSprites[2], Localizator.GetTextValue("campBuild3"), true, true, true, 40, 30, 30);
                    TimeBuildSetter(2);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Появление (Частокол)", "Экран лагеря");
                    break;
                case 4:
                    infoSetter(buildingSprites[3], Localizator.GetTextValue("campBuild4"), true, true, true, 60, 20, 20);
                    TimeBuildSetter(3);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Появление (Плот)", "Экран лагеря");
                    break;
                default:
                    break;

            }
            // The window is activated only after its fields are filled, so it never appears with
            // stale values for a known build.
            gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// taskNumber is one less than the build number used by windowAppear and Build. Each case
    /// checks its own completion flag, so calling it again for a finished building does nothing.
    /// </summary>
    public void BuildUponTime(int taskNumber)
    {
        switch(taskNumber)
        {
            case 0:
                // Flags are stored as strings, and any stored value other than "false" counts as
                // already completed.
                if (PlayerPrefs.GetString("task1completed", "false").Equals("false"))
                {
                    // This runs only on the first completion of the Fire build: value 1 moves to 2
                    // and also sets FirstTimeForceBuild.
                    if(PlayerPrefs.GetInt("AdditionalTutorCampUpdate1.5", 0) == 1)
                    {
                        PlayerPrefs.SetInt("AdditionalTutorCampUpdate1.5", 2);
                        PlayerPrefs.SetInt("FirstTimeForceBuild", 1);
                    }

                    PlayerPrefs.SetString("task1completed", "true");
                    // Fire swaps the unlit part for the lit one; the other cases only add a new
                    // part.
                    campParts[2].GetComponent<Animator>().Play("DisappearCampPart");
                    campParts[3].SetActive(true);
                    campParts[3].GetComponent<Animator>().Play("AppearCampPart");
                    btns[0].SetActive(false);
                    if (GameObject.FindGameObjectWithTag("Tutorial") != null)
                    {
                        GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(12);
                    }
                    FirebaseAnalytics.LogEvent("Окно постройки", "Построен костер", "Экран лагеря");
                }
                break;
            case 1:
                if (PlayerPrefs.GetString("task2completed", "false").Equals("false"))
                {
                    PlayerPrefs.SetString("task2completed", "true");
                    // newTaskAvailible is raised for Hut, Palisade and Raft, but not for Fire.
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    campParts[4].SetActive(true);
                    campParts[4].GetComponent<Animator>().Play("AppearCampPart");
                    btns[1].SetActive(false);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Построен лагерь", "Экран лагеря");
                }
                break;
            case 2:
                if (PlayerPrefs.GetString("task3completed", "false").Equals("false"))
                {
                    PlayerPrefs.SetString("task3completed", "true");
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    campParts[5].SetActive(true);
                    campParts[5].GetComponent<Animator>().Play("AppearCampPart");
                    btns[2].SetActive(false);
                    FirebaseAnalytics.LogEvent("Окно постройки", "Построен частокол", "Экран лагеря");
                }
                break;
            case 3:
                if (PlayerPrefs.GetString("task4completed", "false").Equals("false"))
                {
                    PlayerPrefs.SetString("task4completed", "true");
                    PlayerPrefs.SetInt("newTaskAvailible", 1);
                    campParts[6].SetActive(true);
                    campParts[6].GetComponent<Animator>().Play("AppearCampPart");
                    btns[3].SetActive(false);

                    FirebaseAnalytics.LogEvent("Окно постройки", "Построен плот", "Экран лагеря");
                }
                break;
        }
    }
    // Постройка по кнопке строить
    public void Build()
    {
        // Costs are checked again at click time rather than trusting the button's state. If
        // resources are short, nothing is spent or started, but the window still closes.
        switch (currentBuild)
        {
            case 1:
                if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 1)
                {
                    if (GameObject.FindGameObjectWithTag("Tutorial") != null)
                    {
                        GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(7);
                    }
                    if(PlayerPrefs.GetInt("tutorialCamp",0) == 3)
                    {
                        PlayerPrefs.SetInt("tutorialCamp", 4);
                    }
                    Debug.Log("SetBuilidngState");
                    // The timed build is started before resources are deducted. Both happen inside
                    // the same check, so a build never starts without paying.
                    BuildingsState.SetBuilidngState(BuildingsState.BuildingsTimeParameters.Fire);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 1);
                    // Saving happens after the decrement, so the stored totals include the cost.
                    PersonResources.SaveAllResourcesValues();
                    // This expects an object named Sounds carrying a Sounds1 component in the
                    // scene.
                    GameObject soundsObject = GameObject.Find("Sounds");
                    soundsObject.GetComponent<Sounds1>().soundBuild();
                }
                break;
            case 2:
                if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 30)
                {
                   
                    BuildingsState.SetBuilidngState(BuildingsState.BuildingsTimeParameters.Hut);
                    Debug.Log("SetBuilidngState");
                    PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 30);
                    PersonResources.SaveAllResourcesValues();
                    GameObject soundsObject = GameObject.Find("Sounds");
                    soundsObject.GetComponent<Sounds1>().soundBuild();
                }
                break;
            case 3:
                // All three resources must meet their amounts; if any one falls short, the whole
                // build is refused.
                if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 40 && PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 30 && PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 30)
                {
                    
                    BuildingsState.SetBuilidngState(BuildingsState.BuildingsTimeParameters.Palisade);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 40);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Food, 30);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Water, 30);
                    PersonResources.SaveAllResourcesValues();
                    GameObject soundsObject = GameObject.Find("Sounds");
                    soundsObject.GetComponent<Sounds1>().soundBuild();
                }
                break;
            case 4:
                if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 60 && PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 20 && PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 20)
                {
                    // The Raft deducts 60 wood, 20 food and 20 water, matching the figures
                    // windowAppear shows for build 4.
                    BuildingsState.SetBuilidngState(BuildingsState.BuildingsTimeParameters.Raft);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Wood, 60);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Food, 20);
                    PersonResources.DecResource(PersonResources.AvailibleResources.Water, 20);
                    PersonResources.SaveAllResourcesValues();
                    GameObject soundsObject = GameObject.Find("Sounds");
                    soundsObject.GetComponent<Sounds1>().soundBuild();
                }
                break;
            default:
                break;

        }
        // This runs for every currentBuild value and outcome, so every press of the build button
        // logs a close event.
        windowClose();

    }

    // Закрыть окно
    public void windowClose()
    {
        // The close event is logged both here and when Build finishes.
        FirebaseAnalytics.LogEvent("Окно постройки", "Закрыто", "Экран лагеря");
        gameObject.SetActive(false);
    }
    
    //Установка информации в окно
    public void infoSetter(Sprite icon, string text, bool resActive1, bool resActive2, bool resActive3, int res1, int res2, int res3)
    {
        iconBuildItem.GetComponent<Image>().sprite = icon;
        textBuildItem.GetComponent<Text>().text = text;

        if(resActive1)
        {
            resource1text.GetComponent<Text>().text = res1.ToString();
            if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) < res1)
            {
                resource1text.GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                buildButton.GetComponent<Button>().interactable = false;
                // An alpha of 100 out of 255 dims the button label while the build can't be
                // afforded.
                buildButtonText.GetComponent<Text>().color = new Color32(255, 255, 255, 100);
            }
            else
            {
                resource1text.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                // Every call here passes true for slot 1, and this is the only branch that
                // re-enables the button after an earlier shortage.
                buildButton.GetComponent<Button>().interactable = true;
                buildButtonText.GetComponent<Text>().color = new Color(255, 255, 255, 255);
            }
                
        }
        else
        {
            // An unused slot shows a dash and keeps whatever colour it was last given.
            resource1text.GetComponent<Text>().text = "-";
        }

        if (resActive2)
        {
            resource2text.GetComponent<Text>().text = res2.ToString();
            if (PersonResources.GetResource(PersonResources.AvailibleResources.Food) < res2)
            {
                resource2text.GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                buildButton.GetComponent<Button>().interactable = false;
                buildButtonText.GetComponent<Text>().color = new Color32(255, 255, 255, 100);
            }
            else
            {
                resource2text.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                // The label is brightened only if the earlier slots left the button enabled, so it
                // never looks active while disabled.
                if (buildButton.GetComponent<Button>().interactable)
                    buildButtonText.GetComponent<Text>().color = new Color(255, 255, 255, 255);
            }
        }
        else
        {
            resource2text.GetComponent<Text>().text = "-";
        }

        if (resActive3)
        {

            resource3text.GetComponent<Text>().text = res3.ToString();
            if (PersonResources.GetResource(PersonResources.AvailibleResources.Water) < res3)
            {
                resource3text.GetComponent<Text>().color = new Color32(255, 0, 0, 255);
                buildButton.GetComponent<Button>().interactable = false;
                buildButtonText.GetComponent<Text>().color = new Color32(255, 255, 255, 100);
            }
            else
            {
                resource3text.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                // The same rule applies for water: only an enabled button gets a bright label.
                if (buildButton.GetComponent<Button>().interactable)
                    buildButtonText.GetComponent<Text>().color = new Color(255, 255, 255, 255);
            }
        }
        else
        {
            resource3text.GetComponent<Text>().text = "-";
        }
    }
    /// <summary>
    /// Shows BuildingsState.BuildTimes[index] seconds as minutes and seconds, for example 90
    /// becomes "01:30". TimeSpan.Minutes drops whole hours, so 3700 seconds shows as "01:40".
    /// </summary>
    private void TimeBuildSetter(int index)
    {
        // An index out of range or a missing text object leaves the previous time text in place.
        if(index < BuildingsState.BuildTimes.Length && index >= 0 && buildTimeText != null)
        {
            TimeSpan buildTime = TimeSpan.FromSeconds(BuildingsState.BuildTimes[index]);
            string buildTimeString = string.Format("{0:D2}:{1:D2}", buildTime.Minutes, buildTime.Seconds);
            buildTimeText.GetComponent<Text>().text = buildTimeString;
        }
    }
}
