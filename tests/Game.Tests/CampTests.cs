// Area C: the camp screen (CampManager with its Building, Crafting, Modification and Storage windows)
// and the older camp of the first version (newBuildWindow, BuildingsState timers, CampControl).
using System.Linq;
using System.Reflection;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;
using CT = Crafting_.CraftType;

public class CampTests : SceneTest
{
    /// <summary>
    /// Each test starts in the Home scene with an empty mission list, mission index 0 and an empty
    /// list of sent notifications. That way Assert.Empty and Sent.Single() later count only what
    /// the test itself caused. The tutorial step is fixed at 30 for every test.
    /// </summary>
    public CampTests() : base("Home")
    {
        Tasks.CurrentMissionsList = new Tasks.MissionStruct[0];
        Tasks.CurrentMission = 0;
        AndroidNotificationCenter.Sent.Clear();
        TutorialConstructor.Step = 30;
    }

    /// <summary>
    /// Fills the private fields "craftType" and "requiredResources" by reflection. Each (resource,
    /// count) pair becomes one Resource entry, in the given order, so Recipe(CT.Axe, (Wood, 2),
    /// (Stone, 1)) yields two entries: 2 wood, then 1 stone.
    /// </summary>
    static Crafting_.RequiredResources Recipe(CT type, params (R res, int count)[] parts)
    {
        var recipe = new Crafting_.RequiredResources();
        Set(recipe, "craftType", type);
        Set(recipe, "requiredResources", parts.Select(p =>
        {
            var r = new Crafting_.RequiredResources.Resource { resource = p.res };
            Set(r, "Count", p.count);
            return r;
        }).ToArray());
        return recipe;
    }

