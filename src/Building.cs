/*
 * Runs the camp's building flow for three structures, Bonfire, Canopy and Abatis, held at window
 * indices 0, 1 and 2 across the button, timer and resource-row arrays. It shows each structure's
 * required resources and enables a build button when the player has enough. Build starts a
 * coroutine that counts down ItemInProcess once per real second. When the countdown ends, the
 * structure is marked built in PlayerPrefs and its camp button is unlocked. Ad and crystal boosts
 * shorten the remaining time, and starting a build or using a boost reschedules a push
 * notification. On pause, quit and destroy the build in progress and the wall-clock time are
 * saved; on Start the build is recreated with the elapsed seconds taken off.
 */
using UnityEngine;
using UnityEngine.UI;

public class Building : MonoBehaviour, ICampManager
{
    /// <summary>
    /// Passed as the flag argument to the EditorLog calls in this class.
    /// </summary>
    [SerializeField]
    private bool LogSpam;

    /// <summary>
    /// Appended to every save key in UpdateKeys so each manager type keeps separate PlayerPrefs
    /// entries; also passed to CampManager when switching windows and button sprites.
    /// </summary>
    [Space(10), SerializeField]
    private CampManager_.TypeForCampManager TypeForManager;

    #region Buttons&Windows

    [Space(10), SerializeField]
    private GameObject WindowBuilding;
    [SerializeField]
    private GameObject WindowBoostPreview;
    [SerializeField]
    private GameObject WindowBuildPreview;

    #endregion

    /// <summary>
    /// Indexed by window index; SecondsToClockFormat writes mm:ss here while a build runs, and the
    /// text is emptied in Awake and on completion.
    /// </summary>
    [SerializeField, Space(10)]
    private Text[] Timers;
    /// <summary>
    /// Not serialized; filled in Awake with references to the BuildProgressButtons transforms, so
    /// it holds the buttons' current positions rather than a copy of their starting ones.
    /// </summary>
    [Space(10)]
    private Transform[] ButtonsPos;
    /// <summary>
    /// One button per structure, in the same index order as BuildedKey suffixes and
    /// currentBuildingIndex; each has a child Slider that is shown while its build runs.
    /// </summary>
    [SerializeField]
    private GameObject[] BuildProgressButtons;
    [SerializeField]
    private GameObject[] BoostButtons;

    [SerializeField]
    private GameObject BoostCrystalButton;
    [SerializeField]
    private GameObject BoostADSButton;

    /// <summary>
    /// Divisor for minutes in the mm:ss timer text.
    /// </summary>
    private const int secInMinute = 60;

    /// <summary>
    /// Shows the crystal price for a boost followed by the name of its first inspector icon, or
    /// FREE when boostPreviewIndex is 1.
    /// </summary>
    [SerializeField]
    private TextPic CRYSTALS_text;
    // index (window) of timer in Timers array
    public int currentBuildingIndex;
    /// <summary>
    /// The single build in progress, or null when none is running; Build disables every build
    /// button, so only one build is started at a time through the UI.
    /// </summary>
    private Crafting_.Item ItemInProcess;

    [Space(10), SerializeField]
    private Modification_.ResoursesImagesAndText[] ResoursesImagesAndText;

    [Space(10), SerializeField]
    private Text BuildPreviewNameText;
    [SerializeField]
    private Text BuildPreviewDecscriptionText;

    /// <summary>
    /// Multiplier applied to each one-second tick in BuildingProgress; with boostCoefficient and
    /// boostDefault both 1, EnableBoost and DisableBoost keep the countdown at one second per real
    /// second.
    /// </summary>
    private float boost = 1f;
    private float boostDefault = 1f;
    private float boostCoefficient = 1f;

    /// <summary>
    /// Seconds that one ad boost passes to DecimationTime.
    /// </summary>
    private int decimSeconds_ADS = 300;
    /// <summary>
    /// Crystal price per whole remaining minute: with 754 seconds left, minutes is 12 and the price
    /// is 24.
    /// </summary>
    private int crystalsOnMinute = 2;

    /// <summary>
    /// When this is 1, the boost preview shows FREE and the per-second crystal price check in
    /// BuildingProgress is skipped.
    /// </summary>
    private int boostPreviewIndex = 1;

