/*
 * Controls which map locations are visible and which get a one-time unlock animation, using string
 * flags in PlayerPrefs as the saved record. Start hides every entry of map, then turns entries
 * back on when their "...Open" key is "true". If the matching "...FirstTime" key is still "false",
 * Start plays the animation, sets that key to "true" and logs an analytics event, so each reveal
 * happens once. The two harder food locations instead raise the static OnTimeShow, and Update
 * performs their reveal later, once TaskWindow is hidden. Update also checks daily tasks, tutorial
 * state, task-completion keys and energy on every frame to drive highlight animations.
 */
using UnityEngine;
using Firebase.Analytics;

public class MapState : MonoBehaviour
{
    /// <summary>
    /// Used by fixed position, and Start reads map[12], so the array needs at least 13 entries.
    /// Entries 0–2 follow the Food keys, 3–5 the Wood keys, 6–8 the Water keys and 10–11 the quest
    /// keys.
    /// </summary>
    public GameObject[] map;
    public GameObject credits;
    public GameObject tutorialLocation;
    public GameObject panelWithNewLocDescriptionsY;
    public GameObject panelWithNewLocDescriptionsR;
    public GameObject Tasks, AttentionInTimes, daily, world, Apply;

    /// <summary>
    /// Static, so it is shared by every MapState and outlives a single scene load. Start sets it
    /// when a food location is unlocked but not yet revealed, and Update clears it after the
    /// reveal.
    /// </summary>
    public static bool OnTimeShow = false;


