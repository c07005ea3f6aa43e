// Area D: the mission engine, map unlocks, entering a location, the older world map and its daily
// tasks (the find-location progress and the backpack that goal levels feed are in GoalLevelTests).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;
using MT = Tasks.MissionsType;

public class MapTests : SceneTest
{
    /// <summary>
    /// Static game state outlives a test instance, so every test starts from mission 0 of episode
    /// 1, with no find progress, no opened locations, no bush entries, full health and energy and
    /// no boosts; "Home" is what the base constructor is given.
    /// </summary>
    public MapTests() : base("Home")
    {
        Tasks.CurrentMission = 0;
        Tasks.CurrentEpisode = 1;
        MapData.FindStatus = 0; MapData.OpenedLocations = 0; MapData.BushEnter = 0;
        PersonState.SetHealth(100); PersonState.SetEnergy(100);
        BoostsKeeper.BoostsStore.Clear();
    }

    /// <summary>
    /// The name is used as the localization key and also as the prefix of the mission's saved
    /// progress keys, as the save test shows; the scene defaults to empty.
    /// </summary>
    static Tasks.MissionStruct Mission(string name, MT type, string scene = "")
    {
        var m = SceneLayout.Mission(name, type);
        m.Scene = scene;
        return m;
    }

    /// <summary>
    /// The mission list is assigned while the object is still inactive, so it is in place when
    /// SetActive lets Unity run the component's start-up callbacks.
    /// </summary>
    static Tasks StartTasks(params Tasks.MissionStruct[] missions)
    {
        var go = Inactive("Tasks");
        var tasks = go.AddComponent<Tasks>();
        tasks.MissionsList1 = missions;
        go.SetActive(true);
        return tasks;
    }

