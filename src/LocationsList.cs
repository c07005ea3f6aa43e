/*
 * Runs the world-map screen. Each public method is a button handler that either loads another
 * scene or fills a shared level-description panel for one location and difficulty. Every handler
 * for a location first checks WorldControl.ComaState and sends the player to the Camp scene when
 * it is set. It then compares PersonState energy with the level's cost. When the check passes, it
 * writes the cost, damage, location name and difficulty into PlayerPrefs and the DescriptionPanel
 * component, updates the labels, fill bars and icons, and plays a viewport transition clip. Update
 * keeps the smoke particle placed for the screen width and looks up missing panel and world
 * references by name, while tutorial progress is read from and advanced in PlayerPrefs keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Firebase.Analytics;


/// <summary>
/// The Inspector references below must carry the components the handlers fetch with GetComponent:
/// Text on the label objects, Image on the location picture, fill bars and icons, and Animator on
/// viewPort, loc1 and loc2.
/// </summary>
public class LocationsList : MonoBehaviour
{
    /// <summary>
    /// LeafLocation activates LeafBlock and hides PlayableBlock. The resource-location handlers do
    /// the reverse, so after a selection only one of the two is visible.
    /// </summary>
    public GameObject LeafBlock;
    public GameObject PlayableBlock;

    //для описания левела
    public GameObject energyText;
    /// <summary>
    /// Filled with a localized string from Localizator.GetTextValue. The energyText label above
    /// shows the decreaser value as plain digits, so a cost of 8 appears as "8".
    /// </summary>
    public GameObject nameText;
    public GameObject descriptionText;

    //для картинки левела
    public GameObject locationImage;
    /// <summary>
    /// These bars are driven through Image.fillAmount, so every value the handlers assign is a
    /// fraction from 0 to 1. For example, FoodHard sets food to 1.0 (a full bar) and wood to 0.0
    /// (an empty bar).
    /// </summary>
    public GameObject amountofWood;
    public GameObject amountofWater;
    public GameObject amountofFood;

    /// <summary>
    /// The icon is swapped per tier: Wolf on Easy, BloodWolf on Medium and Snake on Hard.
    /// amountofWolfs is its fill bar, and negativePic is tinted to match: transparent, red or
    /// green.
    /// </summary>
    public GameObject picWolfs;
    public GameObject amountofWolfs;
    public GameObject negativePic;

    /// <summary>
    /// Must hold a DescriptionPanel component; the handlers write decreaser, Scene and LoadByMark
    /// to it. If it is unassigned, Update searches for an object named DescriptionLevelPanel, and
    /// GameObject.Find only returns active objects.
    /// </summary>
    public GameObject descriptionPanel;
    /// <summary>
    /// Holds the EnergyWindow that opens whenever a handler finds too little energy. Update looks
    /// it up by the name EnergyPanel while it is null.
    /// </summary>
    public GameObject energyPanel;
    public GameObject comaPanel;
    public GameObject viewPort;
    public GameObject questPanel;
    /// <summary>
    /// Opened by Quest2 and Quest3 when their unlock keys in PlayerPrefs are not the string "true".
    /// </summary>
    public GameObject notReadyYet;
    /// <summary>
    /// Supplies WorldControl.ComaState, which is read at the start of every location handler.
    /// Update finds it by the name WorldControl while it is unassigned.
    /// </summary>
    public GameObject world;
    public GameObject objects;
    /// <summary>
    /// Number of the last viewport clip played. The handlers build the clip name from it, so 4
    /// plays ViewPortTransition4, and the viewPort Animator needs a state with each such name from
    /// 1 to 9.
    /// </summary>
    public int animationIndex;

    public GameObject tutorialPanel;
    public GameObject tutorialText;

    public GameObject[] mapObjects;
    /// <summary>
    /// Its ObjectWithAllMap.Start is called directly each time this class advances the
    /// tutorialWorld key.
    /// </summary>
    public GameObject objectWithAllMap;

    public GameObject content;
    /// <summary>
    /// Marker animators. Quest2 and Quest3 play their idle state the first time the quest is
    /// clicked at the matching task count, then record "seen" under the loc1 or loc2 key so this
    /// does not repeat.
    /// </summary>
    public GameObject loc1;
    public GameObject loc2;

    /// <summary>
    /// Repositioned every frame in Update according to Screen.width.
    /// </summary>
    public GameObject particleSmoke;

    public Sprite Wolf;
    public Sprite BloodWolf;
    public Sprite Snake;

    public bool zoom;
    /// <summary>
    /// Baseline anchored position and scale of content, captured once in Start. contentX, contentY,
    /// scaleX and scaleY start equal to these values.
    /// </summary>
    public float contentX1;
    public float contentY1;
    public float contentX2;
    public float contentY2;
    public float contentX;
    public float contentY;
    public float scaleY1;
    public float scaleX1;
    public float scaleY2;
    public float scaleX2;
    public float scaleX;
    public float scaleY;

    public float accelerateX = 1000;
    public float accelerateY = 10000;
    public float accelerateScale = 1f;
    public bool stopper = true;
    public float deltaShift = 5;

    void Start()
    {
        // Tutorial hand-off. When the camp tutorial is at step 13 and two tasks are active, the
        // task count rises to 3, task 2 becomes the active one, and the Tasks notification plays
        // newTask. Because the count changes, the block does not run again on the next load. This
        // path needs an object at Canvas/Tasks with an Animator.
        if (PlayerPrefs.GetInt("tutorialCamp", 0) == 13 && PlayerPrefs.GetInt("activeTasksCount", 1) == 2)
        {
            PlayerPrefs.SetInt("activeTasksNumber", 2);
            PlayerPrefs.SetInt("activeTasksCount", 3);
            GameObject notification = GameObject.Find("Canvas/Tasks");
            notification.GetComponent<Animator>().Play("newTask");
        }

        // Scale comes from localScale and position from the RectTransform's anchoredPosition. The
        // working copies are set equal to each baseline right after it is read.
        scaleX1 = content.transform.localScale.x;
        scaleY1 = content.transform.localScale.y;
        scaleX = scaleX1;
        scaleY = scaleY1;

        contentX1 = content.GetComponent<RectTransform>().anchoredPosition.x;
        contentY1 = content.GetComponent<RectTransform>().anchoredPosition.y;
        contentX = contentX1;
        contentY = contentY1;

    }

    void Update()
    {
        // The width checks are not exclusive, so the last block that passes decides the position.
        // At 320 pixels both of the first two blocks run and give (753, -3489). At 700 the 320,
        // 480 and 600 blocks run, leaving (669, -3484). At 1080 every block from 320 up runs,
        // leaving (725, -3495).
        if (Screen.width <= 320)
        {
            particleSmoke.transform.localPosition = new Vector2(753, -3489);
        }
        if (Screen.width >= 320)
        {
           particleSmoke.transform.localPosition = new Vector2(753, -3489);
        }
        if (Screen.width >= 480)
        {
            particleSmoke.transform.localPosition = new Vector2(643, -3490);
        }
        if (Screen.width >= 600)
        {
            particleSmoke.transform.localPosition = new Vector2(669, -3484);
        }
        if (Screen.width >= 800)
        {
            particleSmoke.transform.localPosition = new Vector2(725, -3495);
        }


        // Each lookup runs only while its reference is null, so once an object is found it is kept
        // and the search stops. Because GameObject.Find skips inactive objects, a hidden panel is
        // not found this way.
        if (descriptionPanel == null)
        {
            descriptionPanel = GameObject.Find("DescriptionLevelPanel");
        }
        if (energyPanel == null)
        {
            energyPanel = GameObject.Find("EnergyPanel");
        }
        if (world == null)
        {
             world = GameObject.Find("WorldControl");
        }       
    }

    /// <summary>
    /// Logs an analytics event and loads the Event scene with no energy or coma check.
    /// </summary>
    public void Event()
    {
        FirebaseAnalytics.LogEvent("Локация 12-ти часовой эвент");
        SceneManager.LoadScene("Event");
    }
    public void Camp()
    {
        // A missing key reads as 0, so Camp stays blocked both before the map tutorial starts and
        // at its first step. From step 2 on, the Camp scene loads.
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 1 || PlayerPrefs.GetInt("tutorialWorld", 0) == 0)
        {
            return;
        }
        SceneManager.LoadScene("Camp");
    }

    



    /// <summary>
    /// Opens the airplane quest. The first block runs only the first time this is clicked while
    /// activeTasksCount is 3: it stores a cost of 15, sets the loc1 marker to idle and marks it
    /// seen. After that, the coma check decides between Camp and the quest gates.
    /// </summary>
    public void Quest2()
    {
        if (PlayerPrefs.GetString("loc1", "not seen").Equals("not seen") && PlayerPrefs.GetInt("activeTasksCount", 1) == 3)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 15;
            // The cost is also saved under "dec". PlayerPrefs persists across scene loads, while
            // the panel component does not.
            PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
            loc1.GetComponent<Animator>().Play("idle");
            PlayerPrefs.SetString("loc1", "seen");
        }



        if (!world.GetComponent<WorldControl>().ComaState)
        {
            // Both Quest1Open and task4completed must hold the exact string "true". Otherwise the
            // not-ready window opens.
            if (PlayerPrefs.GetString("Quest1Open", "false").Equals("true") && PlayerPrefs.GetString("task4completed", "false").Equals("true"))
            {
                // Unlike the map locations, this path takes the energy itself: it writes 15 to the
                // panel and to "dec", passes 15 to PersonState.DecEnergy, then loads
                // AirplaneQuest. If task5completed is already "true", enough energy leads to no
                // scene load and no window.
                if (PersonState.GetEnergy() >= 15)
                {
                    if (PlayerPrefs.GetString("task5completed", "false").Equals("false"))
                    {
                        descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 15;
                        PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                        PersonState.DecEnergy(descriptionPanel.GetComponent<DescriptionPanel>().decreaser);

                        SceneManager.LoadScene("AirplaneQuest");
                    }

                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
                // Logged whenever the quest is unlocked, whether the scene loaded, the energy
                // window opened, or neither happened.
                FirebaseAnalytics.LogEvent("Квест 2", "Клик", "Карта");
            }
            else
            {

                // Reached when the unlock keys are not both "true". No energy check and no
                // analytics event happen on this path.
                notReadyYet.GetComponent<notReady>().windowAppear();
            }
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }

        
    }

    /// <summary>
    /// Follows the same flow as Quest2, with a cost of 25, the single unlock key Quest2Open,
    /// task6completed as the done flag and MountainQuest as the target. Its marker block uses loc2
    /// at activeTasksCount 5 and, unlike Quest2, does not set the decreaser there.
    /// </summary>
    public void Quest3()
    {
        if (PlayerPrefs.GetString("loc2", "not seen").Equals("not seen") && PlayerPrefs.GetInt("activeTasksCount", 1) == 5)
        {
            loc2.GetComponent<Animator>().Play("idle");
            PlayerPrefs.SetString("loc2", "seen");
        }

        if (!world.GetComponent<WorldControl>().ComaState)
        {
            if (PlayerPrefs.GetString("Quest2Open", "false").Equals("true"))
            {
                // With 24 energy or less the energy window opens. With 25 or more, and task6 not
                // done, 25 is passed to DecEnergy and MountainQuest loads.
                if (PersonState.GetEnergy() >= 25)
                {
                    if (PlayerPrefs.GetString("task6completed", "false").Equals("false"))
                    {
                        descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 25;
                        PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                        PersonState.DecEnergy(descriptionPanel.GetComponent<DescriptionPanel>().decreaser);

                        SceneManager.LoadScene("MountainQuest");
                    }

                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
                FirebaseAnalytics.LogEvent("Квест 3", "Клик", "Карта");
            }
            else
            {
                notReadyYet.GetComponent<notReady>().windowAppear();
            }
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }

    /// <summary>
    /// Selects the leaf event. It costs 10 energy, shows LeafBlock in place of PlayableBlock, and
    /// points the panel at the LeafEvent scene. The fill bars, icons and viewport clip stay as the
    /// previous selection left them. This method subtracts no energy; the cost is only stored in
    /// decreaser and "dec".
    /// </summary>
    public void LeafLocation()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            if (PersonState.GetEnergy() >= 10)
            {
                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 10;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                // Scene and LoadByMark are set to non-default values only here. Every other
                // location handler resets them to empty and false first, so a leaf selection does
                // not carry over to the next location picked.
                descriptionPanel.GetComponent<DescriptionPanel>().Scene = "LeafEvent";
                descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = true;
                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc4");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description5");

                LeafBlock.SetActive(true);
                PlayableBlock.SetActive(false);

                // The location key is written before it is read back for SetLocationImage, so the
                // read returns loc4's localized name and the loc1 default is not used.
                // SetLocationImage maps loc4 to the fruits picture.
                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc4"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                // The difficult key holds Easy, Medium or Hard depending on the handler. The leaf
                // event counts as Easy.
                PlayerPrefs.SetString("difficult", "Easy");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }
    /// <summary>
    /// Tutorial version of a map location. It costs 5 energy, stores damage 30, plays clip 3 (the
    /// same clip as WoodEasy), and sets all four bars to 0.2, using loc4's name with description4.
    /// </summary>
    public void TutorialLocation()
    {
        // First map click of the tutorial: step 0, or a missing key, becomes step 1, and
        // ObjectWithAllMap.Start runs again. WoodEasy has the same check, so whichever of the two
        // is clicked first advances the step.
        if(PlayerPrefs.GetInt("tutorialWorld", 0) == 0)
        {
            PlayerPrefs.SetInt("tutorialWorld", 1);
            objectWithAllMap.GetComponent<ObjectWithAllMap>().Start();
        }

        if (!world.GetComponent<WorldControl>().ComaState)
        {
            // Clears the leaf-event settings. Damage 30 is stored before the energy check, so it
            // is written even when the energy window opens instead.
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            PlayerPrefs.SetInt("damage", 30);

            if (PersonState.GetEnergy() >= 5)
            {
                LeafBlock.SetActive(false);
                PlayableBlock.SetActive(true);

                // Reports tutorial action 3 only when an object tagged Tutorial exists. The tag is
                // searched twice, once for the test and once for the call.
                if (GameObject.FindGameObjectWithTag("Tutorial")!=null)
                {
                    GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(3);
                }
                
                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 5;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                animationIndex = 3;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc4");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description4");

                amountofFood.GetComponent<Image>().fillAmount = 0.2f;
                amountofWater.GetComponent<Image>().fillAmount = 0.2f;
                amountofWood.GetComponent<Image>().fillAmount = 0.2f;
                amountofWolfs.GetComponent<Image>().fillAmount = 0.2f;

                picWolfs.GetComponent<Image>().sprite = Wolf;
                // Alpha 0 makes the negative-effect tint fully transparent on Easy. Medium uses
                // opaque red and Hard uses opaque green.
                negativePic.GetComponent<Image>().color = new Color32(0, 0, 0, 0);

                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc4"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                PlayerPrefs.SetString("difficult", "Easy");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }

    public void FoodEasy()
    {
        // Advances the map tutorial from step 4 to 5 only. At any other step the key is left
        // unchanged.
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 4)
        {
            PlayerPrefs.SetInt("tutorialWorld", 5);
            objectWithAllMap.GetComponent<ObjectWithAllMap>().Start();
        }
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            // Here damage is written only after the energy check passes, unlike TutorialLocation
            // and WoodEasy, which write it before the check.
            if (PersonState.GetEnergy() >= 5)
            {
                LeafBlock.SetActive(false);
                PlayableBlock.SetActive(true);
                PlayerPrefs.SetInt("damage", 30);
                descriptionPanel.SetActive(true);
                animationIndex = 1;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 5;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc2");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description3");

                amountofFood.GetComponent<Image>().fillAmount = 0.6f;
                amountofWater.GetComponent<Image>().fillAmount = 0.4f;
                amountofWood.GetComponent<Image>().fillAmount = 0.0f;
                amountofWolfs.GetComponent<Image>().fillAmount = 0.2f;

                picWolfs.GetComponent<Image>().sprite = Wolf;
                negativePic.GetComponent<Image>().color = new Color32(0, 0, 0, 0);

                
                // loc2 makes SetLocationImage choose the fruits picture.
                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc2"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));

                FirebaseAnalytics.LogEvent("Локация еда (Легкий)", "Клик", "Карта");
                PlayerPrefs.SetString("difficult", "Easy");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }


    }

    /// <summary>
    /// No tutorial step is tied to this location. It plays clip 2, uses loc3 with description2, and
    /// loc3 makes SetLocationImage choose the river picture.
    /// </summary>
    public void WaterEasy()
    {
        
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            if (PersonState.GetEnergy() >= 5)
            {
                LeafBlock.SetActive(false);
                PlayableBlock.SetActive(true);
                PlayerPrefs.SetInt("damage", 30);
                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 5;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                animationIndex = 2;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc3");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description2");

                amountofFood.GetComponent<Image>().fillAmount = 0.0f;
                amountofWater.GetComponent<Image>().fillAmount = 0.6f;
                amountofWood.GetComponent<Image>().fillAmount = 0.4f;
                amountofWolfs.GetComponent<Image>().fillAmount = 0.2f;
                
                picWolfs.GetComponent<Image>().sprite = Wolf;
                negativePic.GetComponent<Image>().color = new Color32(0, 0, 0, 0);

                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc3"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                PlayerPrefs.SetString("difficult", "Easy");

                FirebaseAnalytics.LogEvent("Локация вода (Легкий)", "Клик", "Карта");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }


    }

    /// <summary>
    /// Shares the step 0 to 1 advance with TutorialLocation, then makes the easy wood selection
    /// with clip 3 and loc1, which SetLocationImage maps to the forest picture.
    /// </summary>
    public void WoodEasy()
    {
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 0)
        {
            PlayerPrefs.SetInt("tutorialWorld", 1);
            objectWithAllMap.GetComponent<ObjectWithAllMap>().Start();
        }
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            PlayerPrefs.SetInt("damage", 30);
            if (PersonState.GetEnergy() >= 5)
            {
                LeafBlock.SetActive(false);
                PlayableBlock.SetActive(true);

                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 5;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                animationIndex = 3;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc1");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description1");

                amountofFood.GetComponent<Image>().fillAmount = 0.4f;
                amountofWater.GetComponent<Image>().fillAmount = 0.0f;
                amountofWood.GetComponent<Image>().fillAmount = 0.6f;
                amountofWolfs.GetComponent<Image>().fillAmount = 0.2f;

                picWolfs.GetComponent<Image>().sprite = Wolf;
                negativePic.GetComponent<Image>().color = new Color32(0, 0, 0, 0);


                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                PlayerPrefs.SetString("difficult", "Easy");
                FirebaseAnalytics.LogEvent("Локация дрова (Легкий)", "Клик", "Карта");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
        
    }




    /// <summary>
    /// Medium food location, behind a first-time gate on BleedingFirstTime. LeafBlock and
    /// PlayableBlock are switched before the gate, so they change even on a click that opens
    /// nothing.
    /// </summary>
    public void FoodMedium()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);


            // While BleedingFirstTime is 0, a click never opens the panel. It only sets the flag
            // to 1 once FoodMediumOpen is "true" and WoodMediumOpen is "true" or missing, because
            // that key's default is "true". While FoodMediumOpen is not "true", the flag stays 0
            // and every click stops here. The flag is shared with WoodMedium, so setting it in
            // either handler lets the next click on both reach the energy check.
            if (PlayerPrefs.GetInt("BleedingFirstTime", 0) == 0)
            {
                if (PlayerPrefs.GetString("FoodMediumOpen", "false").Equals("true") && PlayerPrefs.GetString("WoodMediumOpen", "true").Equals("true"))
                {
                    PlayerPrefs.SetInt("BleedingFirstTime", 1);
                }
            }
            else
            {
                // Medium costs 8 energy and stores damage 40. With 7 energy the energy window
                // opens instead.
                if (PersonState.GetEnergy() >= 8)
                {
                    PlayerPrefs.SetInt("damage", 40);

                    descriptionPanel.SetActive(true);
                    descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 8;
                    PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                    animationIndex = 4;
                    viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                    energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                    nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc2");
                    descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description3");

                    amountofFood.GetComponent<Image>().fillAmount = 0.8f;
                    amountofWater.GetComponent<Image>().fillAmount = 0.6f;
                    amountofWood.GetComponent<Image>().fillAmount = 0.0f;
                    amountofWolfs.GetComponent<Image>().fillAmount = 0.6f;


                    // The BloodWolf icon and opaque red tint mark the medium tier.
                    picWolfs.GetComponent<Image>().sprite = BloodWolf;
                    negativePic.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

                    PlayerPrefs.SetString("location", Localizator.GetTextValue("loc2"));
                    SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                    PlayerPrefs.SetString("difficult", "Medium");
                    FirebaseAnalytics.LogEvent("Локация еда (Средний)", "Клик", "Карта");
                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
            }


            

        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }










    //Вещи для меню выбора левелов

    public void WaterMedium()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);
            if (PersonState.GetEnergy() >= 8)
            {
                PlayerPrefs.SetInt("damage", 40);

                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 8;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                animationIndex = 5;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc3");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description2");


                amountofFood.GetComponent<Image>().fillAmount = 0.0f;
                amountofWater.GetComponent<Image>().fillAmount = 0.8f;
                amountofWood.GetComponent<Image>().fillAmount = 0.6f;
                amountofWolfs.GetComponent<Image>().fillAmount = 0.6f;

                picWolfs.GetComponent<Image>().sprite = BloodWolf;
                negativePic.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc3"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                PlayerPrefs.SetString("difficult", "Medium");
                FirebaseAnalytics.LogEvent("Локация вода (Средний)", "Клик", "Карта");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }

    /// <summary>
    /// Uses the same BleedingFirstTime gate and the same key checks as FoodMedium, so the first
    /// qualifying click on either location sets the flag for both. Past the gate, it plays clip 6
    /// with loc1 and the forest picture.
    /// </summary>
    public void WoodMedium()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);
            if (PlayerPrefs.GetInt("BleedingFirstTime", 0) == 0)
            {
                if (PlayerPrefs.GetString("FoodMediumOpen", "false").Equals("true") && PlayerPrefs.GetString("WoodMediumOpen", "true").Equals("true"))
                {
                    PlayerPrefs.SetInt("BleedingFirstTime", 1);
                }
            }
            else
            {
                if (PersonState.GetEnergy() >= 8)
                {
                    PlayerPrefs.SetInt("damage", 40);

                    descriptionPanel.SetActive(true);
                    descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 8;
                    PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                    animationIndex = 6;
                    viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                    energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                    nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc1");
                    descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description1");


                    amountofFood.GetComponent<Image>().fillAmount = 0.6f;
                    amountofWater.GetComponent<Image>().fillAmount = 0.0f;
                    amountofWood.GetComponent<Image>().fillAmount = 0.8f;
                    amountofWolfs.GetComponent<Image>().fillAmount = 0.6f;

                    picWolfs.GetComponent<Image>().sprite = BloodWolf;
                    negativePic.GetComponent<Image>().color = new Color32(255, 0, 0, 255);

                    PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
                    SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                    PlayerPrefs.SetString("difficult", "Medium");
                    FirebaseAnalytics.LogEvent("Локация дрова (Средний)", "Клик", "Карта");
                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
        
    }


    /////////Hard
    
    public void FoodHard()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);
            if (PlayerPrefs.GetInt("poisonFirstTime", 0)==0)
            {
                if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true") && PlayerPrefs.GetString("WoodHardOpen", "true").Equals("true"))
                {
                    PlayerPrefs.SetInt("poisonFirstTime", 1);
                }
            }
            else
            {
                if (PersonState.GetEnergy() >= 10)
                {
                    PlayerPrefs.SetInt("damage", 90);

                    descriptionPanel.SetActive(true);
                    descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 10;
                    PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                    animationIndex = 7;
                    viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                    energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                    nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc2");
                    descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description3");


                    // Hard bars reach 1.0, a full bar, on the location's main resource and on the
                    // threat bar.
                    amountofFood.GetComponent<Image>().fillAmount = 1.0f;
                    amountofWater.GetComponent<Image>().fillAmount = 0.8f;
                    amountofWood.GetComponent<Image>().fillAmount = 0.0f;
                    amountofWolfs.GetComponent<Image>().fillAmount = 1f;


                    picWolfs.GetComponent<Image>().sprite = Snake;
                    negativePic.GetComponent<Image>().color = new Color32(0, 255, 0, 255);

                    PlayerPrefs.SetString("location", Localizator.GetTextValue("loc2"));
                    SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                    PlayerPrefs.SetString("difficult", "Hard");
                    FirebaseAnalytics.LogEvent("Локация еда (Сложный)", "Клик", "Карта");
                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }
    /// <summary>
    /// Like WaterMedium, this has no first-time gate: outside coma, a cost of 10 is the only
    /// requirement. It plays clip 8 with loc3.
    /// </summary>
    public void WaterHard()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);

            if (PersonState.GetEnergy() >= 10)
            {
                PlayerPrefs.SetInt("damage", 90);

                descriptionPanel.SetActive(true);
                descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 10;
                PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                animationIndex = 8;
                viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc3");
                descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description2");

                amountofFood.GetComponent<Image>().fillAmount = 0.0f;
                amountofWater.GetComponent<Image>().fillAmount = 1.0f;
                amountofWood.GetComponent<Image>().fillAmount = 0.8f;
                amountofWolfs.GetComponent<Image>().fillAmount = 1f;


                picWolfs.GetComponent<Image>().sprite = Snake;
                negativePic.GetComponent<Image>().color = new Color32(0, 255, 0, 255);

                PlayerPrefs.SetString("location", Localizator.GetTextValue("loc3"));
                SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                PlayerPrefs.SetString("difficult", "Hard");

                FirebaseAnalytics.LogEvent("Локация вода (Сложный)", "Клик", "Карта");
            }
            else
            {
                energyPanel.GetComponent<EnergyWindow>().windowAppear();
            }

        }
        else
        {
            SceneManager.LoadScene("Camp");
        }
    }

    /// <summary>
    /// Shares poisonFirstTime and its key checks with FoodHard. It plays clip 9 with loc1 and the
    /// forest picture.
    /// </summary>
    public void WoodHard()
    {
        if (!world.GetComponent<WorldControl>().ComaState)
        {
            descriptionPanel.GetComponent<DescriptionPanel>().Scene = string.Empty;
            descriptionPanel.GetComponent<DescriptionPanel>().LoadByMark = false;
            LeafBlock.SetActive(false);
            PlayableBlock.SetActive(true);

            if (PlayerPrefs.GetInt("poisonFirstTime", 0) == 0)
            {
                if (PlayerPrefs.GetString("FoodHardOpen", "false").Equals("true") && PlayerPrefs.GetString("WoodHardOpen", "true").Equals("true"))
                {
                    PlayerPrefs.SetInt("poisonFirstTime", 1);
                }
            }
            else
            {
                if (PersonState.GetEnergy() >= 10)
                {
                    PlayerPrefs.SetInt("damage", 90);

                    descriptionPanel.SetActive(true);
                    descriptionPanel.GetComponent<DescriptionPanel>().decreaser = 10;
                    PlayerPrefs.SetInt("dec", descriptionPanel.GetComponent<DescriptionPanel>().decreaser);
                    animationIndex = 9;
                    viewPort.GetComponent<Animator>().Play("ViewPortTransition" + animationIndex);

                    energyText.GetComponent<Text>().text = (descriptionPanel.GetComponent<DescriptionPanel>().decreaser).ToString();
                    nameText.GetComponent<Text>().text = Localizator.GetTextValue("loc1");
                    descriptionText.GetComponent<Text>().text = Localizator.GetTextValue("description1");

                    amountofFood.GetComponent<Image>().fillAmount = 0.8f;
                    amountofWater.GetComponent<Image>().fillAmount = 0.0f;
                    amountofWood.GetComponent<Image>().fillAmount = 1f;
                    amountofWolfs.GetComponent<Image>().fillAmount = 1f;

                    picWolfs.GetComponent<Image>().sprite = Snake;
                    negativePic.GetComponent<Image>().color = new Color32(0, 255, 0, 255);

                    PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
                    SetLocationImage(locationImage, PlayerPrefs.GetString("location", Localizator.GetTextValue("loc1")));
                    PlayerPrefs.SetString("difficult", "Hard");
                    FirebaseAnalytics.LogEvent("Локация дрова (Сложный)", "Клик", "Карта");
                }
                else
                {
                    energyPanel.GetComponent<EnergyWindow>().windowAppear();
                }
            }
            
        }
        else
        {
            SceneManager.LoadScene("Camp");
        }


    }


    /// <summary>
    /// Picks the background sprite by comparing location with names from Localizator, so it must
    /// receive a name produced under the same language. loc1 gives bg_location_forest, loc3 gives
    /// bg_location_river, and both loc2 and loc4 give bg_location_fruits. A name matching none of
    /// them leaves the current sprite unchanged. The sprites are loaded from a Resources folder,
    /// and image must carry an Image component.
    /// </summary>
    public void SetLocationImage(GameObject image, string location)
    {
        if (location.Equals(Localizator.GetTextValue("loc1")))
        {
            image.GetComponent<Image>().sprite = Resources.Load<Sprite>("bg_location_forest");
            
        }
        if (location.Equals(Localizator.GetTextValue("loc3")))
        {
            image.GetComponent<Image>().sprite = Resources.Load<Sprite>("bg_location_river");
            
        }
        if (location.Equals(Localizator.GetTextValue("loc2")))
        {
            image.GetComponent<Image>().sprite = Resources.Load<Sprite>("bg_location_fruits");
            
        }
        if (location.Equals(Localizator.GetTextValue("loc4")))
        {
            image.GetComponent<Image>().sprite = Resources.Load<Sprite>("bg_location_fruits");
            
        }
    }
    /// <summary>
    /// Logs the back click. When an AdsControl object exists, navigation is handed to its ADS
    /// component with the Startscreen scene name; otherwise that scene loads directly.
    /// </summary>
    public void Back()
    {
        FirebaseAnalytics.LogEvent("Кнопка назад", "Клик", "Карта");
        GameObject ad = GameObject.Find("AdsControl");
        if (ad != null)
            ad.GetComponent<ADS>().ShowBack("Startscreen");
        else
            SceneManager.LoadScene("Startscreen");
    }
}