    /// <summary>
    /// While this window is active, Update holds back the deferred food reveals.
    /// </summary>
    public GameObject TaskWindow;
    public void Start()
    {
        // Hide everything first so that only locations unlocked by saved flags end up visible.
        foreach (var loc in map)
        {
            loc.SetActive(false);
        }
      
        // map[10] and map[12] are shown whatever the saved flags say.
        map[10].SetActive(true);      
        map[12].SetActive(true);
    
        // The default "true" means a player with no saved key sees the tutorial location.
        if (PlayerPrefs.GetString("tutorialOpen", "true").Equals("true"))
        {
            tutorialLocation.SetActive(true);
        }
        else
        {
            tutorialLocation.SetActive(false);
        }

     
        if (PlayerPrefs.GetString("WaterEasyOpen", "false").Equals("true"))
        {
            map[6].SetActive(true);
            // The FirstTime key limits the animation and analytics event to one run: after this
            // block it is "true", so later loads only activate the location.
            if (PlayerPrefs.GetString("WaterEasyOpenFirstTime", "false").Equals("false"))
            {
                map[6].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("WaterEasyOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация вода (Легко)", "Открыта", "Игровые экраны");
            }
        }        
        if (PlayerPrefs.GetString("WaterMediumOpen", "false").Equals("true"))
        {
            map[7].SetActive(true);
            if (PlayerPrefs.GetString("WaterMediumOpenFirstTime", "false").Equals("false"))
            {
                map[7].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("WaterMediumOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация вода (Нормально)", "Открыта", "Игровые экраны");
            }
        }

        if (PlayerPrefs.GetString("WaterHardOpen", "false").Equals("true"))
        {
            map[8].SetActive(true);
            if (PlayerPrefs.GetString("WaterHardOpenFirstTime", "false").Equals("false"))
            {
                map[8].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("WaterHardOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация вода (Сложно)", "Открыта", "Игровые экраны");
            }
        }

   
        if (PlayerPrefs.GetString("FoodEasyOpen", "false").Equals("true"))
        {
            map[0].SetActive(true);
            if (PlayerPrefs.GetString("FoodEasyOpenFirstTime", "false").Equals("false"))
            {
                map[0].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("FoodEasyOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация еда (Легко)", "Открыта", "Игровые экраны");
            }
        }
      
        if (PlayerPrefs.GetString("FoodMediumOpen", "false").Equals("true"))
        {
            map[1].SetActive(true);
            // No animation here; raising OnTimeShow hands the reveal to Update, which waits until
            // TaskWindow is closed. The FirstTime key is left at "false" so Update can still see
            // the reveal as pending.
            if (PlayerPrefs.GetString("FoodMediumOpenFirstTime", "false").Equals("false"))
            {
                OnTimeShow = true;
            }
        }
       
        if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true"))
        {
            map[2].SetActive(true);
            if (PlayerPrefs.GetString("FoodHardOpenFirstTime", "false").Equals("false"))
            {
                OnTimeShow = true;
            }
        }
       
        // This one defaults to open and has no first-time reveal; Update then overrides map[3] on
        // every frame based on the tutorial location.
        if (PlayerPrefs.GetString("WoodEasyOpen", "true").Equals("true"))
        {
            map[3].SetActive(true);
           
        }
     
        if (PlayerPrefs.GetString("WoodMediumOpen", "false").Equals("true"))
        {
            map[4].SetActive(true);
            if (PlayerPrefs.GetString("WoodMediumOpenFirstTime", "false").Equals("false"))
            {
                map[4].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("WoodMediumOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация лес (Средне)", "Открыта", "Игровые экраны");
            }
        }

        if (PlayerPrefs.GetString("WoodHardOpen", "false").Equals("true"))
        {
            map[5].SetActive(true);
            if (PlayerPrefs.GetString("WoodHardOpenFirstTime", "false").Equals("false"))
            {
                map[5].GetComponent<Animator>().Play("NewLocationAnim");
                PlayerPrefs.SetString("WoodHardOpenFirstTime", "true");

                FirebaseAnalytics.LogEvent("Локация лес (Сложно)", "Открыта", "Игровые экраны");
            }
        }

    
            if (PlayerPrefs.GetString("Quest1Open", "false").Equals("true"))
            {

                // The tag lookup gives null when no tutorial object is present, so the
                // notification is skipped instead of throwing.
                if (GameObject.FindGameObjectWithTag("Tutorial") != null)
                {
                    GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(26);
                }
                map[10].SetActive(true);
                if (PlayerPrefs.GetString("Quest1OpenFirstTime", "false").Equals("false"))
                {
                    map[10].GetComponent<Animator>().Play("NewQuestAnim");
                    PlayerPrefs.SetString("Quest1OpenFirstTime", "true");

                    FirebaseAnalytics.LogEvent("Локация квест 1", "Открыта", "Игровые экраны");
                }
            }
         
            if (PlayerPrefs.GetString("Quest2Open", "false").Equals("true"))
            {
                map[11].SetActive(true);
                if (PlayerPrefs.GetString("Quest2OpenFirstTime", "false").Equals("false"))
                {
                    map[11].GetComponent<Animator>().Play("NewQuestAnim");
                    PlayerPrefs.SetString("Quest2OpenFirstTime", "true");

                    FirebaseAnalytics.LogEvent("Локация квест 2", "Открыта", "Игровые экраны");
                }
            }


        // Credits show once each time the flag is set: it goes back to "false" right after they
        // are displayed.
        if (PlayerPrefs.GetString("Credits", "false").Equals("true"))
        {            
            credits.SetActive(true);
            PlayerPrefs.SetString("Credits", "false");

            FirebaseAnalytics.LogEvent("Титры", "Показаны", "Игровые экраны");
        }



    }

