/*
 * Runs a timed crafting station for one camp manager type. The player opens an item's preview,
 * which shows its required resources and craft time. CraftItem then claims a free, unlocked craft
 * slot, deducts the resources and starts a coroutine that counts the slot's timer down once per
 * real-time second. When a countdown reaches zero, the item leaves ItemsInProcess, is granted
 * through PersonResources (an axe also goes to BoostsKeeper) and is reported to Tasks. On destroy,
 * running items and a timestamp are written to PlayerPrefs; Start reloads them and subtracts the
 * seconds elapsed since that timestamp. Awake must precede Start because it suffixes the save keys
 * and reads which slots are unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;
using System;

using UnityEngine.UI;
using Firebase.Analytics;

public class Crafting : MonoBehaviour, ICampManager
{
    [SerializeField]
    private bool LogSpam;
    [Space(10)]
    [SerializeField]
    private CampManager_.TypeForCampManager TypeForManager;

    [Space(30)]
    [SerializeField]
    private GameObject WindowCrafting;

    [SerializeField]
    private GameObject WindowBoostPreview;
    [SerializeField]
    private GameObject WindowCraftPreview;

    [Space(10)]
    [SerializeField]
    private Text[] Timers;

    /// <summary>
    /// Filled at runtime in Awake from the scroll content's children, inactive ones included; its
    /// length also bounds which CraftType indices CheckPossibilityToCraft will colour or accept.
    /// </summary>
    private Button[] ContentButtons;
    /// <summary>
    /// Parallel to ContentButtons, holding the number parsed from each button's GameObject name in
    /// Awake.
    /// </summary>
    private int[] index_ContentButtons;

    [Space(3)]
    [SerializeField]
    private Image[] ContentImages;
    /// <summary>
    /// CraftType index of the last item opened in the craft preview; CraftItem crafts this value,
    /// so ButtonOpenCraftPreview has to run before the Craft button is pressed.
    /// </summary>
    private int itemSelected;

    /// <summary>
    /// One unlock flag per craft slot, same length as InformationProgressButtons; a slot can only
    /// be claimed when its flag is true.
    /// </summary>
    private bool[] CraftPointsIsActive;

    [Space(10)]
    [SerializeField]
    private GameObject[] ClosedCraftPointImage;
    [SerializeField]
    private GameObject[] InformationProgressButtons;
    /// <summary>
    /// Items currently counting down, at most one per slot; boost methods find the item of the open
    /// boost preview by comparing windowIndex with currentInfo.
    /// </summary>
    private List<Crafting_.Item> ItemsInProcess;

    [SerializeField]
    private Text craftTimeOnPreview;

    [SerializeField]
    private Button CraftButton;
    [SerializeField]
    private Image ItemSelectedImage;
    [SerializeField]
    private Image[] ResoursesImages;
    [SerializeField]
    private Text[] ResoursesText;

    [SerializeField]
    [Space(10)]
    private Text[] ItemNames = new Text[2];
    [SerializeField]
    private Text[] ItemDescriptions = new Text[2];

    [SerializeField]
    private GameObject BoostCrystalButton;
    [SerializeField]
    private GameObject BoostADSButton;

    /// <summary>
    /// The coroutine subtracts step * _boost seconds per real second, so 1 means normal speed;
    /// EnableBoost copies boostCoefficient here and into the item, and a coefficient of 2 would
    /// halve the remaining wall-clock time.
    /// </summary>
    private float boost = 1;
    private float boostDefault = 1;
    private float boostCoefficient = 1;
    /// <summary>
    /// Seconds removed from a running craft by the ad boost through DecimationTime.
    /// </summary>
    private int decimSeconds_ADS = 300;

    private const int secInMinute = 60;
    /// <summary>
    /// Crystal price per whole minute of remaining craft time, e.g. 7 min 30 s left costs 7 * 2 =
    /// 14 crystals.
    /// </summary>
    private int crystalsOnMinute = 2;

    /// <summary>
    /// Slot index whose boost preview is open; set in ButtonOpenBoostPreview and read by all boost
    /// buttons and by CheckCrystalCountForBoost.
    /// </summary>
    private int currentInfo;
    [SerializeField]
    private TextPic CRYSTALS_text;

    /// <summary>
    /// UpdateKeys appends TypeForManager to these bases once; ProcessSaveKey and OpenedPointSaveKey
    /// additionally get a slot index appended where they are used, e.g. base + type + "2" for slot
    /// 2.
    /// </summary>
    private string ProcessSaveKey = "ItemsInProcessCraft";
    private string OpenedPointSaveKey = "OpenedCraftPointWindow";
    private string DateTimeSaveKey = "CraftDataTime";
    private string BoostSaveKey = "ModificationBoosted";
    /// <summary>
    /// Separates the six timestamp fields written by SaveDataTime and split again by
    /// GetSecondSinceLastSession.
    /// </summary>
    private char separateSign = ';';

    private Color redColor = Color.red;
    private Color greenColor = Color.green;
    private Color whiteColor = Color.white;

    // Использую Awake для инициализации, чтобы задать значения ключам до вызова Load/Save функций из других объектов
    private void Awake()
    {
        // UpdateKeys appends rather than assigns, so it must run exactly once per instance; a
        // second call would double the suffix and miss every saved entry.
        UpdateKeys();

        // Capacity equals the slot count because each slot holds at most one running item.
        ItemsInProcess = new List<Crafting_.Item>(InformationProgressButtons.Length);

        ScrollRect scrollRect = WindowCrafting.GetComponentInChildren<ScrollRect>();
        ContentButtons = scrollRect.content.GetComponentsInChildren<Button>(true); //true - чтобы нашло неактивные кнопки тоже
        index_ContentButtons = new int[ContentButtons.Length];
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            // GetKeyFrom__ContentButtonName trims the name; Convert.ToInt32 throws a
            // FormatException if what remains is not an integer, so every button under the scroll
            // content needs a name of that shape.
            index_ContentButtons[i] = Convert.ToInt32(GetKeyFrom__ContentButtonName(ContentButtons[i].gameObject.name)); // Как и названия контентов
        }

        for (int i = 0; i < InformationProgressButtons.Length; i++)
        {
            // Every slot starts hidden, i.e. free; LoadProgress in Start reactivates the ones it
            // restores.
            InformationProgressButtons[i].SetActive(false);
        }

        CraftPointsIsActive = new bool[InformationProgressButtons.Length];
        CraftPointsIsActive[0] = true;
        
        for (int i = 1; i < CraftPointsIsActive.Length; i++) // Сразу скипаем нулевой индекс, он всегда True
        {
            // Only the exact string "true" unlocks a slot, and a missing key reads as "false";
            // ClosedCraftPointImage must have at least as many entries as
            // InformationProgressButtons.
            if (PlayerPrefs.GetString(OpenedPointSaveKey + i, "false") == "true") CraftPointsIsActive[i] = true;
            else CraftPointsIsActive[i] = false;

            ClosedCraftPointImage[i].SetActive(!CraftPointsIsActive[i]);
        }
    }

    // Загружаем данные после инициализации обьекта
    private void Start()
    {
        Debug.Log("Start " + gameObject.name);

        // Restored items reclaim slots and timers but do not deduct resources again, since
        // GrabResoucesForCraft is called only from the button-driven CraftItem.
        LoadProgress();

        // Recolours every item icon once after loading so it matches the resources the player
        // holds now.
        ResourcesWasChanged();
    }

    private void UpdateKeys()
    {
        // Example: a base of "CraftDataTime" becomes "CraftDataTime" followed by the enum name of
        // TypeForManager.
        ProcessSaveKey += TypeForManager.ToString();
        OpenedPointSaveKey += TypeForManager.ToString();
        DateTimeSaveKey += TypeForManager.ToString();
        BoostSaveKey += TypeForManager.ToString();
    }

    /// <summary>
    /// Delivers a finished craft: the CraftType is mapped to a person resource and added to the
    /// inventory, with axes also counted in BoostsKeeper, then task progress is reported.
    /// </summary>
    private void AddCraftedTo(Crafting_.CraftType itemType)
    {
        // Sentinel both adapters return when a CraftType has no mapping, so comparing against it
        // tells which kind of result the type produces.
        int defaultValue = 100000;

        PersonResources.AvailibleResources personResource = CraftTypeAdapter_ForItem(itemType, defaultValue);
        BuildingsState.Buildings campStorageItem = CraftTypeAdapter_ForBuilding(itemType, defaultValue);

        if (personResource != (PersonResources.AvailibleResources)defaultValue)
        {
            PersonResources.AddItem(personResource, 1);
            Debug.Log("Крафтит " + personResource);
            Firebase.Analytics.FirebaseAnalytics.LogEvent("Крафт", "Что крафтит игрок:", personResource.ToString());
            // An axe is also tracked in BoostsKeeper: every stored Axe entry has its Count raised
            // by one, and only when none exists is a new entry added with Count 1 and Defence 3.
            if (personResource == PersonResources.AvailibleResources.Axe)
            {
                bool axeInStore = false;
                if (BoostsKeeper.BoostsStore != null)
                {
                    for (int i = 0; i < BoostsKeeper.BoostsStore.Count; i++)
                    {
                        if (BoostsKeeper.BoostsStore[i].Type == PersonResources.AvailibleResources.Axe)
                        {
                            axeInStore = true;
                            // The entry is read into a local, changed and written back at index i,
                            // so the update reaches the list whether Boosts is a struct or a
                            // class.
                            BoostsKeeper.Boosts newBoost = BoostsKeeper.BoostsStore[i];
                            newBoost.Count++;
                            BoostsKeeper.BoostsStore[i] = newBoost;
                        }
                    }
                }
                if (!axeInStore)
                {
                    BoostsKeeper.AddBoost(new BoostsKeeper.Boosts()
                    {
                        Count = 1,
                        Type = PersonResources.AvailibleResources.Axe,
                        Defence = 3
                    });
                }
            }
        }
        else if (campStorageItem != (BuildingsState.Buildings)defaultValue)
        {
        }

        // Для заданий, временная конструкция.
        switch (personResource)
        {
            case PersonResources.AvailibleResources.Axe:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Axe, Localizator.GetTextValue("Tasks.Name.7"));
                break;
            case PersonResources.AvailibleResources.Torch:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Torch, Localizator.GetTextValue("Tasks.Name.14"));
                break;
            case PersonResources.AvailibleResources.Lance:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Lance, Localizator.GetTextValue("Tasks.Name.14"));
                break;
            case PersonResources.AvailibleResources.Bondage:
                break;
            case PersonResources.AvailibleResources.Antidot:
                break;
            case PersonResources.AvailibleResources.FruitDrink:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.FruitDrink, Localizator.GetTextValue("Tasks.Name.13"));
                break;
            case PersonResources.AvailibleResources.RawFish:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.RawFish, string.Empty);
                break;
            case PersonResources.AvailibleResources.RawMeat:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.RawMeat, string.Empty);
                break;
            case PersonResources.AvailibleResources.Harpoon:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Harpoon, string.Empty);
                break;
            case PersonResources.AvailibleResources.Snares:
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Snares, string.Empty);
                break;
        }
    }

    // Вызывается в Start()
    private void CheckPossibilityToCraft(Crafting_.CraftType craftType)
    {
        Crafting_.RequiredResources.Resource[] resource = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] requiredResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < requiredResources.Length; i++) // Пробегаемся по массиву необходимых ресурсов
        {
            if (requiredResources[i].GetCraftType() == craftType) // Если нужного нам предмета
            {
                resource = requiredResources[i].GetRequiredResources(); //То получаем массив ресурсов, которые ему нужны
            }
        }

        bool containsAllResources = false;

        for (int i = 0; i < resource.Length; i++)
        {
            if (PersonResources.GetResource(resource[i].GetResourceType()) >= resource[i].GetCount())
            {
                containsAllResources = true;
            }
            else
            {
                containsAllResources = false;
                break;
            }
        }

        // Types whose index is at or beyond ContentButtons.Length are skipped, so the enum may
        // have more values than the list has buttons.
        if ((int)craftType >= ContentButtons.Length) return;

        ChangeButtonColor(craftType, containsAllResources);
    }
    /// <summary>
    /// Same test as the overload above, but returns the result instead of colouring; it gates
    /// CraftButton in the preview and after each craft.
    /// </summary>
    private bool CheckPossibilityToCraft(int index)
    {
        Crafting_.CraftType craftType = (Crafting_.CraftType)index;

        Crafting_.RequiredResources.Resource[] resource = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] requiredResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < requiredResources.Length; i++) // Пробегаемся по массиву необходимых ресурсов
        {
            if (requiredResources[i].GetCraftType() == craftType) // Если нужного нам предмета
            {
                resource = requiredResources[i].GetRequiredResources(); //То получаем массив ресурсов, которые ему нужны
            }
        }

        bool containsAllResources = false;

        for (int i = 0; i < resource.Length; i++)
        {
            if (PersonResources.GetResource(resource[i].GetResourceType()) >= resource[i].GetCount())
            {
                containsAllResources = true;
            }
            else
            {
                containsAllResources = false;
                break;
            }
        }

        if ((int)craftType >= ContentButtons.Length) return false;

        return containsAllResources;
    }

    /// <summary>
    /// Sets the icon at index (int)craftType to the normal or grey sprite of its mapped resource;
    /// 1000 is only the fallback handed to the adapter for types without a resource mapping.
    /// </summary>
    private void ChangeButtonColor(Crafting_.CraftType craftType, bool AllResourceContains)
    {
        if (AllResourceContains)
        {
            Procedures_Bribezo.Print.EditorLog("All is Contains " + craftType.ToString(), LogSpam, this.ToString());
            if ((int)craftType >= 0 && (int)craftType < ContentImages.Length )
            {
                ContentImages[(int)craftType].sprite = CampManager.instance.GetResourcesSprites(CraftTypeAdapter_ForItem(craftType, 1000));
            }
        }
        else
        {
            if ((int)craftType >= 0 && (int)craftType < ContentImages.Length)
            {
                ContentImages[(int)craftType].sprite = CampManager.instance.GetResourcesSprites_Grey(CraftTypeAdapter_ForItem(craftType, 1000));
            }
        }
    }

    // Вызываем для уменьшения колва ресурсов после крафта
    private void GrabResoucesForCraft(Crafting_.CraftType craftType)
    {
        // Does no sufficiency check of its own; CraftItem relies on the preview having disabled
        // CraftButton when CheckPossibilityToCraft failed.
        Crafting_.RequiredResources.Resource[] resource = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] requiredResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < requiredResources.Length; i++) // Пробегаемся по массиву необходимых ресурсов
        {
            if (requiredResources[i].GetCraftType() == craftType) // Если нужного нам предмета
            {
                resource = requiredResources[i].GetRequiredResources(); //То получаем массив ресурсов, которые ему нужны
            }
        }

        for (int i = 0; i < resource.Length; i++) // Отнимаем нужные ресурсы
        {
            PersonResources.DecResource(resource[i].GetResourceType(), resource[i].GetCount());
        }
    }

    /// <summary>
    /// Unlike the other searches this returns the first matching entry, and null rather than an
    /// empty array when the type has no entry; ButtonOpenCraftPreview checks for that null.
    /// </summary>
    private Crafting_.RequiredResources.Resource[] GetConcreteRequiredResources(int index)
    {
        Crafting_.CraftType craftType = (Crafting_.CraftType)index;

        Crafting_.RequiredResources.Resource[] resource = new Crafting_.RequiredResources.Resource[0];
        Crafting_.RequiredResources[] requiredResources = CampManager.instance._CraftingRequiredResources;

        for (int i = 0; i < requiredResources.Length; i++) // Пробегаемся по массиву необходимых ресурсов
        {
            if (requiredResources[i].GetCraftType() == craftType) // Если нужного нам предмета
            {
                resource = requiredResources[i].GetRequiredResources(); //То получаем массив ресурсов, которые ему нужны
                return resource;
            }
        }
        return null;
    }

    public void ResourcesWasChanged()
    {
        // Casts each index 0..count-1 to CraftType, which matches every enum value only if the
        // values are contiguous from zero.
        int totalLenght = Enum.GetNames(typeof(Crafting_.CraftType)).Length;

        for (int i = 0; i < totalLenght; i++)
        {
            CheckPossibilityToCraft((Crafting_.CraftType)i);
        }
    }

    #region ICampManager

    public CampManager_.TypeForCampManager GetTypeForManager()
    {
        return TypeForManager;
    }

    /// <summary>
    /// Closes the main window and both preview popups together.
    /// </summary>
    public void CloseWindows()
    {
        WindowCrafting.SetActive(false);

        ButtonCloseBoostPreview();
        ButtonCloseCraftPreview();
    }

    public void Modificated(int level)
    {
        // The level number is used directly as the index of the craft slot to unlock.
        OpenCraftPoint(level);
    }

    public void OpenWindowDefault()
    {
        ButtonCrafting();
    }

    #endregion

    public void ButtonCrafting()
    {
        // The tab sprites are updated even when the window is already open; only the request to
        // CampManager.CloseWindows and the activation are skipped then.
        CampManager.instance.LeftButtonChangeSprite(TypeForManager, true);
        CampManager.instance.RigthButtonChangeSprite(TypeForManager, false);

        if (WindowCrafting.activeInHierarchy) return;
        CampManager.instance.CloseWindows(TypeForManager, true);

        WindowCrafting.SetActive(true);
    }

    public void ButtonOpenBoostPreview(int i)
    {
        // Both buttons are re-enabled first because CheckCrystalCountForBoost can only disable the
        // crystal button, never enable it again.
        BoostCrystalButton.GetComponent<Button>().interactable = true;
        BoostADSButton.GetComponent<Button>().interactable = true;

        currentInfo = i;
        WindowBoostPreview.SetActive(true);

        foreach (Crafting_.Item item in ItemsInProcess)
        {
            if (item.windowIndex == i)
            {
                Procedures_Bribezo.Print.EditorLog("Show Information: " + i, LogSpam, this.ToString());

                // Fills the popup's name and description with the item running in slot i; nothing
                // is changed if the slot holds no item.
                ChangeDescriptionsAndNames(((int)item.GetItemType()));
            }
        }

        CheckCrystalCountForBoost();
    }

    public void ButtonCloseBoostPreview()
    {
        WindowBoostPreview.SetActive(false);
    }

    public void ButtonOpenCraftPreview(int i)
    {
        // The Craft button ends up interactable only when the player can afford the item and at
        // least one unlocked slot is free.
        CraftButton.interactable = true;

        if (!CheckPossibilityToCraft(i)) CraftButton.interactable = false;
        if (!ContainsFreeCraftPoint()) CraftButton.interactable = false;

        WindowCraftPreview.SetActive(true);

        itemSelected = i;

        ItemSelectedImage.sprite = CampManager.instance.GetResourcesSprites(CraftTypeAdapter_ForItem((Crafting_.CraftType)itemSelected, 1000));
        int[] resourceCount = new int[ResoursesImages.Length];
        // Returns the resource types and fills resourceCount by reference, one count per displayed
        // resource slot; resourceCount is sized to ResoursesImages so it cannot be shorter than
        // the UI.
        PersonResources.AvailibleResources[] requiredResources = CampManager.instance.GetArrayOfRequiredResources((Crafting_.CraftType)itemSelected, ref resourceCount);

        // Indexed with the same j as requiredResources, so both arrays are expected to list the
        // resources in the same order.
        Crafting_.RequiredResources.Resource[] requiredResources_ = GetConcreteRequiredResources(i);

        for (int j = 0; j < ResoursesImages.Length; j++)
        {
            // Each UI slot is reactivated first and then hidden again in the else branch when the
            // item needs fewer resources than there are slots.
            ResoursesImages[j].gameObject.SetActive(true);
            ResoursesText[j].gameObject.SetActive(true);

            if (j < requiredResources.Length)
            {
                ResoursesImages[j].sprite = CampManager.instance.GetResourcesSprites(requiredResources[j]);
                ResoursesImages[j].raycastTarget = true;

                if (ResoursesImages[j].gameObject.GetComponent<Button>() != null)
                    DestroyImmediate(ResoursesImages[j].gameObject.GetComponent<Button>());

                ContextWindowCaller caller = ResoursesImages[j].gameObject.GetComponent<ContextWindowCaller>();

                // The ContextWindowCaller is reused across openings and added only the first time
                // this image is shown.
                if (caller == null)
                {
                    // Добавляем в всплывающий текст информацию про наше видимое окно (к которому будем привязываться)
                    caller = ResoursesImages[j].gameObject.AddComponent<ContextWindowCaller>();
                }

                caller.SetParent(caller.gameObject.transform);

                caller.SetResourceItem(requiredResources[j]);

                if (ResoursesImages[j] != null && ResoursesImages[j].gameObject != null)
                {
                    if (ResoursesImages[j].gameObject.GetComponent<Button>() == null)
                    {
                        ResoursesImages[j].gameObject.AddComponent<Button>().onClick.AddListener(() => { caller.CallWindow(); });
                    }
                    else
                    {
                        ResoursesImages[j].gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                        ResoursesImages[j].gameObject.GetComponent<Button>().onClick.AddListener(() => { caller.CallWindow(); });
                    }
                }
                

                
                ResoursesText[j].text = resourceCount[j].ToString();

                if (requiredResources_ != null)
                {
                    // A resource held in sufficient quantity gets white text; a missing one keeps
                    // its text colour and gets the grey sprite instead.
                    if (PersonResources.GetResource(requiredResources_[j].GetResourceType()) >= requiredResources_[j].GetCount())
                    {
                        ResoursesText[j].color = whiteColor;
                    }
                    else
                    {
                        ResoursesImages[j].sprite = CampManager.instance.GetResourcesSprites_Grey(requiredResources[j]);
                    }
                }
            }
            else
            {
                ResoursesImages[j].gameObject.SetActive(false);
                ResoursesText[j].gameObject.SetActive(false);
            }
        }

        ChangeDescriptionsAndNames(i);

        // The CraftTime value cast to int is formatted as seconds, so a value of 900 would show as
        // 15:00.
        SecondsToClockFormat_CraftTimePreview((int)GetItemCraftTime((Crafting_.CraftType)itemSelected));
    }

    public void ButtonCloseCraftPreview()
    {
        WindowCraftPreview.SetActive(false);
    }

    public void ButtonBoostCraftProgress()
    {
        // Applies EnableBoost to the slot whose boost preview is open, then closes the popup.
        EnableBoost(currentInfo);
        WindowBoostPreview.SetActive(false);
    }

    public void ButtonBoostCraftProgress_ADS()
    {
        // The time is cut by decimSeconds_ADS before ShowAd is called.
        ItemsInProcess.Find(x => x.windowIndex == currentInfo).DecimationTime(decimSeconds_ADS);

        WindowBoostPreview.SetActive(false);

        UnityAds.ShowAd(9);
    }

    public void ButtonBoostCraftProgress_Crystals()
    {
        Crafting_.Item item = ItemsInProcess.Find(x => x.windowIndex == currentInfo);
        // Whole minutes remaining decide both the price and the cut: craftTime 450 gives min 7,
        // costs 14 crystals and removes 420 seconds.
        int min = (int)(item.craftTime / 60);

        int required_Cr = min * crystalsOnMinute;

        PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, required_Cr);

        item.DecimationTime(min * secInMinute);

        // If less than a minute is left afterwards, craftTime is set to zero so the leftover
        // seconds are cleared as well.
        if (item.craftTime < secInMinute)
        {
            item.craftTime -= item.craftTime;
        }

        WindowBoostPreview.SetActive(false);
    }

    /// <summary>
    /// Unlocks a slot immediately and persists "true" under OpenedPointSaveKey plus the index,
    /// which Awake reads on the next start.
    /// </summary>
    public void OpenCraftPoint(int craftPointSelected)
    {
        ClosedCraftPointImage[craftPointSelected].SetActive(false);
        CraftPointsIsActive[craftPointSelected] = true;

        PlayerPrefs.SetString(OpenedPointSaveKey + craftPointSelected, "true");
        Procedures_Bribezo.Print.EditorLog("Craft point is open: " + craftPointSelected, LogSpam, this.ToString());
    }

    /// <summary>
    /// Stores the coefficient in the shared boost field and in every item running in slot i; the
    /// coroutine picks the new _boost up on its next tick.
    /// </summary>
    private void EnableBoost(int i)
    {
        boost = boostCoefficient;

        foreach (Crafting_.Item item in ItemsInProcess)
        {
            if (item.windowIndex == i)
            {
                item._boost = boost;
            }
        }
    }

    // Вызывается в корутин таске и в кнопке открытия - проверка хватает ли кристалов.
    // Функция нужна, без неё иначе 1 раз пройдет проверка и в корутине кристалов станет меньше чем надо
    private void CheckCrystalCountForBoost()
    {
        // Returns without touching the button or label when the open slot holds no item.
        Crafting_.Item item = ItemsInProcess.Find(x => x.windowIndex == currentInfo);
        if (item == null) return;
        int min = (int)(item.craftTime / 60);

        // The crystal button is disabled when the player has too few crystals or less than a
        // minute remains, since min would be 0 and the boost would buy nothing.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) < crystalsOnMinute * min || item.craftTime < 60)
            BoostCrystalButton.GetComponent<Button>().interactable = false;

        // The label shows the price clamped to 0..1000, followed by the name of the first entry in
        // CRYSTALS_text.inspectorIconList.
        CRYSTALS_text.text = Mathf.Clamp(crystalsOnMinute * min, 0, 1000).ToString() + " " + CRYSTALS_text.inspectorIconList[0].name;
    }

    // Вызывается НАЖАТИЕМ КНОПКИ 
    public void CraftItem()
    {
        int key;

        // Claims the lowest-index free unlocked slot; it is activated, and thus marked busy,
        // inside GetFreeProgressBar.
        Slider bar = GetFreeProgressBar(out key);

        if (bar == null)
        {
            Procedures_Bribezo.Print.EditorLog("Достигнуто максимальное число одновременных крафтов", LogSpam, this.ToString());
            return;
        }

        bar.enabled = false;

        Crafting_.CraftType craftType = (Crafting_.CraftType)itemSelected;
        int craftTime = (int)GetItemCraftTime(craftType);

        // Reports the start of a craft to Tasks for four types, passing the task key strings as
        // they are.
        switch (craftType)
        {
            case Crafting_.CraftType.RawFish:
                Tasks.HandleStartCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.RawFish, "Tasks.Name.2.3");
                break;
            case Crafting_.CraftType.RawMeat:
                Tasks.HandleStartCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.RawMeat, "Tasks.Name.2.6");
                break;
            case Crafting_.CraftType.Harpoon:
                Tasks.HandleStartCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Harpoon, "Tasks.Name.2.2");
                break;
            case Crafting_.CraftType.Snares:
                Tasks.HandleStartCraftItem(Tasks.CurrentMissionsList, 1, PersonResources.AvailibleResources.Snares, "Tasks.Name.2.5");
                break;
        }

        Crafting_.Item newItem = new Crafting_.Item(key, craftType, craftTime, bar);

        ItemsInProcess.Add(newItem);

        // Unity runs a new coroutine up to its first yield inside StartCoroutine, so the slot's
        // timer text is set before this call returns.
        StartCoroutine(CraftingProgress(newItem));

        GrabResoucesForCraft(craftType);

        ChangeEquipmentButtonsImage(key, CraftTypeAdapter_ForItem(craftType, 1000), false);

        // Rechecks after the deduction so the button turns off when the player cannot afford
        // another copy or every unlocked slot is now busy.
        if (!CheckPossibilityToCraft(itemSelected) || !ContainsFreeCraftPoint()) CraftButton.interactable = false;
    }

    // Вызывается ТОЛЬКО В LOAD. СТРОКА ИЗ СОХРАНЕНИЙ (ИТЕМЫ НАХОДЯЩИЕСЯ В ПРОЦЕССЕ В МОМЕНТ ЗАКРЫТИЯ ИГРЫ)
    private void CraftItem(string itemData)
    {
        Debug.Log("CraftItem(string itemData)");
        int key;

        // Slots are filled lowest-first, so a restored item can land in a different slot than the
        // one whose key it was saved under.
        Slider bar = GetFreeProgressBar(out key);
        bar.enabled = false;

        // Every restored item receives the same elapsed seconds, since a single timestamp is saved
        // for the whole station.
        int subCraft_Time = GetSecondSinceLastSession();
        Debug.Log(subCraft_Time);
        Debug.Log(key);
        Debug.Log(bar);

        Procedures_Bribezo.Print.EditorLog("Subtract data time: " + subCraft_Time + " sec", LogSpam, this.ToString());

        Crafting_.Item newItem = new Crafting_.Item(key, itemData, bar, subCraft_Time);

        ItemsInProcess.Add(newItem);

        StartCoroutine(CraftingProgress(newItem));
        
        Debug.Log(ItemsInProcess);

        ChangeEquipmentButtonsImage(key, CraftTypeAdapter_ForItem(newItem.GetItemType(), 1000), false);
    }

    /// <summary>
    /// Scans the slots in order and takes the first one whose object is inactive and unlocked; it
    /// returns the Slider under that slot, or null with key 0 when every slot is busy or locked.
    /// </summary>
    private Slider GetFreeProgressBar(out int key)
    {
        for (int i = 0; i < InformationProgressButtons.Length; i++)
        {
            print("Find window");
            if (InformationProgressButtons[i].activeInHierarchy == false && CraftPointsIsActive[i])
            {
                InformationProgressButtons[i].SetActive(true);
                key = i;
                print("GET WINDOW");
                return InformationProgressButtons[i].GetComponentInChildren<Slider>();
            }
        }

        key = 0;
        return null;
    }

    // Вызывается когда открыт выбранный итем в окне подсказки
    private Crafting_.CraftTime GetItemCraftTime(Crafting_.CraftType itemType)
    {
        // Types without a case, such as RawFish and RawMeat, fall through to the five-minute
        // default below.
        switch (itemType)
        {
            case Crafting_.CraftType.Axe: return Crafting_.CraftTime._5min;
            case Crafting_.CraftType.Bondage: return Crafting_.CraftTime._5min;
            case Crafting_.CraftType.FruitDrink: return Crafting_.CraftTime._15min;
            case Crafting_.CraftType.Lance: return Crafting_.CraftTime._15min;
            case Crafting_.CraftType.Torch: return Crafting_.CraftTime._15min;
            case Crafting_.CraftType.Bonfire: return Crafting_.CraftTime._5min;
            case Crafting_.CraftType.Antidot: return Crafting_.CraftTime._10min;
            case Crafting_.CraftType.Canopy: return Crafting_.CraftTime._15min;
            case Crafting_.CraftType.Abatis: return Crafting_.CraftTime._30min;
            case Crafting_.CraftType.Harpoon: return Crafting_.CraftTime._5min;
            case Crafting_.CraftType.Snares: return Crafting_.CraftTime._5min;
        }
        return Crafting_.CraftTime._5min;
    }
    
    /// <summary>
    /// Each tick shows the remaining time truncated to whole seconds, waits one real second
    /// (unaffected by Time.timeScale), then subtracts _boost. With 5 seconds left and _boost 2 it
    /// shows 5, 3, 1, reaches -1 and finishes.
    /// </summary>
    IEnumerator CraftingProgress(Crafting_.Item item) // Очеееень изящно обработал даты((((0(
    {
        int step = 1;
        while (item._craftTime > 0)
        {
            SecondsToClockFormat((int)item._craftTime, item.windowIndex);

            yield return new WaitForSecondsRealtime(step);

            item._craftTime -= step * item._boost;

            CheckCrystalCountForBoost();
        }
        if (item._craftTime <= 0)
        {
            CraftingIsDone(item);
        }
    }

    // Вызывается каждый раз после окончания корутины и если время меньше предыдущего (в ItemsInProcess)
    private void CraftingIsDone(Crafting_.Item item)
    {
        // Frees the slot by deactivating its object, drops the item, grants the result and hides
        // the slot's item image, in that order.
        Procedures_Bribezo.Print.EditorLog("Craft is done! (Window: " + item.windowIndex + ")", LogSpam, this.ToString());

        InformationProgressButtons[item.windowIndex].SetActive(false);
        ItemsInProcess.Remove(item);
        AddCraftedTo(item.GetItemType());
        ChangeEquipmentButtonsImage(item.windowIndex, CraftTypeAdapter_ForItem(item.GetItemType(), 1000), true);
    }

    /// <summary>
    /// Same free-slot rule as GetFreeProgressBar, but it only answers the question and claims
    /// nothing.
    /// </summary>
    private bool ContainsFreeCraftPoint()
    {
        for (int i = 0; i < InformationProgressButtons.Length; i++)
        {
            if (!InformationProgressButtons[i].activeSelf)
            {
                if (CraftPointsIsActive[i])
                {
                    return true;
                }
            }
        }
        return false;
    }

    #region Оформление элементов на UI
    /// <summary>
    /// The slot object's own Image shows the crafted item's sprite while busy; it is enabled first
    /// and disabled again when clearing.
    /// </summary>
    private void ChangeEquipmentButtonsImage(int windowIndex, PersonResources.AvailibleResources Type, bool clearing)
    {
        Image img = InformationProgressButtons[windowIndex].GetComponent<Image>();
        img.enabled = true;

        if (!clearing)
        {
            img.sprite =  CampManager.instance.GetResourcesSprites(Type);
        }
        else
        {
            img.enabled = false;
        }
    }

    private void SecondsToClockFormat(int seconds, int window)
    {
        // Example: 754 seconds gives min 12 and sec 34, so "12:34"; minutes are not capped, so
        // 3700 seconds gives "61:40".
        int min = seconds / secInMinute;
        int sec = seconds % secInMinute;
        string minText = (min < 10) ? "0" + min.ToString() : min.ToString();
        string secText = (sec < 10) ? "0" + sec.ToString() : sec.ToString();

        Timers[window].text = minText + ":" + secText;
    }

    private void SecondsToClockFormat_CraftTimePreview(int seconds)
    {
        int min = seconds / secInMinute;
        int sec = seconds % secInMinute;
        string minText = (min < 10) ? "0" + min.ToString() : min.ToString();
        string secText = (sec < 10) ? "0" + sec.ToString() : sec.ToString();

        craftTimeOnPreview.text = minText + ":" + secText;
    }
    #endregion

    // Вызывается автоматически по ondestroy
    private void SaveProgress()
    {
        // Each running item is written under ProcessSaveKey plus its slot index; slots without an
        // item get no write, and LoadProgress deletes every key it restores, so no stale entry
        // remains.
        int i = 0;

        foreach (var item in ItemsInProcess)
        {
            PlayerPrefs.SetString(ProcessSaveKey + item.windowIndex, item.GetSaveString());
            Debug.Log(ProcessSaveKey);
            Debug.Log(item.windowIndex);
            Debug.Log(item.GetSaveString());
            Procedures_Bribezo.Print.EditorLog("Save craft progress data " + i + ": " + item.GetSaveString(), LogSpam, this.ToString());
            i++;
        }

        // The timestamp is written even when nothing is running; it is only read back when an item
        // is restored.
        SaveDataTime();
    }

    private void LoadProgress()
    {
        Debug.Log("LoadProgress Call");
        // Создаем обьекты по строке, которая сформированна в моменте сохранения.
        for (int i = 0; i < InformationProgressButtons.Length; i++)
        {
            // The default "clear" marks a slot with nothing saved; the key is deleted before
            // restoring so each saved item is loaded only once.
            string data = PlayerPrefs.GetString(ProcessSaveKey + i.ToString() , "clear");
            Debug.Log(ProcessSaveKey);
            Debug.Log(i);
            Debug.Log(data);
            if (data.Equals("clear"))
            {
                Procedures_Bribezo.Print.EditorLog("Load craft progress data " + i + ": Data is empty ", LogSpam, this.ToString());
                continue;
            }
            PlayerPrefs.DeleteKey(ProcessSaveKey + i);
            CraftItem(data);
            Procedures_Bribezo.Print.EditorLog("Load craft progress data " + i + ": " + data, LogSpam, this.ToString());
        }
    }

    private void SaveDataTime()
    {
        // Local time is stored as six unpadded integers joined by separateSign, in year, month,
        // day, hour, minute, second order.
        DateTime DT_Now = DateTime.Now;
        string DT_toString = DT_Now.Year.ToString() +
                             separateSign + DT_Now.Month +
                             separateSign + DT_Now.Day +
                             separateSign + DT_Now.Hour +
                             separateSign + DT_Now.Minute +
                             separateSign + DT_Now.Second;

        PlayerPrefs.SetString(DateTimeSaveKey, DT_toString);

        Procedures_Bribezo.Print.EditorLog("Save craft data time: " + DT_toString, LogSpam, this.ToString());
    }

    // Вычисляет секунды НА ЧЕ НАЙТИ во время потворного входа в игру
    private int GetSecondSinceLastSession()
    {
        // With no saved timestamp the elapsed time is 0, so restored items resume with their saved
        // remaining time.
        string storage_DTstring = PlayerPrefs.GetString(DateTimeSaveKey, "clear");

        if (storage_DTstring.Equals("clear"))
        {
            return 0;
        }

        string[] date_Strings_out = storage_DTstring.Split(separateSign);
        int year = Convert.ToInt32(date_Strings_out[0]);
        int month = Convert.ToInt32(date_Strings_out[1]);
        int day = Convert.ToInt32(date_Strings_out[2]);
        int hour = Convert.ToInt32(date_Strings_out[3]);
        int minut = Convert.ToInt32(date_Strings_out[4]);
        int second = Convert.ToInt32(date_Strings_out[5]);

        DateTime DT_Last = new DateTime(year, month, day, hour, minut, second);
        Procedures_Bribezo.Print.EditorLog("Loaded data time: " + DT_Last.ToString(), LogSpam, this.ToString());
        Procedures_Bribezo.Print.EditorLog("Current data time: " + DateTime.Now.ToString(), LogSpam, this.ToString());

        // The difference is truncated to whole seconds; malformed stored fields make
        // Convert.ToInt32 or the DateTime constructor throw instead.
        return (int)DateTime.Now.Subtract(DT_Last).TotalSeconds;
    }

    /// <summary>
    /// Writes the same localized name and description into every Text pair; building types get an
    /// empty description and unknown types clear both. ItemNames must be at least as long as
    /// ItemDescriptions.
    /// </summary>
    private void ChangeDescriptionsAndNames(int index)
    {
        switch ((Crafting_.CraftType)index)
        {
            case Crafting_.CraftType.Antidot:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Poison.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Poison");
                }
                break;
            case Crafting_.CraftType.Axe:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Axe.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Axe");
                }
                break;
            case Crafting_.CraftType.Bondage:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Bondage.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Bondage");
                }
                break;
            case Crafting_.CraftType.FruitDrink:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink");
                }
                break;
            case Crafting_.CraftType.Lance:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Lance.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Lance");
                }
                break;
            case Crafting_.CraftType.Torch:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Torch.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Torch");
                }
                break;
            case Crafting_.CraftType.Bonfire:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Build.Bonfire");
                    ItemDescriptions[i].text = string.Empty;
                }
                break;
            case Crafting_.CraftType.Abatis:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Build.Canopy");
                    ItemDescriptions[i].text = string.Empty;
                }
                break;
            case Crafting_.CraftType.Canopy:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Build.Abatis");
                    ItemDescriptions[i].text = string.Empty;
                }
                break;
            case Crafting_.CraftType.Snares:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Snares.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Snares");
                }
                break;
            case Crafting_.CraftType.Harpoon:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon");
                }
                break;
            case Crafting_.CraftType.RawMeat:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat");
                }
                break;
            case Crafting_.CraftType.RawFish:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawFish.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawFish");
                }
                break;
            default:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = string.Empty;
                    ItemDescriptions[i].text = string.Empty;
                }
                break;
        }
    }

    /// <summary>
    /// Maps item types to inventory resources; building types and any other unmapped type return
    /// defaultValue cast to the enum, a sentinel the caller compares against.
    /// </summary>
    public PersonResources.AvailibleResources CraftTypeAdapter_ForItem(Crafting_.CraftType craftType, int defaultValue)
    {
        switch (craftType)
        {
            case Crafting_.CraftType.Antidot: return PersonResources.AvailibleResources.Antidot;
            case Crafting_.CraftType.Axe: return PersonResources.AvailibleResources.Axe;
            case Crafting_.CraftType.Bondage: return PersonResources.AvailibleResources.Bondage;
            case Crafting_.CraftType.FruitDrink: return PersonResources.AvailibleResources.FruitDrink;
            case Crafting_.CraftType.Lance: return PersonResources.AvailibleResources.Lance;
            case Crafting_.CraftType.Torch: return PersonResources.AvailibleResources.Torch;
            case Crafting_.CraftType.Snares: return PersonResources.AvailibleResources.Snares;
            case Crafting_.CraftType.Harpoon: return PersonResources.AvailibleResources.Harpoon;
            case Crafting_.CraftType.RawFish: return PersonResources.AvailibleResources.RawFish;
            case Crafting_.CraftType.RawMeat: return PersonResources.AvailibleResources.RawMeat;
        }
        return (PersonResources.AvailibleResources)defaultValue;
    }
    /// <summary>
    /// Counterpart for buildings: only Bonfire, Canopy and Abatis map, and every other type returns
    /// the caller's sentinel.
    /// </summary>
    public BuildingsState.Buildings CraftTypeAdapter_ForBuilding(Crafting_.CraftType craftType, int defaultValue)
    {
        switch (craftType)
        {
            case Crafting_.CraftType.Bonfire: return BuildingsState.Buildings.Bonfire;
            case Crafting_.CraftType.Canopy: return BuildingsState.Buildings.Canopy;
            case Crafting_.CraftType.Abatis: return BuildingsState.Buildings.Abatis;
        }
        return (BuildingsState.Buildings)defaultValue;
    }

    private string GetKeyFrom__ContentButtonName(string value)
    {
        // Drops the last character, then the first 15; a 20-character name leaves its characters
        // 15 to 18, and a name shorter than 16 characters throws ArgumentOutOfRangeException.
        value = value.Remove(value.Length - 1, 1);
        value = value.Remove(0, 15);
        return value;
    }

    private void OnDestroy()
    {
        // SaveProgress is called only from here, so running crafts and the timestamp are persisted
        // when this component is destroyed.
        SaveProgress();
    }
}
