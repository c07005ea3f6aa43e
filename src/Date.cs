/*
 * Runs the end of a round on a match-three board scene. At Start it reads the active scene's name
 * and sets that scene's rules: turn or time limits, the location label and background, the
 * first-visit tutorial finger and the difficulty multiplier label. It also seeds the colors tally
 * with one zero entry per grid element. Each frame Update shows quest progress and, once tiles
 * stop moving, decides win or loss; the transit flag keeps a finished outcome from being re-run
 * while it stays set. A win on an ordinary board credits PersonResources scaled by the difficulty
 * factor k, saves task counters to PlayerPrefs and drives progress bars through BarUpdate. Button
 * handlers reload, restart or leave through LoadALevel, which starts at most one async scene load
 * per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Date : MonoBehaviour
{
    public GameObject InfoWindow;

    /// <summary>
    /// Serialized for the Inspector; nothing in this class reads it.
    /// </summary>
    [SerializeField] private Component GridComponent;

    /// <summary>
    /// Hint finger and its overlay, shown by Start on a player's first visit to the orange or red
    /// board and hidden by DisableTutor.
    /// </summary>
    public GameObject tutorialFinger, tutorialPanel;
    public GameObject unity;
    public GameObject btnsForWin;
    public GameObject btnsForLose;
    public GameObject multiplierText;
    public GameObject BadPanel;
    public GameObject WinPanel;
    public GameObject grid, sclad;
    public GameObject canvas;

    /// <summary>
    /// Tally per tile clone name, keyed as an element's name plus "(Clone)". Start adds one zero
    /// entry per element of the grid's elements array, so two elements with the same name would
    /// make Dictionary.Add throw. Update, BackWithSave and ResourceCounter read counts through the
    /// indexer, which throws KeyNotFoundException when a name is missing.
    /// </summary>
    public Dictionary<string, int> colors = new Dictionary<string, int>();
    public GameObject[] scores;


    public GameObject statePic;
    public Sprite loss;
    public Sprite win;

    /// <summary>
    /// Badge images whose sprite is swapped to m1, m2 or m3 by difficulty when a round ends. They
    /// are made transparent while the WoodMediumOpen preference is still "false".
    /// </summary>
    public GameObject[] multipliers;
    public Sprite m1; //1
    public Sprite m2; //2
    public Sprite m3; //3

    /// <summary>
    /// Only turnDecreaser changes this, lowering it by one per call.
    /// </summary>
    public int turnCounter;
    /// <summary>
    /// Turn budget. MountainQuest sets it to 5 in Start, and Update declares the mountain round won
    /// once the grid's _Turns reaches it. The on-screen figure is MaxTurns minus _Turns, so after 3
    /// turns it shows 2.
    /// </summary>
    public int MaxTurns = 20;
    public int MaxTurnCounter;
    public int damage;
    public int maxWood;
    public int maxWater;
    public int maxFood;
    public GameObject end;
    public GameObject status;

    public GameObject finalFood;
    public GameObject finalWater;
    public GameObject finalWood;
    public GameObject finalLeafHeal;
    public GameObject finalLeafPoison;
    public GameObject panLoss;
    public int numberOfResource;
    public int allResources;
    /// <summary>
    /// Win trigger for ordinary and tutorial boards. While true, Update pays out as soon as tiles
    /// stop moving and transit is still false.
    /// </summary>
    public bool overflow;
    /// <summary>
    /// When true, Update advances lerp every frame and redraws the bars between the before and
    /// after totals. While false, the win branch draws the bars once at their starting values.
    /// </summary>
    public bool indicateStart;
    public string turns;
    public string location;
    public GameObject locationName;
    public GameObject locationImage;
    public GameObject textTurns;

    public GameObject progressBar;
    public GameObject progressBarWood;
    public GameObject progressBarFood;
    public GameObject progressBarWater;
    public GameObject progressBarLeafHeal;
    public GameObject progressBarLeafPoison;
    public int indicateValueWood;
    public int indicateValueFood;
    public int indicateValueWater;
    public int indicateValueLeafHeal;
    public int indicateValueLeafPoison;
    public int delay;

    public GameObject panelWithFood;
    public GameObject panelWithWater;
    public GameObject panelWithWood;
    public GameObject panelWithLeafHeal;
    public GameObject panelWithLeafPoison;
    public GameObject Restart1;
    public GameObject Resume;
    public GameObject World;
    public GameObject leaveWithResource;
    public GameObject Back2;

    public GameObject ExitPanel;
    /// <summary>
    /// Local y positions of the result panels, read before they are rearranged. This lets a visible
    /// panel be moved into the slot of a hidden one, for example water moving into wood's row.
    /// </summary>
    public float woodY, foodY, waterY, leafY,leaf2Y;
    /// <summary>
    /// Latch that each win or loss branch sets before doing its work, so the next frame skips that
    /// branch. TransToCamp and Reload clear it again.
    /// </summary>
    public bool transit;

    /// <summary>
    /// Difficulty multiplier: 1 by default, 2 when the saved difficulty is "Medium" and 3 when it
    /// is "Hard". Any other value, including a missing one, leaves it at 1. Every payout multiplies
    /// a tile count by it.
    /// </summary>
    public int k;

    public GameObject energyIc;
    public GameObject damagePanel;
    public GameObject energyCounter;

    /// <summary>
    /// Pending scene load shared by all LoadALevel calls. While it is non-null, later calls wait on
    /// this same operation instead of starting another load.
    /// </summary>
    AsyncOperation async;
    /// <summary>
    /// Resource totals read just before the win payout. BarUpdate starts each bar from these
    /// values.
    /// </summary>
    public int firstValueWood, firstValueWater, firstValueFood, firstValueLeafHeal, firstValueLeafPoison;
    /// <summary>
    /// Resource totals read just after the payout. These are the targets the bars fill toward.
    /// </summary>
    public int secondValueWood, secondValueWater, secondValueFood, secondValueLeafHeal, secondValueLeafPoison;

    bool oneTime;

    public int _MaxTurns;
    /// <summary>
    /// Bar animation progress, raised from 0 by Update while indicateStart is true. It can step
    /// slightly past 1 because the check runs before the increment; BarUpdate clamps it back to 1.
    /// </summary>
    public float lerp;
    /// <summary>
    /// Seconds-scale divisor for LerpSpeed. A larger value makes the bars fill more slowly for the
    /// same gain.
    /// </summary>
    public float FillTime = 10;
    /// <summary>
    /// Recomputed every animating frame as the largest resource gain divided by FillTime, so the
    /// bar with the biggest gain sets the pace.
    /// </summary>
    public float LerpSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Re-enables tile damage. Every win and loss branch in Update turns it off through this
        // same static flag, and the flag would otherwise carry over into the next scene.
        TileScript.stopDamage = false;


        // Stored damage value, 35 when the player has none saved.
        damage = PlayerPrefs.GetInt("damage",35);
        // Clears the time-out flag that end-of-round branches set. The null check covers scenes
        // whose grid has GridScriptTutorial instead of GridScript.
        if (grid.GetComponent<GridScript>() != null)
        {
            grid.GetComponent<GridScript>().timeOut = false;
        }
        // MountainQuest: a five-turn round with no timer set here. The location name comes from
        // the localized key loc1, and SetLocationImage picks the matching background.
        if (SceneManager.GetActiveScene().name.Equals("MountainQuest"))
        {
            foreach (GameObject e in grid.GetComponent<GridScript>().elements)
            {
                colors.Add(e.name + "(Clone)", 0);
            }

            // _MaxTurns is set alongside MaxTurns; this class only reads MaxTurns.
            MaxTurns = 5;
            _MaxTurns = 5;
            location = Localizator.GetTextValue("loc1");
            locationName.GetComponent<Text>().text = location;
            SetLocationImage(locationImage, location);
        }


        // AirplaneQuest: a 25-second round. timeLeft starts equal to timeLimit, which keeps the
        // timer animation idle until the countdown begins.
        if (SceneManager.GetActiveScene().name.Equals("AirplaneQuest"))
        {
            foreach (GameObject e in grid.GetComponent<GridScript>().elements)
            {
                colors.Add(e.name + "(Clone)", 0);
            }

            grid.GetComponent<GridScript>().timeOut = false;
            grid.GetComponent<GridScript>().timeLimit = 25;
            grid.GetComponent<GridScript>().timeSinceStarted = 0;
            grid.GetComponent<GridScript>().timeLeft = grid.GetComponent<GridScript>().timeLimit;
            grid.GetComponent<GridScript>().isTimeEnabled = true;
            location = Localizator.GetTextValue("loc3");
            locationName.GetComponent<Text>().text = location;
            SetLocationImage(locationImage, location);
        }


        // LeafCollectionPoisonTask: a 30-second round in which three tile types must each reach 5
        // before time runs out.
        if (SceneManager.GetActiveScene().name.Equals("LeafCollectionPoisonTask"))
        {
            foreach (GameObject e in grid.GetComponent<GridScript>().elements)
            {
                colors.Add(e.name + "(Clone)", 0);
            }

            grid.GetComponent<GridScript>().timeOut = false;
            grid.GetComponent<GridScript>().timeLimit = 30;
            grid.GetComponent<GridScript>().timeSinceStarted = 0;
            grid.GetComponent<GridScript>().timeLeft = grid.GetComponent<GridScript>().timeLimit;
            grid.GetComponent<GridScript>().isTimeEnabled = true;
            // Copies the current turn budget, 20 unless changed in the Inspector, since this scene
            // does not override MaxTurns.
            _MaxTurns = MaxTurns;
            location = Localizator.GetTextValue("loc2");
            locationName.GetComponent<Text>().text = location;
            SetLocationImage(locationImage, location);
        }


        // LeafCollectionTask has no timer here. Its location comes from the saved "location"
        // string, which defaults to "none"; SetLocationImage leaves the background unchanged for
        // that value.
        if (SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
        {
            foreach (GameObject e in grid.GetComponent<GridScript>().elements)
            {
                colors.Add(e.name + "(Clone)", 0);
            }



            location = PlayerPrefs.GetString("location", "none");
            locationName.GetComponent<Text>().text = location;
            SetLocationImage(locationImage, location);
        }




        // Together these five nested negations select every scene except TutorialScene,
        // LeafCollectionTask, LeafCollectionPoisonTask, AirplaneQuest and MountainQuest. These are
        // the ordinary resource boards, and Update repeats the same filter.
        if (!SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
            {
                if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionPoisonTask"))
                {
                    if (!SceneManager.GetActiveScene().name.Equals("AirplaneQuest"))
                    {
                        if (!SceneManager.GetActiveScene().name.Equals("MountainQuest"))
                        {

                            // Records the panels' starting rows before the end-of-round layout
                            // moves any of them.
                            woodY = panelWithWood.transform.localPosition.y;
                            foodY = panelWithFood.transform.localPosition.y;
                            waterY = panelWithWater.transform.localPosition.y;
                            foreach (GameObject e in grid.GetComponent<GridScript>().elements)
                            {
                                colors.Add(e.name + "(Clone)", 0);
                            }

                            // Until WoodMediumOpen is saved as something other than "false", the
                            // multiplier label is made fully transparent. Otherwise it reads X1,
                            // X2 or X3 for Easy, Medium or Hard, and any other difficulty string
                            // leaves the text untouched.
                            if (PlayerPrefs.GetString("WoodMediumOpen", "false").Equals("false"))
                            {
                          
                                    multiplierText.GetComponent<Text>().color = new Color32(255, 255, 255, 0);
                           
                            }
                            else
                            {
                                if (PlayerPrefs.GetString("difficult").Equals("Easy"))
                                {

                                        multiplierText.GetComponent<Text>().text = "X1";
                                   
                                }

                                if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                                {

                                    multiplierText.GetComponent<Text>().text = "X2";
                                    
                                }

                                if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                                {

                                    multiplierText.GetComponent<Text>().text = "X3";
                                    
                                }
                            }

                            location = PlayerPrefs.GetString("location", "none");
                            locationName.GetComponent<Text>().text = location;
                            SetLocationImage(locationImage, location);

                            // First orange-board visit: places the finger at the grid's block
                            // coordinates shifted by (1.2, -1.5), so a block at (0.5, 2.0) puts
                            // the finger at (1.7, 0.5). Colliders are disabled except one tutorial
                            // collider, so only the pointed-at tile accepts input.
                            if (SceneManager.GetActiveScene().name.Equals("TestSceneOrange") &&
                                PlayerPrefs.GetInt("OrangeTutor", 0) == 0)
                            {
                                tutorialFinger.SetActive(true);
                                tutorialPanel.SetActive(true);
                                float offsetY = -1.5f;
                                float offsetX = 1.2f;
                                Vector2 offSet = new Vector2(offsetX, offsetY);
                                Debug.Log("offset " + offSet);
                                Vector2 coords = new Vector2(
                                    grid.GetComponent<GridScript>().GetBlockCoords().x, 
                                    grid.GetComponent<GridScript>().GetBlockCoords().y);
                                Debug.Log("1 " + coords);
                                // Applies the offset so the finger sits beside and below the
                                // target block.
                                coords = coords + offSet;
                                Debug.Log("2 " + coords);
                                // Disabling every collider must come before enabling the single
                                // tutorial one, or that collider would be switched off again.
                                grid.GetComponent<GridScript>().EnableColliders(false);
                                grid.GetComponent<GridScript>().EnableOneTutorialCollider();
                                tutorialFinger.transform.localPosition = coords;
                            }

                            // First red-board visit: same finger placement as the orange case, but
                            // every collider stays active. RedTutor is saved as 1 right away, so
                            // the hint appears on the first visit only.
                            if (SceneManager.GetActiveScene().name.Equals("TestSceneRed") &&
                                PlayerPrefs.GetInt("RedTutor", 0) == 0)
                            {
                                tutorialFinger.SetActive(true);
                                tutorialPanel.SetActive(true);
                                float offsetY = -1.5f;
                                float offsetX = 1.2f;
                                Vector2 offSet = new Vector2(offsetX, offsetY);
                                Debug.Log("offset " + offSet);
                                Vector2 coords = new Vector2(
                                    grid.GetComponent<GridScript>().GetBlockCoords().x,
                                    grid.GetComponent<GridScript>().GetBlockCoords().y);
                                Debug.Log("1 " + coords);
                                coords = coords + offSet;
                                Debug.Log("2 " + coords);
                                tutorialFinger.transform.localPosition = coords;
                                PlayerPrefs.SetInt("RedTutor", 1);
                            }

                            if (SceneManager.GetActiveScene().name.Equals("LeafEvent") &&
                                PlayerPrefs.GetInt("LeafTutor", 0) == 0)
                            {
                            }
                        }

                    }
                }
            }
        }

        // The tutorial board uses GridScriptTutorial, so its element list is read from that
        // component. The info window is then opened.
        if (SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            foreach (GameObject e in grid.GetComponent<GridScriptTutorial>().elements)
            {
                colors.Add(e.name + "(Clone)", 0);
            }

            location = PlayerPrefs.GetString("location", "none");
            locationName.GetComponent<Text>().text = location;
            SetLocationImage(locationImage, location);
            
            InfoWindow.GetComponent<InfoWindow>().Appear();
        }

        // Shows the energy cost of another round, taken from the saved "dec" value with 0 as
        // default.
        if (energyCounter != null)
        {
            energyCounter.GetComponent<Text>().text = PlayerPrefs.GetInt("dec", 0).ToString();
        }

        // Scales the canvas against a 1280-pixel reference height: a 1920-pixel-high screen gives
        // 1.5 and a 640-pixel one gives 0.5. The float literal keeps the division from truncating.
        canvas.GetComponent<CanvasScaler>().scaleFactor = 1f * (Screen.height / 1280f);
    }

    // Update is called once per frame
    void Update()
    {
        if (colors != null)
        {
            if (SceneManager.GetActiveScene().name.Equals("PlayScene"))
            {
                for (int i = 0; i < scores.Length; i++)
                { }
            }

            if (SceneManager.GetActiveScene().name.Equals("TutorialScene"))
            {
                for (int i = 0; i < scores.Length; i++)
                { }
            }
        }

        // Looks up the object tagged WorldControl every frame until one is found, after which the
        // field is kept.
        if(World == null)
        {
            World = GameObject.FindGameObjectWithTag("WorldControl");
        }

        // Clamps negative health to 0 before any branch tests it.
        turnChecker();
        if (SceneManager.GetActiveScene().name.Equals("MountainQuest"))
        {
            // Remaining turns are MaxTurns minus the grid's _Turns. With 5 allowed and 3 used the
            // label reads the localized prefix plus 2.
            GameObject turns = GameObject.Find("Canvas/Turns");
            turns.GetComponent<Text>().text = Localizator.GetTextValue("turns2") + (MaxTurns - grid.GetComponent<GridScript>()._Turns);
            Debug.Log(!grid.GetComponent<GridScript>()._tilesAreMoving);
            // Mountain win needs four things: the board settled, no outcome taken yet, the player
            // alive and the turn budget used up. It saves task6completed and flags a new task.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit && PersonState.GetHealth() > 0
                && grid.GetComponent<GridScript>()._Turns>=MaxTurns)
            {
                TileScript.stopDamage = true;
                transit = true;
                grid.GetComponent<GridScript>().isTimeEnabled = true;
                grid.GetComponent<GridScript>().timeOut = true;
                WinPanel.SetActive(true);
                PlayerPrefs.SetString("task6completed", "true");
                PlayerPrefs.SetInt("newTaskAvailible", 1);
                FirebaseAnalytics.LogEvent("Окно квеста", "Завершен квест 2", "Карта");
            }

            // Mountain loss happens when health is at zero or any White tile has been counted,
            // even with health left. Only the health case sends the player to Camp; the White case
            // leaves the fail panel up.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit)
            {
                // The indexer requires a grid element named White, or the lookup throws.
                if (PersonState.GetHealth() <= 0 || colors["White(Clone)"] > 0)
                {
                    TileScript.stopDamage = true;
                    transit = true;
                    grid.GetComponent<GridScript>().isTimeEnabled = true;
                    grid.GetComponent<GridScript>().timeOut = true;
                    BadPanel.SetActive(true);
                    if (PersonState.GetHealth() <= 0)
                    {
                        TransToCamp();
                    }
                }
            }
        }

        if (SceneManager.GetActiveScene().name.Equals("AirplaneQuest"))
        {
            // Only the seconds component is shown, padded to two digits, and the fraction is
            // dropped: 7.9 seconds left shows "07". Minutes are not shown, which the 25-second
            // limit keeps out of range.
            GameObject timer = GameObject.Find("Canvas/Timer");
            TimeSpan time = TimeSpan.FromSeconds(grid.GetComponent<GridScript>().timeLeft);
            string secondsString = $"{time.Seconds:D2}";
            timer.GetComponent<Text>().text = Localizator.GetTextValue("time2") + secondsString;
            // The timer animates only strictly between zero and the full limit. At the start, when
            // timeLeft equals timeLimit, and at zero it plays the idle state.
            if (grid.GetComponent<GridScript>().timeLeft > 0 && grid.GetComponent<GridScript>().timeLeft < grid.GetComponent<GridScript>().timeLimit)
            {
                timer.GetComponent<Animator>().Play("Active");

            }
            else
            {
                timer.GetComponent<Animator>().Play("Isle");
            }

            GameObject waterCount = GameObject.Find("Canvas/WaterCount");
            // The water counter is capped at 10/10 for display, while the tally itself can run
            // higher.
            waterCount.GetComponent<Text>().text = colors["Black(Clone)"] >= 10 ? "10/10" : colors["Black(Clone)"] + "/10";
            Debug.Log(!grid.GetComponent<GridScript>()._tilesAreMoving);
            // Airplane win needs 10 Black tiles counted while alive. The win check runs before the
            // loss check in the same frame, so reaching 10 on the frame the time runs out still
            // counts as a win. The win also clears poison through DecPoison.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit && PersonState.GetHealth() > 0
                && colors["Black(Clone)"] >= 10)
            {
                TileScript.stopDamage = true;
                transit = true;
                PersonState.DecPoison();
                grid.GetComponent<GridScript>().isTimeEnabled = true;
                grid.GetComponent<GridScript>().timeOut = true;
                WinPanel.SetActive(true);
                PlayerPrefs.SetString("task5completed", "true");
                PlayerPrefs.SetInt("newTaskAvailible", 1);
                FirebaseAnalytics.LogEvent("Окно квеста", "Завершен квест 1", "Карта");
            }

            // Airplane loss comes from health at zero or the timer reaching 0 or below. Only the
            // health case moves the player to Camp.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit)
            {
                if (PersonState.GetHealth() <= 0 || grid.GetComponent<GridScript>().timeLeft <= 0)
                {
                    TileScript.stopDamage = true;
                    transit = true;
                    grid.GetComponent<GridScript>().isTimeEnabled = true;
                    grid.GetComponent<GridScript>().timeOut = true;
                    BadPanel.SetActive(true);
                    if (PersonState.GetHealth() <= 0)
                    {
                        TransToCamp();
                    }
                }
            }
        }

        if (SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
        {
            // Leaf task target is 5 Red tiles, shown capped at 5/5. A win also calls DecBleeding.
            GameObject leafs = GameObject.Find("Canvas/LeafsCount");
            leafs.GetComponent<Text>().text = colors["Red(Clone)"] >= 5 ? "5/5" : 
                colors["Red(Clone)"] + "/5";
            Debug.Log(!grid.GetComponent<GridScript>()._tilesAreMoving);
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit && PersonState.GetHealth() > 0
                && colors["Red(Clone)"] >= 5)
            {
                TileScript.stopDamage = true;
                transit = true;
                PersonState.DecBleeding();
                grid.GetComponent<GridScript>().isTimeEnabled = true;
                grid.GetComponent<GridScript>().timeOut = true;
                WinPanel.SetActive(true);
            }

            // This scene has no time limit, so health at zero is its only loss.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit && PersonState.GetHealth() <= 0)
            {
                TileScript.stopDamage = true;
                transit = true;
                grid.GetComponent<GridScript>().isTimeEnabled = true;
                grid.GetComponent<GridScript>().timeOut = true;
                BadPanel.SetActive(true);
                if (PersonState.GetHealth() <= 0)
                {
                    TransToCamp();
                }
            }
        }

        // Poison task: Red, Orange and Black must each reach 5 before the 30-second timer ends,
        // and each counter is capped at 5/5 for display. A win calls DecPoison.
        if (SceneManager.GetActiveScene().name.Equals("LeafCollectionPoisonTask"))
        {
            GameObject timer = GameObject.Find("Canvas/Timer");
            TimeSpan time = TimeSpan.FromSeconds(grid.GetComponent<GridScript>().timeLeft);
            string secondsString = $"{time.Seconds:D2}";
            timer.GetComponent<Text>().text = Localizator.GetTextValue("time2") + secondsString;

            GameObject leafs = GameObject.Find("Canvas/LeafsCount");
            leafs.GetComponent<Text>().text = colors["Red(Clone)"] >= 5 ? "5/5" : 
                colors["Red(Clone)"] + "/5";
            GameObject foodCount = GameObject.Find("Canvas/FoodCount");
            foodCount.GetComponent<Text>().text = colors["Orange(Clone)"] >= 5 ? "5/5" : 
                colors["Orange(Clone)"] + "/5";
            GameObject waterCount = GameObject.Find("Canvas/WaterCount");
            waterCount.GetComponent<Text>().text = colors["Black(Clone)"] >= 5 ? "5/5" : 
                colors["Black(Clone)"] + "/5";
            Debug.Log(!grid.GetComponent<GridScript>()._tilesAreMoving);
            // All three targets must be met in the same frame, so with Red 5, Orange 5 and Black 4
            // the round continues.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit && PersonState.GetHealth() > 0
                && colors["Red(Clone)"] >= 5 && colors["Orange(Clone)"] >= 5 && colors["Black(Clone)"] >= 5)
            {
                TileScript.stopDamage = true;
                transit = true;
                PersonState.DecPoison();
                grid.GetComponent<GridScript>().isTimeEnabled = true;
                grid.GetComponent<GridScript>().timeOut = true;
                WinPanel.SetActive(true);
            }

            // The time-out loss logs the remaining time. Only the health case moves the player to
            // Camp.
            if (!grid.GetComponent<GridScript>()._tilesAreMoving && !transit)
            {
                if (PersonState.GetHealth() <= 0 || grid.GetComponent<GridScript>().timeLeft <= 0)
                {
                    TileScript.stopDamage = true;
                    Debug.Log("fail " + grid.GetComponent<GridScript>().timeLeft);
                    transit = true;
                    grid.GetComponent<GridScript>().isTimeEnabled = true;
                    grid.GetComponent<GridScript>().timeOut = true;
                    BadPanel.SetActive(true);
                    if (PersonState.GetHealth() <= 0)
                    {
                        TransToCamp();
                    }
                }
            }
        }

        if (!SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
            {
                if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionPoisonTask"))
                {
                    if (!SceneManager.GetActiveScene().name.Equals("AirplaneQuest"))
                    {
                        if (!SceneManager.GetActiveScene().name.Equals("MountainQuest"))
                        {
                            // Ordinary boards hide the restart button when energy is below the
                            // saved "dec" cost and move Resume to the position the layout gives it
                            // without restart. With enough energy, restart shows and Resume moves
                            // to 142.
                            if (PersonState.GetEnergy() < PlayerPrefs.GetInt("dec", 0))
                            {
                                Restart1.SetActive(false);
                                Resume.GetComponent<RectTransform>().anchoredPosition = new Vector2(264f, 192);
                            }
                            else
                            {
                                Restart1.SetActive(true);
                                Resume.GetComponent<RectTransform>().anchoredPosition = new Vector2(142f, 192);
                            }

                            // The leave-with-resources button shows at 20 energy or more, and
                            // Back2 moves aside to make room for it.
                            if (PersonState.GetEnergy() >= 20)
                            {
                                leaveWithResource.SetActive(true);
                                Back2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-141, 211);
                            }
                            else
                            {
                                leaveWithResource.SetActive(false);
                                Back2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-264f, 211);
                            }
                        }
                    }
                }
            }
        }

        if (!SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionTask"))
            {
                if (!SceneManager.GetActiveScene().name.Equals("LeafCollectionPoisonTask"))
                {
                    if (!SceneManager.GetActiveScene().name.Equals("AirplaneQuest"))
                    {
                        if (!SceneManager.GetActiveScene().name.Equals("MountainQuest"))
                        {
                            // Ordinary-board win: overflow is set, the board has settled, no
                            // outcome has been taken yet and the player is alive.
                            if (overflow && !grid.GetComponent<GridScript>()._tilesAreMoving && !transit
                                && PersonState.GetHealth() > 0)
                            {
                                TileScript.stopDamage = true;
                                Debug.Log("Overflow win");
                                transit = true;
                                // Snapshots every resource total before the payout so the bars can
                                // animate from the old value to the new one.
                                int valueWood = PersonResources.GetResource(PersonResources.AvailibleResources.Wood);
                                int valueFood = PersonResources.GetResource(PersonResources.AvailibleResources.Food);
                                int valueWater = PersonResources.GetResource(PersonResources.AvailibleResources.Water);
                                int valueLeafHeal = PersonResources.GetResource(PersonResources.AvailibleResources.LeafHeal);
                                int valueLeafPoison = PersonResources.GetResource(PersonResources.AvailibleResources.LeafPoison);
                                firstValueFood = valueFood;
                                firstValueWater = valueWater;
                                firstValueWood = valueWood;
                                firstValueLeafHeal = valueLeafHeal;
                                firstValueLeafPoison = valueLeafPoison;
                                // Persistent task counters, defaulting to 0, that accumulate k
                                // times the collected tiles across rounds.
                                int woodTaskCollected =
                                    PlayerPrefs.GetInt("woodTaskCollected", 0);
                                int foodTaskCollected =
                                    PlayerPrefs.GetInt("foodTaskCollected", 0);
                                int waterTaskCollected =
                                    PlayerPrefs.GetInt("waterTaskCollected", 0);

                                end.SetActive(true);
                                k = 1;
                                if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                                {
                                    k = 2;
                                }

                                if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                                {
                                    k = 3;
                                }

                                // Outside LeafEvent, the saved location picks which tile counts
                                // pay which resource. elements[1] pays wood, elements[3] pays food
                                // and elements[0] pays water. loc1 pays wood and food, loc3 wood
                                // and water, and loc2 food and water. Example: on Hard, k is 3, so
                                // 4 wood tiles in loc1 add 12 wood and 12 to woodTaskCollected.
                                if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                {
                                    // This compares the saved location string with the localized
                                    // names, so a location saved under another language matches
                                    // none of the branches and pays nothing.
                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
                                    {
                                        // Each lookup is guarded by ContainsKey, so a grid whose
                                        // elements lack the expected name simply skips that
                                        // resource.
                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name +
                                                               "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                                                k * colors[grid.GetComponent<GridScript>().elements[1].name +
                                                    "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name +
                                                               "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                                                k * colors[grid.GetComponent<GridScript>().elements[3].name +
                                                    "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name +
                                                               "(Clone)"))
                                        {
                                            woodTaskCollected = woodTaskCollected +
                                                                k * colors[
                                                                    grid.GetComponent<GridScript>().elements[1].name +
                                                                    "(Clone)"];
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name +
                                                               "(Clone)"))
                                        {
                                            foodTaskCollected = foodTaskCollected +
                                                                k * colors[
                                                                    grid.GetComponent<GridScript>().elements[3].name +
                                                                    "(Clone)"];
                                        }
                                    }

                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
                                    {
                                        if (colors.ContainsKey(
                                            grid.GetComponent<GridScript>().elements[1].name + "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                                                k * colors[
                                                    grid.GetComponent<GridScript>().elements[1].name + "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(
                                            grid.GetComponent<GridScript>().elements[0].name + "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                                                k * colors[
                                                    grid.GetComponent<GridScript>().elements[0].name + "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name +
                                                               "(Clone)"))
                                        {
                                            woodTaskCollected = woodTaskCollected +
                                                                k * colors[
                                                                    grid.GetComponent<GridScript>().elements[1].name +
                                                                    "(Clone)"];
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[0].name +
                                                               "(Clone)"))
                                        {
                                            waterTaskCollected = waterTaskCollected +
                                                                 k * colors[
                                                                     grid.GetComponent<GridScript>().elements[0].name +
                                                                     "(Clone)"];
                                        }
                                    }

                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
                                    {
                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name +
                                                               "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                                                k * colors[grid.GetComponent<GridScript>().elements[3].name +
                                                    "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(
                                            grid.GetComponent<GridScript>().elements[0].name + "(Clone)"))
                                        {
                                            PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                                                k * colors[
                                                    grid.GetComponent<GridScript>().elements[0].name + "(Clone)"]);
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name +
                                                               "(Clone)"))
                                        {
                                            foodTaskCollected = foodTaskCollected +
                                                                k * colors[
                                                                    grid.GetComponent<GridScript>().elements[3].name +
                                                                    "(Clone)"];
                                        }

                                        if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[0].name +
                                                               "(Clone)"))
                                        {
                                            waterTaskCollected = waterTaskCollected +
                                                                 k * colors[
                                                                     grid.GetComponent<GridScript>().elements[0].name +
                                                                     "(Clone)"];
                                        }
                                    }
                                }
                                else
                                {
                                    if (colors.ContainsKey(
                                        grid.GetComponent<GridScript>().elements[1].name + "(Clone)"))
                                    {
                                        PersonResources.AddResource(PersonResources.AvailibleResources.LeafHeal,
                                            k * colors[
                                                grid.GetComponent<GridScript>().elements[1].name + "(Clone)"]);
                                    }

                                    if (colors.ContainsKey(
                                        grid.GetComponent<GridScript>().elements[3].name + "(Clone)"))
                                    {
                                        PersonResources.AddResource(PersonResources.AvailibleResources.LeafPoison,
                                            k * colors[
                                                grid.GetComponent<GridScript>().elements[3].name + "(Clone)"]);
                                    }
                                }




                                // Reads totals after the payout; these are the end points of the
                                // bar animation. The totals are then persisted and the three task
                                // counters saved.
                                secondValueWood = PersonResources.GetResource(PersonResources.AvailibleResources.Wood);
                                secondValueFood = PersonResources.GetResource(PersonResources.AvailibleResources.Food);
                                secondValueWater = PersonResources.GetResource(PersonResources.AvailibleResources.Water);
                                secondValueLeafHeal = PersonResources.GetResource(PersonResources.AvailibleResources.LeafHeal);
                                secondValueLeafPoison = PersonResources.GetResource(PersonResources.AvailibleResources.LeafPoison);
                                PersonResources.SaveAllResourcesValues();
                                PlayerPrefs.SetInt("woodTaskCollected", woodTaskCollected);
                                PlayerPrefs.SetInt("foodTaskCollected", foodTaskCollected);
                                PlayerPrefs.SetInt("waterTaskCollected", waterTaskCollected);

                                // Badges are made transparent when WoodMediumOpen is "false" or on
                                // LeafEvent. Otherwise each badge gets the sprite for the current
                                // difficulty.
                                foreach (GameObject mu in multipliers)
                                {
                                    if (PlayerPrefs.GetString("WoodMediumOpen", "false").Equals("false") ||
                                        SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                    {
                                        mu.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                                    }
                                    else
                                    {
                                        if (PlayerPrefs.GetString("difficult").Equals("Easy"))
                                        {
                                            mu.GetComponent<Image>().sprite = m1;
                                        }

                                        if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                                        {
                                            mu.GetComponent<Image>().sprite = m2;
                                        }

                                        if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                                        {
                                            mu.GetComponent<Image>().sprite = m3;
                                        }
                                    }
                                }

                                statePic.GetComponent<Image>().sprite = win;
                                status.GetComponent<Text>().text = Localizator.GetTextValue("win");

                                // Leaves timing enabled with timeOut raised and restores normal
                                // game speed, so the result panel animates even if the game had
                                // been paused.
                                grid.GetComponent<GridScript>().isTimeEnabled = true;
                                grid.GetComponent<GridScript>().timeOut = true;
                                Time.timeScale = 1;
                                end.SetActive(true);
                                // Raises the end panel's sibling index so it draws over the panels
                                // that follow it.
                                end.transform.SetSiblingIndex(end.transform.GetSiblingIndex() + 10);

                                // The win and lose button sets are optional in a scene, hence the
                                // null checks.
                                if (btnsForLose!=null)
                                {
                                    btnsForLose.SetActive(false);
                                }

                                if (btnsForWin!=null)
                                {
                                    btnsForWin.SetActive(true);
                                }

                                // Stores the panels' current rows, then reorders for the location.
                                // loc1 hides water. loc3 moves water into wood's row and wood into
                                // food's row, then hides food. loc2 moves food into wood's row and
                                // water into food's row, then hides wood.
                                woodY = panelWithWood.transform.localPosition.y;
                                foodY = panelWithFood.transform.localPosition.y;
                                waterY = panelWithWater.transform.localPosition.y;
                                if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                {
                                    leafY = panelWithLeafHeal.transform.localPosition.y;
                                    leaf2Y = panelWithLeafPoison.transform.localPosition.y;
                                }
                                if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                {
                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
                                    {
                                        panelWithWater.SetActive(false);
                                    }


                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
                                    {
                                        panelWithWater.transform.localPosition =
                                            new Vector2(panelWithWater.transform.localPosition.x, woodY);
                                        panelWithWood.transform.localPosition =
                                            new Vector2(panelWithWood.transform.localPosition.x, foodY);
                                        panelWithFood.SetActive(false);
                                    }

                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
                                    {
                                        panelWithFood.transform.localPosition =
                                            new Vector2(panelWithFood.transform.localPosition.x, woodY);
                                        panelWithWater.transform.localPosition =
                                            new Vector2(panelWithWater.transform.localPosition.x, foodY);
                                        panelWithWood.SetActive(false);
                                    }
                                }
                                else
                                {
                                    // LeafEvent shows only the two leaf panels.
                                    panelWithWood.SetActive(false);
                                    panelWithFood.SetActive(false);
                                    panelWithWater.SetActive(false);
                                    panelWithLeafPoison.SetActive(true);
                                    panelWithLeafHeal.SetActive(true);
                                    
                                }

                                // The event name joins the location with whether difficulty equals
                                // "Easy", for example the location followed by " True".
                                FirebaseAnalytics.LogEvent(PlayerPrefs.GetString("location", "none") +
                                                           " " + PlayerPrefs.GetString("difficult").Equals("Easy"),
                                    "Победа", "Экран матч 3");

                                // With no animation requested, the bars are drawn at their
                                // starting values (fraction 0). The caps grow with tutorial task
                                // progress. With no task complete they are wood 10, water 5 and
                                // food 5. After task1 they are 50, 10, 10; after task1 and task2
                                // they are 100, 50, 50; after all three they are 200, 100, 100.
                                // Any other combination, such as task2 alone, draws no bars.
                                if (!indicateStart)
                                {
                                    if (PlayerPrefs.GetString("task1completed", "false").Equals("false") &&
                                        PlayerPrefs.GetString("task2completed", "false").Equals("false") &&
                                        PlayerPrefs.GetString("task3completed", "false").Equals("false"))
                                    {
                                        BarUpdate(progressBarWood, firstValueWood, secondValueWood, 10, 0);
                                        BarUpdate(progressBarWater, firstValueWater, secondValueWater, 5, 0);
                                        BarUpdate(progressBarFood, firstValueFood, secondValueFood, 5, 0);
                                        if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                        {
                                            BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 5, 0);
                                            BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 5, 0);
                                        }
                                    }

                                    if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                                        PlayerPrefs.GetString("task2completed", "false").Equals("false") &&
                                        PlayerPrefs.GetString("task3completed", "false").Equals("false"))
                                    {
                                        BarUpdate(progressBarWood, firstValueWood, secondValueWood, 50, 0);
                                        BarUpdate(progressBarWater, firstValueWater, secondValueWater, 10, 0);
                                        BarUpdate(progressBarFood, firstValueFood, secondValueFood, 10, 0);
                                        if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                        {
                                            BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 10, 0);
                                            BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 10, 0);
                                        }
                                    }

                                    if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                                        PlayerPrefs.GetString("task2completed", "false").Equals("true") &&
                                        PlayerPrefs.GetString("task3completed", "false").Equals("false"))
                                    {
                                        BarUpdate(progressBarWood, firstValueWood, secondValueWood, 100, 0);
                                        BarUpdate(progressBarWater, firstValueWater, secondValueWater, 50, 0);
                                        BarUpdate(progressBarFood, firstValueFood, secondValueFood, 50, 0);
                                        if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                        {
                                            BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 50, 0);
                                            BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 50, 0);
                                        }
                                    }

                                    if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                                        PlayerPrefs.GetString("task2completed", "false").Equals("true") &&
                                        PlayerPrefs.GetString("task3completed", "false").Equals("true"))
                                    {
                                        BarUpdate(progressBarWood, firstValueWood, secondValueWood, 200, 0);
                                        BarUpdate(progressBarWater, firstValueWater, secondValueWater, 100, 0);
                                        BarUpdate(progressBarFood, firstValueFood, secondValueFood, 100, 0);
                                        if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                        {
                                            BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 100, 0);
                                            BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 100, 0);
                                        }
                                    }
                                }

                            }

                            // Ordinary-board loss at zero health: sets transit, hides the three
                            // bars and the storage panel, and forces health to exactly 0.
                            turnChecker();
                            if (PersonState.GetHealth() <= 0 && !transit)
                            {
                                transit = true;
                                progressBarFood.SetActive(false);
                                progressBarWater.SetActive(false);
                                progressBarWood.SetActive(false);
                                PersonState.SetHealth(0);
                                turnChecker();
                                sclad.SetActive(false);

                                // k is recomputed here so the result lines below show the same
                                // multiplier the win branch would use.
                                k = 1;
                                if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                                {
                                    k = 2;
                                }

                                if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                                {
                                    k = 3;
                                }

                                // Loss screen: the multiplier label and badges follow the same
                                // WoodMediumOpen and difficulty rules as at Start. A few lines
                                // later every badge is deactivated anyway.
                                foreach (GameObject mu in multipliers)
                                {
                                    if (PlayerPrefs.GetString("WoodMediumOpen", "false").Equals("false"))
                                    {
                                        mu.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
                                        multiplierText.GetComponent<Text>().color = new Color32(255, 255, 255, 0);
                                    }
                                    else
                                    {
                                        if (PlayerPrefs.GetString("difficult").Equals("Easy"))
                                        {
                                            mu.GetComponent<Image>().sprite = m1;
                                            multiplierText.GetComponent<Text>().text = "X1";
                                        }

                                        if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                                        {
                                            mu.GetComponent<Image>().sprite = m2;
                                            multiplierText.GetComponent<Text>().text = "X2";
                                        }

                                        if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                                        {
                                            mu.GetComponent<Image>().sprite = m3;
                                            multiplierText.GetComponent<Text>().text = "X3";
                                        }
                                    }
                                }


                                statePic.GetComponent<Image>().sprite = loss;
                                status.GetComponent<Text>().text = Localizator.GetTextValue("lose");
                                // Tints the loss panel opaque red (227, 30, 36).
                                panLoss.GetComponent<Image>().color = new Color32(227, 30, 36, 255);
                                foreach (var mu in multipliers)
                                {
                                    mu.SetActive(false);
                                }

                                grid.GetComponent<GridScript>().isTimeEnabled = true;
                                grid.GetComponent<GridScript>().timeOut = true;
                                Time.timeScale = 1;
                                end.SetActive(true);
                                // On loss the lose buttons show and the win buttons hide, the
                                // reverse of the win branch.
                                if (btnsForLose!=null)
                                {
                                    btnsForLose.SetActive(true);
                                }

                                if (btnsForWin!=null)
                                {
                                    btnsForWin.SetActive(false);
                                }

                                // Same panel reordering per location as in the win branch, using
                                // the rows stored earlier.
                                if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                                {
                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
                                    {
                                        panelWithWater.SetActive(false);
                                    }


                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
                                    {
                                        panelWithWater.transform.localPosition =
                                            new Vector2(panelWithWater.transform.localPosition.x, woodY);
                                        panelWithWood.transform.localPosition =
                                            new Vector2(panelWithWood.transform.localPosition.x, foodY);
                                        panelWithFood.SetActive(false);
                                    }

                                    if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
                                    {
                                        panelWithFood.transform.localPosition =
                                            new Vector2(panelWithFood.transform.localPosition.x, woodY);
                                        panelWithWater.transform.localPosition =
                                            new Vector2(panelWithWater.transform.localPosition.x, foodY);
                                        panelWithWood.SetActive(false);
                                    }
                                }
                                else
                                {
                                    panelWithWater.SetActive(false);
                                    panelWithWood.SetActive(false);
                                    panelWithFood.SetActive(false);
                                    panelWithLeafPoison.SetActive(true);
                                    panelWithLeafHeal.SetActive(true);
                                }

                                // Analytics event for a loss, named the same way as the win event.
                                FirebaseAnalytics.LogEvent(
                                    PlayerPrefs.GetString("location", "none") + " " +
                                    PlayerPrefs.GetString("difficult").Equals("Easy"), "Поражение",
                                    "Экран матч 3");
                            }

                            // Runs every frame on ordinary boards, not only at the end. It writes
                            // "+" and k times the count for the location's two resources, and "0
                            // x" and k for the third. Example: k is 2 in loc3 with 6 tiles under
                            // elements[0], so water reads "+12" and food reads "0 x2".
                            if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                            {
                                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
                                {
                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name + "(Clone)"))
                                    {
                                        finalFood.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"])
                                            .ToString();
                                    }

                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name + "(Clone)"))
                                    {
                                        finalWood.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"])
                                            .ToString();
                                    }

                                    finalWater.GetComponent<Text>().text = 0 + " x" + k;
                                }

                                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
                                {
                                    finalFood.GetComponent<Text>().text = 0 + " x" + k;
                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name + "(Clone)"))
                                    {
                                        finalWood.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"])
                                            .ToString();
                                    }

                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[0].name + "(Clone)"))
                                    {
                                        finalWater.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[0].name + "(Clone)"])
                                            .ToString();
                                    }
                                }

                                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
                                {
                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name + "(Clone)"))
                                    {
                                        finalFood.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"])
                                            .ToString();
                                    }

                                    finalWood.GetComponent<Text>().text = 0 + " x" + k;
                                    if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[0].name + "(Clone)"))
                                    {
                                        finalWater.GetComponent<Text>().text =
                                            "+" + (k * colors[grid.GetComponent<GridScript>().elements[0].name + "(Clone)"])
                                            .ToString();
                                    }
                                }
                            }
                            else
                            {
                                // LeafEvent result lines: heal leaves from elements[1] and poison
                                // leaves from elements[3], each times k.
                                if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[1].name + "(Clone)"))
                                {
                                    finalLeafHeal.GetComponent<Text>().text =
                                        "+" + (k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"])
                                        .ToString();
                                }

                                if (colors.ContainsKey(grid.GetComponent<GridScript>().elements[3].name + "(Clone)"))
                                {
                                    finalLeafPoison.GetComponent<Text>().text =
                                        "+" + (k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"])
                                        .ToString();
                                }
                            }
                        }
                    }
                }
            }
        }
       
        // Tutorial board payout mirrors the ordinary board but reads GridScriptTutorial. Lookups
        // here use the indexer without ContainsKey, so each needed element name must be in colors.
        // It also has a loc4 branch.
        if (SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            if (overflow && !grid.GetComponent<GridScriptTutorial>()._tilesAreMoving && !transit)
            {
                TileScript.stopDamage = true;
                transit = true;
                int valueWood = PersonResources.GetResource(PersonResources.AvailibleResources.Wood);
                int valueFood = PersonResources.GetResource(PersonResources.AvailibleResources.Food);
                int valueWater = PersonResources.GetResource(PersonResources.AvailibleResources.Water);
                int woodTaskCollected =
                    PlayerPrefs.GetInt("woodTaskCollected", 0);
                int foodTaskCollected =
                    PlayerPrefs.GetInt("foodTaskCollected", 0);
                int waterTaskCollected =
                    PlayerPrefs.GetInt("waterTaskCollected", 0);

                // Same difficulty multiplier rule as the ordinary board: Medium gives 2, Hard
                // gives 3, anything else 1.
                k = 1;
                if (PlayerPrefs.GetString("difficult").Equals("Medium"))
                {
                    k = 2;
                }

                if (PlayerPrefs.GetString("difficult").Equals("Hard"))
                {
                    k = 3;
                }

                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
                {
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[1].name + "(Clone)"]);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[3].name + "(Clone)"]);
                }

                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
                {
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[1].name + "(Clone)"]);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[0].name + "(Clone)"]);
                }

                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
                {
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[3].name + "(Clone)"]);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[0].name + "(Clone)"]);
                }

                // loc4 credits all three resources and adds to all three task counters. It also
                // saves tutorialWorld as 16.
                if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc4")))
                {
                    PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[1].name + "(Clone)"]);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[3].name + "(Clone)"]);
                    PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[0].name + "(Clone)"]);
                    woodTaskCollected = woodTaskCollected +
                                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[1].name +
                                                   "(Clone)"];
                    waterTaskCollected = waterTaskCollected +
                                         k * colors[grid.GetComponent<GridScriptTutorial>().elements[0].name +
                                                    "(Clone)"];
                    foodTaskCollected = foodTaskCollected +
                                        k * colors[grid.GetComponent<GridScriptTutorial>().elements[3].name +
                                                   "(Clone)"];
                    PlayerPrefs.SetInt("tutorialWorld", 16);
                }
                // Persists the totals and task counters. The locations above loc4 leave the
                // counters unchanged.
                PersonResources.SaveAllResourcesValues();
                PlayerPrefs.SetInt("woodTaskCollected", woodTaskCollected);
                PlayerPrefs.SetInt("foodTaskCollected", foodTaskCollected);
                PlayerPrefs.SetInt("waterTaskCollected", waterTaskCollected);
                grid.GetComponent<GridScriptTutorial>().isTimeEnabled = true;
                grid.GetComponent<GridScriptTutorial>().timeOut = true;
                Time.timeScale = 1;
            }

            // Tutorial loss does not open a panel. It waits two seconds through Transit and then
            // loads Camp.
            turnChecker();
            if (PersonState.GetHealth() <= 0 &&
                !transit)
            {
                transit = true;
                PersonState.SetHealth(0);
                grid.GetComponent<GridScriptTutorial>().isTimeEnabled = true;
                grid.GetComponent<GridScriptTutorial>().timeOut = true;
                Time.timeScale = 1;
                StartCoroutine(Transit());
            }
        }

        // Bar animation: lerp rises by deltaTime times LerpSpeed each frame until it passes 1.
        // LerpSpeed is the largest gain divided by FillTime, recomputed after this frame's step.
        // Example: gains of 12 wood, 0 water and 4 food with FillTime 10 give a speed of 1.2 per
        // second, so the bars fill in about 0.83 s. If every gain is 0 the speed is 0 and lerp
        // stops rising.
        if(indicateStart)
        {
            if (lerp <= 1){
                lerp = lerp + Time.deltaTime * LerpSpeed;
            }

            float _woodval = secondValueWood - firstValueWood;
            float _waterval = secondValueWater - firstValueWater;
            float _foodval = secondValueFood - firstValueFood;
            float _leafHealval = secondValueLeafHeal - firstValueLeafHeal;
            float _leafPoisonval = secondValueLeafPoison - firstValueLeafPoison;

            if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
            {
                // Outside LeafEvent only wood, water and food set the pace; on LeafEvent only the
                // two leaf gains do.
                LerpSpeed = Mathf.Max(_woodval, _waterval, _foodval) / FillTime;
            }
            else
            {
                LerpSpeed = Mathf.Max(_leafHealval, _leafPoisonval) / FillTime;
            }

            // Same task-progress caps as the static draw in the win branch, now with the current
            // lerp as the fraction.
            if (PlayerPrefs.GetString("task1completed", "false").Equals("false") &&
                PlayerPrefs.GetString("task2completed", "false").Equals("false") &&
                PlayerPrefs.GetString("task3completed", "false").Equals("false"))
            {
                BarUpdate(progressBarWood, firstValueWood, secondValueWood, 10, lerp);
                BarUpdate(progressBarWater, firstValueWater, secondValueWater, 5, lerp);
                BarUpdate(progressBarFood, firstValueFood, secondValueFood, 5, lerp);
                if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                {
                    BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 5, lerp);
                    BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 5, lerp);
                }
            }

            if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                PlayerPrefs.GetString("task2completed", "false").Equals("false") &&
                PlayerPrefs.GetString("task3completed", "false").Equals("false"))
            {
                BarUpdate(progressBarWood, firstValueWood, secondValueWood, 50, lerp);
                BarUpdate(progressBarWater, firstValueWater, secondValueWater, 10, lerp);
                BarUpdate(progressBarFood, firstValueFood, secondValueFood, 10, lerp);
                if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                {
                    BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 10, lerp);
                    BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 10, lerp);
                }
            }

            if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                PlayerPrefs.GetString("task2completed", "false").Equals("true") &&
                PlayerPrefs.GetString("task3completed", "false").Equals("false"))
            {
                BarUpdate(progressBarWood, firstValueWood, secondValueWood, 100, lerp);
                BarUpdate(progressBarWater, firstValueWater, secondValueWater, 50, lerp);
                BarUpdate(progressBarFood, firstValueFood, secondValueFood, 50, lerp);
                if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                {
                    BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 50, lerp);
                    BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 50, lerp);
                }
            }

            if (PlayerPrefs.GetString("task1completed", "false").Equals("true") &&
                PlayerPrefs.GetString("task2completed", "false").Equals("true") &&
                PlayerPrefs.GetString("task3completed", "false").Equals("true"))
            {
                BarUpdate(progressBarWood, firstValueWood, secondValueWood, 200, lerp);
                BarUpdate(progressBarWater, firstValueWater, secondValueWater, 100, lerp);
                BarUpdate(progressBarFood, firstValueFood, secondValueFood, 100, lerp);
                if (SceneManager.GetActiveScene().name.Equals("LeafEvent"))
                {
                    BarUpdate(progressBarLeafHeal, firstValueLeafHeal, secondValueLeafHeal, 100, lerp);
                    BarUpdate(progressBarLeafPoison, firstValueLeafPoison, secondValueLeafPoison, 100, lerp);
                }
            }
        }
    }

    /// <summary>
    /// Clears the latch and timers, then starts the Camp load. Because transit is cleared, a quest
    /// loss check can run again on later frames, but LoadALevel reuses the pending load, so Camp
    /// loads once.
    /// </summary>
    public void TransToCamp()
    {
        transit = false;
        grid.GetComponent<GridScript>().isTimeEnabled = false;
        grid.GetComponent<GridScript>().timeOut = false;
        StartCoroutine(LoadALevel("Camp"));
    }

    /// <summary>
    /// Costs the saved "dec" energy and reloads the current scene straight away with LoadScene,
    /// without the load mask. When energy is short it goes to Camp instead.
    /// </summary>
    public void Reload()
    {
        transit = false;
        grid.GetComponent<GridScript>().isTimeEnabled = false;
        grid.GetComponent<GridScript>().timeOut = false;
        if (PersonState.GetEnergy() >= PlayerPrefs.GetInt("dec", 0))
        {
            FirebaseAnalytics.LogEvent("Кнопка 'Собрать еще'",
                "Клик",
                SceneManager.GetActiveScene().name);
            PersonState.DecEnergy(PlayerPrefs.GetInt("dec", 0));
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            StartCoroutine(LoadALevel("Camp"));
        }
    }

    /// <summary>
    /// Unlike Reload, this loads asynchronously behind the load mask. When energy is below the cost
    /// it only plays the energyLimit animation and the player stays on the board.
    /// </summary>
    public void Restart()
    {
        if (PersonState.GetEnergy() >= PlayerPrefs.GetInt("dec", 0))
        {
            FirebaseAnalytics.LogEvent("Кнопка 'Собрать еще'",
                "Клик",
                "Экран матч 3");
            PersonState.DecEnergy(PlayerPrefs.GetInt("dec", 0));
            StartCoroutine(LoadALevel(SceneManager.GetActiveScene().name));
        }
        else
        {
            energyIc.GetComponent<Animator>().Play("energyLimit");
        }
    }

    /// <summary>
    /// Matches the location text against the localized names loc1, loc3 and loc2 and loads the
    /// matching background sprite from Resources. Any other text, such as the "none" default,
    /// leaves the current sprite.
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

    }

    /// <summary>
    /// Clamps health at 0 so later checks and displays never see a negative value. Update calls it
    /// every frame before testing health.
    /// </summary>
    void turnChecker()
    {
        if (PersonState.GetHealth() < 0)
        {
            PersonState.SetHealth(0);
        }
    }

    /// <summary>
    /// Counts one tick in ADS.countADS, lowers turnCounter by one and clamps health.
    /// </summary>
    public void turnDecreaser()
    {
        ADS.countADS += 1;
        turnCounter = turnCounter - 1;
        turnChecker();
    }

    /// <summary>
    /// Draws one bar between a start and end value. Both values are capped at MaxValue and the
    /// fraction k is clamped to 0..1; this k is the parameter, not the difficulty field. Example:
    /// first 3, second 8, max 5 and k 0.5 cap second to 5. The fill is then 0.5 × 1.0 + 0.5 × 0.6 =
    /// 0.8, the shown value is (int)(2.5 + 1.5) = 4 and the text reads "4/5". The bar turns red
    /// once the shown value reaches MaxValue.
    /// </summary>
    public void BarUpdate(GameObject Bar, int firstValue, int SecondValue, int MaxValue, float k)
    {
        // The Bar object must have children named BarUp and Counter. Transform.Find returns null
        // for a missing child, and reading gameObject from null throws before the null checks
        // below run.
        GameObject progressBarImage = Bar.transform.Find("BarUp").gameObject;
        GameObject progressBarText = Bar.transform.Find("Counter").gameObject;
        if (SecondValue >= MaxValue)
        {
            SecondValue = MaxValue;
        }

        if (firstValue >= MaxValue)
        {
            firstValue = MaxValue;
        }

        if (k >= 1)
        {
            k = 1;
        }

        if (k <= 0)
        {
            k = 0;
        }
         
        float valueK1 = (float)firstValue / (float)MaxValue;
        float valueK2 = (float)SecondValue / (float)MaxValue;
        float valueK3 = valueK2 * k + valueK1 * (1 - k);

        float valueK4 = (float)SecondValue * k + (float)firstValue * (1 - k);


        if (progressBarImage != null)
        {
            progressBarImage.GetComponent<Image>().fillAmount = valueK3;
        }

        if (progressBarText != null)
        {
            // The interpolated count is truncated, so 3.9 shows as 3.
            progressBarText.GetComponent<Text>().text = ((int)valueK4).ToString() + "/" + MaxValue;
        }

        if (valueK4 >= MaxValue && progressBarImage != null)
        {
            progressBarImage.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
    }

    /// <summary>
    /// Gives the tutorial loss a two-second pause before loading Camp synchronously.
    /// </summary>
    IEnumerator Transit()
    {
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("Camp");
    }

    /// <summary>
    /// Opening and closing the exit panel each log an analytics event.
    /// </summary>
    public void ExitPanelAppear()
    {
        FirebaseAnalytics.LogEvent("Панель выхода", "Появление", "Экран матч 3");
        ExitPanel.SetActive(true);
    }

    public void ExitPanelDissapear()
    {
        FirebaseAnalytics.LogEvent("Панель выхода", "Закрытие", "Экран матч 3");
        ExitPanel.SetActive(false);
    }

    /// <summary>
    /// Confirming exit logs an event and leaves through Back without saving this round's tiles.
    /// </summary>
    public void ExitPanelYes()
    {
        FirebaseAnalytics.LogEvent("Панель выхода", "Назад", "Экран матч 3");
        Back();
    }

    public void ExitPanelNo()
    {
        ExitPanelDissapear();
    }

    /// <summary>
    /// Leave with resources: stops the end panel's timer, recomputes k from difficulty and credits
    /// the location's two resources through ResourceCounter. It then saves and leaves via Back.
    /// loc1 pays wood and food, loc3 wood and water, loc2 water and food; an unmatched location
    /// pays nothing.
    /// </summary>
    public void BackWithSave()
    {
        FirebaseAnalytics.LogEvent("Кнопка уйти с ресурсами", "Клик", "Экран матч 3");
        end.GetComponent<endPanel>().timerCount = false;
        k = 1;
        if (PlayerPrefs.GetString("difficult").Equals("Medium"))
        {
            k = 2;
        }

        if (PlayerPrefs.GetString("difficult").Equals("Hard"))
        {
            k = 3;
        }

        if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc1")))
        {
            ResourceCounter(true, false, true, true, true);
        }

        if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc3")))
        {
            ResourceCounter(true, true, false, true, true);
        }

        if (PlayerPrefs.GetString("location").Equals(Localizator.GetTextValue("loc2")))
        {
            ResourceCounter(false, true, true, true, true);
        }
        PersonResources.SaveAllResourcesValues();
        Back();
    }

    /// <summary>
    /// Outside LeafEvent, this adds k times each selected tile count to PersonResources and to the
    /// saved task counter, then persists both. On LeafEvent only the two leaf flags count. The
    /// wood, water and food flags are ignored there, and the leaves are not saved here, so the
    /// caller's SaveAllResourcesValues persists them.
    /// </summary>
    private void ResourceCounter(bool wood, bool water, bool food, bool leaf1=false, bool leaf2=false)
    {
        if (!SceneManager.GetActiveScene().name.Equals("LeafEvent"))
        {
            int woodTaskCollected =
                PlayerPrefs.GetInt("woodTaskCollected", 0);
            int foodTaskCollected =
                PlayerPrefs.GetInt("foodTaskCollected", 0);
            int waterTaskCollected =
                PlayerPrefs.GetInt("waterTaskCollected", 0);

            if (wood)
            {
                // Unguarded indexer: the grid must have elements at indexes 0, 1 and 3 whose clone
                // names are in colors.
                PersonResources.AddResource(PersonResources.AvailibleResources.Wood,
                    k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"]);
            }

            if (food)
            {
                PersonResources.AddResource(PersonResources.AvailibleResources.Food,
                    k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"]);
            }

            if (water)
            {
                PersonResources.AddResource(PersonResources.AvailibleResources.Water,
                    k * colors[grid.GetComponent<GridScript>().elements[0].name + "(Clone)"]);
            }

            if (food)
            {
                foodTaskCollected = foodTaskCollected +
                                    k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"];
            }

            if (wood)
            {
                woodTaskCollected = woodTaskCollected +
                                    k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"];
            }

            if (water)
            {
                waterTaskCollected = waterTaskCollected +
                                     k * colors[grid.GetComponent<GridScript>().elements[0].name + "(Clone)"];
            }






            PersonResources.SaveAllResourcesValues();
            PlayerPrefs.SetInt("woodTaskCollected", woodTaskCollected);
            PlayerPrefs.SetInt("foodTaskCollected", foodTaskCollected);
            PlayerPrefs.SetInt("waterTaskCollected", waterTaskCollected);
        }
        else
        {
            if (leaf1)
            {
                PersonResources.AddResource(PersonResources.AvailibleResources.LeafHeal,
                    k * colors[grid.GetComponent<GridScript>().elements[1].name + "(Clone)"]);
            }

            if (leaf2)
            {
                PersonResources.AddResource(PersonResources.AvailibleResources.LeafPoison,
                    k * colors[grid.GetComponent<GridScript>().elements[3].name + "(Clone)"]);
            }

        }
        
    }

    /// <summary>
    /// Spends 10 crystals to leave with this round's resources. With fewer than 10 nothing happens,
    /// and no analytics event is sent.
    /// </summary>
    public void SaveForCrystals()
    {
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) >= 10)
        {
            PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, 10);
            BackWithSave();
            FirebaseAnalytics.LogEvent("Кристаллы", "Покупки", "Побег от волка");
        }
    }

    public void SaveForAds()
    {
        UnityAds.ShowAd(4);
    }

    /// <summary>
    /// Stops the end panel timer when there is one. Goes to Camp once TutorialConstructor.Step is
    /// at least 24 and TutorialConstructorSea.Step is at least 3; otherwise returns to Startscreen.
    /// </summary>
    public void Back()
    {
        if (end != null)
        {
            end.GetComponent<endPanel>().timerCount = false;
        }

        if (TutorialConstructor.Step >= 24 && TutorialConstructorSea.Step >= 3)
        {
            StartCoroutine(LoadALevel("Camp"));
        }

        else
        {
            StartCoroutine(LoadALevel("Startscreen"));
        }
    }

    /// <summary>
    /// Hides the tutorial finger and overlay. Each is null-checked, so scenes without them can call
    /// this.
    /// </summary>
    public void DisableTutor()
    {
        if (tutorialFinger != null)
        {
            tutorialFinger.SetActive(false);
        }

        if (tutorialPanel != null)
        {
            tutorialPanel.SetActive(false);
        }
    }

    /// <summary>
    /// The first call puts the LoadMask prefab under the canvas and starts the async load. Later
    /// calls skip both and wait on the same operation, so repeated taps neither stack masks nor
    /// start a second scene load.
    /// </summary>
    IEnumerator LoadALevel(string levelName)
    {
        if (async == null)
        {
            Instantiate(Resources.Load("Load/LoadMask"),
                canvas.transform);
            async = SceneManager.LoadSceneAsync(levelName);
        }

        yield return async;
    }

    /// <summary>
    /// Escape, the Android back button, opens the exit panel when it is closed and leaves through
    /// Back when it is already open. Scenes without an exit panel leave immediately.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ExitPanel != null)
            {
                if (!ExitPanel.activeSelf)
                {
                    ExitPanelAppear();
                }
                else
                {
                    Back();
                }
            }
            else
            {
                Back();
            }

            
        }
    }
}