    void Update()
    {
        // Retried on each frame until an object named DailyTasks exists; while it is null, the
        // task highlight below is skipped.
        if (daily == null) daily = GameObject.Find("DailyTasks");

        // The condition is checked once, so if both food locations are pending, both are revealed
        // in the same frame. OnTimeShow is cleared only after an actual reveal; if it is set but
        // neither FirstTime key is still "false", it stays set.
        if (OnTimeShow && !TaskWindow.activeSelf)
        {
            if (PlayerPrefs.GetString("FoodMediumOpen", "false").Equals("true"))
            {
                map[1].SetActive(true);
                if (PlayerPrefs.GetString("FoodMediumOpenFirstTime", "false").Equals("false"))
                {
                    map[1].GetComponent<Animator>().Play("NewLocationAnim");
                    PlayerPrefs.SetString("FoodMediumOpenFirstTime", "true");

                    panelWithNewLocDescriptionsY.SetActive(true);

                    FirebaseAnalytics.LogEvent("Локация еда (Средне)", "Открыта", "Игровые экраны");

                    OnTimeShow = false;
                }
            }

            if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true"))
            {
                map[2].SetActive(true);
                if (PlayerPrefs.GetString("FoodHardOpenFirstTime", "false").Equals("false"))
                {
                    map[2].GetComponent<Animator>().Play("NewLocationAnim");
                    PlayerPrefs.SetString("FoodHardOpenFirstTime", "true");

                    panelWithNewLocDescriptionsR.SetActive(true);

                    FirebaseAnalytics.LogEvent("Локация еда (Сложно)", "Открыта", "Игровые экраны");

                    OnTimeShow = false;
                }
            }
        }

        // map[3] is shown exactly when the tutorial location is hidden, overriding whatever Start
        // set.
        if (tutorialLocation.activeSelf)
        {
            map[3].SetActive(false);
        }
        else
        {
            map[3].SetActive(true);
        }

        // Cleared on every frame, so the attention marker is visible only on frames where
        // Conditions() returns true.
        AttentionInTimes.SetActive(false);
        if(daily!=null && daily.GetComponent<dailyTasks>().Conditions())
        {
            Tasks.GetComponent<Animator>().Play("newTask");
            AttentionInTimes.SetActive(true);
            Apply.GetComponent<Animator>().Play("Apply");
        }
        else
        {
        }


         if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 30 &&
            PlayerPrefs.GetString("task2completed", "false").Equals("false") &&
            PlayerPrefs.GetString("task1completed", "false").Equals("true"))
         {
        }
         if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 40 &&
            PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 30 &&
            PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 30 &&
            PlayerPrefs.GetString("task3completed", "false").Equals("false") &&
            PlayerPrefs.GetString("task2completed", "false").Equals("true"))
        {
        }
         if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 60 &&
            PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 20 &&
            PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 20 &&
            PlayerPrefs.GetString("task4completed", "false").Equals("false") &&
            PlayerPrefs.GetString("task3completed", "false").Equals("true"))
        {
        }

        // One-shot replay: the Remember flag is cleared right after, so this animation fires on a
        // single frame, after task 4 and before task 5.
        if(PlayerPrefs.GetString("Quest1OpenRemember", "false").Equals("true") &&
            PlayerPrefs.GetString("task4completed", "false").Equals("true") &&
            !PlayerPrefs.GetString("task5completed", "false").Equals("true"))
        {
            map[10].GetComponent<Animator>().Play("NewQuestAnim");
            PlayerPrefs.SetString("Quest1OpenRemember", "false");
        }

        // Unlike the block above, there is no flag to clear here, so Play is called on every frame
        // while energy is at least 15 between task 4 and task 5. At energy 14 nothing is played.
        if (PersonState.GetEnergy() >= 15 && 
            PlayerPrefs.GetString("task5completed", "false").Equals("false") && 
            PlayerPrefs.GetString("task4completed", "false").Equals("true"))
        {
            map[10].GetComponent<Animator>().Play("NewQuestAnim");
        }
        else
        {
        }
        // The same per-frame pattern for the second quest, with an energy threshold of 25 between
        // task 5 and task 6.
        if (PersonState.GetEnergy() >= 25 &&
           PlayerPrefs.GetString("task6completed", "false").Equals("false") &&
           PlayerPrefs.GetString("task5completed", "false").Equals("true"))
        {
            map[11].GetComponent<Animator>().Play("NewQuestAnim");
        }



    }

    
}
