/*
 * Runs one building's upgrade track from level 0 up to levelMax, keeping the level, any running
 * upgrade, the boost state and a timestamp in PlayerPrefs under keys suffixed with TypeForManager.
 * Awake loads the level and sets the buttons. Start resumes a saved upgrade, shortening it by the
 * seconds since the last session. Modificate starts a new upgrade and spends its resources, and a
 * coroutine counts it down once per real second until ModificationIsDone raises the level and
 * notifies CampManager and quests. ItemInProcess is the shared state: null means idle, and
 * OnDestroy and a pause save it when it is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Procedures_Bribezo;


public class Modification : MonoBehaviour, ICampManager
{
    /// <summary>
    /// Passed to Print.EditorLog, which writes a message only in the editor and only when this is
    /// true.
    /// </summary>
    [SerializeField] private bool LogSpam;
    [Space(10)]
    [SerializeField] private CampManager_.TypeForCampManager TypeForManager;
    /// <summary>
    /// Picks the entry in CampManager's required-resource table, the upgrade duration and which
    /// quest calls are made.
    /// </summary>
    [SerializeField] private Modification_.ModificateType ModificateType;
    [Space(10)]
    [SerializeField] private GameObject WindowModifications;
    [SerializeField] private GameObject WindowBoostPreview;
    [Space(10)]
    [SerializeField] private Text[] Timers;
    private const int levelMax = 2; //только 2 модификаций
    /// <summary>
    /// Number of finished upgrades; the next upgrade always uses index itemLevel + 1 for its
    /// button, boost button, resource entry and save key.
    /// </summary>
    private int itemLevel; //уровень вещи
    public int _itemLevel { get => itemLevel; private set => itemLevel = value; } //Автосвойство внешнего доступа к уровню вещи

    [Space(10)]
    [SerializeField] private GameObject[] ModificationProgressButtons; //кнопки для создания модификаций по порядку
    [SerializeField] private GameObject[] BoostButtons; // кнопка для ускорения крафта
    [SerializeField] private GameObject BoostCrystalButton;
    [SerializeField] private GameObject BoostADSButton;
    /// <summary>
    /// Set when the preview opens and read by ButtonBoostModificationProgress, so the preview must
    /// be opened first.
    /// </summary>
    private int boostIndex; //переменная индекса для хранения номера активированного буста

    /// <summary>
    /// Multiplier applied on each countdown tick: with boost 2, every real second removes 2
    /// seconds. It is saved under BoostSaveKey so a resumed upgrade keeps it.
    /// </summary>
    private float boost = 1f;
    private float boostDefault = 1f;
    private float boostCoefficient = 2f; // степень ускорения в разы (x2, x*)
    private const int secInMinute = 60;
    private int decimSeconds_ADS = 300;
    /// <summary>
    /// Crystal price per whole remaining minute.
    /// </summary>
    private int crystalsOnMinute = 2;

    /// <summary>
    /// The single running upgrade, or null when idle; button setup, saving and completion all
    /// branch on this null.
    /// </summary>
    private Modification_.Item ItemInProcess;

    [Space(10)]
    [Header("Element index is level")]
    [SerializeField] private Modification_.ResoursesImagesAndText[] ResoursesImagesAndText; //Ссылки на картинки и значения необходимых ресурсов

    /// <summary>
    /// Base names only: UpdateKeys appends TypeForManager once in Awake, so the keys are not final
    /// before Awake, and each further UpdateKeys call would append the suffix again.
    /// </summary>
    private string DateTimeSaveKey = "ModificatonDataTime";
    private string ProcessSaveKey = "ItemsInProcessModification";
    private string LevelSaveKey = "ModificationLevel";
    private string BoostSaveKey = "ModificationBoosted";
    private char separateSign = ';';
    private Color redColor = Color.red;
    private Color whiteColor = Color.white;

    private void Awake()
    {
        // Keys must carry the suffix before the level is read, or the level would come from a key
        // shared by every building.
        UpdateKeys();
        _itemLevel = PlayerPrefs.GetInt(LevelSaveKey, 0);
        Print.EditorLog("Current item level " + ModificateType.ToString() + ": " + _itemLevel, LogSpam, this.ToString()); //Проврерка текущего уровня вещи
        // Index 0 has no upgrade countdown, so clearing starts at 1.
        for (int i = 1; i < Timers.Length; i++) Timers[i].text = string.Empty;
        // ItemInProcess is still null here because LoadProgress runs later, in Start, so the
        // next-level button is enabled and a resumed upgrade then disables it in
        // Modificate(string).
        ModificateButtonsInteractable();
    }

    private void Start()
    {
        // Start runs after Awake, so the level loaded there decides which progress key is read.
        LoadProgress();
    }

    private void UpdateKeys()
    {
        // Each key becomes its base name followed by the enum name of TypeForManager.
        DateTimeSaveKey += TypeForManager;
        ProcessSaveKey += TypeForManager;
        LevelSaveKey += TypeForManager;
        BoostSaveKey += TypeForManager;
    }

    public void ResourcesWasChanged() //вызывается при приобретении ресурсов, для проверки активности кнопок модификаций
    {
        CheckRequiredResources();
    }

    public CampManager_.TypeForCampManager GetTypeForManager()
    {
        return TypeForManager;
    }

    /// <summary>
    /// Hides the upgrade window together with the boost preview.
    /// </summary>
    public void CloseWindows()
    {
        WindowModifications.SetActive(false);
        ButtonCloseBoostPreview();
    }

    public void Modificated(int level)
    {
    }

    public void OpenWindowDefault()
    {
    }

    /// <summary>
    /// Requirements are refreshed on every press, even when the window is already open; only a
    /// closed window makes CampManager close the others before showing this one.
    /// </summary>
    public void ButtonModifications()
    {
        CampManager.instance.LeftButtonChangeSprite(TypeForManager, false);
        CampManager.instance.RigthButtonChangeSprite(TypeForManager, true);
        CheckRequiredResources();
        if (WindowModifications.activeInHierarchy) return;
        CampManager.instance.CloseWindows(TypeForManager, true);
        WindowModifications.SetActive(true);
    }

    public void ButtonBoostModificationProgress() //для кнопок "Уск"
    {
        // Works on the boost button whose index was stored by the last ButtonOpenBoostPreview
        // call.
        ButtonCloseBoostPreview();
        BoostButtons[boostIndex].GetComponent<Button>().interactable = false;
        BoostButtons[boostIndex].GetComponentInChildren<Text>().text = "Ускорен";
        EnableBoost();
        // A saved value other than boostDefault makes Modificate(string) restore the boosted state
        // in the next session.
        PlayerPrefs.SetFloat(BoostSaveKey, boost);
    }

    /// <summary>
    /// The crystal option is enabled only when at least one whole minute remains and the player can
    /// pay for every whole minute. For example, 125 s gives 2 minutes and a price of 4, so 3
    /// crystals disable it, and 59 s always disables it.
    /// </summary>
    public void ButtonOpenBoostPreview(int i)
    {
        BoostCrystalButton.GetComponent<Button>().interactable = true;
        BoostADSButton.GetComponent<Button>().interactable = true;
        // Integer truncation drops the leftover seconds, so those are never charged.
        var minute = (int)(ItemInProcess.modificateTime / secInMinute);
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) < crystalsOnMinute * minute
            || ItemInProcess.modificateTime < secInMinute)
        {
            BoostCrystalButton.GetComponent<Button>().interactable = false;
        }
        boostIndex = i;
        WindowBoostPreview.SetActive(true);
    }

    public void ButtonCloseBoostPreview()
    {
        WindowBoostPreview.SetActive(false);
    }

    public void ButtonBoostCraftProgress_ADS()
    {
        // The time cut is applied before ShowAd is called.
        ItemInProcess.DecimationTime(decimSeconds_ADS);
        ButtonCloseBoostPreview();
        UnityAds.ShowAd(9);
    }

    public void ButtonBoostCraftProgress_Crystals()
    {
        // For example, 125 s remaining gives minute 2 and price 4, and 120 is passed to
        // DecimationTime.
        var minute = (int)(ItemInProcess.modificateTime / secInMinute);
        var price = minute * crystalsOnMinute; //стоимость ускорения
        PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, price);
        ItemInProcess.DecimationTime(minute * secInMinute);
        ButtonCloseBoostPreview();
    }

    /// <summary>
    /// Disables button 0, then the j loop disables buttons 1 up to Length - 1. It then enables only
    /// the next-level button, if no upgrade runs and that index exists: with 3 buttons, level 1
    /// enables button 2, and level 2 enables none.
    /// </summary>
    private void ModificateButtonsInteractable()
    {
        ModificationProgressButtons[0].GetComponent<Button>().interactable = false; //первая модификация не доступна, т.к. первичная для вещи
        int j = 0; //переменная для сдвига кнопок на одну

        //Делаем все кнопки модификаций неактивными, кроме тех что предназначены для открытых вещей (открытые не модифицированные предметы, открытые модифицированные предметы)
        for (int i = 0; i < ModificationProgressButtons.Length; i++)
        {
            j++;
            if (ModificationProgressButtons.Length > j) ModificationProgressButtons[j].GetComponent<Button>().interactable = false;
        }

        //Делаем интерактивной кнопку, если не в процессе создания модификации
        if (ItemInProcess == null && _itemLevel + 1 <= ModificationProgressButtons.Length - 1) //для предотвращения возможной ошибки если код дойдет сюда до открытия последней доступной модификации
        {
            ModificationProgressButtons[_itemLevel + 1].GetComponent<Button>().interactable = true;
        }
    }

    //Отнимает ресурсы требуемые для создания модификации
    private void GrabResoucesForCraft(Modification_.ModificateType modificateType)
    {
        var allResources = CampManager.instance._ModificationRequiredResources;
        Modification_.RequiredResources.ResourcesForLevel[] craftResources = null;
        for (int i = 0; i < allResources.Length; i++)
        {
            if (allResources[i].GetModificateType().Equals(ModificateType))
            {
                craftResources = allResources[i].GetResourcesForLevels();
            }
        }
        if (craftResources is null) return;
        var currentLevel = itemLevel + 1;
        var neededResources = craftResources[currentLevel].GetRequiredResources();
        for (int i = 0; i < neededResources.Length; i++)
        {
            PersonResources.DecResource(neededResources[i].GetResourceType(), neededResources[i].GetCount());
        }
    }

    //Проверка на достаточность требуемых для создания модификации ресурсов
    private void CheckRequiredResources()
    {
        //Если все модификации применены, спрятать и выйти, т.к. дальнейший код не актуален
        if (itemLevel is levelMax) //первый уровень считаем открытым, его скрывать не надо
        {
            for (int i = 1; i <= levelMax; i++)
            {
                HideRequiredResourcesList(i);
            }
            return;
        }

        //Прячем список требуемых ресурсов для кнопок, модификации с которых уже построены
        for (int i = 1; i <= itemLevel; i++)
        {
            HideRequiredResourcesList(i);
        }

        //Check for interactable buttons with required resources
        var AllResources = CampManager.instance._ModificationRequiredResources; //All Resource
        Modification_.RequiredResources.ResourcesForLevel[] craftResources = null;
        for (int i = 0; i < AllResources.Length; i++)
        {
            if (AllResources[i].GetModificateType().Equals(ModificateType))
            {
                craftResources = AllResources[i].GetResourcesForLevels();
            }
        }
        if (craftResources is null) return;
        ChangeButtonInteractableWithRequiredResources(craftResources);
        ChangeRequiredResourcesImages(craftResources);
    }

    /// <summary>
    /// Enabled only when every requirement for level itemLevel + 1 is met; the first shortage stops
    /// the check. An empty requirement list leaves it false. For example, needing 5 wood and 3
    /// stone with 5 and 2 in stock disables the button.
    /// </summary>
    private void ChangeButtonInteractableWithRequiredResources(Modification_.RequiredResources.ResourcesForLevel[] ResourcesForLevels)
    {
        var currentLevel = itemLevel + 1;
        bool interactable = false;
        var requiredResources = ResourcesForLevels[currentLevel].GetRequiredResources();

        for (int i = 0; i < requiredResources.Length; i++) //переменной interactable присваивается true если все требуемые ресурсы есть в наличии
        {
            if (PersonResources.GetResource(requiredResources[i].GetResourceType()) >= requiredResources[i].GetCount())
            {
                interactable = true;
            }
            else
            {
                interactable = false;
                break; //выход из цикла при нехватке ресурсов
            }
        }

        //Кнопка доступна, если все требуемые ресурсы на месте
        if (!interactable || ItemInProcess != null)
        {
            ModificationProgressButtons[currentLevel].GetComponent<Button>().interactable = false;
        }
        else
        {
            ModificationProgressButtons[currentLevel].GetComponent<Button>().interactable = true;
        }
    }

    //Изменяет виджеты с требуемыми ресурсами (изображения, цвет текста, значение текста)
    private void ChangeRequiredResourcesImages(Modification_.RequiredResources.ResourcesForLevel[] ResourcesForLevels)
    {
        for (int i = 1; i <= levelMax; i++)
        {
            var requiredResources = ResourcesForLevels[i].GetRequiredResources();
            var images = ResoursesImagesAndText[i].GetResoursesImages();
            var texts = ResoursesImagesAndText[i].GetResoursesText();

            for (int j = 0; j < images.Length; j++)
            {

                if (j < requiredResources.Length)
                {
                    images[j].enabled = true;
                    images[j].sprite = CampManager.instance.GetResourcesSprites(requiredResources[j].GetResourceType());
                    texts[j].text = requiredResources[j].GetCount().ToString();
                    if (PersonResources.GetResource(requiredResources[j].GetResourceType()) >= requiredResources[j].GetCount())
                    {
                        texts[j].color = whiteColor;
                    }
                    else
                    {
                        images[j].sprite = CampManager.instance.GetResourcesSprites_Grey(requiredResources[j].GetResourceType());
                    }
                }
                else
                {
                    images[j].enabled = false;
                    texts[j].text = string.Empty;
                }
            }
        }
    }

    //Скрывает все требуемые для уровня ресурсы, и разом текст рядом с ними
    private void HideRequiredResourcesList(int level)
    {
        var images = ResoursesImagesAndText[level].GetResoursesImages();
        var texts = ResoursesImagesAndText[level].GetResoursesText();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].gameObject.SetActive(false);
            texts[i].gameObject.SetActive(false);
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

    // == Modification Action -------------------------------
    public void Modificate()
    {
        var modificationIndex = _itemLevel + 1; //Index of modification process depends from item level and +1
        BoostButtons[modificationIndex].SetActive(true);
        ModificationProgressButtons[modificationIndex].GetComponent<Button>().interactable = false; //disable interactable possibility
        var modificationSlider = ModificationProgressButtons[modificationIndex].GetComponentInChildren<Slider>(true);
        modificationSlider.gameObject.SetActive(true);

        // The ModificateTime value is cast to int and used as the number of seconds.
        int modificationTimeSeconds = (int)GetItemModificationTime(ModificateType);
        ItemInProcess = new Modification_.Item(ModificateType, modificationTimeSeconds, modificationSlider, modificationIndex);

        StartCoroutine(ModificationProgress(ItemInProcess));

        GrabResoucesForCraft(ModificateType);
        Debug.Log(ModificateType);
        // Storage and Abatis pass the same quest key but different building parameters.
        switch (ModificateType) {
            case Modification_.ModificateType.Storage:
                Tasks.HandleStartModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Canopy, Localizator.GetTextValue("Tasks.Name.2.8"));
                break;
            case Modification_.ModificateType.Bonfire:
                Tasks.HandleStartModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, Localizator.GetTextValue("Tasks.Name.2.4"));
                break;
            case Modification_.ModificateType.Abatis:
                Tasks.HandleStartModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Abatis, Localizator.GetTextValue("Tasks.Name.2.8"));
                break;
        }
    }

    /// <summary>
    /// Restores a saved upgrade: the boost state is read back, and the item is rebuilt from
    /// saveData minus the seconds since the last session. It spends no resources and sends no start
    /// notice to quests.
    /// </summary>
    public void Modificate(string saveData)
    {
        var modificationIndex = _itemLevel + 1;
        // An exact comparison with boostDefault; any other saved value counts as boosted.
        if (PlayerPrefs.GetFloat(BoostSaveKey, boostDefault) == boostDefault)
        {
            BoostButtons[modificationIndex].SetActive(true);
        }
        else //Если ускорение включено, то должна быть только кнопка ускорения
        {
            BoostButtons[modificationIndex].SetActive(true);
            BoostButtons[modificationIndex].GetComponent<Button>().interactable = false;
            BoostButtons[modificationIndex].GetComponentInChildren<Text>().text = Localizator.GetTextValue("Camp.Storage.Acelerate.2");
            EnableBoost();
        }

        ModificationProgressButtons[modificationIndex].GetComponent<Button>().interactable = false; //disable interactable possibility
        var modificationSlider = ModificationProgressButtons[modificationIndex].GetComponentInChildren<Slider>(true);
        modificationSlider.gameObject.SetActive(true);

        // Zero when no timestamp was saved.
        int secondsSinceLastSession = GetSecondSinceLastSession();
        Print.EditorLog("Subtract data time: " + secondsSinceLastSession + " sec", LogSpam, this.ToString());
        ItemInProcess = new Modification_.Item(saveData, modificationSlider, secondsSinceLastSession);

        StartCoroutine(ModificationProgress(ItemInProcess));
    }

    //Calc current Modification Time
    Modification_.ModificateTime GetItemModificationTime(Modification_.ModificateType itemType)
    {
        switch (itemType)
        {
            case Modification_.ModificateType.Bonfire:
                if (_itemLevel + 1 is 1)
                {
                    return Modification_.ModificateTime._25min;
                }
                else if (_itemLevel + 1 is 2)
                {
                    return Modification_.ModificateTime._60min;
                }
                else return Modification_.ModificateTime._25min;
            case Modification_.ModificateType.Abatis:
                if (_itemLevel is 1)
                {
                    return Modification_.ModificateTime._60min;
                }
                else if (_itemLevel is 2)
                {
                    return Modification_.ModificateTime._60min;
                }
                else return Modification_.ModificateTime._60min;

            case Modification_.ModificateType.Storage:
                if (_itemLevel is 1)
                {
                    return Modification_.ModificateTime._45min;
                }
                else if (_itemLevel is 2)
                {
                    return Modification_.ModificateTime._45min;
                }
                else return Modification_.ModificateTime._45min;

            default:
                return Modification_.ModificateTime._5min;
        }
    }

    //Execute modification process for element
    IEnumerator ModificationProgress(Modification_.Item item)
    {
        int step = 1; //Step in seconds
        while (item._modificateTime > 0)
        {
            // The cast drops fractional seconds left by a fractional boost.
            SecondsToClockFormat((int)item._modificateTime, item.level);
            yield return new WaitForSecondsRealtime((float)step);
            item._modificateTime -= step * boost;
        }
        if (item._modificateTime <= 0)
        {

            ModificationIsDone(item);
        }
    }

    //Execute all commands about element modification;s done 
    void ModificationIsDone(Modification_.Item item)
    {
        _itemLevel++;
        Print.EditorLog("Modification is done: " + ModificateType + " " + item.level, LogSpam, this.ToString());
        // For an upgrade started by Modificate(), item.level was set to the old level + 1, which
        // equals the raised level.
        PlayerPrefs.SetInt(LevelSaveKey, item.level);
        PlayerPrefs.SetFloat(BoostSaveKey, boostDefault);
        DisableBoost();

        // With the entry gone and ItemInProcess null, LoadProgress finds nothing, and SaveProgress
        // does not write it again.
        PlayerPrefs.DeleteKey(ProcessSaveKey + item.level); //Delete Save data for modification processing

        ItemInProcess = null;
        item.DisableProgressBar();
        // Indexed by the new level, this hides the boost button of the upgrade that just finished.
        BoostButtons[_itemLevel].SetActive(false);
        int index = _itemLevel + 1;
        if (index < ModificationProgressButtons.Length)
        {
            ModificationProgressButtons[_itemLevel + 1].GetComponent<Button>().interactable = true;
        }
        CampManager.instance.Modificated(TypeForManager, _itemLevel);
        HideRequiredResourcesList(_itemLevel);
        Timers[_itemLevel].text = string.Empty;

        //Disable interactable for modification buttons access to modified items (modified items and never opened items)
        for (int i = 1; i < ModificationProgressButtons.Length; i++)
        {
            if (_itemLevel >= i) ModificationProgressButtons[i].GetComponent<Button>().interactable = false;
            else ModificationProgressButtons[i].GetComponent<Button>().interactable = true;
        }

        CheckRequiredResources();

        switch (ModificateType)
        {
            case Modification_.ModificateType.Storage:
                Tasks.HandleModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Canopy, Localizator.GetTextValue("Tasks.Name.2.8"));
                break;
            case Modification_.ModificateType.Bonfire:
                Tasks.HandleModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, Localizator.GetTextValue("Tasks.Name.2.4"));
                break;
            case Modification_.ModificateType.Abatis:
                Tasks.HandleModify(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Abatis, Localizator.GetTextValue("Tasks.Name.2.8"));
                break;
        }
    }

    /// <summary>
    /// For example, 1505 s gives 25 and 5, shown as "25:05". Minutes are not wrapped into hours, so
    /// 3600 s shows "60:00".
    /// </summary>
    void SecondsToClockFormat(int seconds, int window)
    {
        int min = seconds / secInMinute;
        int sec = seconds % secInMinute;
        string strMin = min < 10 ? "0" + min.ToString() : min.ToString();
        string strSec = sec < 10 ? "0" + sec.ToString() : sec.ToString();
        Timers[window].text = strMin + ":" + strSec;
    }

    /// <summary>
    /// The item is stored under the key of its own level, which is the key LoadProgress reads for
    /// level + 1. The timestamp is written even when idle.
    /// </summary>
    private void SaveProgress() //save progress in process modification item
    {
        if (!(ItemInProcess is null))
        {
            PlayerPrefs.SetString(ProcessSaveKey + ItemInProcess.level, ItemInProcess.GetSaveString());
            Print.EditorLog("Save modifications progress data: " + ItemInProcess.GetSaveString(), LogSpam, this.ToString());
        }
        SaveDataTime();
    }

    /// <summary>
    /// "clear" marks a missing entry. A found entry is removed once loaded; OnDestroy or a pause
    /// writes it again if the upgrade is still running.
    /// </summary>
    private void LoadProgress()
    {
        int index = _itemLevel + 1;
        string data = PlayerPrefs.GetString(ProcessSaveKey + index, "clear");
        if (data.Equals("clear")) return;
        Modificate(data);
        Print.EditorLog("Load modification progress data: " + data, LogSpam, this.ToString());
        PlayerPrefs.DeleteKey(ProcessSaveKey + index);
    }

    private void SaveDataTime()
    {
        // Local time, saved as six numbers joined by separateSign and without zero padding, in the
        // order that GetSecondSinceLastSession parses.
        var date = System.DateTime.Now;
        string strDate = "" + date.Year + separateSign + date.Month + separateSign + date.Day +
            separateSign + date.Hour + separateSign + date.Minute + separateSign + date.Second;
        PlayerPrefs.SetString(DateTimeSaveKey, strDate);
        Print.EditorLog("Save modification data time: " + strDate, LogSpam, this.ToString());
    }

    /// <summary>
    /// Returns 0 with no saved timestamp; otherwise it returns the seconds from the saved local
    /// time to now, truncated to int, and negative if the clock now reads earlier.
    /// </summary>
    private int GetSecondSinceLastSession()
    {
        string data = PlayerPrefs.GetString(DateTimeSaveKey, "clear");
        if (data.Equals("clear")) return 0;
        string[] newData = data.Split(separateSign);
        int year = System.Convert.ToInt32(newData[0]);
        int month = System.Convert.ToInt32(newData[1]);
        int day = System.Convert.ToInt32(newData[2]);
        int hour = System.Convert.ToInt32(newData[3]);
        int minute = System.Convert.ToInt32(newData[4]);
        int second = System.Convert.ToInt32(newData[5]);
        var loadDate = new System.DateTime(year, month, day, hour, minute, second);

        Print.EditorLog("Loaded data time: " + loadDate.ToString(), LogSpam, this.ToString());
        Print.EditorLog("Current data time: " + System.DateTime.Now.ToString(), LogSpam, this.ToString());
        return ((int)System.DateTime.Now.Subtract(loadDate).TotalSeconds); //Subtract data time and return seconds in session
    }

    /// <summary>
    /// Saving happens when this object is destroyed and covers both the running item and the
    /// timestamp.
    /// </summary>
    private void OnDestroy()
    {
        SaveProgress();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) SaveProgress();
    }
}
