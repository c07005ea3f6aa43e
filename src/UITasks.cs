/*
 * Builds and drives the mission panel for Tasks.CurrentMissionsList[Tasks.CurrentMission]. On
 * enable it records the main panel's size and position, fills name, description and image, then
 * spawns reward icons and progress bars, growing the panel for extra bars. Close and ButtonReward
 * write the recorded layout back and destroy the spawned children before hiding the object. Update
 * keeps the reward button interactable only while the mission is complete. ButtonReward either
 * claims the reward through the scene's Tasks instance or sends the player toward the mission's
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UITasks : MonoBehaviour
{
    [SerializeField][Header("Credits")]
    private GameObject EndEpisode;

    [SerializeField][Header("TutorialTasks")]
    private GameObject TutorialTasks;

    [SerializeField][Header("Final Set")]
    private GameObject FinalSet;

    [SerializeField][Header("Enter Panel")]
    private GameObject EnterPanel;

    //UI Elements
    [SerializeField][Header("UI Elements")]
    private GameObject ButtonText;
    [SerializeField]
    private GameObject MainPanel, TaskName, TaskDescription, TaskImage, BarPrefab, RewardPrefab, RewardPanel, BarPanel;
    //Additional
    [SerializeField][Header("Additional")]
    private GameObject RadioPrefab;

    //Sprites
    [SerializeField][Header("UI Sprites")]
    private Sprite MainActive, MainInactive, TimesActive, TimesInactive;
    /// <summary>
    /// These arrays are indexed by enum values or mission numbers, so their inspector order must
    /// follow those values.
    /// </summary>
    [SerializeField][Header("UI Sprites Missions")]
    private Sprite[] RewardResources, RewardItems, BuildImages, LocationsImages, SearchImages, TasksImages, TasksImagesE2;


    [SerializeField][Header("UI Windows")]
    private GameObject RadioWindow, WolfWindow;

    //Logic Components
    private GameObject[] Bars, Rewards;
    /// <summary>
    /// Running anchor points: each spawned reward or bar is placed at the point, which then
    /// advances by that element's size.
    /// </summary>
    private Vector2  RewardPoint, BarPoint;
    /// <summary>
    /// BarOffset is the extra vertical gap between stacked bars and RewardOffset the horizontal gap
    /// between reward icons.
    /// </summary>
    private float BarOffset = 0, RewardOffset = 15, RewardX = 0, BarY = 0;
    private string Scene;
    private int InstantiatedIndex;

    /// <summary>
    /// Main panel layout as it was before ResizeWindow grew it, written back by Close and
    /// ButtonReward.
    /// </summary>
    private Vector2 OriginalSize;
    private Vector2 OriginalPosition;

    /// <summary>
    /// Goal shown on a FindLocation bar. OnEnable sets it to 5 or 7 for certain mission names and
    /// otherwise keeps the previous value, starting at 5.
    /// </summary>
    private int TryFind = 5;

    private void OnEnable()
    {
        // The tutorial task object is optional and shown whenever it is assigned.
        if (TutorialTasks != null)
        {
            TutorialTasks.SetActive(true);
        }
        // Captured before any bar is added, because ResizeWindow changes both values cumulatively.
        OriginalSize = MainPanel.GetComponent<RectTransform>().sizeDelta;
        OriginalPosition = MainPanel.GetComponent<RectTransform>().anchoredPosition;
        // In episode 2 the task panel is not filled: the object hides itself and shows the final
        // set, falling back to the end-episode credits if the final set is still inactive.
        if (Tasks.CurrentEpisode == 2)
        {
            gameObject.SetActive(false);
            FinalSet.GetComponent<FinalAppear>().Appear();
            if (!FinalSet.activeSelf && EndEpisode != null)
                EndEpisode.SetActive(true);
            Attention.ClearActivatedFlag();
            return;
        }
        // The mission is looked up by CurrentMission on every access, and that index must be
        // inside CurrentMissionsList or the lookup throws.
        TaskName.GetComponent<Text>().text = Localizator.GetTextValue(Tasks.CurrentMissionsList[Tasks.CurrentMission].Name);
        // The image is picked by mission number, and a mission beyond the sprite array keeps
        // whatever sprite the image already had.
        if (Tasks.CurrentEpisode == 1 && Tasks.CurrentMission < TasksImages.Length)
        {
            TaskImage.GetComponent<Image>().sprite = TasksImages[Tasks.CurrentMission];
        }
        if (Tasks.CurrentEpisode == 2 && Tasks.CurrentMission < TasksImagesE2.Length)
        {
            TaskImage.GetComponent<Image>().sprite = TasksImagesE2[Tasks.CurrentMission];
        }
        // The mission name selects the FindLocation goal, so with "Tasks.Name.16" three finds read
        // "3/7". Names not listed keep the previous TryFind.
        switch (Tasks.CurrentMissionsList[Tasks.CurrentMission].Name)
        {
            case "Tasks.Name.4":
                TryFind = 5;
            break;
            case "Tasks.Name.6":
                TryFind = 5;
                break;
            case "Tasks.Name.16":
                TryFind = 7;
                break;
            case "Tasks.Name.2.2":
                TryFind = 5;
                break;
            case "Tasks.Name.2.5":
                TryFind = 5;
                break;
            case "Tasks.Name.2.9":
                TryFind = 7;
                break;
        }
        // A completed mission shows its finish text in place of its description, and both branches
        // set the same button label.
        if (Tasks.CurrentMissionsList[Tasks.CurrentMission].MissionComplete)
        {
            TaskDescription.GetComponent<Text>().text = Localizator.GetTextValue(Tasks.CurrentMissionsList[Tasks.CurrentMission].FinishName);
            ButtonText.GetComponent<Text>().text = Localizator.GetTextValue("Tasks.Reward");
        }
        else
        {
            TaskDescription.GetComponent<Text>().text = Localizator.GetTextValue(Tasks.CurrentMissionsList[Tasks.CurrentMission].Description);
            ButtonText.GetComponent<Text>().text = Localizator.GetTextValue("Tasks.Reward");
        }
        // Rewards are laid out before bars, and each group starts from its own prefab's anchored
        // position.
        InstantiateRewards();
        InstantiateBars();
    }
    private void Update()
    {
        // Polled every frame so the reward button, the parent of ButtonText, unlocks as soon as
        // the mission completes while the panel is open.
        if (Tasks.CurrentMissionsList[Tasks.CurrentMission].MissionComplete)
        {
            ButtonText.transform.parent.gameObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            ButtonText.transform.parent.gameObject.GetComponent<Button>().interactable = false;
        }
    }


    public void Close() {
        // The layout is restored before the object is hidden, so the next OnEnable records the
        // unexpanded size and position.
        MainPanel.GetComponent<RectTransform>().anchoredPosition = OriginalPosition;
        MainPanel.GetComponent<RectTransform>().sizeDelta = OriginalSize;
        ClearUI();
        gameObject.SetActive(false);
    }

    private void InstantiateRewards()
    {
        // The prefab's own position is the first slot, and each icon moves the point right by its
        // width plus RewardOffset. With width 100 and offset 15, icons sit at x0, x0+115 and
        // x0+230.
        RewardPoint = RewardPrefab.GetComponent<RectTransform>().anchoredPosition;
        Debug.Log(Tasks.CurrentMissionsList);
        for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardResources.Length; i++)
        {
            GameObject _Reward = Instantiate(RewardPrefab, RewardPanel.transform);
            _Reward.GetComponent<RectTransform>().anchoredPosition = RewardPoint;
            RewardPoint = new Vector2(RewardPoint.x + _Reward.GetComponent<RectTransform>().sizeDelta.x + RewardOffset, RewardPoint.y);

            // The resource type's enum value indexes RewardResources, so the sprite order must
            // follow that enum.
            _Reward.GetComponent<UIReward>().SetImage(RewardResources[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardResources[i].ResourceType]);
            _Reward.GetComponent<UIReward>().SetText(Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardResources[i].AmountOfResources.ToString());
            // Resource rewards get a context window for their type and a button that opens it. The
            // item rewards below get neither.
            ContextWindowCaller _Call = _Reward.AddComponent<ContextWindowCaller>();
            _Call.SetParent(_Call.gameObject.transform);
            _Call.SetResourceItem(Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardResources[i].ResourceType);
            // The delegate captures this iteration's _Call, so each button opens the window of its
            // own reward.
            _Reward.AddComponent<Button>().onClick.AddListener(delegate { _Call.CallWindow(); });
        }

        // Item rewards continue on the same row from where resource rewards stopped, using
        // RewardItems sprites indexed by item type.
        for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardItems.Length; i++)
        {
            GameObject _Reward = Instantiate(RewardPrefab, RewardPanel.transform);
            _Reward.GetComponent<RectTransform>().anchoredPosition = RewardPoint;
            RewardPoint = new Vector2(RewardPoint.x + _Reward.GetComponent<RectTransform>().sizeDelta.x + RewardOffset, RewardPoint.y);
            _Reward.GetComponent<UIReward>().SetImage(RewardItems[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardItems[i].ItemType]);
            _Reward.GetComponent<UIReward>().SetText(Tasks.CurrentMissionsList[Tasks.CurrentMission].RewardItems[i].AmountOfItems.ToString());
        }
    }

    /// <summary>
    /// Grows the main panel by one bar height and moves it down by half that height, which keeps
    /// the top edge fixed when the pivot is centred. Index 0 changes nothing, so the designed size
    /// already fits one bar. With a bar height of 80 and three resources, the panel grows by 160
    /// and shifts down 80. Only the list-based bar types call this, so single bars such as Build or
    /// FindLocation never grow the panel.
    /// </summary>
    private void ResizeWindow(int i) {
        if (i > 0)
        {
            MainPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(MainPanel.GetComponent<RectTransform>().sizeDelta.x, MainPanel.GetComponent<RectTransform>().sizeDelta.y + BarPrefab.GetComponent<RectTransform>().sizeDelta.y);
            MainPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(MainPanel.GetComponent<RectTransform>().anchoredPosition.x, MainPanel.GetComponent<RectTransform>().anchoredPosition.y - BarPrefab.GetComponent<RectTransform>().sizeDelta.y / 2);
        }
    }

    private void InstantiateBars()
    {
        // Bars stack downward from the prefab's position, and each one lowers BarPoint by its
        // height plus BarOffset, which defaults to 0.
        BarPoint = BarPrefab.GetComponent<RectTransform>().anchoredPosition;
        // A mission can list several types, and bars for all of them share one column in the order
        // of the list.
        foreach (Tasks.MissionsType type in Tasks.CurrentMissionsList[Tasks.CurrentMission].Type) {
            switch (type)
            {
                case Tasks.MissionsType.GetResource:
                    for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources.Length; i++)
                    {
                        ResizeWindow(i);
                        GameObject _Bar = Instantiate(BarPrefab, BarPanel.transform);
                        _Bar.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                        BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                        _Bar.GetComponent<UIBar>().SetPicture(RewardResources[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].ResourceType]);
                        // The fill is 1 − Amount/Max and the label is (Max − Amount)/Max, so
                        // Amount is read as the quantity still needed. With Amount 3 and Max 10,
                        // the fill is 0.7 and the text is "7/10". When Max is 0 the float division
                        // gives infinity or NaN instead of throwing.
                        _Bar.GetComponent<UIBar>().SetBar((float)(1.0f - (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].AmountOfResources / (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].MaxOfResources));
                        _Bar.GetComponent<UIBar>().SetTextCurrent((Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].MaxOfResources- Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].AmountOfResources).ToString() + "/" + Tasks.CurrentMissionsList[Tasks.CurrentMission].Resources[i].MaxOfResources.ToString());
                    }
                    break;
                case Tasks.MissionsType.AccumulateResource:
                    // Uses the same remaining-amount formula as GetResource, applied to
                    // ResourcesForAccumulate.
                    for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate.Length; i++)
                    {
                        ResizeWindow(i);
                        GameObject _Bar = Instantiate(BarPrefab, BarPanel.transform);
                        _Bar.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                        BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                        _Bar.GetComponent<UIBar>().SetPicture(RewardResources[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].ResourceType]);
                        _Bar.GetComponent<UIBar>().SetBar((float)(1.0f - (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].AmountOfResources / (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].MaxOfResources));
                        _Bar.GetComponent<UIBar>().SetTextCurrent((Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].MaxOfResources - Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].AmountOfResources).ToString() + "/" + Tasks.CurrentMissionsList[Tasks.CurrentMission].ResourcesForAccumulate[i].MaxOfResources.ToString());
                    }
                    break;
                // Build, StartBuild, Modify, StartModify and PlayOnLevel each add one
                // all-or-nothing bar: full with "1/1" when the mission's flag is set, and empty
                // with "0/1" otherwise.
                case Tasks.MissionsType.Build:
                    GameObject _Bar9 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar9.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar9.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    // BuildImages is indexed by the enum value of the build type, and StartBuild,
                    // Modify and StartModify index the same array.
                    _Bar9.GetComponent<UIBar>().SetPicture(BuildImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].BuildType]);
                    if (Tasks.CurrentMissionsList[Tasks.CurrentMission].isBuilded)
                    {
                        _Bar9.GetComponent<UIBar>().SetBar(1.0f);
                        _Bar9.GetComponent<UIBar>().SetTextCurrent("1/1");
                    }
                    else
                    {
                        _Bar9.GetComponent<UIBar>().SetBar(0.0f);
                        _Bar9.GetComponent<UIBar>().SetTextCurrent("0/1");
                    }
                    break;
                case Tasks.MissionsType.StartBuild:
                    GameObject _Bar8 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar8.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar8.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    _Bar8.GetComponent<UIBar>().SetPicture(BuildImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].StartBuildType]);
                    if (Tasks.CurrentMissionsList[Tasks.CurrentMission].isStartBuilded)
                    {
                        _Bar8.GetComponent<UIBar>().SetBar(1.0f);
                        _Bar8.GetComponent<UIBar>().SetTextCurrent("1/1");
                    }
                    else
                    {
                        _Bar8.GetComponent<UIBar>().SetBar(0.0f);
                        _Bar8.GetComponent<UIBar>().SetTextCurrent("0/1");
                    }
                    break;
                case Tasks.MissionsType.Modify:
                    GameObject _Bar7 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar7.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar7.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    _Bar7.GetComponent<UIBar>().SetPicture(BuildImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].ModifyType]);
                    if (Tasks.CurrentMissionsList[Tasks.CurrentMission].isModify)
                    {
                        _Bar7.GetComponent<UIBar>().SetBar(1.0f);
                        _Bar7.GetComponent<UIBar>().SetTextCurrent("1/1");
                    }
                    else
                    {
                        _Bar7.GetComponent<UIBar>().SetBar(0.0f);
                        _Bar7.GetComponent<UIBar>().SetTextCurrent("0/1");
                    }
                    break;
                case Tasks.MissionsType.StartModify:
                    GameObject _Bar6 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar6.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar6.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    _Bar6.GetComponent<UIBar>().SetPicture(BuildImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].StartModifyType]);
                    if (Tasks.CurrentMissionsList[Tasks.CurrentMission].isStartModify)
                    {
                        _Bar6.GetComponent<UIBar>().SetBar(1.0f);
                        _Bar6.GetComponent<UIBar>().SetTextCurrent("1/1");
                    }
                    else
                    {
                        _Bar6.GetComponent<UIBar>().SetBar(0.0f);
                        _Bar6.GetComponent<UIBar>().SetTextCurrent("0/1");
                    }
                    break;
                case Tasks.MissionsType.CraftItem:
                    // Item bars use the same remaining formula as resource bars, with RewardItems
                    // sprites picked by item type.
                    for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].Items.Length; i++)
                    {
                        ResizeWindow(i);
                        GameObject _Bar5 = Instantiate(BarPrefab, BarPanel.transform);
                        _Bar5.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                        BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar5.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                        _Bar5.GetComponent<UIBar>().SetPicture(RewardItems[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].ItemType]);
                        _Bar5.GetComponent<UIBar>().SetBar((float)(1.0f - (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].AmountOfItems / (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].MaxOfItems));
                        _Bar5.GetComponent<UIBar>().SetTextCurrent((Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].MaxOfItems - Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].AmountOfItems).ToString() + "/" + Tasks.CurrentMissionsList[Tasks.CurrentMission].Items[i].MaxOfItems.ToString());
                    }
                    break;
                case Tasks.MissionsType.StartCraftItem:
                    // Same layout as CraftItem, applied to the StartItems list.
                    for (int i = 0; i < Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems.Length; i++)
                    {
                        ResizeWindow(i);
                        GameObject _Bar4 = Instantiate(BarPrefab, BarPanel.transform);
                        _Bar4.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                        BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar4.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                        _Bar4.GetComponent<UIBar>().SetPicture(RewardItems[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].ItemType]);
                        _Bar4.GetComponent<UIBar>().SetBar((float)(1.0f - (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].AmountOfItems / (float)Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].MaxOfItems));
                        _Bar4.GetComponent<UIBar>().SetTextCurrent((Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].MaxOfItems - Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].AmountOfItems).ToString() + "/" + Tasks.CurrentMissionsList[Tasks.CurrentMission].StartItems[i].MaxOfItems.ToString());
                    }
                    break;
                case Tasks.MissionsType.FindLocation:
                    GameObject _Bar3 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar3.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar3.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    // The sprite comes from SearchImages, indexed by the LocationFind value.
                    _Bar3.GetComponent<UIBar>().SetPicture(SearchImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].LocationFind]);
                    // Progress is MapData.FindStatus over TryFind. Only the label is capped: with
                    // TryFind 5 and FindStatus 7 the text reads "5/5", while SetBar receives 1.4.
                    _Bar3.GetComponent<UIBar>().SetBar((float)MapData.FindStatus / (float)TryFind);
                    _Bar3.GetComponent<UIBar>().SetTextCurrent(MapData.FindStatus + "/" + TryFind);
                    if (MapData.FindStatus > TryFind)
                    {
                        _Bar3.GetComponent<UIBar>().SetTextCurrent(TryFind + "/" + TryFind);
                    }
                    break;
                case Tasks.MissionsType.PlayOnLevel:
                    GameObject _Bar2 = Instantiate(BarPrefab, BarPanel.transform);
                    _Bar2.GetComponent<RectTransform>().anchoredPosition = BarPoint;
                    BarPoint = new Vector2(BarPoint.x, BarPoint.y - _Bar2.GetComponent<RectTransform>().sizeDelta.y - BarOffset);
                    // LocationsImages is indexed by the LocationPlay value.
                    _Bar2.GetComponent<UIBar>().SetPicture(LocationsImages[(int)Tasks.CurrentMissionsList[Tasks.CurrentMission].LocationPlay]);
                    if (Tasks.CurrentMissionsList[Tasks.CurrentMission].isLocationPlayed)
                    {
                        _Bar2.GetComponent<UIBar>().SetBar(1.0f);
                        _Bar2.GetComponent<UIBar>().SetTextCurrent("1/1");
                    }
                    else
                    {
                        _Bar2.GetComponent<UIBar>().SetBar(0.0f);
                        _Bar2.GetComponent<UIBar>().SetTextCurrent("0/1");
                    }
                    break;
            }
        }


    }

    private void ClearUI()
    {
        // Passing true includes inactive children, so hidden bars and rewards are removed too.
        // DestroyImmediate removes them within this call rather than at the end of the frame.
        UIBar[] _Bars = gameObject.GetComponentsInChildren<UIBar>(true);
        foreach (UIBar _bar in _Bars)
        {
            DestroyImmediate(_bar.gameObject);
        }
        UIReward[] _Rew = gameObject.GetComponentsInChildren<UIReward>(true);
        foreach (UIReward _reward in _Rew)
        {
            DestroyImmediate(_reward.gameObject);
        }
    }

    public void Launch()
    {
        SceneManager.LoadScene(Scene);
    }

    public void ButtonReward()
    {
        // Mission data is read statically, but claiming a reward goes through a Tasks instance in
        // the scene. When none is found, the button does nothing and does not close the panel.
        Tasks _t = FindObjectOfType<Tasks>();
        if (_t != null)
        {
            if (Tasks.CurrentMissionsList[Tasks.CurrentMission].MissionComplete)
            {
                // Missions "Tasks.Name.5" and "Tasks.Name.16" also open the radio or wolf window,
                // each only when it is assigned, before the reward is claimed.
                if(Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.5"))
                    if(RadioWindow != null)
                        RadioWindow.SetActive(true);
                if (Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.16"))
                    if (WolfWindow != null)
                        WolfWindow.SetActive(true);
                _t.ButtonReward();
            }
            else if (Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene != null)
            {
                // For an incomplete mission opened from Home with a target other than Home, the
                // target is stored under the PlayerPrefs key "EnterPanelActivator" and the Map
                // scene is loaded. The method then returns without the panel reset below.
                if (SceneManager.GetActiveScene().name.Equals("Home") && !Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene.Equals("Home"))
                {
                    PlayerPrefs.SetString("EnterPanelActivator", Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene);
                    SceneManager.LoadScene("Map");
                    return;
                }
                // Otherwise a non-empty target other than Home opens the enter-location panel for
                // that scene. An empty or Home target sends the player to Home unless Home is
                // already active, and a null target skips all routing.
                if (!Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene.Equals("") && !Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene.Equals("Home"))
                {
                    Debug.Log(Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene);
                    EnterPanel.GetComponent<EnterLocation>().Appear(Tasks.CurrentMissionsList[Tasks.CurrentMission].Scene);
                }
                else if (!SceneManager.GetActiveScene().name.Equals("Home"))
                {
                    SceneManager.LoadScene("Home");
                }
            }
            // Every path with a Tasks instance except the Map jump ends here and resets the panel
            // the same way Close does.
            MainPanel.GetComponent<RectTransform>().anchoredPosition = OriginalPosition;
            MainPanel.GetComponent<RectTransform>().sizeDelta = OriginalSize;
            ClearUI();
            gameObject.SetActive(false);
        }
    }

}