    // A window button: a Button with a Slider and a Text inside, as the camp's progress buttons are.
    static GameObject ProgressButton(string name, Transform parent, bool sliderShown = false)
    {
        var go = Child(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        var slider = Child("Slider", go.transform).AddComponent<Slider>();
        // The slider starts hidden unless asked; only the crafting slots pass true, so their
        // sliders start shown.
        slider.gameObject.SetActive(sliderShown);
        Child("Text", go.transform).AddComponent<Text>();
        return go;
    }

    // A window with a scrolled list of "ContentButton_(<id>)" buttons, each with its count text when asked.
    static GameObject ListWindow(string name, Transform parent, System.Collections.Generic.IEnumerable<int> ids, bool counts)
    {
        var window = Child(name, parent);
        var scroll = Child("Scroll", window.transform).AddComponent<ScrollRect>();
        // Buttons are parented under the ScrollRect's content, so GetComponentsInChildren on the
        // window reaches their Count texts even while hidden.
        scroll.content = (RectTransform)Child("Content", scroll.transform).transform;
        foreach (int id in ids)
        {
            // The "ContentButton_(id)" name is what the storage test's Count helper matches
            // against each text's parent name.
            var item = Child("ContentButton_(" + id + ")", scroll.content);
            item.AddComponent<Button>();
            if (counts) Child("Count", item.transform).AddComponent<Text>();
        }
        return window;
    }

    /// <summary>
    /// Holds the components BuildCamp creates, so tests reach each window directly instead of
    /// searching the scene.
    /// </summary>
    class Camp { public CampManager Manager; public Building Building; public Crafting Crafting; public Modification Modification; public Storage Storage; public GameObject Root; }

    /// <summary>
    /// Every window is created on an inactive object and its serialized fields are set by
    /// reflection before activation, so the window starts with its buttons and type already in
    /// place. The manager is built last, after all windows are active.
    /// </summary>
    Camp BuildCamp(bool crafting = false, bool modification = false, bool storage = false)
    {
        var camp = new Camp { Root = new GameObject("Camp") };
        // The InteractiveButtonsControl object is created active and before any window, so it
        // already exists when the windows start.
        new GameObject("Buttons").AddComponent<InteractiveButtonsControl>();
        var b = Inactive("Building", camp.Root.transform).AddComponent<Building>();
        Set(b, "TypeForManager", CampManager_.TypeForCampManager.Build);
        // Three build and three boost buttons per window; index 0 is the Bonfire and index 1 the
        // Canopy, which the tests open with ButtonOpenBuildPreview(0) and (1).
        Set(b, "BuildProgressButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("Build" + i, b.transform)).ToArray());
        Set(b, "BoostButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("Boost" + i, b.transform)).ToArray());
        SceneLayout.Fill(b);
        camp.Building = b;
        if (crafting)
        {
            var c = Inactive("Crafting", camp.Root.transform).AddComponent<Crafting>();
            Set(c, "TypeForManager", CampManager_.TypeForCampManager.Bonfire);
            Set(c, "WindowCrafting", ListWindow("WindowCrafting", c.transform, Enumerable.Range(0, 6), false));
            Set(c, "InformationProgressButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("Point" + i, c.transform, true)).ToArray());
            SceneLayout.Fill(c);
            camp.Crafting = c;
        }
        if (modification)
        {
            var m = Inactive("Modification", camp.Root.transform).AddComponent<Modification>();
            Set(m, "TypeForManager", CampManager_.TypeForCampManager.Bonfire);
            Set(m, "ModificateType", Modification_.ModificateType.Bonfire);
            Set(m, "ModificationProgressButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("Mod" + i, m.transform)).ToArray());
            Set(m, "BoostButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("ModBoost" + i, m.transform)).ToArray());
            SceneLayout.Fill(m);
            camp.Modification = m;
        }
        if (storage)
        {
            var st = Inactive("Storage", camp.Root.transform).AddComponent<Storage>();
            Set(st, "TypeForManager", CampManager_.TypeForCampManager.Storage);
            // Equipment entries use their EquipType values as ids; the water entry uses 1000 plus
            // the resource value, which is the same id the storage test opens and counts.
            Set(st, "WindowStorage", ListWindow("WindowStorage", st.transform, new[] { (int)Storage_.EquipType.Lance, (int)Storage_.EquipType.Torch, 1000 + (int)R.Water }, true));
            Set(st, "EquipmentButtons", Enumerable.Range(0, 3).Select(i => ProgressButton("Slot" + i, st.transform)).ToArray());
            SceneLayout.Fill(st);
            camp.Storage = st;
        }
        // All windows are switched on together, only after every one of them is filled.
        foreach (Transform t in camp.Root.transform) t.gameObject.SetActive(true);

        var manager = Inactive("CampManager").AddComponent<CampManager>();
        SceneLayout.Fill(manager);
        // One LeftRigthButtons entry per TypeForCampManager value, in enum order, each filled with
        // one object under the manager and tagged with its type, so every camp type has a side
        // button.
        var sides = (CampManager_.LeftRigthButtons[])System.Enum.GetValues(typeof(CampManager_.TypeForCampManager)).Cast<CampManager_.TypeForCampManager>()
            .Select(type => { var e = SceneLayout.Fill(new CampManager_.LeftRigthButtons(), 1, manager.transform); Set(e, "Type", type); return e; }).ToArray();
        Set(manager, "LeftRigthButtons", sides);
        // The tests rely on these costs: Bonfire 3 wood (5 wood leaves 2), Canopy 10 wood and 2
        // rope, Axe 2 wood and 1 stone, Antidot 3 LeafHeal.
        Set(manager, "Crafting_RequiredResources", new[]
        {
            Recipe(CT.Bonfire, (R.Wood, 3)), Recipe(CT.Canopy, (R.Wood, 10), (R.Rope, 2)), Recipe(CT.Abatis, (R.Wood, 20)),
            Recipe(CT.Axe, (R.Wood, 2), (R.Stone, 1)), Recipe(CT.Antidot, (R.LeafHeal, 3)),
        });
        // The Bonfire's upgrade costs, by level: level 1 takes 5 wood and 3 stone.
        var bonfireUpgrade = new Modification_.RequiredResources();
        Set(bonfireUpgrade, "modificateType", Modification_.ModificateType.Bonfire);
        // The Select index is the level: levels 0, 1 and 2 cost 0, 5 and 9 wood. Each level always
        // gets a second, stone entry, which holds 3 at level 1 and 0 elsewhere; zero-count entries
        // are kept.
        Set(bonfireUpgrade, "resourcesForLevels", new[] { (R.Wood, 0), (R.Wood, 5), (R.Wood, 9) }.Select((cost, level) =>
        {
            var forLevel = new Modification_.RequiredResources.ResourcesForLevel();
            var parts = new[] { (cost.Item1, cost.Item2), (R.Stone, level == 1 ? 3 : 0) }.Select(p =>
            {
                var r = new Modification_.RequiredResources.Resource { resource = p.Item1 };
                Set(r, "Count", p.Item2);
                return r;
            }).ToArray();
            Set(forLevel, "requiredResources", parts);
            return forLevel;
        }).ToArray());
        Set(manager, "Modification_RequiredResources", new[] { bonfireUpgrade });
        // The manager is activated only after its side buttons and both cost tables are set.
        manager.gameObject.SetActive(true);
        camp.Manager = manager;
        return camp;
    }

    [Fact]
    public void CampManagerOpensOneWindowAtATimeAndRemembersCampButtons()
    {
        var camp = BuildCamp(crafting: true);
        // After the first frame the building window is the one shown by default.
        Engine.Frame();
        var bonfireWindow = Get<GameObject>(camp.Manager, "Bonfire_WindowCraftingModification");
        var buildWindow = Get<GameObject>(camp.Manager, "Build_WindowStorageModification");
        Assert.True(buildWindow.activeSelf);
        Assert.True(Get<GameObject>(camp.Building, "WindowBuilding").activeSelf);

        // Opening the Bonfire hides the build window and shows the crafting window together with
        // the close-all button.
        camp.Manager.ButtonBonfireOpen();
        Assert.True(bonfireWindow.activeSelf);
        Assert.False(buildWindow.activeSelf);
        Assert.True(Get<GameObject>(camp.Crafting, "WindowCrafting").activeSelf);
        Assert.True(Get<GameObject>(camp.Manager, "CloseAllButton").activeSelf);

        camp.Manager.ButtonCloseAll();
        Assert.False(bonfireWindow.activeSelf);
        Assert.True(buildWindow.activeSelf);

        // The opened state is saved under "OpenedCampButton" followed by the type's name, with the
        // value 1.
        camp.Manager.OpenCampButton(CampManager_.TypeForCampManager.Abatis);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedCampButtonAbatis"));
    }

    [Fact]
    public void BuildingABonfireTakesItsRecipeRunsItsTimerAndOpensTheCampButton()
    {
        // 5 wood covers the Bonfire's 3 but not the Canopy's 10, so only button 0 is interactable.
        PersonResources.AddResource(R.Wood, 5);
        var camp = BuildCamp();
        Engine.Frame();
        var buttons = Get<GameObject[]>(camp.Building, "BuildProgressButtons");
        Assert.True(buttons[0].GetComponent<Button>().interactable);
        Assert.False(buttons[1].GetComponent<Button>().interactable);

        // With nothing in progress there is nothing to notify.
        camp.Building.PushNotify();
        Assert.Empty(AndroidNotificationCenter.Sent);

        camp.Building.ButtonOpenBuildPreview(0);
        Assert.Equal(Localizator.GetTextValue("Camp.Build.Bonfire"), Get<Text>(camp.Building, "BuildPreviewNameText").text);
        // Building takes the recipe (5 − 3 = 2 wood) and sends one push notification for this
        // building.
        camp.Building.Build();
        Assert.Equal(2, PersonResources.GetResource(R.Wood));
        Assert.Equal(Localizator.GetTextValue("ManagerNotify.PushText.Build.Bonfire"), AndroidNotificationCenter.Sent.Single().notification.Text);
        // Half a second in, the timer reads five minutes; at 1-second steps, 301 seconds run past
        // it.
        Engine.Frame(0.5f);
        Assert.Equal("05:00", Get<Text[]>(camp.Building, "Timers")[0].text);

        Engine.Run(301f, 1f);
        // When it finishes, the building is saved as built under its index, its button hides, and
        // the Bonfire camp button is opened.
        Assert.Equal(1, PlayerPrefs.GetInt("BuildedBuild0"));
        Assert.False(buttons[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedCampButtonBonfire"));
    }

    [Fact]
    public void BuildingResumesAfterTimeAwayAndCrystalsFinishIt()
    {
        PersonResources.AddResource(R.Wood, 30);
        PersonResources.AddResource(R.Rope, 2);
        var camp = BuildCamp();
        Engine.Frame();
        camp.Building.ButtonOpenBuildPreview(1);
        camp.Building.Build();
        Assert.Equal(Localizator.GetTextValue("ManagerNotify.PushText.Build.Canopy"), AndroidNotificationCenter.Sent.Single().notification.Text);
        Engine.Run(10f, 1f);

        // Reloading the scene and saving the build time as ten minutes ago, in
        // year;month;day;hour;minute;second form, simulates time spent away.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        Engine.Frame();
        var away = System.DateTime.Now.AddMinutes(-10);
        PlayerPrefs.SetString("BuildingDataTimeBuild", away.Year + ";" + away.Month + ";" + away.Day + ";" + away.Hour + ";" + away.Minute + ";" + away.Second);

        PersonResources.AddResource(R.Crystals, 20);
        camp = BuildCamp();
        Engine.Frame();
        var slider = Get<GameObject[]>(camp.Building, "BuildProgressButtons")[1].GetComponentInChildren<Slider>(true);
        Assert.True(slider.gameObject.activeSelf);
        // The slider holds the elapsed seconds: about 600 away plus the 10 already run gives a
        // value between 609 and 612.
        Assert.InRange(slider.value, 609f, 612f);

        camp.Building.ButtonOpenBoostPreview(0);
        // The crystal boost costs 8 (20 → 12), and two more seconds complete the Canopy, which
        // opens the Storage camp button.
        camp.Building.ButtonBoostCraftProgress_Crystals();
        Assert.Equal(12, PersonResources.GetResource(R.Crystals));
        Engine.Run(2f, 1f);
        Assert.Equal(1, PlayerPrefs.GetInt("BuildedBuild1"));
        Assert.Equal(1, PlayerPrefs.GetInt("OpenedCampButtonStorage"));
    }

    [Fact]
    public void CraftingAnAxeUsesAFreeSlotAndAddsTheItemAndItsBoost()
    {
        // The boost store is static, so it is cleared to make the Single lookup below see only
        // this craft.
        BoostsKeeper.BoostsStore.Clear();
        var mission = SceneLayout.Mission("Tasks.Name.7", Tasks.MissionsType.CraftItem);
        mission.Items = new[] { new Tasks.KeyValueStructItem { ItemType = R.Axe, AmountOfItems = 1, MaxOfItems = 1 } };
        Tasks.CurrentMissionsList = new[] { mission };
        PersonResources.AddResource(R.Wood, 2);
        PersonResources.AddResource(R.Stone, 1);
        // The tooltip's prefab needs a "Name" text, which the assert reads back from the copy
        // spawned under the icon.
        var tooltip = Inactive("Tooltip").AddComponent<ContextWindowInstantiate>();
        var window = Engine.Prefab("ContextWindow");
        Child("Name", window.transform).AddComponent<Text>();
        Set(tooltip, "windowPrefab", window);
        tooltip.gameObject.SetActive(true);
        var camp = BuildCamp(crafting: true);
        Engine.Frame();
        var craftButton = Get<Button>(camp.Crafting, "CraftButton");
        // The Antidot needs LeafHeal, which the player has none of, so its craft button stays off.
        camp.Crafting.ButtonOpenCraftPreview((int)CT.Antidot);
        Assert.False(craftButton.interactable);
        Engine.Frame();

        // On each opening the recipe's icons open the resource tooltip.
        camp.Crafting.ButtonOpenCraftPreview((int)CT.Axe);
        Assert.True(craftButton.interactable);
        Engine.Frame();
        var icon = Get<Image[]>(camp.Crafting, "ResoursesImages")[0];
        icon.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(Localizator.GetTextValue("Camp.Storage.Wood.Name"), icon.transform.Find("ContextWindow(Clone)/Name").GetComponent<Text>().text);
        Assert.Equal(Localizator.GetTextValue("Camp.Storage.Axe.Name"), Get<Text[]>(camp.Crafting, "ItemNames")[0].text);
        // The first craft takes both wood and the stone and starts slot 0; with nothing left, the
        // second CraftItem starts nothing, so slot 1 stays hidden.
        camp.Crafting.CraftItem();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        Assert.False(craftButton.interactable);
        var points = Get<GameObject[]>(camp.Crafting, "InformationProgressButtons");
        Assert.True(points[0].activeSelf);
        camp.Crafting.CraftItem();
        Assert.False(points[1].activeSelf);

        // The mission counter drops from 1 to 0 only when the item is delivered, not when the
        // craft starts.
        Assert.Equal(1, Tasks.CurrentMissionsList[0].Items[0].AmountOfItems);
        Engine.Run(301f, 1f);
        Assert.Equal(1, PersonResources.GetResource(R.Axe));
        Assert.Equal(0, Tasks.CurrentMissionsList[0].Items[0].AmountOfItems);
        Assert.False(points[0].activeSelf);
        // Finishing the axe also registers a boost for it, with defence 3.
        Assert.Equal(3, BoostsKeeper.BoostsStore.Single(b => b.Type == R.Axe).Defence);
    }

    [Fact]
    public void CrystalsBoostTheCraftOfTheChosenSlotAfterAnEarlierSlotIsDone()
    {
        PersonResources.AddResource(R.Wood, 2);
        PersonResources.AddResource(R.Stone, 1);
        PersonResources.AddResource(R.LeafHeal, 3);
        PersonResources.AddResource(R.Crystals, 20);
        var camp = BuildCamp(crafting: true);
        Engine.Frame();
        // Opening the second craft point lets the antidote run beside the axe in slot 1.
        camp.Crafting.OpenCraftPoint(1);
        camp.Crafting.ButtonOpenCraftPreview((int)CT.Axe);
        camp.Crafting.CraftItem();
        camp.Crafting.ButtonOpenCraftPreview((int)CT.Antidot);
        camp.Crafting.CraftItem();
        // Opening and closing slot 1's boost preview while both crafts still run must not stop the
        // later boost from targeting slot 1.
        camp.Crafting.ButtonOpenBoostPreview(1);
        camp.Crafting.ButtonCloseBoostPreview();

        // The axe (5 minutes) is done in slot 0; the antidote (10 minutes) goes on in slot 1.
        Engine.Run(301f, 1f);
        Assert.Equal(1, PersonResources.GetResource(R.Axe));
        camp.Crafting.ButtonOpenBoostPreview(1);
        // The boost costs 8 crystals (20 → 12) and finishes the antidote within two seconds.
        camp.Crafting.ButtonBoostCraftProgress_Crystals();
        Assert.Equal(12, PersonResources.GetResource(R.Crystals));
        Engine.Run(2f, 1f);
        Assert.Equal(1, PersonResources.GetResource(R.Antidot));
    }

    [Fact]
    public void UpgradingTheBonfireRaisesItsLevelOpensACraftSlotAndCompletesTheMission()
    {
        var mission = SceneLayout.Mission("Tasks.Name.2.4", Tasks.MissionsType.Modify);
        // The modify mission is already in progress, so finishing the upgrade can complete it.
        mission.MissionInProcess = true;
        Tasks.CurrentMissionsList = new[] { mission };
        PersonResources.AddResource(R.Wood, 7);
        PersonResources.AddResource(R.Stone, 2);
        var camp = BuildCamp(crafting: true, modification: true);
        Engine.Frame();
        var closed = Get<GameObject[]>(camp.Crafting, "ClosedCraftPointImage");
        // The Bonfire's second craft slot starts closed at level 0.
        Assert.True(closed[1].activeSelf);
        var upgrade = Get<GameObject[]>(camp.Modification, "ModificationProgressButtons")[1].GetComponent<Button>();
        camp.Modification.ButtonModifications();
        // Level 1 needs 5 wood and 3 stone; 7 wood and 2 stone fall one stone short.
        Assert.False(upgrade.interactable);
        PersonResources.AddResource(R.Stone, 1);
        // The button follows the stock with no further call: one more stone makes it interactable.
        Assert.True(upgrade.interactable);

        camp.Modification.Modificate();
        // The upgrade takes 5 wood and 3 stone: 7 − 5 = 2 wood, 3 − 3 = 0 stone.
        Assert.Equal(2, PersonResources.GetResource(R.Wood));
        Assert.Equal(0, PersonResources.GetResource(R.Stone));
        // While it runs, new resources don't open a second upgrade.
        PersonResources.AddResource(R.Wood, 5);
        PersonResources.AddResource(R.Stone, 3);
        Assert.False(upgrade.interactable);
        // 1501 seconds at 1-second steps run the upgrade to its end.
        Engine.Run(1501f, 1f);

        // The new level is kept both in the component and in PlayerPrefs, and level 1 opens
        // Bonfire craft slot 1.
        Assert.Equal(1, camp.Modification._itemLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("ModificationLevelBonfire"));
        Assert.False(closed[1].activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("OpenedCraftPointWindowBonfire1"));
        Assert.True(Tasks.CurrentMissionsList[0].isModify);
    }

    [Fact]
    public void OlderCampBuildsOnTimeAndAdOrCrystalsSpeedItUp()
    {
        // The older camp keeps building state in static BuildingsState parameters, which are
        // cleared first.
        BuildingsState.ClearAllBuildingsParameters();
        PersonResources.AddResource(R.Wood, 31);
        new GameObject("Sounds").AddComponent<AudioSource>().gameObject.AddComponent<Sounds1>();
        var windowObject = Inactive("BuildWindow");
        var window = windowObject.AddComponent<newBuildWindow>();
        SceneLayout.Fill(window, 7);
        foreach (var part in window.campParts) part.AddComponent<Animator>();
        foreach (var text in new[] { window.buildTimeText, window.resource1text, window.resource2text, window.resource3text, window.textBuildItem, window.buildButtonText }) text.AddComponent<Text>();
        foreach (var icon in new[] { window.resource1icon, window.resource2icon, window.resource3icon, window.iconBuildItem }) icon.AddComponent<Image>();
        window.buildButton.AddComponent<Button>();
        var data = Inactive("CampData");
        var control = data.AddComponent<CampControl>();
        // The build window object is handed to CampControl as its textLevelUp object.
        control.textLevelUp = windowObject;
        Set(control, "buildPanels", new[] { Inactive("Panel1"), Inactive("Panel2") });
        data.SetActive(true);
        Engine.Frame();
        // Of the two build panels, the first is shown and the second hidden.
        Assert.True(Get<GameObject[]>(control, "buildPanels")[0].activeSelf);
        Assert.False(Get<GameObject[]>(control, "buildPanels")[1].activeSelf);

        window.windowAppear(1);
        // Building 1 takes one minute; Build starts the Fire timer, and after 61 seconds its task
        // is saved as completed and its button hides.
        Assert.Equal("01:00", window.buildTimeText.GetComponent<Text>().text);
        window.Build();
        Assert.True(BuildingsState.GetBuilidngState(BuildingsState.BuildingsTimeParameters.Fire));
        Engine.Run(61f, 1f);
        Assert.Equal("true", PlayerPrefs.GetString("task1completed"));
        Assert.False(window.btns[0].activeSelf);

        // Building 2 is the Hut; leaving for the Map scene mid-build saves that it is still
        // building.
        window.windowAppear(2);
        window.Build();
        Engine.Run(10f, 1f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
        Engine.Frame();
        Assert.Equal("true", PlayerPrefs.GetString("BuildingsTimeParameters._isBuildingHut"));

        // Five minutes later the player is back in the camp: its controller adds the time away.
        PlayerPrefs.SetString("BuildingsTimeParameters.OutTime", NISTTime.GetNISTDate().AddSeconds(-300).ToString());
        UnityEngine.SceneManagement.SceneManager.LoadScene("Camp");
        Engine.Frame();
        // A fresh CampControl on the Camp scene reads the saved leave time: 300 seconds away plus
        // the 10 already run gives a hut time between 309 and 312.
        control = Inactive("CampData").AddComponent<CampControl>();
        Set(control, "buildPanels", new GameObject[0]);
        control.gameObject.SetActive(true);
        Engine.Frame();
        Assert.InRange(BuildingsState.GetBuilidngCurrentTime(BuildingsState.BuildingsTimeParameters.Hut), 309f, 312f);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
        Engine.Frame();

        var ad = Inactive("Force").AddComponent<ForceBuildingWindow>();
        // ForceBuildingWindow targets building type 1, the Hut, and the ad's reward pushes its
        // time to about 610, marks it finished and sets RememberBuild to 1.
        ad.SetTypeOfBuild(1);
        new GameObject("UnityAds").AddComponent<UnityAds>();
        ad.ForceForUnityAds();
        Engine.Frame();
        Assert.InRange(BuildingsState.GetBuilidngCurrentTime(BuildingsState.BuildingsTimeParameters.Hut), 609f, 613f);
        Assert.True(BuildingsState.GetBuilidngFinishState(BuildingsState.BuildingsTimeParameters.Hut));
        Assert.Equal(1, PlayerPrefs.GetInt("BuildingState.RememberBuild"));
    }

    [Fact]
    public void StorehouseEquipsReturnsFeedsAndUnlocksSlots()
    {
        BoostsKeeper.BoostsStore.Clear();
        // Two lances, one torch, 3 water, 5 crystals and a dry value of 50 are the stock every
        // step below counts from.
        PersonResources.AddItem(R.Lance, 2);
        PersonResources.AddItem(R.Torch, 1);
        PersonResources.AddResource(R.Water, 3);
        PersonResources.AddResource(R.Crystals, 5);
        PersonState.SetDry(50);
        var camp = BuildCamp(storage: true);
        var st = camp.Storage;
        Engine.Frame();
        // Each list button shows its count, hidden buttons too, and follows every change of the stock.
        string Count(int id) => st.GetComponentsInChildren<Text>(true).Single(t => t.transform.parent.name == "ContentButton_(" + id + ")").text;
        Assert.Equal("3", Count(1000 + (int)R.Water));
        st.ButtonOpenEquipPreview((int)Storage_.EquipType.Lance);
        Assert.Equal("2", Get<Text>(st, "ItemTotalCount_Equip").text);
        // Equipping moves all the lances into slot 0: the slot saves their type and count 2, the
        // stock and the list count fall to 0, and 2 are counted as equipped.
        st.ButtonEquip();
        var slots = Get<GameObject[]>(st, "EquipmentButtons");
        Assert.True(slots[0].activeSelf);
        Assert.Equal((int)Storage_.EquipType.Lance, PlayerPrefs.GetInt("EquipmentStorage0"));
        Assert.Equal(2, PlayerPrefs.GetInt("CountEquipmentStorage0"));
        Assert.Equal(0, PersonResources.GetResource(R.Lance));
        Assert.Equal("0", Count((int)Storage_.EquipType.Lance));
        Assert.Equal(2, BoostsKeeper.ReturnEquipedType(R.Lance));

        st.ButtonOpenInformaion(0);
        // Returning slot 0 to storage hides the slot and puts both lances back.
        st.ButtonToStorage();
        Assert.False(slots[0].activeSelf);
        Assert.Equal(2, PersonResources.GetResource(R.Lance));

        st.ButtonOpenEquipPreview(1000 + (int)R.Water);
        Assert.True(Get<Button>(st, "EatButton").interactable);
        // Drinking one water raises dry from 50 to 51 and lowers both the stock and the list text
        // from 3 to 2.
        st.ButtonEat();
        Assert.Equal(51, PersonState.GetDry());
        Assert.Equal(2, PersonResources.GetResource(R.Water));
        Assert.Equal("2", Count(1000 + (int)R.Water));

        st.ButtonOpenEquipmentPointPreview(1);
        Assert.True(Get<Button>(st, "buttonOpenEquipmentPoint").interactable);
        // Opening equipment point 1 costs 3 crystals (5 → 2) and saves the point as opened.
        st.ButtonOpenEquipmentPoint();
        Assert.Equal(2, PersonResources.GetResource(R.Crystals));
        Assert.Equal("true", PlayerPrefs.GetString("OpenedEquipmentPointWindowStorage1"));
    }

    [Fact]
    public void SmallCampViewsFollowTheSavedState()
    {
        var picture = new GameObject("Picture").AddComponent<Image>();
        var hut = new Sprite(); var camp = new Sprite();
        var point = Inactive("CampPoint").AddComponent<CampPoint>();
        Set(point, "CampPointPicture", picture); Set(point, "CampSprites", new[] { hut, camp });
        point.gameObject.SetActive(true);
        // At storage level 0 the picture shows the first sprite; after level 1 is saved and
        // GetStateFromSheduler runs, it shows the second.
        Assert.Same(hut, picture.sprite);
        PlayerPrefs.SetInt("ModificationLevelStorage", 1);
        point.GetStateFromSheduler();
        Assert.Same(camp, picture.sprite);

        var panel = Inactive("Special").AddComponent<SpecialItemsPanel>();
        SceneLayout.Fill(panel, 2);
        var item = new GameObject("Radio").AddComponent<SpecialItem>();
        Set(item, "Panel", panel);
        // The item object is named "Radio", and opening it fills the panel's name with the Radio
        // name text.
        item.OpenDescription();
        Assert.Equal(Localizator.GetTextValue("Camp.Storage.Radio.Name"), Get<Text>(panel, "ItemName").text);

        var bar = Inactive("Bar").AddComponent<BarSheduler>();
        bar.Bar = new GameObject("Fill"); bar.Bar.AddComponent<Image>().fillAmount = 0f;
        bar.CurrentBar = (int)BarSheduler.BarAvailible.Health;
        PersonState.SetHealth(50);
        bar.gameObject.SetActive(true);
        // The health bar's fill goes from 0 to about half (health 50) within one second of 0.01
        // steps.
        Engine.Run(1f, 0.01f);
        Assert.InRange(bar.Bar.GetComponent<Image>().fillAmount, 0.48f, 0.52f);

        var mission = SceneLayout.Mission("Tasks.Name.3", Tasks.MissionsType.Build);
        Tasks.CurrentMissionsList = new[] { mission };
        var building = Inactive("Bonfire");
        // The building's task matches the current mission's name, and after one frame it
        // deactivates itself.
        building.AddComponent<DeactiveBuilding>().task = "Tasks.Name.3";
        building.SetActive(true);
        Engine.Frame();
        Assert.False(building.activeSelf);

        var description = Inactive("Description");
        description.AddComponent<ResourcesDescription>();
        description.SetActive(true);
        // The description pauses time while it is active and restores the normal scale when
        // hidden.
        Assert.Equal(0f, Time.timeScale);
        description.SetActive(false);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(R.Branches, ResourceAdapter.FieldTypeToPersonResource(6));
    }
}
