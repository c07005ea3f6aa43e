/*
 * Runs the camp screen as a scene singleton that sits between the UI buttons and every Crafting,
 * Modification, Storage and Building component in the scene. Awake gathers those components once
 * into a list of ICampManager and subscribes to the resource-change event. Later open, close,
 * upgrade and refresh calls are broadcast to the list entries whose GetTypeForManager matches the
 * requested TypeForCampManager. Each open method closes the build panel and then activates its own
 * panel and the close-all button. A full close always ends by reopening the build panel, so Build
 * is the resting view. Unlocked camp buttons are stored in PlayerPrefs and restored in Start.
 */
using CampManager_;
using Crafting_;
using Modification_;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CampManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Set by the singleton check in Awake and cleared in OnDestroy, so it is null before Awake and
    /// after the manager is destroyed.
    /// </summary>
    public static CampManager instance; //СИНГЛТОН
    #endregion

    /// <summary>
    /// Shown when none of the three tracked build missions is still unbuilt, and hidden by every
    /// open method except ButtonBuildOpen.
    /// </summary>
    [SerializeField][Space(10)] private GameObject Build_EmptyBackground;//иконка не усторенный при строительстве были изначально

    [SerializeField] private GameObject Bonfire_WindowCraftingModification;//WindowCraftingModification
    [SerializeField] private GameObject Stone_WindowCraftingModification;    //WindowCraftingModification
    [SerializeField] private GameObject Abatis_WindowCraftingModification;    //WindowCraftingModification
    [SerializeField] private GameObject Storage_WindowStorageModification;//Storage.Modification
    [SerializeField] private GameObject Build_WindowStorageModification;//Storage.Build
    
    [SpaceAttribute(3)] [SerializeField] private GameObject CampButtonBonfire;
    [SerializeField] private GameObject CampButtonStorage;
    [SerializeField] private GameObject CampButtonAbatis;
        
    /// <summary>
    /// Their interactable flag is set back to true by every full close; the open methods leave it
    /// unchanged.
    /// </summary>
    [SpaceAttribute(10)] [SerializeField] private Button[] CampButtons;
    [SerializeField] private GameObject CloseAllButton;

    [SerializeField] [Space(10)] private Sprite ActiveButtonSprite;
    [SerializeField] private Sprite PassiveButtonSprite;

    [SerializeField] private CampManager_.LeftRigthButtons[] LeftRigthButtons;



    /// <summary>
    /// Filled once in Awake, so objects that are inactive at that moment or created later receive
    /// no broadcasts.
    /// </summary>
    private List<ICampManager> ICampManagerScripts; //все скрипты на камере что имеют интерфейс ICampManager 
    
    /// <summary>
    /// The initialisers size each array to one slot per enum name; inspector data saved on the
    /// component replaces them.
    /// </summary>
    [SerializeField] [Space(10)] Modification_.RequiredResources[] Modification_RequiredResources = new Modification_.RequiredResources[Enum.GetNames(typeof(ModificateType)).Length];
    [SerializeField] Crafting_.RequiredResources[] Crafting_RequiredResources = new Crafting_.RequiredResources[Enum.GetNames(typeof(CraftType)).Length];
    
    /// <summary>
    /// The coloured and grey sets are searched separately by the two sprite getters below, each
    /// keyed by resource type.
    /// </summary>
    [SerializeField] [Space(10)] CampManager_.ResourcesSprites[] ResourcesSprites = new CampManager_.ResourcesSprites[Enum.GetNames(typeof(PersonResources.AvailibleResources)).Length];
    [SerializeField] CampManager_.ResourcesSprites[] ResourcesSprites_Grey = new CampManager_.ResourcesSprites[Enum.GetNames(typeof(PersonResources.AvailibleResources)).Length];

    /// <summary>
    /// Prefix for PlayerPrefs keys; the enum name is appended, giving for example
    /// OpenedCampButtonBonfire.
    /// </summary>
    private string OpenedCampButtonKey = "OpenedCampButton";//ключ обьекта лагеря что уже не новый и можно интерактиться
    #region Gets

    public Modification_.RequiredResources[] _ModificationRequiredResources { get { return Modification_RequiredResources; } }
    public Crafting_.RequiredResources[] _CraftingRequiredResources { get { return Crafting_RequiredResources; } }

    /// <summary>
    /// Finds the recipe for Type and returns its resource types, writing each amount into Count at
    /// the same index. The loop has no break, so if several entries share a type the last one wins.
    /// With no match it returns null and leaves Count untouched. Count must be allocated by the
    /// caller with at least as many slots as the recipe has. Example: a recipe needing 3 of
    /// resource X and 2 of resource Y returns [X, Y] and sets Count[0]=3 and Count[1]=2.
    /// </summary>
    public PersonResources.AvailibleResources[] GetArrayOfRequiredResources(CraftType Type, ref int[] Count)
    {
        Crafting_.RequiredResources NecL = null;
        foreach (var item in Crafting_RequiredResources)
        {
            if (item.GetCraftType().Equals(Type))
                NecL = item;
        }

        if (NecL == null)
            return null;
        else
        {
            List<PersonResources.AvailibleResources> A = new List<PersonResources.AvailibleResources>();
            for(int i = 0; i < NecL.GetRequiredResources().Length; i++)
            {
                A.Add(NecL.GetRequiredResources()[i].GetResourceType());
                Count[i] = NecL.GetRequiredResources()[i].GetCount();
            }
            return A.ToArray();
        }
    }

    /// <summary>
    /// Returns the sprite of the first coloured entry matching Type, or null when no entry has it.
    /// </summary>
    public Sprite GetResourcesSprites(PersonResources.AvailibleResources Type)
    {
        foreach (var item in ResourcesSprites)
        {
            if (item.GetType().Equals(Type))
                return item.GetSprite();
        }

        return null;
    }
    /// <summary>
    /// Same lookup over the grey set, so a caller can pick either icon for one resource.
    /// </summary>
    public Sprite GetResourcesSprites_Grey(PersonResources.AvailibleResources Type)
    {
        foreach (var item in ResourcesSprites_Grey)
        {
            if (item.GetType().Equals(Type))
                return item.GetSprite();
        }

        return null;
    }
    #endregion
    #region Методы работающие со скриптами
    void Awake()
    {
        // If the helper reports that another instance already holds instance, this component is
        // destroyed immediately.
        if (!Procedures_Bribezo.SingletonChecking<CampManager>.IsFirstInstance(ref instance, this))
        {
            DestroyImmediate(this);
            return;
        }

        // Paired with the unsubscription in OnDestroy; the event is static, so without that a
        // destroyed manager would stay subscribed.
        PersonResources.ChangeResource += ResourcesWasChanged; //событие изменения ресурсов(для обновлений ресурсов на обабранных предметах)
        // Must run before any open, close or refresh call, since they all iterate
        // ICampManagerScripts.
        GetAllScripts();//Получение всех скриптов, что имеют интерфейс для их включения или выключения
    }

    void Start() 
    {
        // The integer cast walks every TypeForCampManager value, which relies on the enum values
        // running from 0 to count minus 1; types without a saved button fall into the default
        // case.
        for(int i = 0; i < Enum.GetNames(typeof(TypeForCampManager)).Length; i++)//какие кнопки исспользовались ранее в лагере
        {
            OpenCampButton_LoadData((TypeForCampManager)i);
        }

        // Check stays true unless one of the three named missions is in the current list and not
        // yet built; an empty list, or one without those missions, leaves it true.
        bool Check = true; //пользователь закончил миссию на строительство
        foreach (var item in Tasks.CurrentMissionsList)
        {
            if (item.Name.Equals("Tasks.Name.1") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.3") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.11") && !item.isBuilded)
                Check = false;
        }
        if (Check)
        {
            Build_EmptyBackground.SetActive(true);
        }
        // Opens the build panel as the starting view.
        ButtonBuildOpen();
    }
    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
        PersonResources.ChangeResource -= ResourcesWasChanged;
    }
    void GetAllScripts()//получение всех скриптов что реализуют этот интерфейс для выключения их работы 
    {
        ICampManagerScripts = new List<ICampManager>();
        // The four component types are appended in this order, so broadcasts reach crafting
        // scripts first, then modification, storage and building scripts.
        var C_T = FindObjectsOfType<Crafting>();
        for (int i = 0; i < C_T.Length; i++)
            ICampManagerScripts.Add(C_T[i]);

        var CC_T = FindObjectsOfType<Modification>();
        for (int i = 0; i < CC_T.Length; i++)
            ICampManagerScripts.Add(CC_T[i]);

        var S_S_T = FindObjectsOfType<Storage>();
        for (int i = 0; i < S_S_T.Length; i++)
            ICampManagerScripts.Add(S_S_T[i]);

        var B_S_T = FindObjectsOfType<Building>();
        for (int i = 0; i < B_S_T.Length; i++)
            ICampManagerScripts.Add(B_S_T[i]);
    }
    #endregion

    #region Методы открытия окон
    public void ButtonBonfireOpen()
    {
        // Build-type scripts and the build panel are closed first so that only one camp window
        // shows; the same steps repeat in the other open methods.
        CloseOnlyBuildWindow();
        CloseAllButton.SetActive(true);
        Bonfire_WindowCraftingModification.SetActive(true);
        // Only scripts whose GetTypeForManager is Bonfire are asked to show their default window.
        OpenWindowDefault(TypeForCampManager.Bonfire);
        Build_EmptyBackground.SetActive(false);
    }
    public void ButtonStoneOpen()
    {
        CloseOnlyBuildWindow();
        CloseAllButton.SetActive(true);
        Stone_WindowCraftingModification.SetActive(true);
        OpenWindowDefault(TypeForCampManager.Stone);
        Build_EmptyBackground.SetActive(false);
    }
    public void ButtonAbatisOpen()
    {
        CloseOnlyBuildWindow();
        CloseAllButton.SetActive(true);
        Abatis_WindowCraftingModification.SetActive(true);
        OpenWindowDefault(TypeForCampManager.Abatis);
        Build_EmptyBackground.SetActive(false);
    }

    public void ButtonStorageOpen()
    {
        CloseOnlyBuildWindow();
        CloseAllButton.SetActive(true);
        Storage_WindowStorageModification.SetActive(true);
        OpenWindowDefault(TypeForCampManager.Storage);
        Build_EmptyBackground.SetActive(false);
    }


    /// <summary>
    /// Unlike the other open methods, it never hides Build_EmptyBackground and only shows it when
    /// the mission check passes; it also does not activate the close-all button.
    /// </summary>
    public void ButtonBuildOpen()
    {
        bool Check = true; //пользователь закончил миссию на строительство
        foreach (var item in Tasks.CurrentMissionsList)
        {
            if (item.Name.Equals("Tasks.Name.1") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.3") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.11") && !item.isBuilded)
                Check = false;
        }

        if (Check)
        {
            Build_EmptyBackground.SetActive(true);
        }

        Build_WindowStorageModification.SetActive(true);
        OpenWindowDefault(TypeForCampManager.Build);

    }

    /// <summary>
    /// Closes every registered script and all five panels and re-enables the camp buttons. It then
    /// calls ButtonBuildOpen, so the build panel switched off here is shown again at once.
    /// </summary>
    public void ButtonCloseAll() //закрыть все открытые окна
    {
        CloseAllButton.SetActive(false);
        foreach (var item in ICampManagerScripts)
        {
            item.CloseWindows();
        }
        InteractableCampButtons(true);
        Bonfire_WindowCraftingModification.SetActive(false);
        Stone_WindowCraftingModification.SetActive(false);
        Abatis_WindowCraftingModification.SetActive(false);
        Storage_WindowStorageModification.SetActive(false);
        Build_WindowStorageModification.SetActive(false);

        bool Check = true; //пользователь закончил миссию на строительство
        foreach (var item in Tasks.CurrentMissionsList)
        {
            if (item.Name.Equals("Tasks.Name.1") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.3") && !item.isBuilded)
                Check = false;
            if (item.Name.Equals("Tasks.Name.11") && !item.isBuilded)
                Check = false;
        }

        if (Check)
        {
            Build_EmptyBackground.SetActive(true);
        }

        // Looks up the first InteractiveButtonsControl in the scene on each call and passes it 3.
        FindObjectOfType<InteractiveButtonsControl>().SetSprite(3);

        ButtonBuildOpen();//открытие основного окна
    }
    #endregion

    #region Боре
    /// <summary>
    /// Closes only Build-type scripts and the build panel; the close-all button and camp buttons
    /// are left as they are.
    /// </summary>
    private void CloseOnlyBuildWindow()//закрытие только тех окон что для строительства
    {
        foreach (var item_2 in ICampManagerScripts)
        {
            if (item_2.GetTypeForManager() == TypeForCampManager.Build)
                item_2.CloseWindows();
        }
        Build_WindowStorageModification.SetActive(false);
    }

    private void InteractableCampButtons(bool value) //выключение всех кнопок лагеря
    {
        for (int i = 0; i < CampButtons.Length; i++)
            CampButtons[i].interactable = value;
    }
    #endregion
    #region Открытие обьектов лагеря 
    /// <summary>
    /// Activates the button for a newly unlocked building and stores 1 under its key, so Start
    /// restores it next session. Stone and Build fall into the default case and are neither shown
    /// nor saved.
    /// </summary>
    public void OpenCampButton(TypeForCampManager Type)
    {
        switch (Type)
        {
            case TypeForCampManager.Bonfire:
                CampButtonBonfire.SetActive(true);
                PlayerPrefs.SetInt(OpenedCampButtonKey + TypeForCampManager.Bonfire, 1);
                break;
            case TypeForCampManager.Storage:
                CampButtonStorage.SetActive(true);
                PlayerPrefs.SetInt(OpenedCampButtonKey + TypeForCampManager.Storage, 1);
                break;
            case TypeForCampManager.Abatis:
                CampButtonAbatis.SetActive(true);
                PlayerPrefs.SetInt(OpenedCampButtonKey + TypeForCampManager.Abatis, 1);
                break;
            default:
                break;
        }
    }

    private void OpenCampButton_LoadData(TypeForCampManager Type)
    {
        // Missing keys return this default, so a building that was never unlocked keeps its button
        // in whatever state the scene set.
        int Unactived = 0; //всовом случае если кнопка лагеря тоже что не была активированна

        switch (Type)
        {
            case TypeForCampManager.Bonfire:
                // Any stored value other than 0 counts as unlocked.
                if (PlayerPrefs.GetInt(OpenedCampButtonKey + TypeForCampManager.Bonfire, Unactived) != Unactived)
                    CampButtonBonfire.SetActive(true);
                break;
            case TypeForCampManager.Storage:
                if (PlayerPrefs.GetInt(OpenedCampButtonKey + TypeForCampManager.Storage, Unactived) != Unactived)
                    CampButtonStorage.SetActive(true);
                break;
            case TypeForCampManager.Abatis:
                if (PlayerPrefs.GetInt(OpenedCampButtonKey + TypeForCampManager.Abatis, Unactived) != Unactived)
                    CampButtonAbatis.SetActive(true);
                break;
            default:
                break;
        }

    }
    #endregion
    #region Кнопки с 2мя спрайтами
    /// <summary>
    /// Sets the left button of the entry for Type to the active or passive sprite. The loop has no
    /// break, so a later entry with the same Type overrides an earlier one. With no matching entry,
    /// or an unassigned button, it returns without change.
    /// </summary>
    public void LeftButtonChangeSprite(TypeForCampManager Type, bool activeSprite)
    {
        Button button = null;
        foreach (var item in LeftRigthButtons)
        {
            if (Type.Equals(item._Type))
                button = item._LeftButton;
        }

        if (button == null)
            return;

        if (activeSprite)
            button.gameObject.GetComponent<Image>().sprite = ActiveButtonSprite;
        else
            button.gameObject.GetComponent<Image>().sprite = PassiveButtonSprite;
    }

    /// <summary>
    /// Mirror of the left-button method, using the entry's right button.
    /// </summary>
    public void RigthButtonChangeSprite(TypeForCampManager Type, bool activeSprite)
    {
        Button button = null;
        foreach (var item in LeftRigthButtons)
        {
            if (Type.Equals(item._Type))
                button = item._RightButton;
        }

        if (button == null)
            return;

        if (activeSprite)
            button.gameObject.GetComponent<Image>().sprite = ActiveButtonSprite;
        else
            button.gameObject.GetComponent<Image>().sprite = PassiveButtonSprite;
    }
    #endregion
    #region События
    /// <summary>
    /// Handler for PersonResources.ChangeResource; forwards to every registered script regardless
    /// of type, so each can recolour its icons.
    /// </summary>
    public void ResourcesWasChanged() //событие изменения ресурсов что меняет цвета иконок для крафта
    {
        foreach (var item in ICampManagerScripts)
        {
            item.ResourcesWasChanged();
        }
    }
    #endregion

    /// <summary>
    /// Closes the scripts of one type. With isLocal true it stops there, leaving the panels, the
    /// close-all button and the camp buttons unchanged. Otherwise it hides the close-all button,
    /// re-enables the camp buttons and hides only that type's panel. Closing Build this way does
    /// not reopen it, unlike ButtonCloseAll.
    /// </summary>
    public void CloseWindows(TypeForCampManager Type, bool isLocal)//закрытие конеретного окна
    {
        foreach (var item_2 in ICampManagerScripts)
        {

            if (item_2.GetTypeForManager().Equals(Type))
                item_2.CloseWindows();
        }

        if (isLocal)
            return;
        CloseAllButton.SetActive(false);
        InteractableCampButtons(true);
        switch (Type)
        {
            case TypeForCampManager.Bonfire:
                Bonfire_WindowCraftingModification.SetActive(false);
                break;
            case TypeForCampManager.Stone:
                Stone_WindowCraftingModification.SetActive(false);
                break;
            case TypeForCampManager.Storage:
                Storage_WindowStorageModification.SetActive(false);
                break;
            case TypeForCampManager.Build:
                Build_WindowStorageModification.SetActive(false);
                break;
            case TypeForCampManager.Abatis:
                Abatis_WindowCraftingModification.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Passes the new modification level to every script of Type; if no script matches, nothing
    /// happens.
    /// </summary>
    public void Modificated(TypeForCampManager Type, int level) //добавление лвла модификации
    {
        foreach (var item in ICampManagerScripts)
        {
            if (item.GetTypeForManager().Equals(Type))
                item.Modificated(level);
        }
    }

    /// <summary>
    /// Shared by all open methods; only scripts whose type equals Type are told to open their
    /// default window.
    /// </summary>
    private void OpenWindowDefault(TypeForCampManager Type)
    {
        foreach (var item in ICampManagerScripts)//открывает окно для конкретного скрипта
        {
            if(item.GetTypeForManager().Equals(Type))
                item.OpenWindowDefault();
            

        }
    }

}

namespace CampManager_
{
    /// <summary>
    /// Inspector entry pairing a camp type with the two buttons whose sprites the change methods
    /// swap.
    /// </summary>
    [System.Serializable]
    public class LeftRigthButtons//кнопки которые имеют спрайт
    {
        [SerializeField] private TypeForCampManager Type;
        [SerializeField] [Space(5)] private Button RightButton;
        [SerializeField] private Button LeftButton;

        public TypeForCampManager _Type { get { return Type; } }
        public Button _RightButton { get { return RightButton; } }
        public Button _LeftButton { get { return LeftButton; } }
    }

    /// <summary>
    /// Inspector entry pairing a resource type with one sprite; the manager keeps one array of
    /// these for coloured icons and one for grey.
    /// </summary>
    [System.Serializable]
    public class ResourcesSprites//спрайты  под ресурсы
    {
        [SerializeField]private PersonResources.AvailibleResources Type;
        [SerializeField] private Sprite Sprite;
        public Sprite GetSprite() { return Sprite; }
        /// <summary>
        /// Returns the resource type that the sprite getters compare against Type.
        /// </summary>
        public PersonResources.AvailibleResources GetType() { return Type; }
    }
}
