/*
 * Runs the beach reward event. Each case object gets a random reward type, amount and sprite. The
 * player opens one case, and the collect button credits that reward to the player. TouchCase
 * handles taps and writes the static OpenedIndex. SetRewardText, Collect and the extra-case
 * methods read it back to find that case. Cases are found by the "Cases" tag, so only active ones
 * take part. Opening another case costs an ad or 10 crystals. The number of collect presses is
 * sent to analytics once, when the scene is destroyed or the app quits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Firebase.Analytics;

public class EventScript : MonoBehaviour
{
    /// <summary>
    /// Counts collect presses in this scene; it is reported once by OnApplicationQuit or OnDestroy
    /// and then reset.
    /// </summary>
    public int ButtonClickCollect;
    /// <summary>
    /// Set after the first report, so whichever of OnApplicationQuit and OnDestroy runs second
    /// sends nothing.
    /// </summary>
    public bool Sended; //отправилось уже правило?
    /// <summary>
    /// Member order matters: ThrowReward and GetCountOfResource use value ranges (0–2 small, 3–5
    /// large), and RewardSprites is indexed by the value, so inserting a member shifts both rewards
    /// and sprites.
    /// </summary>
    public enum AvailibleRewards
    {
        FoodSmall, WaterSmall, WoodSmall,
        FoodLarge, WaterLarge, WoodLarge,
        MedKit, EnergyDrink, Crystals
    }
    public enum SaveTime
    {
        TimeForNextReward
    }
    public GameObject Beach;
    /// <summary>
    /// SetSprite, PostAds and CollectOneMoreCaseForCrystals index this by OpenedIndex, so element i
    /// must be the case whose IndexCase is i.
    /// </summary>
    public GameObject[] Cases;
    public GameObject Canvas;
    public GameObject Store;
    public GameObject TutorialPanel;
    public GameObject RewardText;
    public GameObject ExplainText;
    public GameObject CollectButtonObject;
    public GameObject MoreWindow;
    public GameObject unity;
    /// <summary>
    /// Static so TouchCase can write it; holds the IndexCase of the case last opened or last
    /// offered for an extra open.
    /// </summary>
    public static int OpenedIndex;

    private bool oneTimeTransit;

    /// <summary>
    /// Holds one sprite per AvailibleRewards value, in enum order.
    /// </summary>
    public List<Sprite> RewardSprites = new List<Sprite>();

    /// <summary>
    /// In the editor, this pads the list with blank sprites up to the enum member count (nine), so
    /// indexing by any reward value stays in range.
    /// </summary>
    private void OnValidate()
    {
        if (RewardSprites.Count < Enum.GetNames(typeof(AvailibleRewards)).Length)
        {
            Debug.LogWarning("Don't set the array size lower, then count of availible rewards!");
            for (int i = RewardSprites.Count; i < Enum.GetNames(typeof(AvailibleRewards)).Length; i++)
            {
                RewardSprites.Add(new Sprite());
            }
        }
    }

    void Start()
    {
        Debug.Log("EventLocationSheduler.EventAvailible " + EventLocationSheduler.EventAvailible);
        if (EventLocationSheduler.EventAvailible)
        {
            Beach.GetComponent<Animator>().Play("beach_action");
            ExplainText.SetActive(true);
            ExplainText.GetComponent<Text>().text = Localizator.GetTextValue("Event.ChooseObject");
        }
        else
        {
            // Without an event, the three case sprites are set to opaque white, replacing any tint
            // from the scene.
            Cases[0].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            Cases[1].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            Cases[2].GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        }

        // On the first visit, the tutorial panel is shown and the flag is saved before it is
        // dismissed. Cases are activated and rolled only later, by ClickTutorPanel; later visits
        // do that here at once.
        if (PlayerPrefs.GetInt("FirstTimeMessageEvent", 0) == 0)
        {
            TutorialPanel.SetActive(true);
            PlayerPrefs.SetInt("FirstTimeMessageEvent", 1);
        }
        else
        {
            // Activation must come before Roulette, because FindGameObjectsWithTag returns only
            // active objects, and inactive cases would get no reward.
            foreach (GameObject item in Cases)
            {
                item.SetActive(true);
            }
            Roulette();
        }

        // Scales the UI against a 1280-pixel reference height: a 1920-high screen gives 1.5, a
        // 640-high screen gives 0.5.
        Canvas.GetComponent<CanvasScaler>().scaleFactor = 1.0f * (Screen.height / 1280.0f);
    }
    private void Update()
    {
        // Reads the saved count, not TouchCase.Collected. TouchCase writes it in Start when an
        // event is available and in OnDestroy, so this reflects the last save.
        if (PlayerPrefs.GetInt("TouchCase.Collected", 0) > 1)
        {
            ExplainText.SetActive(false);
        }
    }
    public void SetRewardText()
    {
        // Finds the case whose IndexCase equals OpenedIndex. Small and large amounts of a resource
        // share one localized name followed by the count, for example the wood name and "3".
        // Medkit and energy drink show only a description; crystals show a fixed 15.
        GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
        foreach (GameObject item in CasesObjects)
        {
            if (item.GetComponent<TouchCase>().IndexCase == EventScript.OpenedIndex)
            {
                switch (item.GetComponent<TouchCase>().type)
                {
                    case (EventScript.AvailibleRewards.WoodSmall):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Wood.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.WaterSmall):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Water.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.FoodSmall):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Fruits.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.WoodLarge):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Wood.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.WaterLarge):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Water.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.FoodLarge):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage.Fruits.Name") + " " + item.GetComponent<TouchCase>().count.ToString();
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.MedKit):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Store.Description.HealthKit");
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.EnergyDrink):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = Localizator.GetTextValue("Store.Description.EnergyDrink");
                            }
                            break;
                        }
                    case (EventScript.AvailibleRewards.Crystals):
                        {
                            if (RewardText != null)
                            {
                                RewardText.GetComponent<Text>().text = "15";
                            }
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Rolls one reward type; the ranges below are checked in sequence, and each roll falls in
    /// exactly one of them.
    /// </summary>
    private EventScript.AvailibleRewards ThrowReward()
    {
        EventScript.AvailibleRewards type = EventScript.AvailibleRewards.WoodSmall;
        // Integer Range excludes the maximum, giving 0..100, 101 outcomes: 45 small, 15 large, 15
        // medkit, 24 energy drink, 2 crystals. For example, ic = 50 falls in 45–59 and picks a
        // large resource.
        int ic = UnityEngine.Random.Range(0, 101);
        if (ic >= 0 && ic <= 44)
        {
            // Range(0, 3) gives 0, 1 or 2 (FoodSmall, WaterSmall, WoodSmall), each equally likely;
            // the large roll uses 3..5 the same way.
            type = (EventScript.AvailibleRewards)UnityEngine.Random.Range(0, 3);
        }
        if (ic >= 45 && ic <= 59)
        {
            type = (EventScript.AvailibleRewards)UnityEngine.Random.Range(3, 6);
        }
        if (ic >= 60 && ic <= 74)
        {
            type = EventScript.AvailibleRewards.MedKit;
        }
        if (ic >= 75 && ic <= 98)
        {
            type = EventScript.AvailibleRewards.EnergyDrink;
        }
        if (ic >= 99 && ic <= 100)
        {
            type = EventScript.AvailibleRewards.Crystals;
        }
        return type;
    }

    private int GetCountOfResource(EventScript.AvailibleRewards type)
    {
        // Both small and large resources get 1 to 5 (integer Range excludes 6). The other types
        // keep 1, which Collect does not use for them.
        int count = 1;
        if ((int)type <= 2 && (int)type >= 0)
        {
            count = UnityEngine.Random.Range(1, 6);
        }
        if ((int)type <= 5 && (int)type >= 3)
        {
            count = UnityEngine.Random.Range(1, 6);
        }
        return count;
    }

    public void Roulette()
    {
        // Rerolls every active case and overwrites its earlier type and count, so calling it after
        // a case is opened changes what Collect pays.
        GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
        foreach (GameObject item in CasesObjects)
        {
            item.GetComponent<TouchCase>().type = ThrowReward();
            item.GetComponent<TouchCase>().count = GetCountOfResource(item.GetComponent<TouchCase>().type);
            // The sprite index is the enum value, which relies on OnValidate keeping the list at
            // least as long as the enum.
            item.GetComponent<TouchCase>().Reward.GetComponent<SpriteRenderer>().sprite = RewardSprites[(int)item.GetComponent<TouchCase>().type];
        }
    }

    /// <summary>
    /// Redraws one case's reward sprite from its current type; TouchCase calls it after forcing the
    /// first-ever reward to crystals.
    /// </summary>
    public void SetSprite(int index)
    {
        Debug.Log("SetSprite " + Cases[index].GetComponent<TouchCase>().type);
        Cases[index].GetComponent<TouchCase>().Reward.GetComponent<SpriteRenderer>().sprite = RewardSprites[(int)Cases[index].GetComponent<TouchCase>().type];
    }

    public void CollectButton()
    {
        // Credits only for OpenedIndex 0–2. Otherwise only the UI is reset and the press is still
        // counted.
        if (OpenedIndex < 3)
        {
            Collect(OpenedIndex);
        }
        CollectButtonObject.SetActive(false);
        ExplainText.SetActive(false);
        RewardText.SetActive(false);
        ButtonClickCollect++;
        // Re-enables the colliders that TouchCase.OnMouseUp disabled, so cases can be tapped
        // again.
        GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
        foreach (GameObject item in CasesObjects)
        {
            item.GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Credits the case with a matching IndexCase. Small and large amounts add the stored count to
    /// the same resource. Medkit adds 25 health, energy drink adds 25 energy and logs an analytics
    /// event, and crystals add a fixed 15 regardless of count.
    /// </summary>
    private void Collect(int index)
    {
        GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
        foreach (GameObject item in CasesObjects)
        {
            if (item.GetComponent<TouchCase>().IndexCase == index)
            {
                switch (item.GetComponent<TouchCase>().type)
                {
                    case global::EventScript.AvailibleRewards.WoodSmall:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Wood, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Wood.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.WaterSmall:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Water, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Water.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.FoodSmall:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Fruits, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Fruits.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.WoodLarge:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Wood, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Wood.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.WaterLarge:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Water, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Water.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.FoodLarge:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Fruits, item.GetComponent<TouchCase>().count);
                            Debug.Log(PersonResources.AvailibleResources.Fruits.ToString() + item.GetComponent<TouchCase>().count.ToString());
                            break;
                        }
                    case global::EventScript.AvailibleRewards.MedKit:
                        {
                            PersonState.AddHealthWithBoost(25);
                            break;
                        }
                    case global::EventScript.AvailibleRewards.EnergyDrink:
                        {
                            PersonState.AddEnergyWithBoost(25);
                            FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает выносливость", "Энергетик");
                            break;
                        }
                    case global::EventScript.AvailibleRewards.Crystals:
                        {
                            PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 15);
                            Debug.Log(PersonResources.AvailibleResources.Crystals.ToString() + "25");
                            break;
                        }
                }
                // Destroying Reward and Shine removes the visuals, so Roulette and SetSprite,
                // which use Reward, must not run on this case afterwards.
                Destroy(item.GetComponent<TouchCase>().Reward);
                Destroy(item.GetComponent<TouchCase>().Shine);
            }
        }
    }

    /// <summary>
    /// Only shows the ad. Opening a case is done in PostAds, which repeats the crystal path without
    /// the charge.
    /// </summary>
    public void CollectOneMoreCaseForAds()
    {
        UnityAds.ShowAd(5);
        
    }
    /// <summary>
    /// OpenedIndex was set by the tap that opened MoreWindow. Clearing IsSomeOpen makes OnMouseUp
    /// take its opening branch instead of showing MoreWindow again.
    /// </summary>
    public void PostAds()
    {
        GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
        foreach (GameObject item in CasesObjects)
        {
            item.GetComponent<BoxCollider2D>().enabled = true;
        }

        TouchCase.IsSomeOpen = false;
        Cases[EventScript.OpenedIndex].GetComponent<TouchCase>().OnMouseUp();
    }

    public void CollectOneMoreCaseForCrystals()
    {
        // Needs at least 10 crystals; with exactly 10 the purchase goes through and leaves 0.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) >= 10)
        {
            PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, 10);
            GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
            foreach (GameObject item in CasesObjects)
            {
                item.GetComponent<BoxCollider2D>().enabled = true;
            }

            TouchCase.IsSomeOpen = false;
            Cases[EventScript.OpenedIndex].GetComponent<TouchCase>().OnMouseUp();
        }
        else
        {
            // Too few crystals opens the store, if one is assigned.
            if (Store != null)
            {
                Store.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Called when the tutorial panel is dismissed; it activates the cases before rolling them, for
    /// the same reason as in Start.
    /// </summary>
    public void ClickTutorPanel()
    {
        foreach (GameObject item in Cases)
        {
            item.SetActive(true);
        }
        Roulette();
    }


    public void Map()
    {
        
        // LoadScene completes on the next frame, so GetActiveScene below still names the scene
        // being left; that name and ADS.currentScene are logged together.
        SceneManager.LoadScene("Map");

        FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
    }
    public void Back()
    {
        SceneManager.LoadScene("Start");

        FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
    }

    void LateUpdate()
    {
        // Escape is also the Android back button; either one returns to the Start scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Back();
        }
    }

    /// <summary>
    /// Either this or OnDestroy can run first at exit. Counts above 3 send nothing but are still
    /// reset.
    /// </summary>
    void OnApplicationQuit()
    {
        if (!Sended)
        {
            if (ButtonClickCollect > 0)
            {
                switch (ButtonClickCollect)
                {
                    case 1:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 1 ежедневный подарок");
                        break;
                    case 2:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 2 ежедневных подарка");
                        break;
                    case 3:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 3 ежедневных подарка");
                        break;
                    default:
                        break;
                }
            }

            ButtonClickCollect = 0;
            Sended = true;
        }
    }

    void OnDestroy()
    {
        // SaveOutDate runs on every destroy, even when the report was already sent.
        EventLocationSheduler.SaveOutDate();
        if (!Sended)
        {
            if (ButtonClickCollect > 0)
            {
                switch (ButtonClickCollect)
                {
                    case 1:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 1 ежедневный подарок");
                        break;
                    case 2:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 2 ежедневных подарка");
                        break;
                    case 3:
                        FirebaseAnalytics.LogEvent("Ежедневные подарки", "Сколько игроков забирает ежедневные подарки", "Сколько игроков забрали 3 ежедневных подарка");
                        break;
                    default:
                        break;
                }
            }

            ButtonClickCollect = 0;
            Sended = true;
        }
    }
}
