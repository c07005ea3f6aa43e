/*
 * Runs the camp storehouse screen: a scrolling list of resource buttons, a row of equipment slots,
 * and preview windows for eating, equipping, returning items and unlocking slots. Awake builds the
 * save keys and records each list button's starting position. Start restores the slots from
 * PlayerPrefs and then sorts the list. The list holds equippable entries first, then consumables,
 * then other resources, and hides anything with a zero count. Button handlers share itemPreEquip
 * (the previewed list entry), itemSelected (the chosen slot) and the two slider counts, so a
 * preview window must be opened before its action button. Equipping or returning items rewrites
 * the slot keys, moves counts through PersonResources and adds or removes a BoostsKeeper boost of
 * the same size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;
using Firebase.Analytics;

public class Storage : MonoBehaviour, ICampManager
{
     /// <summary>
     /// Passed as the enable flag to Procedures_Bribezo.Print.EditorLog together with this
     /// object's name; nothing else reads it.
     /// </summary>
     [SerializeField]
    bool LogSpam;
    /// <summary>
    /// Its name is appended to every save key in UpdateKeys, so storages of different manager types
    /// keep separate slot data. It is also handed to CampManager when switching tab sprites and
    /// closing the other windows.
    /// </summary>
    [SerializeField]
    [Space(10)]
    CampManager_.TypeForCampManager TypeForManager;
    //
    // Переменные для Окон
    //
    [SerializeField]
    [Space(10)]
    GameObject WindowStorage;
    [SerializeField]
    GameObject WindowInformaion;
    [SerializeField]
    GameObject WindowEquipPreview;
    [SerializeField]
    GameObject WindowCount;
    [SerializeField]
    GameObject WindowOpenEquipmentPointPreview;
    //
    // Переменные для Списка Items в хранилише, тобишь resources
    //
    [SerializeField]
    [Space(3)]
    GridLayoutGroup GridLayoutGroup;
    [SerializeField]
    [Space(10)]
    Image[] ContentImages_Items;
    [SerializeField]
    Image[] ContentImages_EatRes;
    [SerializeField]
    [Space(10)]
    Text TextCountValue_Equip;
    [SerializeField]
    Slider SliderCountValue_Equip;
    /// <summary>
    /// Whole-number value of the equip slider; Equip and EquipSummation use it as the amount to
    /// move, so SliderChangeCountValueEquip must have run since the preview opened
    /// (ButtonOpenEquipPreview calls it once).
    /// </summary>
    int countValue_Equip;
    [SerializeField]
    Text ItemTotalCount_Equip;
    [SerializeField]
    [Space(3)]
    Text TextCountValue_ToStorage;
    [SerializeField]
    Slider SliderCountValue_ToStorage;
    /// <summary>
    /// Whole-number value of the return slider; ToStorageSubtraction subtracts it from the slot
    /// count, and ButtonOpenInformaion sets it once by calling the slider handler.
    /// </summary>
    int countValue_ToStorage;
    [SerializeField]
    Text ItemTotalCount_ToStorage;
    [SerializeField]
    [Space(3)]
    Image EquipPreviewBigImage;
    [SerializeField]
    Image ToStorageBigImage;

    /// <summary>
    /// Every Button under the storage scroll content, inactive ones included; its order is the
    /// index shared with BasePos, Sort_Swap and Sort_Revers.
    /// </summary>
    Button[] ContentButtons;
    /// <summary>
    /// Positions captured once in Awake; slot i is the i-th place in the list, and sorting moves
    /// buttons onto these fixed points instead of letting a layout recompute them.
    /// </summary>
    Vector3[] BasePos;
    //
    // переменные для Вывода resources на кнопки, а так же к кнопкам привязываем по функции
    //
    int currentEquipmentPoint=0;
    /// <summary>
    /// Id of the previewed list entry: an EquipType value for entries that IsItem accepts,
    /// otherwise 1000 plus a resource index; ButtonEat subtracts 1000, and Equip stores the raw id
    /// in the slot key.
    /// </summary>
    int itemPreEquip;
    /// <summary>
    /// Slot index picked in the information window; ToStorage and ToStorageSubtraction read and
    /// rewrite that slot's keys.
    /// </summary>
    int itemSelected;
    /// <summary>
    /// One flag per equipment slot, with slot 0 always open; the array is created in
    /// LoadEquipmentPointData, so it is null until Start has run.
    /// </summary>
    bool[] EquipmentPointsIsActive;
    //
    [SerializeField]
    [Space(10)]
    GameObject[] OpenEquipmentPointButton;
    /// <summary>
    /// Slot buttons; a slot counts as occupied while its GameObject is active, and its array index
    /// is the suffix of both the item key and the count key.
    /// </summary>
    [SerializeField]
    GameObject[] EquipmentButtons;
    [SerializeField]
    Button EquipButton;
    [SerializeField]
    Button ToStorageButton;
    [SerializeField]
    Button EatButton;
    [SerializeField]
    Text EatDrinkTextOfButton;
    [SerializeField]
    [Space(10)]
    Text[] ItemNames = new Text[2];
    [SerializeField]
    Text[] ItemDescriptions = new Text[2];
    [SerializeField]
    Text OpenEquipmentPointDescription;
    [SerializeField]
    Button buttonOpenEquipmentPoint;
    
    /// <summary>
    /// Serves both as the affordability check in the unlock preview and as the amount taken from
    /// the Crystals resource on unlock.
    /// </summary>
    int CrystalCountForOpenEquipmentPoint = 3;
    int[] EatButtonIndex = new int[3];
    //переменные из класса Storage_
    string OpenedPointSaveKey         =    "OpenedEquipmentPointWindow";
    /// <summary>
    /// Base names only; UpdateKeys appends the manager type, and each read appends a slot index, so
    /// slot 2 uses EquipmentSaveKey plus TypeForManager plus "2".
    /// </summary>
    string EquipmentSaveKey              =  "Equipment";
    string CountEquipmentSaveKey         =  "CountEquipment";

    int waterIndex = 0;
    int nutsIndex = 1;
    int fruitsIndex = 2;

    Color redColor = Color.red;
    Color greenColor = Color.green;
    void Awake()
    {
        // Must run before any PlayerPrefs access, because the key fields are incomplete until the
        // manager type is appended.
        UpdateKeys();
        // A Unity GridLayoutGroup repositions its children while enabled; turning it off keeps the
        // positions recorded below, and the ones set later by sorting, from being overwritten.
        GridLayoutGroup.enabled = false;

        EatButtonIndex[0] = 1002;
        EatButtonIndex[1] = 1003;
        EatButtonIndex[2] = 1004;
        var scrollRect = WindowStorage.GetComponentInChildren<ScrollRect>();
        // The true argument includes inactive buttons, so buttons hidden by the previous sort
        // still get an index and a base position.
        ContentButtons = scrollRect.content.GetComponentsInChildren<Button>(true);
        
        // Records each button's world position in list order. Later sorts place the n-th visible
        // button at BasePos[n], which packs shown entries into the first places.
        BasePos = new Vector3[ContentButtons.Length];
        for (int i = 0; i < BasePos.Length; i++)
        {
            BasePos[i] = ContentButtons[i].gameObject.GetComponent<RectTransform>().position;
        }
    }

    private void Start()
    {
        // Restoring the slots first creates EquipmentPointsIsActive and activates occupied slot
        // buttons, which the free-slot checks in the previews rely on.
        LoadEquipmentPointData();
        Sort_FirstItems();
    }

    void UpdateKeys()
    {
        // The += appends, so a second call would add the suffix twice and point every key
        // elsewhere; only Awake calls this. The finished keys are also passed on to
        // Storage_.Equipment.SetKeys.
        OpenedPointSaveKey += TypeForManager.ToString();
        EquipmentSaveKey += TypeForManager.ToString();
        CountEquipmentSaveKey += TypeForManager.ToString();
        Storage_.Equipment.SetKeys(EquipmentSaveKey, CountEquipmentSaveKey);
    }

    void AddEquipedTo(Storage_.EquipType itemType)
    {
        int defaultValue = 100000;
        PersonResources.AvailibleResources availibleResources = EquipTypeAdapter(itemType,defaultValue);
        if (availibleResources!=(PersonResources.AvailibleResources)defaultValue)
        {
        }
    }

    //
    //  Действия по освобождению лишних GameObject
    //

    public void CloseWindows()
    {
        // Hides the main window and all three pop-ups, so no preview stays open over another tab.
        WindowStorage.SetActive(false);

        ButtonCloseInformaion();
        ButtonCloseEquipPreview();
        ButtonClosedEquipmentPointPreview();
    }

    public CampManager_.TypeForCampManager GetTypeForManager()
    {
        return TypeForManager;
    }

    public void ResourcesWasChanged()
    {
        // Re-sorting also rewrites every count label through SetCountForResourseInStorage, so one
        // call refreshes both order and numbers.
        Sort_FirstItems();
    }

    public void Modificated(int level)
    {
    }

    //
    // Действия Кнопок
    //

    public void OpenWindowDefault()
    {
        ButtonStorage();
    }
    public void ButtonStorage()
    {
        // Tab sprites are updated even when the window is already open, so repeated clicks still
        // leave the left tab marked.
        CampManager.instance.LeftButtonChangeSprite(TypeForManager, true);
        CampManager.instance.RigthButtonChangeSprite(TypeForManager, false);
        // The early return stops CampManager.CloseWindows from being called while this window is
        // already visible.
        if (WindowStorage.activeInHierarchy)
        {
            return;
        }
        CampManager.instance.CloseWindows(TypeForManager, true);
        WindowStorage.SetActive(true);
    }

    public void ButtonEquip()
    {
        Equip();
    }

    public void ButtonToStorage()
    {
        ToStorage();
    }

    /// <summary>
    /// Here i is a slot index, not a list id; the slot's stored item id selects the texts and the
    /// sprite, and its stored count sets the slider range.
    /// </summary>
    public void ButtonOpenInformaion(int i)
    {
        WindowInformaion.SetActive(true);
        itemSelected = i;
        // With no stored item the read returns 0, which the int overload casts to EquipType like
        // any other value.
        ChangeDescriptionsAndNames(PlayerPrefs.GetInt(EquipmentSaveKey + i));

        int defaultValue = 1000;
        // An empty slot reads as count 0, which sets the slider maximum to 0 and leaves the return
        // button disabled.
        int CountIndex = PlayerPrefs.GetInt(CountEquipmentSaveKey + i , 0);
        SliderCountValue_ToStorage.maxValue = CountIndex;
        // The slider starts at the full slot count, so pressing return right away moves everything
        // back; for example a slot holding 4 shows 4 and returns all 4.
        SliderCountValue_ToStorage.value = SliderCountValue_ToStorage.maxValue;
        ItemTotalCount_ToStorage.text = (CountIndex).ToString();
        SliderChangeCountValueToStorage();
        if (CountIndex == 0)
        {
            ToStorageButton.interactable = false;
        }
        ToStorageBigImage.sprite = CampManager.instance.GetResourcesSprites(
            EquipTypeAdapter((Storage_.EquipType)(PlayerPrefs.GetInt(EquipmentSaveKey + i)), defaultValue));
    }

    public void ButtonCloseInformaion()
    {
        WindowInformaion.SetActive(false);
    }

    /// <summary>
    /// Two paths. Ids that IsItem accepts get the count slider and the equip button. All others are
    /// treated as 1000 plus a resource index and get the eat button when the resource is a
    /// consumable.
    /// </summary>
    public void ButtonOpenEquipPreview(int i)
    {
        itemPreEquip = i;
        WindowEquipPreview.SetActive(true);
        EquipButton.interactable = true;
        ChangeDescriptionsAndNames(i);
        
        
        if (IsItem(i))
        {
            WindowCount.SetActive(true);
            EquipButton.gameObject.SetActive(true);
            EatButton.gameObject.SetActive(false);
            int defaultValue = 1000;
            // The slider maximum is the current inventory count of the mapped resource, so the
            // player can equip between 0 and everything held.
            int CountIndex = PersonResources.GetItemCount(EquipTypeAdapter((Storage_.EquipType)i, defaultValue));
            SliderCountValue_Equip.maxValue = CountIndex;
            SliderCountValue_Equip.value = SliderCountValue_Equip.maxValue;
            ItemTotalCount_Equip.text = (CountIndex).ToString();
            SliderChangeCountValueEquip();
            // Since && binds before ||, equipping is blocked when nothing is held, or when no open
            // slot is free and no slot already holds this id to merge into.
            if (CountIndex == 0 || !ContainsFreeEquipPoint()&&!IsSummation())
            {
                EquipButton.interactable = false;
            }
            EquipPreviewBigImage.sprite = CampManager.instance
                .GetResourcesSprites(EquipTypeAdapter((Storage_.EquipType)(itemPreEquip), 1000));
        }
        else
        {
            WindowCount.SetActive(false);
            EquipButton.gameObject.SetActive(false);
            // For example, id 1005 becomes resource index 5 for the count, the texts and the
            // sprite.
            int index = i - 1000;
            ItemTotalCount_Equip.text = (PersonResources.GetItemCount((PersonResources.AvailibleResources)index)).ToString();
            //перебор предметов для еды
            if (isEat((PersonResources.AvailibleResources)(index)))
            {
                EatButton.gameObject.SetActive(true);
                // Starts disabled and is enabled only when at least one unit is held.
                EatButton.interactable = false;
                if (PersonResources.GetItemCount((PersonResources.AvailibleResources)index)>0)
                {
                    EatButton.interactable = true;
                }
                EatButtonChangeText((PersonResources.AvailibleResources)index);
                // Resource index 13 can be used only while poisoned, and index 14 only while
                // bleeding; otherwise the button stays disabled whatever the count.
                if (index == 13 && PersonState.GetPoison() == false)
                {
                    EatButton.interactable = false;
                }
                if (index == 14 && PersonState.GetBleeding() == false)
                {
                    EatButton.interactable = false;
                }
            }
            else
            {
                EatButton.gameObject.SetActive(false);
            }
            ChangeDescriptionsAndNames((PersonResources.AvailibleResources)index);
            EquipPreviewBigImage.sprite = CampManager.instance
                .GetResourcesSprites((PersonResources.AvailibleResources)index);
        }
    }

    public void ButtonCloseEquipPreview()
    {
        WindowEquipPreview.SetActive(false);
    }

    public void ButtonOpenEquipmentPoint()
    {
        // Uses the slot chosen in ButtonOpenEquipmentPointPreview, so that preview must have been
        // opened first.
        int index = currentEquipmentPoint;
        OpenEquipmentPointButton[index].SetActive(false);
        EquipmentPointsIsActive[index] = true;
        // Stored as the string "true", which is the exact value LoadEquipmentPointData compares
        // against when restoring unlocked slots.
        PlayerPrefs.SetString(OpenedPointSaveKey+ index.ToString(), "true");
        Procedures_Bribezo.Print.EditorLog("Storage point is open: " + index, LogSpam, ToString());
        // Deducts CrystalCountForOpenEquipmentPoint from the Crystals resource, the same number
        // the preview compared against.
        PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, CrystalCountForOpenEquipmentPoint);
    }

    public void ButtonOpenEquipmentPointPreview(int i)
    {
        buttonOpenEquipmentPoint.gameObject.SetActive(true);
        buttonOpenEquipmentPoint.interactable = true;
        currentEquipmentPoint = i;
        WindowOpenEquipmentPointPreview.SetActive(true);
        ChangeDescriptionsOfOpenEquipmentPoint(i);
        // Slot 2 never shows the unlock button in this preview. Slot 1 shows it but disables it
        // when the player has fewer crystals than required, for example 2 against the required 3.
        if (currentEquipmentPoint == 2)
        {
            buttonOpenEquipmentPoint.gameObject.SetActive(false);
        }
        else if (currentEquipmentPoint == 1 && PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) < CrystalCountForOpenEquipmentPoint)
        {
            buttonOpenEquipmentPoint.interactable = false;
        } 
    }

    public void ButtonClosedEquipmentPointPreview()
    {
        WindowOpenEquipmentPointPreview.SetActive(false);
    }

    public void ButtonEat()
    {
        int count = 1;
        // The previewed id is 1000 plus the resource index, so subtracting 1000 gives back the
        // resource, for example 1002 gives resource 2.
        int index = itemPreEquip - 1000;
        PersonResources.AvailibleResources type = (PersonResources.AvailibleResources)index;
       
        // Effects per use: fruits give 2 health and 2 hunger, water 1 health and 1 thirst, nuts 1
        // health and 1 hunger, fruit drink 2 energy and 2 thirst, raw meat 5 and 5, raw fish 4 and
        // 4. Antidot and bandage clear a status instead. Only fruits, water, nuts and fruit drink
        // log analytics events.
        switch (type)
        {
            case PersonResources.AvailibleResources.Fruits:
                PersonState.AddHealth(2);
                PersonState.AddHungry(2);
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жизни", "Фрукты");
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает голод", "Фрукты");
                break;
            case PersonResources.AvailibleResources.Water:
                PersonState.AddHealth(1);
                PersonState.AddDry(1);
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жизни", "Вода");
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жажду", "Вода");
                break;
            case PersonResources.AvailibleResources.Nuts:
                PersonState.AddHealth(1);
                PersonState.AddHungry(1);
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жизни", "Орехи");
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает голод", "Орехи");
                break;
            case PersonResources.AvailibleResources.Antidot:
                PersonState.DecPoison();
                break;
            case PersonResources.AvailibleResources.FruitDrink:
                PersonState.AddEnergy(2);
                PersonState.AddDry(2);
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жизни", "Фруктовый напиток");
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает жажду", "Фруктовый напиток");
                break;
            case PersonResources.AvailibleResources.Bondage:
                PersonState.DecBleeding();
                break;
            case PersonResources.AvailibleResources.RawMeat:
                PersonState.AddHealth(5);
                PersonState.AddHungry(5);
                break;
            case PersonResources.AvailibleResources.RawFish:
                PersonState.AddHealth(4);
                PersonState.AddHungry(4);
                break;
        }
        // The flag is written with the value 1 on every use, whatever item was consumed.
        PlayerPrefs.SetInt("Storage.AlredyUseItem", 1);
        // Exactly one unit is consumed per press, and the count label is refreshed from
        // PersonResources afterwards.
        PersonResources.DecResource(type, count);
        ItemTotalCount_Equip.text = (PersonResources.GetItemCount(type).ToString());
        // The button is re-checked after use: a bandage is blocked once bleeding has stopped, an
        // antidote once poison is gone, and any item once none are left.
        if (type == PersonResources.AvailibleResources.Bondage && !PersonState.GetBleeding())
        {
            EatButton.interactable = false;
        }
        if (type == PersonResources.AvailibleResources.Antidot && !PersonState.GetPoison())
        {
            EatButton.interactable = false;
        }
        if (PersonResources.GetItemCount(type) <= 0)
        {
            EatButton.interactable = false;
        }
    }

    /// <summary>
    /// Slider values are floats; casting truncates, and writing the result back snaps the handle to
    /// that whole number, for example 2.7 becomes 2. A count of 0 disables the equip button.
    /// </summary>
    public void SliderChangeCountValueEquip()
    {
        //округление значения
        countValue_Equip = (int)SliderCountValue_Equip.value;
        //обновление слайдера
        SliderCountValue_Equip.value = countValue_Equip;
        //вывод в текстовое поле
        TextCountValue_Equip.text = countValue_Equip.ToString();
        //проверка на 0
        if (countValue_Equip == 0)
        {
            EquipButton.interactable = false;
        }
        else
        {
            EquipButton.interactable = true;
        }
    }

    /// <summary>
    /// Same truncate-and-snap as the equip slider; a count of 0 disables the return button, which
    /// also covers empty slots.
    /// </summary>
    public void SliderChangeCountValueToStorage()
    {
        //округление значения
        countValue_ToStorage = (int)SliderCountValue_ToStorage.value;
        //обновление слайдера
        SliderCountValue_ToStorage.value = countValue_ToStorage;
        //вывод в текстовое поле
        TextCountValue_ToStorage.text = countValue_ToStorage.ToString();
        if (countValue_ToStorage == 0)
        {
            ToStorageButton.interactable = false;
        }
        else
        {
            ToStorageButton.interactable = true;
        }
    }
    //
    // Прямые действия всех кнопок
    //

    void Equip()
    {
        // Merging into a slot that already holds this id takes priority; only when none matches is
        // a new slot used.
        if (EquipSummation())
        {
            return;
        }

        int buttonSelecedIndex = 0;
        // GetFreeEquipmentButton activates the slot it returns, so the slot counts as occupied
        // from this point on.
        GameObject freeEquipmentButton = GetFreeEquipmentButton(ref buttonSelecedIndex);
        if (freeEquipmentButton==null)
        {
            Procedures_Bribezo.Print.EditorLog("Equipment point is full", LogSpam, ToString());
            return;
        }
        // The previewed id is an EquipType value here, because this path is reached only through
        // the IsItem branch of the preview.
        Storage_.EquipType selectedItemType = (Storage_.EquipType)(itemPreEquip);
        //смена картинки на кнопке
        ChangeEquipmentButtonsImage(buttonSelecedIndex, EquipTypeAdapter(selectedItemType, 1000), false);
        //игровой процесс-------------------------
        //перезапись значений
        PlayerPrefs.SetInt(EquipmentSaveKey + buttonSelecedIndex, itemPreEquip);
        // Both keys carry the slot index, for example slot 1 stores the id and the slider count,
        // say 4, under its own pair of keys.
        PlayerPrefs.SetInt(CountEquipmentSaveKey + buttonSelecedIndex, countValue_Equip);
        //вычитание из ресурсов player
        int defaultValue = 1000;
        PersonResources.AvailibleResources type = EquipTypeAdapter(selectedItemType, defaultValue);
        // Ids that EquipTypeAdapter does not map get the sentinel 1000; for them the slot is still
        // written, but no inventory change or boost happens.
        if (type!=(PersonResources.AvailibleResources)defaultValue)
        {
            PersonResources.DecItem(type, countValue_Equip);
            var boost = new BoostsKeeper.Boosts();
            boost.Count = countValue_Equip;
            boost.Type = type;
            // The boost carries the moved count and type; axe, harpoon and snares also get Defence
            // 3, while every other type keeps the default Defence.
            if (type==PersonResources.AvailibleResources.Axe)
            {
                boost.Defence = 3;
            }
            if (type == PersonResources.AvailibleResources.Harpoon)
            {
                boost.Defence = 3;
            }
            if (type == PersonResources.AvailibleResources.Snares)
            {
                boost.Defence = 3;
            }
            BoostsKeeper.AddBoost(boost);
        }
    }

    /// <summary>
    /// Returns true when it has handled the equip by adding to a slot that already holds the same
    /// id, so Equip must stop. Returns false when there is nothing to merge into.
    /// </summary>
    bool EquipSummation()
    {

        bool summation = false;
        int defaultValue = 1000;
        int selectedItem = itemPreEquip;
        int iTemCount = 0;
        int buttonIndex = 0;
        //Ищем совпадения в ячейках
        for (int i = 0; i < EquipmentButtons.Length; i++)
        {
            // Empty slots read as 1000. If several slots match, the loop keeps the last one, so
            // the amount is added there.
            if (PlayerPrefs.GetInt(EquipmentSaveKey + i, defaultValue) == itemPreEquip)
            {
                summation = true;
                buttonIndex = i;
                iTemCount = PlayerPrefs.GetInt(CountEquipmentSaveKey + i, 0);
            }
        }

        if (!summation)
        {
            return false;
        }
        
        //Объединяем
        
        iTemCount += countValue_Equip;
        GameObject buttonSelecedIndex = EquipmentButtons[buttonIndex];
        
        Storage_.EquipType selectedItemType = (Storage_.EquipType)(selectedItem);

        //игровой процесс-------------------------
        //перезапись значений

        PlayerPrefs.SetInt(EquipmentSaveKey + buttonIndex, selectedItem);
        // The new amount is the old slot count plus the slider count, for example 3 stored plus 2
        // chosen writes 5. The inventory is reduced, and a boost is added, only for the 2 just
        // moved.
        PlayerPrefs.SetInt(CountEquipmentSaveKey + buttonIndex, iTemCount);
        //вычитание из ресурсов player
        PersonResources.AvailibleResources type = EquipTypeAdapter(selectedItemType, defaultValue);

        if (type != (PersonResources.AvailibleResources)defaultValue)
        {
            PersonResources.DecItem(type, countValue_Equip);
            var boost = new BoostsKeeper.Boosts();
            boost.Count = countValue_Equip;
            boost.Type = type;
            if (type == PersonResources.AvailibleResources.Axe)
            {
                boost.Defence = 3;
            }
            if (type == PersonResources.AvailibleResources.Harpoon)
            {
                boost.Defence = 3;
            }
            if (type == PersonResources.AvailibleResources.Snares)
            {
                boost.Defence = 3;
            }
            BoostsKeeper.AddBoost(boost);
        }
        return true;
    }

    void ToStorage()
    {
        // Partial returns are finished by ToStorageSubtraction; the code below runs only when the
        // whole slot is emptied or the slot has no stored data.
        if (ToStorageSubtraction())
        {
            return;
        }  
        //сокрытие кнопки 
        print("ToStorage " +itemSelected);
        // The slot's button is hidden before the keys are read, so the slot becomes free even when
        // the keys turn out to be missing.
        EquipmentButtons[itemSelected].SetActive(false);
        //игровой процесс-------------------------
        int defaultValue = 1000;
        Storage_.EquipType type = (Storage_.EquipType)PlayerPrefs.GetInt(EquipmentSaveKey + itemSelected, defaultValue);
        int Count = PlayerPrefs.GetInt(CountEquipmentSaveKey + itemSelected, 0);

        // Both keys are deleted, so later reads return their defaults and LoadEquipmentPointData
        // treats the slot as empty.
        PlayerPrefs.DeleteKey(EquipmentSaveKey + itemSelected);
        PlayerPrefs.DeleteKey(CountEquipmentSaveKey + itemSelected);
        // A slot with no stored item reads as 1000; after clearing it, there is nothing to give
        // back.
        if (type == (Storage_.EquipType)defaultValue)
        {
            return;
        }
        //перекладываем ресурсы обратно
        //Если игрок достает Оружие и броню
        PersonResources.AvailibleResources resourcesType = EquipTypeAdapter(type, defaultValue);
        if (resourcesType != (PersonResources.AvailibleResources)defaultValue)
        {
            // Everything in the slot goes back, for example 5 units return 5 to the inventory and
            // remove a boost of 5.
            PersonResources.AddItem(resourcesType, Count);
            BoostsKeeper.DecBoost(resourcesType, Count);
        }
    }

    /// <summary>
    /// Returns true after a partial return that leaves some units in the slot. Returns false when
    /// the slot has no data, or when the slider count would empty it, so ToStorage clears the slot
    /// instead.
    /// </summary>
    bool ToStorageSubtraction()
    {
        int defaultValue = 1000;
        int selectedItem = itemSelected;

        int equipIndex = PlayerPrefs.GetInt(EquipmentSaveKey + selectedItem, defaultValue);
        int iTemCount = PlayerPrefs.GetInt(CountEquipmentSaveKey + selectedItem, defaultValue);
        // Missing keys read as 1000, so either value being 1000 counts as a slot without data.
        if (equipIndex == defaultValue||
            iTemCount==defaultValue)
        {
            return false;
        }
        //Вычитаем

        iTemCount -= countValue_ToStorage;
        // For example 5 stored minus 5 chosen gives 0, which falls back to a full clear, while 5
        // minus 2 keeps 3 in the slot.
        if (iTemCount<=0)
        {
            return false;
        }
        
        PlayerPrefs.SetInt(EquipmentSaveKey + selectedItem, equipIndex);
        PlayerPrefs.SetInt(CountEquipmentSaveKey + selectedItem, iTemCount);
        GameObject buttonSelecedIndex = EquipmentButtons[selectedItem];

        Storage_.EquipType selectedItemType = (Storage_.EquipType)(equipIndex);

        //вычитание из ресурсов player

        PersonResources.AvailibleResources type = EquipTypeAdapter(selectedItemType, defaultValue);
        if (type != (PersonResources.AvailibleResources)defaultValue)
        {
            // Only the slider amount returns to the inventory and is removed from the boost; the
            // rest stays equipped.
            PersonResources.AddItem(type, countValue_ToStorage);
            BoostsKeeper.DecBoost(type, countValue_ToStorage);
        }
        return true;
    }


    //
    //  Прочие методы
    //
    GameObject GetFreeEquipmentButton(ref int index)
    {
        // The first slot that is inactive and unlocked wins. The slot is activated here as a side
        // effect, and its index comes back through the ref parameter.
        for (int i = 0; i < EquipmentButtons.Length; i++)
        {
            if (!EquipmentButtons[i].activeSelf&& EquipmentPointsIsActive[i])
            {
                EquipmentButtons[i].SetActive(true);
                index = i;

                return EquipmentButtons[i];
            }
        }
        return null;
    }

    void ChangeEquipmentButtonsImage(int windowIndex, PersonResources.AvailibleResources Type, bool clearing)
    {
        // The Image is re-enabled first, so a slot cleared earlier shows again when a new sprite
        // is set; when clearing, it is turned off at the end.
        Image SelectedImage = EquipmentButtons[windowIndex].GetComponent<Image>();
        SelectedImage.enabled = true;
        
        if (!clearing)
        {
            SelectedImage.sprite = CampManager.instance.GetResourcesSprites(Type);
        }
        else
        {
            SelectedImage.enabled = false;
        }
    }

    void LoadEquipmentPointData()
    {
        for (int i = 0; i < EquipmentButtons.Length; i++)
        {
            int value1 = 100;
            // An absent item key reads as 100 here, and only that value marks the slot as empty.
            int itemIndex = PlayerPrefs.GetInt(EquipmentSaveKey + i, value1);
            int itemCount = PlayerPrefs.GetInt(CountEquipmentSaveKey + i, 1);
            if (itemIndex == value1)
            {
                EquipmentButtons[i].SetActive(false);
                // The cleared slot is hidden and its image disabled; the sprite argument is
                // computed but not used when clearing.
                ChangeEquipmentButtonsImage(i, EquipTypeAdapter((Storage_.EquipType)itemIndex, 1000), true);
            }
            else
            {
                Storage_.EquipType type = (Storage_.EquipType)itemIndex;
                // An occupied slot gets the sprite of its mapped resource; ids without a mapping
                // pass the 1000 sentinel to GetResourcesSprites.
                ChangeEquipmentButtonsImage(i, EquipTypeAdapter(type, 1000), false);
                EquipmentButtons[i].SetActive(true);
            }
        }

        // The flags are rebuilt from scratch; slot 0 is always open, so the lock button at index 0
        // is never changed here.
        EquipmentPointsIsActive = new bool[EquipmentButtons.Length];
        EquipmentPointsIsActive[0] = true;
        for (int i = 1; i < EquipmentPointsIsActive.Length; i++)
        {
            // A slot counts as unlocked only when its key holds exactly "true", and its lock
            // button is shown only while it is still locked.
            EquipmentPointsIsActive[i] = PlayerPrefs.GetString(OpenedPointSaveKey + i, "false") == "true" ? true : false;
            OpenEquipmentPointButton[i].SetActive(!EquipmentPointsIsActive[i]);
        }
    }

    void ChangeDescriptionsAndNames(int index)
    {
        // The id is read as an EquipType value; ids of 1000 plus a resource index fall to the
        // default case and get the fixed texts.
        Storage_.EquipType type = (Storage_.EquipType)index;
        // Logs the resolved type to the Unity console on every call.
        Debug.Log(type);
        switch (type)
        {
            case Storage_.EquipType.Antidot:
                for (int i=0;i< ItemDescriptions.Length;i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Poison.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Poison");
                }
                break;
            case Storage_.EquipType.Axe:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Axe.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Axe");
                }
                break;
            case Storage_.EquipType.Bondage:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Bondage.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Bondage");
                }
                break;
            case Storage_.EquipType.FruitDrink:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink");
                }
                break;
            case Storage_.EquipType.Lance:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Lance.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Lance");
                }
                break;
            case Storage_.EquipType.Torch:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Torch.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Torch");
                }
                break;
            case Storage_.EquipType.Harpoon:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon");
                }
                break;
            case Storage_.EquipType.Snares:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Snares.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Snares");
                }
                break;
            // The EquipType RawFish and RawMeat cases load the FriedFish and FriedMeat texts,
            // while Meat and Fish load the RawMeat and RawFish texts; the resource overload below
            // uses the same pairing.
            case Storage_.EquipType.RawFish:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FriedFish.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FriedFish");
                }
                break;
            case Storage_.EquipType.RawMeat:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FriedMeat.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FriedMeat");
                }
                break;
            case Storage_.EquipType.Meat:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat");
                }
                break;
            case Storage_.EquipType.Fish:
                Debug.Log("Fish desc");
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawFish.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawFish");
                }
                break;
            case Storage_.EquipType.Clay:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Clay.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Clay");
                }
                break;
            case Storage_.EquipType.Skin:
                Debug.Log("Skin desc");
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Skin.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Skin");
                }
                break;
            case Storage_.EquipType.Radio:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Radio.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Radio");
                }
                break;


            // Unmatched ids get fixed strings that do not go through Localizator.
            default:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = "Ресурс";
                    ItemDescriptions[i].text = "Нельзя использовать";
                }
                break;
        }
    }

    /// <summary>
    /// Resource-based overload used for list entries outside IsItem; it covers raw materials and
    /// food that the EquipType overload does not.
    /// </summary>
    void ChangeDescriptionsAndNames(PersonResources.AvailibleResources Type)
    {
        switch (Type)
        {
            case PersonResources.AvailibleResources.Antidot:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Poison.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Poison");
                }
                break;
            case PersonResources.AvailibleResources.Axe:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Axe.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Axe");
                }
                break;

            case PersonResources.AvailibleResources.FruitDrink:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FruitDrink");
                }
                break;
            case PersonResources.AvailibleResources.Bondage:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Bondage.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Bondage");
                }
                break;
            case PersonResources.AvailibleResources.Water:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Water.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Water");
                }
                break;
            case PersonResources.AvailibleResources.Nuts:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Nuts.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Nuts");
                }
                break;
            case PersonResources.AvailibleResources.Fruits:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Fruits.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Fruits");
                }
                break;
            case PersonResources.AvailibleResources.Branches:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Branches.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Branches");
                }
                break;
            case PersonResources.AvailibleResources.HealLeaf:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.LeafHeal.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.LeafHeal");
                }
                break;
            case PersonResources.AvailibleResources.HealGrass:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.GrassHeal.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.GrassHeal");
                }
                break;
            case PersonResources.AvailibleResources.Wood:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Wood.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Wood");
                }
                break;
            case PersonResources.AvailibleResources.Resin:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Resin.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Resin");
                }
                break;
            case PersonResources.AvailibleResources.PieceOfMetal:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.PieceOfMetal.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.PieceOfMetal");
                }
                break;
            case PersonResources.AvailibleResources.Rope:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Rope.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Rope");
                }
                break;
            case PersonResources.AvailibleResources.ScrapOfCloth:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.ScrapOfCloth.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.ScrapOfCloth");
                }
                break;
            case PersonResources.AvailibleResources.Clay:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Clay.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Clay");
                }
                break;

            case PersonResources.AvailibleResources.Meat:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawMeat");
                }
                break;
            case PersonResources.AvailibleResources.Fish:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.RawFish.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.RawFish");
                }
                break;
            case PersonResources.AvailibleResources.RawMeat:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FriedMeat.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FriedMeat");
                }
                break;
            case PersonResources.AvailibleResources.RawFish:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.FriedFish.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.FriedFish");
                }
                break;
            case PersonResources.AvailibleResources.Skin:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Skin.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Skin");
                }
                break;
            case PersonResources.AvailibleResources.Harpoon:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Harpoon");
                }
                break;
            case PersonResources.AvailibleResources.Snares:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Snares.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Snares");
                }
                break;
            case PersonResources.AvailibleResources.Radio:
                for (int i = 0; i < ItemDescriptions.Length; i++)
                {
                    ItemNames[i].text = Localizator.GetTextValue("Camp.Storage.Radio.Name");
                    ItemDescriptions[i].text = Localizator.GetTextValue("Camp.Storage.Radio");
                }
                break;

            // Unknown resources get an empty name and a fixed, non-localized description.
            default:
                for (int i = 0; i < ItemDescriptions.Length; i++)//базовое описание
                {
                    ItemNames[i].text = string.Empty;
                    ItemDescriptions[i].text = "Нельзя использовать";

                }
                break;
        }
    }

    void ChangeDescriptionsOfOpenEquipmentPoint(int index)
    {
        // Only slots 1 and 2 have texts; any other index leaves the previous text in place.
        if (index == 1)
        {
            OpenEquipmentPointDescription.text = Localizator.GetTextValue("Camp.Storage.Open.1");
        }
        else if (index == 2)
        {
            OpenEquipmentPointDescription.text = Localizator.GetTextValue("Camp.Storage.Open.2");
        }
    }

    void EatButtonChangeText(PersonResources.AvailibleResources type)
    {
        // Water, antidote and fruit drink use the drink label, bandage the use label, and every
        // other consumable the eat label.
        switch (type)
        {
            case PersonResources.AvailibleResources.Water:
                EatDrinkTextOfButton.text = Localizator.GetTextValue("Camp.Storage.Drink");
                break;
            case PersonResources.AvailibleResources.Bondage:
                EatDrinkTextOfButton.text = Localizator.GetTextValue("Camp.Storage.Use");
                break;
            case PersonResources.AvailibleResources.Antidot:
                EatDrinkTextOfButton.text = Localizator.GetTextValue("Camp.Storage.Drink");
                break;
            case PersonResources.AvailibleResources.FruitDrink:
                EatDrinkTextOfButton.text = Localizator.GetTextValue("Camp.Storage.Drink");
                break;
            default:
                EatDrinkTextOfButton.text = Localizator.GetTextValue("Camp.Storage.Eat");
                break;
        }
    }

    void Sort_Revers()
    {
        // Assigns positions mirrored: with 3 buttons, button 0 goes to BasePos[2], button 1 stays
        // at BasePos[1], and button 2 goes to BasePos[0].
        int reversIndex = BasePos.Length;
        for (int i = 0; i < BasePos.Length; i++)
        {
            reversIndex--;
            ContentButtons[i].gameObject.GetComponent<RectTransform>().position = BasePos[reversIndex];
        }
    }

    void Sort_Swap(int buttonIndex, int targetBasePosIndex)
    {
        // One index serves as both a button index and a base-position index. The swap is correct
        // only when both buttons currently sit at their own base positions.
        ContentButtons[buttonIndex].gameObject.GetComponent<RectTransform>().position = BasePos[targetBasePosIndex];
        ContentButtons[targetBasePosIndex].gameObject.GetComponent<RectTransform>().position = BasePos[buttonIndex];
    }

    void Sort_FirstItems()
    {
        int[] intValueOfContentButtons = new int[ContentButtons.Length];
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            // Convert.ToInt32 throws a FormatException when the trimmed button name is not a plain
            // number, so every content button name must carry a numeric key.
            intValueOfContentButtons[i] = Convert.ToInt32(GetKeyFrom__ContentButtonName(ContentButtons[i].gameObject.name));
        }
        List<int> itemsCatch = new List<int>();
        List<int> resourceCatch = new List<int>();
        List<int> eatCatch = new List<int>();
        for (int i = 0; i < intValueOfContentButtons.Length; i++)
        {
            // Entries with a positive count are sorted into three buckets: equippable entries,
            // consumables (isEat on key minus 1000), and other resources. Entries with a count of
            // 0 go into no bucket.
            if (IsItem(intValueOfContentButtons[i]))
            {
                if (PersonResources.GetResource(EquipTypeAdapter((Storage_.EquipType)intValueOfContentButtons[i], 1000)) > 0)
                {
                    itemsCatch.Add(i);
                }
            }
            else if(isEat((PersonResources.AvailibleResources)(intValueOfContentButtons[i]-1000)))
            {
                    if (PersonResources.GetResource((PersonResources.AvailibleResources)(intValueOfContentButtons[i] - 1000)) > 0)
                    {
                        eatCatch.Add(i);
                    }
            }
            else
            {
                if (PersonResources.GetResource((PersonResources.AvailibleResources)(intValueOfContentButtons[i] - 1000)) > 0)
                {
                    resourceCatch.Add(i);
                }
            }

        }
        // Bucket order sets the display order: equippable entries, then food, then other
        // resources, each in original button order.
        List<int> ButtonQueue = new List<int>();
        foreach (int i in itemsCatch)
        {
            ButtonQueue.Add(i);
        }
        foreach (int i in eatCatch)
        {
            ButtonQueue.Add(i);
        }
        foreach (int i in resourceCatch)
        {
            ButtonQueue.Add(i);
        }
        List<int> SetedValues = new List<int>();
        for (int i = 0; i < ButtonQueue.Count; i++)
        {
            SetedValues.Add(ButtonQueue[i]);
            ContentButtons[ButtonQueue[i]].gameObject.SetActive(true);
            // The n-th queued button takes BasePos[n], so with 3 visible buttons they fill the
            // first three places, whatever their original index.
            ContentButtons[ButtonQueue[i]].gameObject.GetComponent<RectTransform>().position = BasePos[i];
        }
        // Any button that was not placed is hidden, which keeps empty resources out of the list.
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            if (!SetedValues.Contains(i))
            {
                ContentButtons[i].gameObject.SetActive(false);
            }
        }
        // Counts are refreshed after the sort, so labels match the counts the sort used.
        SetCountForResourseInStorage();
    }

    void SetCountForResourseInStorage()
    {
        for (int i = 0; i < ContentButtons.Length; i++)
        {
            int ItemTypeIndex = Convert.ToInt32(GetKeyFrom__ContentButtonName(ContentButtons[i].gameObject.name));
            // Keys of 1000 or more are resource indices offset by 1000, for example 1005 shows
            // resource 5. Smaller keys are EquipType values mapped through EquipTypeAdapter.
            // Hidden buttons are updated too.
            if (ItemTypeIndex >= 1000)
            {
                ContentButtons[i].GetComponentInChildren<Text>(true).text = PersonResources
                    .GetResource((PersonResources.AvailibleResources)(ItemTypeIndex - 1000)).ToString();
            }
            else
            {
                ContentButtons[i].GetComponentInChildren<Text>(true).text = PersonResources
                    .GetResource
                    (EquipTypeAdapter((Storage_.EquipType)ItemTypeIndex, 1000))
                    .ToString();
            }
        }
    }

    /// <summary>
    /// Same test as GetFreeEquipmentButton, but it activates nothing, so the preview can check for
    /// a free slot without using one up.
    /// </summary>
    private bool ContainsFreeEquipPoint()
    {
        for (int i = 0; i < EquipmentButtons.Length; i++)
        {
            if (!EquipmentButtons[i].activeSelf && EquipmentPointsIsActive[i])
            {
                return true;
            }
        }
        return false;
    }

    private bool IsSummation()
    {
        for (int i = 0; i < EquipmentButtons.Length; i++)
        {
            // Empty slots read as 1000, so this is true as soon as any slot stores the previewed
            // id.
            if (PlayerPrefs.GetInt(EquipmentSaveKey + i, 1000) == itemPreEquip)
            {
                return true;
            }
        }
        return false;
    }

    bool isEat(PersonResources.AvailibleResources resourses)
    {
        // These eight resources are also the ones ButtonEat handles; anything else gets no eat
        // button in the preview.
        switch (resourses)
        {
            case PersonResources.AvailibleResources.Water:
                return true;
            case PersonResources.AvailibleResources.Nuts:
                return true;
            case PersonResources.AvailibleResources.Fruits:
                return true;
            case PersonResources.AvailibleResources.FruitDrink:
                return true;
            case PersonResources.AvailibleResources.Bondage:
                return true;
            case PersonResources.AvailibleResources.Antidot:
                return true;
            case PersonResources.AvailibleResources.RawFish:
                return true;
            case PersonResources.AvailibleResources.RawMeat:
                return true;
            default:
                return false;
        }
    }

    string GetKeyFrom__ContentButtonName(string value)
    {
        // Drops the last character and the first 15, for example a 15-character prefix, then "12",
        // then one final character yields "12".
        value = value.Remove(value.Length - 1, 1);
        value = value.Remove(0, 15);
        return value;
    }

    bool IsItem(int i)
    {
        // The 100000 sentinel marks values EquipTypeAdapter does not map. Of the mapped types,
        // only Lance and Torch reach the default branch, so they are the only ones that return
        // true.
        int defaultValue = 100000;
        PersonResources.AvailibleResources type = EquipTypeAdapter((Storage_.EquipType)i, defaultValue);
        switch (type)
        {
            case PersonResources.AvailibleResources.Antidot:
                return false;
            case PersonResources.AvailibleResources.FruitDrink:
                return false;
            case PersonResources.AvailibleResources.Bondage:
                return false;
            case PersonResources.AvailibleResources.Axe:
                return false;
            case PersonResources.AvailibleResources.Snares:
                return false;
            case PersonResources.AvailibleResources.Harpoon:
                return false;
            default:
                if (type!=(PersonResources.AvailibleResources)defaultValue)
                {
                    return true;
                }
                return false;
        }
    }

    //если ресурс является snaress то вернется тип PersonResources.AvailibleResources.Snares;
    public PersonResources.AvailibleResources EquipTypeAdapter(Storage_.EquipType equipType, int defaultValue)
    {
        // Maps the eight EquipType members to the resource of the same name. Any other value
        // returns defaultValue cast to the resource enum, and callers compare against the same
        // number, for example ToStorage passes 1000 and checks for 1000.
        switch (equipType)
        {
            case Storage_.EquipType.Antidot:
                return PersonResources.AvailibleResources.Antidot;
            case Storage_.EquipType.Axe:
                return PersonResources.AvailibleResources.Axe;
            case Storage_.EquipType.Harpoon:
                return PersonResources.AvailibleResources.Harpoon;
            case Storage_.EquipType.Snares:
                return PersonResources.AvailibleResources.Snares;
            case Storage_.EquipType.Bondage:
                return PersonResources.AvailibleResources.Bondage;
            case Storage_.EquipType.FruitDrink:
                return PersonResources.AvailibleResources.FruitDrink;
            case Storage_.EquipType.Lance:
                return PersonResources.AvailibleResources.Lance;
            case Storage_.EquipType.Torch:
                return PersonResources.AvailibleResources.Torch;
            default:
                return (PersonResources.AvailibleResources)defaultValue;
        }
    }
}