    [Fact]
    public void MissionsCompleteByTheirRuleRewardAndMoveOn()
    {
        var gather = Mission("Tasks.Name.1", MT.GetResource);
        gather.Resources = new[] { new Tasks.KeyValueStruct { ResourceType = R.Wood, AmountOfResources = 5, MaxOfResources = 5 } };
        gather.RewardResources = new[] { new Tasks.KeyValueStruct { ResourceType = R.Crystals, AmountOfResources = 3 } };
        var build = Mission("Tasks.Name.3", MT.Build);
        var find = Mission("Tasks.Name.4", MT.FindLocation);
        var hoard = Mission("Tasks.Name.5", MT.AccumulateResource);
        hoard.ResourcesForAccumulate = new[] { new Tasks.KeyValueStruct { ResourceType = R.Water, AmountOfResources = 10, MaxOfResources = 10 } };
        var tasks = StartTasks(gather, build, find, hoard);

        // 3 of the 5 wood are gathered; after 1.1 seconds of simulated time the mission's bar
        // holds 5 - 3 = 2 and the mission is still open.
        PersonResources.AddResource(R.Wood, 3);
        Engine.Run(1.1f);
        Assert.False(Tasks.CurrentMissionsList[0].MissionComplete);
        Assert.Equal(2, Tasks.CurrentMissionsList[0].Resources[0].AmountOfResources);
        // Claiming before completion changes nothing: the current mission stays at index 0.
        tasks.ButtonReward();
        Assert.Equal(0, Tasks.CurrentMission);

        // Two more wood make 5 of 5. The mission completes, its reward adds the 3 crystals, and
        // index 1 becomes current and is marked in process.
        PersonResources.AddResource(R.Wood, 2);
        Engine.Run(1.1f);
        Assert.True(Tasks.CurrentMissionsList[0].MissionComplete);
        tasks.ButtonReward();
        Assert.Equal(3, PersonResources.GetResource(R.Crystals));
        Assert.Equal(1, Tasks.CurrentMission);
        Assert.True(Tasks.CurrentMissionsList[1].MissionInProcess);

        // A build counts only when the name passed matches the localized mission name; the raw key
        // leaves the mission open, the localized text completes it.
        Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, "Tasks.Name.3");
        Engine.Run(1.1f);
        Assert.False(Tasks.CurrentMissionsList[1].MissionComplete);
        Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, Localizator.GetTextValue("Tasks.Name.3"));
        Engine.Run(1.1f);
        tasks.ButtonReward();
        Assert.Equal(2, Tasks.CurrentMission);

        // Find-location progress needs five calls: after four the Airplane unlock flag is still 0
        // and the fifth sets it to 1. Claiming that mission resets FindStatus to 0.
        for (int i = 0; i < 4; i++) MapData.CheckAndAddFindLocation();
        Assert.Equal(0, PlayerPrefs.GetInt("MapData.OpenedLocations.Airplane"));
        MapData.CheckAndAddFindLocation();
        Assert.Equal(1, PlayerPrefs.GetInt("MapData.OpenedLocations.Airplane"));
        Engine.Run(1.1f);
        tasks.ButtonReward();
        Assert.Equal(0, MapData.FindStatus);

        // An accumulate mission is met when the stock reaches its goal; what is left shows on its bar.
        PersonResources.AddResource(R.Water, 4);
        // Here 10 - 4 = 6 is left and the mission stays open.
        Engine.Run(1.1f);
        Assert.False(Tasks.CurrentMissionsList[3].MissionComplete);
        Assert.Equal(6, Tasks.CurrentMissionsList[3].ResourcesForAccumulate[0].AmountOfResources);
        // Six more water reach the goal of 10. Claiming the last of the four missions wraps the
        // index back to 0, moves the episode from 1 to 2 and sets the flag that lets the rate
        // window appear.
        PersonResources.AddResource(R.Water, 6);
        Engine.Run(1.1f);
        tasks.ButtonReward();
        Assert.Equal(0, Tasks.CurrentMission);
        Assert.Equal(2, Tasks.CurrentEpisode);
        Assert.Equal(1, PlayerPrefs.GetInt("RateWindow.AllowAppear"));
    }

    [Fact]
    public void MissionProgressIsSavedAndLoadedWithTheList()
    {
        var gather = Mission("Tasks.Name.1", MT.GetResource);
        gather.Resources = new[] { new Tasks.KeyValueStruct { ResourceType = R.Wood, AmountOfResources = 5, MaxOfResources = 5 } };
        var tasks = StartTasks(gather, Mission("Tasks.Name.3", MT.Build));
        PersonResources.AddResource(R.Wood, 2);
        // Quitting saves the remaining amount, 5 - 2 = 3, under a key made of the mission name,
        // the field path and the resource index 0.
        Engine.Quit();
        Assert.Equal(3, PlayerPrefs.GetInt("Tasks.Tasks.Name.1.Resources.AmountOfResources.0"));

        Object.DestroyImmediate(tasks.gameObject);
        // A fresh array with the full goal of 5 is given, so the 3 read back can only come from
        // the saved value and not from an array the first component may have changed.
        gather.Resources = new[] { new Tasks.KeyValueStruct { ResourceType = R.Wood, AmountOfResources = 5, MaxOfResources = 5 } };
        StartTasks(gather, Mission("Tasks.Name.3", MT.Build));
        Assert.Equal(3, Tasks.CurrentMissionsList[0].Resources[0].AmountOfResources);
    }

    [Fact]
    public void FreshGamesFirstMissionIsInProcessSoItsBuildButtonShowsAlsoAfterARestart()
    {
        // Two passes: the second starts from whatever the first saved on quit, and in both the
        // building tied to the first mission must stay active.
        for (int start = 0; start < 2; start++)
        {
            var tasks = StartTasks(Mission("Tasks.Name.3", MT.Build), Mission("Tasks.Name.4", MT.FindLocation));
            var fire = new GameObject("Fire");
            // The building is tied to its mission by the key, not by the localized name.
            fire.AddComponent<DeactiveBuilding>().task = "Tasks.Name.3";
            Engine.Frame();
            Assert.True(fire.activeSelf);
            Engine.Quit();
            // Both objects are destroyed so the next pass builds its own Tasks and building, with
            // only the saved prefs carried over.
            Object.DestroyImmediate(tasks.gameObject);
            Object.DestroyImmediate(fire);
        }
    }

    [Fact]
    public void TaskWindowShowsTheMissionAndItsRewardButton()
    {
        var m = Mission("Tasks.Name.3", MT.Build);
        m.Description = "Tasks.Description.3"; m.FinishName = "Tasks.FinishText.3";
        m.RewardResources = new[] { new Tasks.KeyValueStruct { ResourceType = R.Wood, AmountOfResources = 7 } };
        var tasks = StartTasks(m, Mission("Tasks.Name.4", MT.FindLocation));
        var uiObject = Inactive("UITasks");
        var ui = uiObject.AddComponent<UITasks>();
        // Fills the panel's object fields; the lines below add just the components the panel reads
        // from them.
        SceneLayout.Fill(ui, 40);
        var buttonText = Get<GameObject>(ui, "ButtonText");
        buttonText.AddComponent<Text>();
        // The button caption sits under MainPanel, whose Button is the claim button checked later.
        buttonText.transform.SetParent(Get<GameObject>(ui, "MainPanel").transform, false);
        Get<GameObject>(ui, "MainPanel").AddComponent<Button>();
        foreach (var n in new[] { "TaskName", "TaskDescription" }) Get<GameObject>(ui, n).AddComponent<Text>();
        Get<GameObject>(ui, "TaskImage").AddComponent<Image>();
        Set(ui, "RewardPrefab", SceneLayout.UiPrefab<UIReward>("Reward"));
        // Reward entries and the progress bar are created from these prefabs, so their image and
        // text components are added before the panel is activated.
        var bar = SceneLayout.Fill(Engine.Prefab("Bar").AddComponent<UIBar>());
        bar.Picture.AddComponent<Image>(); bar.Bar.AddComponent<Image>(); bar.TextMaximum.AddComponent<Text>(); bar.TextCurrent.AddComponent<Text>();
        Set(ui, "BarPrefab", bar.gameObject);
        uiObject.SetActive(true);
        Engine.Frame();

        Assert.Equal(Localizator.GetTextValue("Tasks.Name.3"), Get<GameObject>(ui, "TaskName").GetComponent<Text>().text);
        var shown = Get<GameObject>(ui, "RewardPanel").GetComponentInChildren<UIReward>();
        // The reward entry shows the amount 7 as its text.
        Assert.Equal("7", shown.Text.GetComponent<Text>().text);
        // Tapping a reward opens the resource tooltip under it.
        var window = Engine.Prefab("ContextWindow");
        foreach (var n in new[] { "Name", "Description" }) { var t = new GameObject(n); t.AddComponent<Text>(); t.transform.SetParent(window.transform, false); }
        var tooltip = Inactive("Tooltip").AddComponent<ContextWindowInstantiate>();
        Set(tooltip, "windowPrefab", window);
        tooltip.gameObject.SetActive(true);
        shown.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Localizator.GetTextValue("Camp.Storage.Wood.Name"), shown.transform.Find("ContextWindow(Clone)/Name").GetComponent<Text>().text);
        // A second tap and a frame still leave exactly one tooltip under the reward, so repeated
        // taps do not stack windows.
        shown.GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
        Assert.Single(shown.GetComponentsInChildren<Transform>(), t => t.name == "ContextWindow(Clone)");
        // The claim button stays off while the build mission is unfinished.
        Assert.False(Get<GameObject>(ui, "MainPanel").GetComponent<Button>().interactable);

        // Completing the build turns the claim button on; claiming through the panel pays the 7
        // wood and moves to mission index 1.
        Tasks.HandleBuild(Tasks.CurrentMissionsList, BuildingsState.BuildingsTimeParameters.Bonfire, Localizator.GetTextValue("Tasks.Name.3"));
        Engine.Run(1.1f);
        Assert.True(Get<GameObject>(ui, "MainPanel").GetComponent<Button>().interactable);
        ui.ButtonReward();
        Assert.Equal(7, PersonResources.GetResource(R.Wood));
        Assert.Equal(1, Tasks.CurrentMission);
    }

    [Fact]
    public void MapShowsUnlockedLocationsAndGrowsTheChosenOne()
    {
        // Only locations whose saved unlock flag is 1 are shown, here Glade and Bay.
        Engine.Reset("Map");
        PlayerPrefs.SetInt("MapData.OpenedLocations.Glade", 1);
        PlayerPrefs.SetInt("MapData.OpenedLocations.Bay", 1);
        var map = Inactive("Map").AddComponent<MapData>();
        SceneLayout.Fill(map, 2);
        // All five location objects start hidden, so any shown afterwards were turned on by the
        // map.
        foreach (var n in new[] { "Forest", "Glade", "Bay", "Mountain", "Airplane" }) Get<GameObject>(map, n).SetActive(false);
        map.gameObject.SetActive(true);
        Engine.Frame();
        Assert.True(Get<GameObject>(map, "Glade").activeSelf);
        Assert.True(Get<GameObject>(map, "Bay").activeSelf);
        Assert.False(Get<GameObject>(map, "Forest").activeSelf);
        var glade = Get<GameObject>(map, "Glade");
        // An unlocked location is not at scale one after a second; after a click, 0.1 seconds
        // brings the chosen one to exactly scale one.
        Engine.Run(1f);
        Assert.NotEqual(Vector3.one, glade.transform.localScale);
        map.Click(glade);
        Engine.Run(0.1f);
        Assert.Equal(Vector3.one, glade.transform.localScale);
    }

    /// <summary>
    /// Builds an inactive entry panel: picture, name, info, energy and start button carry the
    /// components the panel writes to, and each of the five prefab slots gets its own UIReward
    /// prefab. Appear activates it.
    /// </summary>
    EnterLocation EntryPanel()
    {
        var panel = Inactive("EnterPanel").AddComponent<EnterLocation>();
        SceneLayout.Fill(panel, 16);
        panel.Picture.AddComponent<Image>();
        panel.Name.AddComponent<Text>(); panel.Info.AddComponent<Text>(); panel.Energy.AddComponent<TextPic>();
        panel.StartBtn.AddComponent<Button>();
        foreach (var n in new[] { "DangerPrefab", "ReqPrefab", "ReqPrefabHarpoon", "ReqPrefabSnares", "ResourcePrefab" })
            Set(panel, n, SceneLayout.UiPrefab<UIReward>(n));
        return panel;
    }

    [Fact]
    public void EnteringALocationNeedsEnergyAndItsToolAndSpendsThem()
    {
        Engine.Reset("Map");
        var panel = EntryPanel();
        panel.Appear("Forest");
        Assert.True(panel.gameObject.activeSelf);
        // Entering the forest costs 10 energy and lists two resource entries.
        Assert.Equal(10, EnterLocation.Cost);
        Assert.Equal(2, Get<GameObject>(panel, "ResourcesPanel").GetComponentsInChildren<UIReward>().Length);
        Assert.Equal(Localizator.GetTextValue("Map.EnterLocationPanel.Name.Forest"), panel.Name.GetComponent<Text>().text);
        Engine.Frame();
        // With 100 energy the button is still off, because the axe is missing.
        Assert.False(panel.StartBtn.GetComponent<Button>().interactable);

        // The axe is given both as an item and as a boost with a count of 1; with both the button
        // turns on.
        PersonResources.AddItem(R.Axe);
        BoostsKeeper.AddBoost(new BoostsKeeper.Boosts { Type = R.Axe, Count = 1, Defence = 1 });
        Engine.Frame();
        Assert.True(panel.StartBtn.GetComponent<Button>().interactable);
        // Opening loads the Forest scene, takes the cost from energy, 100 - 10 = 90, and uses up
        // the axe, leaving 0.
        panel.OpenLocation();
        Engine.Frame();
        Assert.Equal("Forest", Scene);
        Assert.Equal(90, PersonState.GetEnergy());
        Assert.Equal(0, PersonResources.GetResource(R.Axe));

        // The bush is checked on energy alone: 5 keeps the button off, 7 turns it on.
        PersonState.SetEnergy(5);
        panel = EntryPanel();
        panel.Appear("Bush");
        Engine.Frame();
        Assert.False(panel.StartBtn.GetComponent<Button>().interactable);
        PersonState.SetEnergy(7);
        Engine.Frame();
        Assert.True(panel.StartBtn.GetComponent<Button>().interactable);
    }

    [Fact]
    public void OlderMapOpensTheDescriptionPanelForALevel()
    {
        Engine.Reset("WorldScreen");
        new GameObject("Canvas").AddComponent<CanvasScaler>();
        new GameObject("ResourcesPanel");
        var world = new GameObject("WorldControl").AddComponent<WorldControl>();
        var list = Inactive("Locations").AddComponent<LocationsList>();
        SceneLayout.Fill(list, 2);
        var description = Inactive("DescriptionLevelPanel");
        description.AddComponent<DescriptionPanel>();
        list.descriptionPanel = description;
        list.world = world.gameObject;
        list.viewPort.AddComponent<Animator>();
        // The fields are read by reflection; GetField without binding flags finds only public
        // fields, and a name it does not find gives null, so AddComponent then fails.
        foreach (var n in new[] { "energyText", "nameText", "descriptionText" }) ((GameObject)typeof(LocationsList).GetField(n).GetValue(list)).AddComponent<Text>();
        foreach (var n in new[] { "amountofFood", "amountofWater", "amountofWood", "amountofWolfs", "picWolfs", "negativePic", "locationImage" }) ((GameObject)typeof(LocationsList).GetField(n).GetValue(list)).AddComponent<Image>();
        list.gameObject.SetActive(true);
        Engine.Frame();

        // With 20 energy, the easy food level opens the description panel and saves its settings:
        // dec 5, damage 30, difficulty Easy and the localized text of loc2 as the location.
        PersonState.SetEnergy(20);
        list.FoodEasy();
        Assert.True(description.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("dec"));
        Assert.Equal(30, PlayerPrefs.GetInt("damage"));
        Assert.Equal("Easy", PlayerPrefs.GetString("difficult"));
        Assert.Equal(Localizator.GetTextValue("loc2"), PlayerPrefs.GetString("location"));

        // A panel whose scene gives it no locations list still closes.
        description.AddComponent<Animator>();
        // Closing logs an analytics event, checked as the last one recorded.
        description.GetComponent<DescriptionPanel>().ClosePanel();
        Assert.Equal("Окно описания Закрытие=Игровые экраны", Firebase.Analytics.FirebaseAnalytics.Events.Last());

        // In a coma the level is refused and the player is sent back to the camp.
        PersonState.SetHealth(0);
        // A frame at 0 health puts the world control into its coma state before the level is
        // chosen again.
        Engine.Frame();
        Assert.True(world.ComaState);
        list.FoodEasy();
        Engine.Frame();
        Assert.Equal("Camp", Scene);
    }

    [Fact]
    public void DailyTaskRenewsWhenStaleAndPaysWhenDone()
    {
        // The saved launch date is two days old and a task may live 86400 seconds, one day, so
        // saved task 0 is stale.
        PlayerPrefs.SetString("DailyTasks.LaunchDate", System.DateTime.Now.AddDays(-2).ToString());
        PlayerPrefs.SetInt("dailyTaskNumber", 0);
        PlayerPrefs.SetInt("woodTaskCollected", 12);
        var daily = Inactive("Daily").AddComponent<dailyTasks>();
        // The limit is set before activation so the first frame checks against it.
        daily.taskExistenceLimit = 86400;
        daily.gameObject.SetActive(true);
        Engine.Frame();
        // A stale task is replaced by a nonzero number, the saved wood progress of 12 is cleared
        // to 0, and the new number is saved.
        Assert.NotEqual(0, daily.currentTask);
        Assert.Equal(0, PlayerPrefs.GetInt("woodTaskCollected"));
        Assert.Equal(daily.currentTask, PlayerPrefs.GetInt("dailyTaskNumber"));

        // The next session, an hour later, goes on with the saved task (task 2: gather 20 water, paid in wood).
        Engine.Reset("WorldScreen");
        // One hour is inside the one-day limit, so saved task 2 carries over unchanged.
        PlayerPrefs.SetString("DailyTasks.LaunchDate", System.DateTime.Now.AddHours(-1).ToString());
        PlayerPrefs.SetInt("dailyTaskNumber", 2);
        daily = Inactive("Daily").AddComponent<dailyTasks>();
        daily.taskExistenceLimit = 86400;
        daily.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(2, daily.currentTask);
        // The notify flag is cleared first so the test can see CompleteTask raise it.
        TaskButton.NotifyEnabled = false;
        // With no water recorded, completing pays nothing and wood stays 0.
        daily.CompleteTask();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        // Once 20 water are recorded, completing pays 10 wood, raises the notify flag and resets
        // the saved task number to 0.
        PlayerPrefs.SetInt("waterTaskCollected", 20);
        daily.CompleteTask();
        Assert.Equal(10, PersonResources.GetResource(R.Wood));
        Assert.True(TaskButton.NotifyEnabled);
        Assert.Equal(0, PlayerPrefs.GetInt("dailyTaskNumber"));

        // A task button activated while the flag is up shows its badge.
        var badge = Inactive("Badge");
        var button = Inactive("TaskButton").AddComponent<TaskButton>();
        Set(button, "notify", badge);
        button.gameObject.SetActive(true);
        Engine.Frame();
        Assert.True(badge.activeSelf);
    }

    [Fact]
    public void OlderStoryTaskRewardsAndOpensTheNextBuildPanel()
    {
        Engine.Reset("Camp");
        // Saved state: story task 1 is marked complete while taskV2 is still 1.
        PlayerPrefs.SetInt("taskV2", 1);
        PlayerPrefs.SetString("task1completed", "true");
        var data = Inactive("CampData");
        var control = data.AddComponent<CampControl>();
        var panels = new[] { Inactive("BuildPanel1"), Inactive("BuildPanel2") };
        // The camp's two build panels are handed over before activation; the second stays hidden
        // until the reward.
        Set(control, "buildPanels", panels);
        data.SetActive(true);
        var panel = Inactive("TaskPanel").AddComponent<newTaskPanel>();
        SceneLayout.Fill(panel, 6);
        panel.finishButton.AddComponent<Image>();
        // Each task entry gets a Background object holding a Panel with Text1 to Text3 and
        // Image11, Image22 and Image33.
        foreach (var task in panel.tasks)
        {
            var inner = new GameObject("Panel");
            inner.transform.SetParent(new GameObject("Background").transform, false);
            inner.transform.parent.SetParent(task.transform, false);
            foreach (var n in new[] { "Text1", "Text2", "Text3" }) { var t = new GameObject(n); t.AddComponent<Text>(); t.transform.SetParent(inner.transform, false); }
            foreach (var n in new[] { "Image11", "Image22", "Image33" }) { var i = new GameObject(n); i.AddComponent<Image>(); i.transform.SetParent(inner.transform, false); }
        }
        panel.gameObject.SetActive(true);
        Engine.Frame();
        // After a frame the panel is marked complete and shows its finish text, while the second
        // build panel is still off.
        Assert.False(panels[1].activeSelf);
        Assert.True(panel.complited);
        Assert.True(panel.finishText.activeSelf);

        // The reward pays 5 food, moves taskV2 from 1 to 2, shows the second build panel and saves
        // "true" under FoodEasyOpen.
        panel.Reward();
        Assert.Equal(5, PersonResources.GetResource(R.Food));
        Assert.Equal(2, PlayerPrefs.GetInt("taskV2"));
        Assert.True(panels[1].activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("FoodEasyOpen"));
    }

    /// <summary>
    /// Saves which quest is current before the window exists, then gives each public GameObject
    /// field except the world object a component: an Image if its name contains Bar, none for
    /// ButtonFinish, a Text for the rest.
    /// </summary>
    static QuestWindow QuestPanel(int saved)
    {
        PlayerPrefs.SetInt("QuestDescription", saved);
        var quest = Inactive("Quest").AddComponent<QuestWindow>();
        SceneLayout.Fill(quest);
        foreach (var f in typeof(QuestWindow).GetFields())
            if (f.GetValue(quest) is GameObject go && go != quest.world)
            {
                if (f.Name.Contains("Bar")) go.AddComponent<Image>(); else if (f.Name != "ButtonFinish") go.AddComponent<Text>();
            }
        return quest;
    }

    [Fact]
    public void OlderFirstQuestSpendsItsEnergyOnce()
    {
        // Quest 1 at 100 energy: finish is allowed, costs 100 - 50 = 50 energy and marks task5
        // complete.
        var quest = QuestPanel(1);
        PersonState.SetEnergy(100);
        quest.gameObject.SetActive(true);
        Engine.Frame();
        quest.windowAppear();
        Engine.Frame();
        var finish = quest.ButtonFinish.GetComponent<Button>();
        Assert.True(finish.interactable);
        quest.Finish();
        Assert.Equal(50, PersonState.GetEnergy());
        Assert.Equal("true", PlayerPrefs.GetString("task5completed"));

        // Reopening the window after finishing keeps finish off.
        quest.windowAppear();
        Engine.Frame();
        Assert.False(finish.interactable);
    }

    [Fact]
    public void OlderQuestFinishesOnlyWithEverythingItAsks()
    {
        // The saved quest is the third: 200 wood, 50 water, 50 food and 50 energy.
        var quest = QuestPanel(3);
        // Water is one short at 49, so the progress text reads 49/50 and finish stays off.
        PersonResources.AddResource(R.Wood, 200);
        PersonResources.AddResource(R.Food, 50);
        PersonResources.AddResource(R.Water, 49);
        quest.gameObject.SetActive(true);
        Engine.Frame();
        quest.windowAppear();
        Engine.Frame();
        var finish = quest.ButtonFinish.GetComponent<Button>();
        Assert.Equal(Localizator.GetTextValue("quest31"), quest.QuestName.GetComponent<Text>().text);
        Assert.Equal("49/50", quest.panelTask3Text2.GetComponent<Text>().text);
        Assert.False(finish.interactable);

        // The 50th water turns finish on; finishing hides the window, takes all 200 wood and 50 of
        // the 100 energy, and marks task6 complete.
        PersonResources.AddResource(R.Water, 1);
        Engine.Frame();
        Assert.True(finish.interactable);
        quest.Finish();
        Assert.False(quest.gameObject.activeSelf);
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        Assert.Equal(50, PersonState.GetEnergy());
        Assert.Equal("true", PlayerPrefs.GetString("task6completed"));

        // A finished quest can't be finished again.
        PersonResources.AddResource(R.Wood, 200);
        PersonResources.AddResource(R.Food, 50);
        PersonResources.AddResource(R.Water, 50);
        quest.windowAppear();
        Engine.Frame();
        Assert.False(finish.interactable);
    }

    /// <summary>
    /// Energy is set to exactly the cost, so a disabled button can only come from a missing tool.
    /// Event costs 0, Airplane 10 with no tool, Bay needs the harpoon and Glade the snares, each
    /// with one danger.
    /// </summary>
    [Theory]
    [InlineData("Airplane", 10, null, 0)]
    [InlineData("Event", 0, null, 0)]
    [InlineData("Bay", 10, R.Harpoon, 1)]
    [InlineData("Glade", 10, R.Snares, 1)]
    public void EachLocationHasItsCostDangersAndTool(string location, int cost, R? tool, int dangers)
    {
        Engine.Reset("Map");
        var panel = EntryPanel();
        PersonState.SetEnergy(cost);
        panel.Appear(location);
        Engine.Frame();
        Assert.Equal(cost, EnterLocation.Cost);
        Assert.Equal(dangers, Get<GameObject>(panel, "DangersPanel").GetComponentsInChildren<UIReward>().Length);
        Assert.Equal(tool == null, panel.StartBtn.GetComponent<Button>().interactable);
        // Locations without a tool stop here; the others turn the button on once their tool is
        // added and list one requirement entry.
        if (tool == null) return;
        PersonResources.AddItem(tool.Value);
        Engine.Frame();
        Assert.True(panel.StartBtn.GetComponent<Button>().interactable);
        Assert.Single(Get<GameObject>(panel, "ReqPanel").GetComponentsInChildren<UIReward>());
    }
}
