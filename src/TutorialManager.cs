/*
 * Runs a step-by-step tutorial across several scenes and keeps its progress in the saved
 * "tutorialCounter" value. One instance survives scene loads. Start restores the counter and shows
 * an ad banner. On WorldScreen after the tutorial, Start also rebuilds which map objects are
 * visible from saved task and camp values. Step carries out the early steps when called, while
 * Update polls every frame to re-find scene objects, react to stored resource and task values, and
 * time steps 7 and 9 with a delay counter. Step saves the counter at its end, and Update saves it
 * on each timed advance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Current tutorial step, restored from PlayerPrefs in Start. Step handles 1 to 8, the timer in
    /// Update advances 7 and 9, and at 10 or above Start rebuilds the WorldScreen map and usually
    /// deactivates this object.
    /// </summary>
    public int tutorialCounter;
    /// <summary>
    /// Objects tagged "MapObjects", searched for in Update while null; Step picks them out by name.
    /// </summary>
    public GameObject[] mapObjects;
    public GameObject tutorialPanel;
    public GameObject tutorialText;
    public GameObject pointer;
    /// <summary>
    /// Object carrying ObjectWithAllMap, found in Start on WorldScreen and in Update while null.
    /// </summary>
    public GameObject objects;
    /// <summary>
    /// Seconds counted toward a timed step. The count returns to 0 once it passes maxdelay (5 by
    /// default), so a timed step lasts just over five seconds.
    /// </summary>
    public float delay, maxdelay = 5;
    GameObject adsObject;
	void Start () {
        // A copy in a newly loaded scene also sees the persistent instance, so the list holds two
        // and the new copy destroys itself before doing anything else.
        TutorialManager[] list = FindObjectsOfType<TutorialManager>();
        if (list.Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        // A fresh install reads 0, which matches no case in Step, so the Step call below only
        // saves 0.
        tutorialCounter = PlayerPrefs.GetInt("tutorialCounter", 0);
        adsObject = GameObject.Find("AdsControl");
        // The banner is shown in every scene except "Startscreen" and "Comics", and only when an
        // "AdsControl" object exists.
        if(!SceneManager.GetActiveScene().name.Equals("Startscreen"))
        {
            if(!SceneManager.GetActiveScene().name.Equals("Comics"))
            {
                if(adsObject!=null)
                {
                    adsObject.GetComponent<ADS>().BannerViewShow();
                }
            }
        }
        // On WorldScreen after the map tutorial, every object in the map list is hidden first, and
        // then a set chosen from saved progress is re-enabled.
        if(tutorialCounter>=10)
        {
            if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
            {
                GameObject.Find("Canvas/Map").transform.SetSiblingIndex(0);
                objects = GameObject.Find("ObjectWithMap");
                foreach (GameObject item in objects.GetComponent<ObjectWithAllMap>().mapObjects)
                {
                    item.SetActive(false);
                }

                // Indices 15, 16 and 17 are enabled whatever the saved progress.
                objects.GetComponent<ObjectWithAllMap>().mapObjects[15].SetActive(true);
                objects.GetComponent<ObjectWithAllMap>().mapObjects[16].SetActive(true);
                objects.GetComponent<ObjectWithAllMap>().mapObjects[17].SetActive(true);

                // Task counts 2, 3 and 4 enable the same five objects, and 5 and 6 add index 11 to
                // them. A count of 0 or above 6 adds nothing here.
                if(PlayerPrefs.GetInt("activeTasksCount", 0)==1)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                }
                if (PlayerPrefs.GetInt("activeTasksCount", 0) == 2)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[10].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                }
                if (PlayerPrefs.GetInt("activeTasksCount", 0) == 3)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[10].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                }
                if (PlayerPrefs.GetInt("activeTasksCount", 0) == 4)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[10].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                }
                if (PlayerPrefs.GetInt("activeTasksCount", 0) == 5)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[10].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[11].SetActive(true);
                }
                if (PlayerPrefs.GetInt("activeTasksCount", 0) == 6)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[10].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[11].SetActive(true);
                }
                // The camp checks run independently of the task checks, so their objects are added
                // on top. Camp level 2 adds 1, 4 and 7 besides 0, 3 and 6, and level 3 or more
                // also adds 2, 5 and 8.
                if (PlayerPrefs.GetInt("campLevel", 1) == 2)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);

                    objects.GetComponent<ObjectWithAllMap>().mapObjects[1].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[4].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[7].SetActive(true);
                }
                if (PlayerPrefs.GetInt("campLevel", 1) >= 3)
                {
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);

                    objects.GetComponent<ObjectWithAllMap>().mapObjects[1].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[4].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[7].SetActive(true);

                    objects.GetComponent<ObjectWithAllMap>().mapObjects[2].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[5].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[8].SetActive(true);
                }
                // Deactivating this object stops its Update from running; only counter 23 keeps it
                // active here.
                if(tutorialCounter!=23)
                {
                    this.gameObject.SetActive(false);
                }
                
                
            }
        }
        // Counters 8 and 9 are left to Update, so starting a scene at 8 does not immediately
        // trigger Step's load of the Camp scene.
        if(tutorialCounter<8)
        {
            Step();
        }
    }
	
	void Update () {
        // Unity compares destroyed objects equal to null, so these lookups re-acquire the panel
        // and finger after a scene load replaces them, but only while the counter is below 10.
        if(tutorialCounter<10)
        {
            
            if (tutorialPanel == null)
            {
                tutorialPanel = GameObject.FindGameObjectWithTag("tutorialPanel");
            }
            if(pointer==null)
            {
                pointer = GameObject.Find("Canvas/tutorialFinger");
            }
        

        }
        // Same re-acquire pattern for the map holder and the tagged map objects.
        if (objects == null)
        {
            objects = GameObject.Find("ObjectWithMap");
        }
        if(mapObjects==null)
        {
            mapObjects = GameObject.FindGameObjectsWithTag("MapObjects");
        }
        // In PlayScene the tutorialWorld flag moves from 7 to 8 once both stores reach 4 with one
        // task active; the exact check on 7 makes this a one-time transition.
        if (SceneManager.GetActiveScene().name.Equals("PlayScene") && PlayerPrefs.GetInt("waterStorage", 0) >= 4 && PlayerPrefs.GetInt("foodStorage", 0) >= 4 && PlayerPrefs.GetInt("activeTasksCount", 0) == 1 && PlayerPrefs.GetInt("tutorialWorld", 0) == 7)
        {
            PlayerPrefs.SetInt("tutorialWorld", 8);
        }
        if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
        {
            // Example: with water 4, food 4 and one saved task, the task window's count rises by 2
            // and its number by 1, and both are saved. If the window's count was also 1, the
            // stored count becomes 3 and this block stops matching on the next frame.
            if (PlayerPrefs.GetInt("waterStorage", 0) >= 4 && PlayerPrefs.GetInt("foodStorage", 0) >= 4 && PlayerPrefs.GetInt("activeTasksCount", 0) == 1)
            {
                if (PlayerPrefs.GetInt("tutorialWorld", 0) == 7)
                {
                    PlayerPrefs.SetInt("tutorialWorld", 8);
                }
                objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksCount += 2;
                objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksNumber++;

                PlayerPrefs.SetInt("activeTasksCount", objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksCount);
                PlayerPrefs.SetInt("activeTasksNumber", objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksNumber);

            }


        }


        // Text and finger animation follow the counter with an offset, so counter 7 shows
        // "tutorial6" and plays "tutorialFinger2". The panel is moved ten sibling places later
        // every frame so that it draws over its siblings.
        if (SceneManager.GetActiveScene().name.Equals("TutorialScene"))
        {
            // tutorialPanel is used without its own check, so it must already be found whenever
            // the text and the pointer are.
            if (tutorialText != null && pointer != null)
            {
                tutorialPanel.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() + 10);
                tutorialText.GetComponent<Text>().text = Localizator.GetTextValue("tutorial" + (tutorialCounter - 1));
                pointer.GetComponent<Animator>().Play("tutorialFinger" + (tutorialCounter - 5));

                // Step 7 turns off the grid's colliders for maxdelay seconds, then advances to 8,
                // saves, turns them back on and hides the panel and the finger. At 60 frames per
                // second with maxdelay 5, this takes about 300 frames.
                if (tutorialCounter == 7)
                {
                    GameObject grid = GameObject.Find("Grid");
                    grid.GetComponent<GridScriptTutorial>().EnableColliders(false);
                    delay += Time.deltaTime;
                    if (delay > maxdelay)
                    {
                        tutorialCounter++;
                        PlayerPrefs.SetInt("tutorialCounter", tutorialCounter);
                        grid.GetComponent<GridScriptTutorial>().EnableColliders(true);
                        delay = 0;
                        tutorialPanel.SetActive(false);
                        pointer.SetActive(false);
                    }
                }
            }
        }


        // Counters 8 and 9 only change the text in the map's own tutorial panel. Counter 9 also
        // locks the button of map object 12 until the timed block below unlocks it.
        if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
        {
            if (tutorialCounter == 8)
            {
                objects.GetComponent<ObjectWithAllMap>().tutorialPanel.transform.Find("tutorialText").gameObject.GetComponent<Text>().text = Localizator.GetTextValue("tutorial12");
            }
            if (tutorialCounter == 9)
            {
                objects.GetComponent<ObjectWithAllMap>().mapObjects[12].GetComponent<Button>().interactable = false;
                objects.GetComponent<ObjectWithAllMap>().tutorialPanel.transform.Find("tutorialText").gameObject.GetComponent<Text>().text = Localizator.GetTextValue("tutorial7");
            }

        }
        // Counter 9 is timed like step 7. Each frame it shows the panel at y -1280 and plays
        // "tutorialBtn1" on the water and food bars, and after maxdelay seconds it moves to 10.
        // The advance unlocks object 12, hides the panel, sends the map to the back, plays
        // "newTask" and adds one active task. It then enables objects 0, 3, 6 and 12, the same set
        // Start restores for a count of 1, and turns off the related animators.
        if (SceneManager.GetActiveScene().name.Equals("WorldScreen"))
        {
            if (tutorialCounter == 9)
            {
                objects.GetComponent<ObjectWithAllMap>().tutorialPanel.SetActive(true);
                objects.GetComponent<ObjectWithAllMap>().tutorialPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -1280, 0);
                GameObject.Find("Canvas/ResourcesPanel/WaterBar").GetComponent<Animator>().Play("tutorialBtn1");
                GameObject.Find("Canvas/ResourcesPanel/FoodBar").GetComponent<Animator>().Play("tutorialBtn1");
                delay += Time.deltaTime;
                if (delay > maxdelay)
                {
                    tutorialCounter++;
                    PlayerPrefs.SetInt("tutorialCounter", tutorialCounter);
                    delay = 0;
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].GetComponent<Button>().interactable = true;
                    objects.GetComponent<ObjectWithAllMap>().tutorialPanel.SetActive(false);
                    GameObject.Find("Canvas/Map").transform.SetSiblingIndex(0);
                    GameObject tasks = GameObject.Find("Canvas/Tasks");
                    tasks.GetComponent<Animator>().Play("newTask");
                    objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksCount++;
                    PlayerPrefs.SetInt("activeTasksCount", objects.GetComponent<ObjectWithAllMap>().taskPanel.GetComponent<tasksWindow>().activeTasksCount);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[0].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[3].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[6].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].SetActive(true);
                    objects.GetComponent<ObjectWithAllMap>().mapObjects[12].GetComponent<Animator>().enabled = false;
                    GameObject.Find("Canvas/ResourcesPanel/WaterBar").GetComponent<Animator>().enabled = false;
                    GameObject.Find("Canvas/ResourcesPanel/FoodBar").GetComponent<Animator>().enabled = false;
                }
            }
        }
	}
    /// <summary>
    /// Steps 1 to 6 each perform their action and advance the counter. Steps 7 and 9 to 11 do
    /// nothing, and step 8 loads Camp. Cases 1 to 3 use tutorialText and tutorialPanel, which must
    /// already be assigned.
    /// </summary>
    public void Step()
    {
        switch (tutorialCounter)
        {
            // Moves the map one sibling later and places the panel inside the map's scroll content
            // at (0, -1280). SetParent gets false so the panel keeps its local layout, and the
            // panel is then moved two sibling places earlier.
            case 1:
                {
                    tutorialText.GetComponent<Text>().text = Localizator.GetTextValue("tutorial"+ tutorialCounter);
                    GameObject.Find("Canvas/Map").transform.SetSiblingIndex(GameObject.Find("Canvas/Map").transform.GetSiblingIndex()+1);
                    tutorialPanel.transform.SetParent(GameObject.Find("Canvas/Map/Viewport/Content").transform, false);
                    tutorialPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -1280, 0);
                    tutorialPanel.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() - 2);
                    tutorialCounter++;
                }
                break;
            case 2:
                {
                    tutorialText.GetComponent<Text>().text = Localizator.GetTextValue("tutorial" + tutorialCounter);
                    GameObject.Find("Canvas/Map").transform.SetSiblingIndex(GameObject.Find("Canvas/Map").transform.GetSiblingIndex()+1);
                    tutorialPanel.transform.SetParent(GameObject.Find("Canvas/Map/Viewport/Content").transform, false);
                    tutorialPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -1280, 0);
                    tutorialPanel.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() - 2);
                    // Camp gets the sibling index two below the panel's, and WoodLocationEasy gets
                    // the index ten above it, so the wood location draws over the panel while
                    // playing "tutorialBtn1".
                    foreach (GameObject item in mapObjects)
                    {
                        if (item.name.Equals("Camp"))
                        {
                            item.GetComponent<Animator>().enabled = false;
                            item.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() - 2);
                        }
                        if (item.name.Equals("WoodLocationEasy"))
                        {
                            item.SetActive(true);
                            item.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() + 10);
                            item.GetComponent<Animator>().Play("tutorialBtn1");
                        }
                    }
                    tutorialCounter++;
                }
                break;
            case 3: // объясняем про энергию и показываем место сбора дров(не обязательно)
                {
                    // Spends 5 energy and shows the text for counter minus one ("tutorial2" at
                    // step 3). It returns the panel to the Canvas root at its origin and moves the
                    // map three and the panel eight sibling places earlier. Camp and
                    // WoodLocationEasy are shifted as well, and the energy bar plays
                    // "tutorialBtn1".
                    GameObject world = GameObject.Find("WorldControl");
                    PersonState.DecEnergy(5);
                    tutorialText.GetComponent<Text>().text = Localizator.GetTextValue("tutorial" + (tutorialCounter - 1));
                    GameObject.Find("Canvas/Map").transform.SetSiblingIndex(GameObject.Find("Canvas/Map").transform.GetSiblingIndex() - 3);
                    tutorialPanel.transform.SetParent(GameObject.Find("Canvas").transform, false);
                    tutorialPanel.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
                    tutorialPanel.transform.SetSiblingIndex(tutorialPanel.transform.GetSiblingIndex() - 8);
                    foreach (GameObject item in mapObjects)
                    {
                        if (item.name.Equals("Camp"))
                        {
                            item.GetComponent<Animator>().enabled = false;
                            item.transform.SetSiblingIndex(item.transform.GetSiblingIndex() + 2);
                        }
                        if (item.name.Equals("WoodLocationEasy"))
                        {
                            item.transform.SetSiblingIndex(item.transform.GetSiblingIndex() - 10);
                            item.GetComponent<Animator>().enabled = false;
                        }
                    }
                    GameObject.Find("Canvas/ResourcesPanel/EnergyBar").GetComponent<Animator>().Play("tutorialBtn1");
                    tutorialCounter++;
                }
                break;
            case 4: //расчищаем места для первого задания
                {
                    // Only the four locations named here are switched on; other tagged objects
                    // keep their state before LocationsList.WoodEasy runs.
                    foreach (GameObject item in mapObjects)
                    {

                        if (item.name.Equals("Camp"))
                        {
                            item.GetComponent<Animator>().enabled = false;
                            item.SetActive(true);
                        }
                        if (item.name.Equals("WoodLocationEasy"))
                        {
                            item.GetComponent<Animator>().enabled = false;
                            item.SetActive(true);
                        }
                        if (item.name.Equals("WaterLocationEasy"))
                        {
                            item.SetActive(true);
                        }
                        if (item.name.Equals("FoodLocationEasy"))
                        {
                            item.SetActive(true);
                        }
                    }
                    GameObject locations = GameObject.Find("LocationsList");
                    locations.GetComponent<LocationsList>().WoodEasy();
                    tutorialCounter++;

                }
                break;
            // Steps 5 and 6 only advance the counter; step 7 is advanced by the timer in Update.
            case 5:
                {
                    tutorialCounter++;

                }
                break;
            case 6:
                {
                    tutorialCounter++;

                }
                break;
            case 7:
                {
                    break;
                }
            // A non-additive LoadScene completes after the current frame, so the next line still
            // hides the panel in the current scene. The counter stays at 8.
            case 8:
                {
                    SceneManager.LoadScene("Camp");
                    tutorialPanel.SetActive(false);
                    break;
                }
            case 9:
                {
                    break;
                }
            case 10:
                {
                    break;
                }
            case 11:
                {
                    break;
                }
        }


        // Saved even when no case changed the counter, for example at 0 or 7.
        PlayerPrefs.SetInt("tutorialCounter", tutorialCounter);
    }
}