    Color redColor = Color.red;
    Color greenColor = Color.green;
    Color whiteColor = Color.white;

    #region Save
    /// <summary>
    /// Base names only; UpdateKeys adds the manager type, and BuildedKey also gets a window index
    /// appended when used, giving one built flag per structure.
    /// </summary>
    private string DateTimeSaveKey = "BuildingDataTime";
    private string ProcessSaveKey = "ItemsInProcessBuilding";
    private string BoostSaveKey = "BuildingBoosted";
    private string CurrentBuildingIndexKey = "CurrentBuildingIndex";
    private string BuildedKey = "Builded";

    /// <summary>
    /// Separates the year, month, day, hour, minute and second fields of the saved time.
    /// </summary>
    private char separateSign = ';';
    #endregion

    private bool PushAvailable = true;

    /// <summary>
    /// UpdateKeys must run here, before Start calls LoadProgress, so every PlayerPrefs read uses
    /// the suffixed keys; running it a second time would add the suffix again.
    /// </summary>
    private void Awake()
    {
        UpdateKeys();

        // Stores transform references, so when BuildButtonsSort moves a button, the entry for that
        // index moves with it.
        ButtonsPos = new Transform[BuildProgressButtons.Length];
        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            ButtonsPos[i] = BuildProgressButtons[i].transform;
        }
        for (int i = 0; i < Timers.Length; i++)
        {
            // Clears the timers so no text shows before a build's first tick writes one.
            Timers[i].text = string.Empty;
        }
    }

    private void Start()
    {
        // Restores any saved build first, so the resource refresh sees which structures are built.
        LoadProgress();

        ResourcesWasChanged();
        // Repeats the refresh one second later so the lists also reflect resource values set after
        // this frame.
        Invoke("ResourcesWasChanged", 1f);
    }

    private void UpdateKeys()
    {
        // For example, the time key becomes "BuildingDataTime" followed by the enum name of
        // TypeForManager.
        DateTimeSaveKey += TypeForManager.ToString();
        ProcessSaveKey += TypeForManager.ToString();
        BoostSaveKey += TypeForManager.ToString();
        CurrentBuildingIndexKey += TypeForManager.ToString();
        BuildedKey += TypeForManager.ToString();
    }

    /// <summary>
    /// Hides the building window and both preview windows.
    /// </summary>
    public void CloseWindows()
    {
        WindowBuilding.SetActive(false);
        ButtonCloseBoostPreview();
        ButtonCloseBuildPreview();
    }

    public CampManager_.TypeForCampManager GetTypeForManager()
    {
        return TypeForManager;
    }

    public void Modificated(int level)
    {
        
    }

    public void OpenWindowDefault()
    { 
        ButtonBuilding();
    }

    /// <summary>
    /// Recomputes the requirement rows and build-button states for all three structures.
    /// </summary>
    public void ResourcesWasChanged()
    {
        Debug.Log("Call Delegate");
        CheckRequiredResources(GetBuildCraftTypes());
    }

    /// <summary>
    /// The CampManager button sprites are updated even when the window is already open; only an
    /// opening call asks CampManager to close the other windows first.
    /// </summary>
    public void ButtonBuilding()
    {
        CampManager.instance.LeftButtonChangeSprite(TypeForManager, true);
        CampManager.instance.RigthButtonChangeSprite(TypeForManager, false);
        if (WindowBuilding.activeInHierarchy == true)
        {
            return;
        }
        CampManager.instance.CloseWindows(TypeForManager, true);
        WindowBuilding.SetActive(true);
    }


    /// <summary>
    /// Needs a non-null ItemInProcess; it copies the current boost into the item and locks the
    /// boost button for currentBuildingIndex with its localized label.
    /// </summary>
    public void ButtonBoostBuildProgress()
    {
        EnableBoost();

        ItemInProcess._boost = boost;

        BoostButtons[currentBuildingIndex].GetComponent<Button>().interactable = false;
        BoostButtons[currentBuildingIndex].GetComponentInChildren<Text>(true).text = Localizator.GetTextValue("Camp.Storage.Acelerate.2");
    }

    /// <summary>
    /// Re-enables both boost buttons each time the preview opens, because CheckCrystalCountForBoost
    /// can only disable the crystal button, not enable it.
    /// </summary>
    public void ButtonOpenBoostPreview(int i)
    {
        BoostCrystalButton.GetComponent<Button>().interactable = true;
        BoostADSButton.GetComponent<Button>().interactable = true;

        boostPreviewIndex = i;
        // Reads ItemInProcess.craftTime, so the preview only works while a build is running.
        CheckCrystalCountForBoost();
        WindowBoostPreview.SetActive(true);
    }

    public void ButtonCloseBoostPreview()
    {
        WindowBoostPreview.SetActive(false);
    }

    public void ButtonOpenBuildPreview(int i)
    {
        // Build later reads this index, so the preview for a structure has to be opened before
        // that structure is built.
        currentBuildingIndex = i;

        ChangeDecriptionAndName();

        WindowBuildPreview.SetActive(true);
    }

    public void ButtonCloseBuildPreview()
    {
        WindowBuildPreview.SetActive(false);
    }

    // when push boost
    public void ButtonBoostCraftProgress_ADS()
    {
        PushAvailable = false;
        // Takes decimSeconds_ADS off the remaining time, then the notification is rescheduled with
        // the shorter time.
        ItemInProcess.DecimationTime(decimSeconds_ADS);
        WindowBoostPreview.SetActive(false);
        UnityAds.ShowAd(9);
        PushNotify();
    }
    public void ButtonBoostCraftProgress_Crystals()
    {
        // Minutes are truncated: for craftTime 754, minutes is 12, 24 crystals are taken and
        // DecimationTime is given 720 seconds.
        int minutes = (int)(ItemInProcess.craftTime / 60);

        int crystalCountToPay = minutes * crystalsOnMinute;
        // The balance is not checked here; this relies on CheckCrystalCountForBoost having
        // disabled the button when crystals were short.
        PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, crystalCountToPay);

        ItemInProcess.DecimationTime(minutes * 60);
        // A remainder under a minute cannot be bought by the minute, so it is set to zero.
        if (ItemInProcess.craftTime < 60)
        {
            ItemInProcess.craftTime -= ItemInProcess.craftTime;
        }
        PushNotify();
		
        WindowBoostPreview.SetActive(false);
    }

    private Crafting_.CraftType[] GetBuildCraftTypes()
    {
        // The order matches window indices 0 to 2, so position i here is also the button and
        // BuildedKey index used in CheckRequiredResources.
        Crafting_.CraftType[] craftTypes = new Crafting_.CraftType[3];
        craftTypes[0] = Crafting_.CraftType.Bonfire;
        craftTypes[1] = Crafting_.CraftType.Canopy;
        craftTypes[2] = Crafting_.CraftType.Abatis;
        return craftTypes;
    }

    //Check if required Resources in list
    // Null => no required resources
    private void CheckRequiredResources(Crafting_.CraftType[] craftTypes)
    {
        for (int i = 0; i < craftTypes.Length; i++)
        {
            // The row is chosen by craft type, while i is used as the window index for the built
            // flag and the build button.
            Modification_.ResoursesImagesAndText resoursesImagesAndText = GetConcreteResoursesImagesAndText(craftTypes[i]);
            Image[] image_requiredResourcesList = resoursesImagesAndText.GetResoursesImages();
            Text[] text_requiredResourcesList = resoursesImagesAndText.GetResoursesText();

            // One count slot per UI image; CampManager fills the counts through the ref parameter,
            // and the loop below logs them before they are filled.
            int[] CountArray = new int[resoursesImagesAndText.GetResoursesImages().Length];
            for (int h = 0; h < CountArray.Length; h++)
            {
                Debug.Log("count " + CountArray[h]);
            }
            // arr lists the required resource types, and CountArray holds the amount needed for
            // each, matched by index.
            PersonResources.AvailibleResources[] arr =
                CampManager.instance.GetArrayOfRequiredResources(craftTypes[i], ref CountArray);

            // Counts the requirements the player already meets.
            int TrueCountArray = 0;
            for (int x = 0; x < CountArray.Length; x++)
            {
                // Every slot is shown first and then hidden again when it has no matching
                // requirement.
                image_requiredResourcesList[x].gameObject.SetActive(true);
                text_requiredResourcesList[x].gameObject.SetActive(true);
                if (x < arr.Length)
                {
                    image_requiredResourcesList[x].sprite = CampManager.instance.GetResourcesSprites(arr[x]);
                    text_requiredResourcesList[x].text = CountArray[x].ToString();

                    // A requirement counts as met when the player's stock is at least the required
                    // amount.
                    if (arr != null && PersonResources.GetResource(arr[x]) >= CountArray[x])
                    {
                        TrueCountArray++;
                    }
                }
                else
                {
                    image_requiredResourcesList[x].gameObject.SetActive(false);
                    text_requiredResourcesList[x].gameObject.SetActive(false);

                }
                    // A structure that is already built has its whole row hidden, which overrides
                    // the slot visibility set above.
                    if (PlayerPrefs.GetInt(BuildedKey + i, 0) != 0)
                    {
                        HideRequiredResourcesList(i);
                    }
            }
            // The button is enabled only when every requirement is met and the structure is not
            // built; for example, with 2 of 3 met it is disabled.
            if (TrueCountArray == arr.Length)
            {
                Debug.Log(PlayerPrefs.GetInt(BuildedKey + i, 0));
                if (PlayerPrefs.GetInt(BuildedKey + i, 0) == 0)
                {
                    BuildProgressButtons[i].GetComponent<Button>().interactable = true;
                }
            }
            else if (arr != null)
            {
                BuildProgressButtons[i].GetComponent<Button>().interactable = false;
            }
            TrueCountArray = 0;
        }
    }

    /// <summary>
    /// Returns the resource list of the first entry matching craftType, or null when no entry
    /// matches.
    /// </summary>
    private Crafting_.RequiredResources.Resource[] GetConcreteRequiredResources(Crafting_.CraftType craftType)
    {
        Crafting_.RequiredResources.Resource[] concreteReqResources = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] allReqResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < allReqResources.Length; i++)
        {
            if (allReqResources[i].GetCraftType() == craftType)
            {
                concreteReqResources = allReqResources[i].GetRequiredResources();
                return concreteReqResources;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps each craft type to its row 0 to 2; any other type gives null.
    /// </summary>
    private Modification_.ResoursesImagesAndText GetConcreteResoursesImagesAndText(Crafting_.CraftType craftType)
    {
        switch (craftType)
        {
            case Crafting_.CraftType.Bonfire:
                return ResoursesImagesAndText[0];
            case Crafting_.CraftType.Canopy:
                return ResoursesImagesAndText[1];
            case Crafting_.CraftType.Abatis:
                return ResoursesImagesAndText[2];
            default:
                return null;
        }
    }
    /// <summary>
    /// Takes the required resources from the player; if several entries match, the last one wins,
    /// and if none match, the empty array means nothing is taken.
    /// </summary>
    private void GrabResoucesForCraft(Crafting_.CraftType craftType)
    {
        Crafting_.RequiredResources.Resource[] concreteReqResources = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] allReqResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < allReqResources.Length; i++)
        {
            if (allReqResources[i].GetCraftType() == craftType)
            {
                concreteReqResources = allReqResources[i].GetRequiredResources();
            }
        }
        for (int i = 0; i < concreteReqResources.Length; i++)
        {
            PersonResources.DecResource(concreteReqResources[i].GetResourceType(), concreteReqResources[i].GetCount());
        }
    }
    /// <summary>
    /// Hides every slot in a row; the text array must be at least as long as the image array.
    /// </summary>
    private void HideRequiredResourcesList(int index)
    {
        Image[] image_requiredResourcesList = ResoursesImagesAndText[index].GetResoursesImages();
        Text[] text_requiredResourcesList = ResoursesImagesAndText[index].GetResoursesText();

        for (int i = 0; i < image_requiredResourcesList.Length; i++)
        {
            image_requiredResourcesList[i].gameObject.SetActive(false);
            text_requiredResourcesList[i].gameObject.SetActive(false);
        }
    }

    //Set Name and Decsription text when click upgrade Button
    private void ChangeDecriptionAndName()
    {
        // Indices outside 0 to 2 leave the preview texts unchanged.
        switch (currentBuildingIndex)
        {
            case 0:
                BuildPreviewNameText.text = Localizator.GetTextValue("Camp.Build.Bonfire");
                BuildPreviewDecscriptionText.text = Localizator.GetTextValue("Build.Description.Bonfire");
                break;
            case 1:
                BuildPreviewNameText.text = Localizator.GetTextValue("Camp.Build.Canopy");
                BuildPreviewDecscriptionText.text = Localizator.GetTextValue("Build.Description.Canopy");
                break;
            case 2:
                BuildPreviewNameText.text = Localizator.GetTextValue("Camp.Build.Abatis");
                BuildPreviewDecscriptionText.text = Localizator.GetTextValue("Build.Description.Abatis");
                break;
            default:
                break;
        }
    }

    private void EnableBoost()
    {
        boost = boostCoefficient;
    }

    private void DisableBoost()
    {
        boost = boostDefault;
    }

    private void CheckCrystalCountForBoost()
    {
        // The button is disabled when crystals are short or less than a minute remains, since the
        // price would then be zero.
        int minutes = (int)(ItemInProcess.craftTime / 60);
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) < (crystalsOnMinute * minutes) || ItemInProcess.craftTime < 60)
        {
            BoostCrystalButton.GetComponent<Button>().interactable = false;
        }
        // The displayed price is clamped to the range 0 to 1000.
        CRYSTALS_text.text = (Mathf.Clamp(crystalsOnMinute * minutes, 0, 1000)).ToString() + " " + CRYSTALS_text.inspectorIconList[0].name;
        if (boostPreviewIndex.Equals(1))
        {
            CRYSTALS_text.text = "FREE";
        }
    }

    /// <summary>
    /// Starts a new build of currentBuildingIndex. The steps run in order: lock all buttons, show
    /// the boost button and slider, create the item, start the countdown, take the resources and
    /// schedule the notification.
    /// </summary>
    public void Build()
    {
        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            BuildProgressButtons[i].GetComponent<Button>().interactable = false;
        }

        BoostButtons[currentBuildingIndex].SetActive(true);

        Slider slider = BuildProgressButtons[currentBuildingIndex].GetComponentInChildren<Slider>(true);
        slider.gameObject.SetActive(true);

        // The numeric value of the CraftTime member is used as the build time in seconds.
        int craftTimeInSec = (int)GetItemCraftTime(GetCraftType(currentBuildingIndex));
        ItemInProcess = new Crafting_.Item(currentBuildingIndex, GetCraftType(currentBuildingIndex), (int)craftTimeInSec, slider);
        StartCoroutine(BuildingProgress(ItemInProcess));
        GrabResoucesForCraft(GetCraftType(currentBuildingIndex));

        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            BuildProgressButtons[i].GetComponent<Button>().interactable = false;
        }
        PushNotify();
    }

    /// <summary>
    /// Restores a saved build from LoadProgress; the Item constructor receives the saved string and
    /// the seconds passed since the last save.
    /// </summary>
    public void Build(string saveData)
    {
        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            BuildProgressButtons[i].GetComponent<Button>().interactable = false;
        }

        Slider slider = BuildProgressButtons[currentBuildingIndex].GetComponentInChildren<Slider>(true);
        slider.gameObject.SetActive(true);

        int secondToSubtract = GetSecondSinceLastSession();
        Procedures_Bribezo.Print.EditorLog("Subtract data time: " + secondToSubtract + " sec", LogSpam, ToString());

        ItemInProcess = new Crafting_.Item(currentBuildingIndex, saveData, slider, secondToSubtract);
        StartCoroutine(BuildingProgress(ItemInProcess));

        // In both branches the boost button is shown; if the saved boost differs from the default,
        // the boost is applied again, which also locks that button.
        if (ItemInProcess._boost == boostDefault)
        {
            BoostButtons[ItemInProcess.windowIndex].SetActive(true);
        }
        else
        {
            BoostButtons[ItemInProcess.windowIndex].SetActive(true);
            ButtonBoostBuildProgress();
        }

        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            BuildProgressButtons[i].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Index to craft type; out-of-range indices fall back to Bonfire.
    /// </summary>
    private Crafting_.CraftType GetCraftType(int i)
    {
        switch (i)
        {
            case 0:
                return Crafting_.CraftType.Bonfire;
            case 1:
                return Crafting_.CraftType.Canopy;
            case 2:
                return Crafting_.CraftType.Abatis;
            default:
                return Crafting_.CraftType.Bonfire;
        }
    }

    /// <summary>
    /// Unmatched types fall back to the _5min duration.
    /// </summary>
    private Crafting_.CraftTime GetItemCraftTime(Crafting_.CraftType itemType)
    {
        switch (itemType)
        {
            case Crafting_.CraftType.Bonfire:               
                return Crafting_.CraftTime._5min;
            case Crafting_.CraftType.Abatis:             
                return Crafting_.CraftTime._30min;
            case Crafting_.CraftType.Canopy:                
                return Crafting_.CraftTime._15min;
            default:              
                return Crafting_.CraftTime._5min;
        }
    }

    /// <summary>
    /// Each pass shows the whole seconds left, then waits one real-time second, unaffected by
    /// Time.timeScale, and subtracts step times the item's boost. For example, 300 seconds at boost
    /// 1 take 300 passes.
    /// </summary>
    private System.Collections.IEnumerator BuildingProgress(Crafting_.Item item)
    {
        int step = 1;
        while (item._craftTime > 0)
        {
            SecondsToClockFormat((int)item._craftTime, item.windowIndex);
            yield return new WaitForSecondsRealtime(step);
            item._craftTime -= step * item._boost;
            if (!boostPreviewIndex.Equals(1))
            {
                // Rechecks the crystal price every tick, since it drops as the minutes left go
                // down.
                CheckCrystalCountForBoost();
            }
        }
        if (item._craftTime <= 0.0f)
        {
            BuildingIsDone(item);
        }
    }

    /// <summary>
    /// Completes a build. It resets the saved boost and clears the saved process. Setting
    /// ItemInProcess to null makes PushNotify and SaveProgress skip it. It reports the task, marks
    /// the structure built and unlocks its camp button. Then it hides and re-sorts the buttons and
    /// refreshes their states.
    /// </summary>
    private void BuildingIsDone(Crafting_.Item item)
    {
        PlayerPrefs.SetFloat(BoostSaveKey, boostDefault);
        DisableBoost();
        PlayerPrefs.DeleteKey(ProcessSaveKey);

        ItemInProcess = null;

        GameObject childBuildingButton = BuildProgressButtons[item.windowIndex];
        childBuildingButton.GetComponentInChildren<Slider>(true).gameObject.SetActive(false);
        Timers[item.windowIndex].text = string.Empty;
        switch (item.windowIndex)
        {
            case 0:                
                Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, Localizator.GetTextValue("Tasks.Name.3"));
                break;
            case 1:               
                Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Canopy, Localizator.GetTextValue("Tasks.Name.1"));
                break;
            case 2:                
                Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Abatis, Localizator.GetTextValue("Tasks.Name.11"));
                break;
        }

        BoostButtons[item.windowIndex].SetActive(false);
        HideRequiredResourcesList(item.windowIndex);
        // The built flag is what LoadProgress, CheckRequiredResources and BuildButtonsSort read on
        // later runs.
        PlayerPrefs.SetInt(BuildedKey + item.windowIndex, 1);
        OpenCampButton(item.GetItemType());
        childBuildingButton.SetActive(false);

        BuildButtonsSort();
        // Unbuilt buttons are enabled here, and CheckRequiredResources then disables any whose
        // resources are still short.
        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
            if (PlayerPrefs.GetInt(BuildedKey + i, 0) == 0)
            {
                BuildProgressButtons[i].GetComponent<Button>().interactable = true;
            }
            else
            {
                BuildProgressButtons[i].GetComponent<Button>().interactable = false;
            }
        }
        CheckRequiredResources(GetBuildCraftTypes());
    }

    /// <summary>
    /// The Canopy craft type unlocks the Storage camp button.
    /// </summary>
    public void OpenCampButton(Crafting_.CraftType Type)
    {
        switch (Type)
        {
            case Crafting_.CraftType.Bonfire:
                CampManager.instance.OpenCampButton(CampManager_.TypeForCampManager.Bonfire);
                break;
            case Crafting_.CraftType.Canopy:
                CampManager.instance.OpenCampButton(CampManager_.TypeForCampManager.Storage);
                break;
            case Crafting_.CraftType.Abatis:
                CampManager.instance.OpenCampButton(CampManager_.TypeForCampManager.Abatis);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves unbuilt buttons into the gaps left by built ones. If only 1 is built, button 2 takes
    /// slot 0 and button 0 takes slot 1. If 0 is built and 2 is not, button 2 takes slot 1. If 2 is
    /// built and 0 is not, button 0 takes slot 1.
    /// </summary>
    private void BuildButtonsSort()
    {
        int zero = 0;
        int first = 1;
        int second = 2;
        int dummy_int = 0;
        if (PlayerPrefs.GetInt(BuildedKey + first, dummy_int) != dummy_int
            && PlayerPrefs.GetInt(BuildedKey + second, dummy_int) == dummy_int
            && PlayerPrefs.GetInt(BuildedKey + zero, dummy_int) == dummy_int)
        {
            // ButtonsPos holds the same transforms as the buttons, so button 0's position must be
            // read here before button 0 moves on the next line. Positions are current ones, so a
            // later sort reads already moved buttons.
            BuildProgressButtons[second].transform.position = ButtonsPos[zero].transform.position;
            BuildProgressButtons[zero].transform.position = ButtonsPos[first].transform.position;
        }
        else if (PlayerPrefs.GetInt(BuildedKey + zero, dummy_int) != dummy_int
           && PlayerPrefs.GetInt(BuildedKey + second, dummy_int) == dummy_int)
        {
            BuildProgressButtons[second].transform.position = ButtonsPos[first].transform.position;
        }
        else if (PlayerPrefs.GetInt(BuildedKey + second, dummy_int) != dummy_int
           && PlayerPrefs.GetInt(BuildedKey + zero, dummy_int) == dummy_int)
        {
            BuildProgressButtons[zero].transform.position = ButtonsPos[first].transform.position;
        }
    }

    /// <summary>
    /// 754 seconds gives "12:34"; minutes are not capped at 59, so 3725 seconds gives "62:05".
    /// </summary>
    private void SecondsToClockFormat(int seconds, int window)
    {
        int min = seconds / secInMinute;
        int secToMin = seconds % secInMinute;
        string minTwoClocks = min < 10 ? "0" + min.ToString() : min.ToString();
        string seconfTwoClocks = secToMin < 10 ? "0" + secToMin.ToString() : secToMin.ToString();
        Timers[window].text = minTwoClocks + ":" + seconfTwoClocks;
    }

    private void SaveProgress()
    {
        // The process is saved only while a build runs, but the time is saved on every call.
        if (ItemInProcess != null)
        {
            PlayerPrefs.SetInt(CurrentBuildingIndexKey, ItemInProcess.windowIndex);

            PlayerPrefs.SetString(ProcessSaveKey, ItemInProcess.GetSaveString());
            Procedures_Bribezo.Print.EditorLog("Save building progress data: " + ItemInProcess.GetSaveString(), LogSpam, ToString());
        }
        SaveDataTime();
    }

    private void LoadProgress()
    {
        int ZERO = 0;

        // Built structures have their row hidden and their button disabled and deactivated before
        // the remaining buttons are sorted.
        for (int i = 0; i < BuildProgressButtons.Length; i++)
        {
           int z = PlayerPrefs.GetInt(BuildedKey+i, ZERO);
            if (z != ZERO)
            {
                HideRequiredResourcesList(i);
                BuildProgressButtons[i].GetComponent<Button>().interactable = false;
                BuildProgressButtons[i].SetActive(false);
            }
        }
        BuildButtonsSort();

        // "clear" is the fallback meaning no build was saved.
        string saveData = PlayerPrefs.GetString(ProcessSaveKey, "clear");

        if (saveData.Equals("clear"))
        {
            return;
        }

        // The saved index is restored before Build(saveData), which reads currentBuildingIndex to
        // pick the slider and create the item.
        currentBuildingIndex = PlayerPrefs.GetInt(CurrentBuildingIndexKey, 0);
        Build(saveData);
        Procedures_Bribezo.Print.EditorLog("Load building progress data: " + saveData, LogSpam, ToString());
        // Deletes the key made of ProcessSaveKey plus the index; ProcessSaveKey itself stays until
        // BuildingIsDone deletes it or SaveProgress overwrites it.
        PlayerPrefs.DeleteKey(ProcessSaveKey + currentBuildingIndex);
    }

    /// <summary>
    /// Save time in string variable
    /// </summary>
    private void SaveDataTime()
    {
        // Uses local time, so a change to the device clock changes the elapsed time computed
        // later.
        System.DateTime rightNow = System.DateTime.Now;

        // Fields are written without zero padding in year, month, day, hour, minute, second order,
        // which is the order GetSecondSinceLastSession parses them back in.
        string curDT = rightNow.Year.ToString() + separateSign +
            rightNow.Month.ToString() + separateSign +
            rightNow.Day + separateSign +
            rightNow.Hour + separateSign +
            rightNow.Minute + separateSign +
            rightNow.Second;

        PlayerPrefs.SetString(DateTimeSaveKey, curDT);
        Procedures_Bribezo.Print.EditorLog("Save modification data time: " + curDT, LogSpam, ToString());
    }

    /// <summary>
    /// Check is there for data time of last session
    /// </summary>
    /// <returns> seconds since last saving</returns>
    private int GetSecondSinceLastSession()
    {
        string dateTime = PlayerPrefs.GetString(DateTimeSaveKey, "clear");

        // With no saved time, nothing is subtracted from the restored build.
        if (dateTime.Equals("clear"))
        {
            return 0;
        }

        char[] separator = { separateSign };
        string[] dt_arr = dateTime.Split(separator);

        int year = System.Convert.ToInt32(dt_arr[0]);
        int month = System.Convert.ToInt32(dt_arr[1]);
        int day = System.Convert.ToInt32(dt_arr[2]);
        int hour = System.Convert.ToInt32(dt_arr[3]);
        int minute = System.Convert.ToInt32(dt_arr[4]);
        int second = System.Convert.ToInt32(dt_arr[5]);
        System.DateTime lastDT = new System.DateTime(year, month, day, hour, minute, second);

        Procedures_Bribezo.Print.EditorLog("Loaded data time: " + lastDT.ToString(), LogSpam, ToString());
        Procedures_Bribezo.Print.EditorLog("Current data time: " + System.DateTime.Now.ToString(), LogSpam, ToString());

        // The fractional part is dropped; the result is negative if the saved time is later than
        // now.
        return (int)(System.DateTime.Now.Subtract(lastDT)).TotalSeconds;
    }

    private void OnDestroy()
    {
        SaveProgress();
    }

    /// <summary>
    /// Schedules a notification with the remaining build time and a text key chosen by window
    /// index; it does nothing when no build is running or the index is outside 0 to 2.
    /// </summary>
    public void PushNotify()
    {
        
        Debug.Log("Call Push");
        Debug.Log(ItemInProcess?._craftTime);

        if (ItemInProcess == null)
        {
            Debug.Log("PushNotify Return");
            return;
        }
        Debug.Log("PushNotify noReturn");

        switch (ItemInProcess.windowIndex)
        {
            case 0:
                Debug.Log("Building Call Bonfire");
                ManagerNotify.BuildPostNotifiaction((float)ItemInProcess._craftTime, "ManagerNotify.PushText.Build.Bonfire");
                break;
            case 1:
                ManagerNotify.BuildPostNotifiaction((float)ItemInProcess._craftTime, "ManagerNotify.PushText.Build.Canopy");
                break;
            case 2:
                Debug.Log("Building Call Abatis");
                ManagerNotify.BuildPostNotifiaction((float)ItemInProcess._craftTime, "ManagerNotify.PushText.Build.Abatis");
                break;
            default:
                break;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        // Saves only when the app pauses, not when it resumes.
        if (pause)
        {
            SaveProgress();
        }
    }

    private void OnApplicationQuit()
    {
        SaveProgress();
    }
}
