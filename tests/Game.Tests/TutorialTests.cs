// Area F and G: the step tutorials and their launchers, the older map tutorial and rule book, the
// board settings screen and the small view helpers. The step data lived in the scenes; tests fill it.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts from the scene named "Camp", handed to the base class, with one Build mission
/// as the current one. Tests that need another mission replace the static list before building
/// their tutorial.
/// </summary>
public class TutorialTests : SceneTest
{
    public TutorialTests() : base("Camp")
    {
        // A one-entry list with index 0 selected means any check on the current mission sees
        // "Tasks.Name.1" of type Build until a test swaps the list.
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.1", Tasks.MissionsType.Build) };
        Tasks.CurrentMission = 0;
    }

    /// <summary>
    /// Holds what the helper built, so a test can look at where panels and pointers were
    /// instantiated and which buttons the steps point at.
    /// </summary>
    class Layout { public GameObject Canvas, PanelParent, PointerParent; public GameObject[] Targets; }

    // A tutorial component of type T with `steps` steps on the active scene, each pointing at its own
    // button under the canvas, with a text panel and a hand pointer.
    static T Tutorial<T>(int steps, out Layout scene, Action<T> before = null) where T : MonoBehaviour
    {
        // Every object hangs under one root canvas; panels and pointers get separate parents so
        // each can be counted on its own.
        var layout = new Layout { Canvas = new GameObject("Canvas") };
        layout.PanelParent = Child("Panels", layout.Canvas.transform);
        layout.PointerParent = Child("Pointers", layout.Canvas.transform);
        // Targets are named from 1 (Target1..TargetN), but Targets[i] is the button for step index
        // i. Each has an Image and a Button, so tests can read interactable and attach a Canvas.
        layout.Targets = Enumerable.Range(1, steps).Select(i => { var b = Child("Target" + i, layout.Canvas.transform); b.AddComponent<Image>(); b.AddComponent<Button>(); return b; }).ToArray();
        scene = layout;
        // The component is added while its object is inactive, so the step list and prefab fields
        // below are filled before the object is activated at the end of the helper.
        var go = Inactive(typeof(T).Name);
        go.tag = "Tutorial";
        var t = go.AddComponent<T>();
        // Only some tutorial types declare a Canvas field. Non-public fields are included in the
        // lookup, and the value is set only when the field exists.
        if (typeof(T).GetField("Canvas", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null) Set(t, "Canvas", scene.Canvas);
        var panel = Engine.Prefab("TutorialPanel");
        // The panel prefab gets a Text child, which PanelText and the Text counts in the tests
        // read once a panel has been instantiated.
        Child("Text", panel.transform).AddComponent<Text>();
        Set(t, "TutorialPanelPrefab", panel);
        var pointer = Engine.Prefab("TutorialPointer");
        pointer.AddComponent<Image>();
        Set(t, "TutorialPointerPrefab", pointer);
        Set(t, "Hand", new Sprite { name = "Hand" });
        // ObjectsSteps must be a public instance field of a generic list that the component has
        // already created. The element type comes from the generic argument, so one loop can fill
        // each tutorial's own step class.
        var stepsField = typeof(T).GetField("ObjectsSteps");
        var list = (IList)stepsField.GetValue(t);
        Type stepType = stepsField.FieldType.GetGenericArguments()[0];
        string screen = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        for (int i = 0; i < steps; i++)
        {
            object step = Activator.CreateInstance(stepType);
            // Sets a field only if the step type has it, so step classes without, say, Screen or
            // PanelSize still get the fields they do have.
            void F(string n, object v) { var f = stepType.GetField(n); if (f != null) f.SetValue(step, v); }
            F("PointerObject", scene.Targets[i]); F("TextMark", "Common.Yes"); F("Screen", screen);
            F("ParentForPanel", scene.PanelParent); F("HavePanel", true); F("PanelSize", Vector3.one);
            F("ParentForPointer", scene.PointerParent); F("HavePointer", true); F("EnableStep", true);
            // Pointer has no null check, so every step type must have this enum field with a
            // member named Hand.
            F("Pointer", Enum.Parse(stepType.GetField("Pointer").FieldType, "Hand"));
            list.Add(step);
        }
        // The hook runs after the steps are filled but before activation, so anything it changes
        // is in place when the tutorial starts.
        before?.Invoke(t);
        go.SetActive(true);
        return t;
    }

    /// <summary>
    /// Returns null when no Text exists under the panel parent, that is, when no panel is showing.
    /// </summary>
    static string PanelText(Layout s) => s.PanelParent.GetComponentInChildren<Text>()?.text;

    [Fact]
    public void StepTutorialShowsEachStepAndMovesOnOnlyForTheCurrentOne()
    {
        // The saved step is written before the tutorial is built; Step reading 1 after the first
        // frame shows the start step comes from this key.
        PlayerPrefs.SetInt("TutorialConstructor.Step", 1);
        var t = Tutorial<TutorialConstructor>(4, out var s);
        Engine.Frame();
        Assert.Equal(1, TutorialConstructor.Step);
        Assert.Equal(Localizator.GetTextValue("Common.Yes"), PanelText(s));
        Assert.Equal("Hand", s.PointerParent.GetComponentInChildren<Image>().sprite.name);

        // Completing action 2 while on step 1 changes nothing. Only action 1 moves the step to 2,
        // and the new step is saved under the same key.
        t.ActionComplited(2);
        Assert.Equal(1, TutorialConstructor.Step);
        t.ActionComplited(1);
        Assert.Equal(2, TutorialConstructor.Step);
        Assert.Equal(2, PlayerPrefs.GetInt("TutorialConstructor.Step"));
        // Exactly one Text remains after the move, so the old step's panel is gone when the next
        // one is shown.
        Assert.Single(s.PanelParent.GetComponentsInChildren<Text>());
        Engine.Run(0.5f);

        // Actions 2 and 3 take the step from 2 to 4, which equals the step count; no panel is left
        // afterwards.
        t.ActionComplited(2); t.ActionComplited(3);
        Assert.Equal(4, TutorialConstructor.Step);
        Assert.Empty(s.PanelParent.GetComponentsInChildren<Text>());

        // The step survives a new session: a saved step past the list leaves the tutorial off.
        Engine.Reset("Camp");
        // A saved value of 4 with four steps leaves the tutorial inactive after its first frame.
        PlayerPrefs.SetInt("TutorialConstructor.Step", 4);
        t = Tutorial<TutorialConstructor>(4, out s);
        Engine.Frame();
        Assert.False(t.gameObject.activeSelf);

        // A copy that stays hidden on a visit of a new session leaves the saved step as it was.
        HiddenKeepsSavedStep<TutorialConstructorTasks>();
        HiddenKeepsSavedStep<TutorialConstructorCraftBonfire>();
        HiddenKeepsSavedStep<TutorialEquip>();
        HiddenKeepsSavedStep<TutorialResourceUsage>();
    }

    /// <summary>
    /// Saves step 3 and sets the static Step to 1. The tutorial stays hidden in Camp, and after
    /// loading "Map" and running a frame, the saved value is still 3, so the static value of 1 was
    /// not written back.
    /// </summary>
    static void HiddenKeepsSavedStep<T>() where T : MonoBehaviour
    {
        Engine.Reset("Camp");
        string key = typeof(T).Name + ".Step";
        PlayerPrefs.SetInt(key, 3);
        // Step is static, which is why the reflection call passes null as the target.
        typeof(T).GetField("Step").SetValue(null, 1);
        var t = Tutorial<T>(4, out _);
        Engine.Frame();
        Assert.False(t.gameObject.activeSelf);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Map");
        Engine.Frame();
        Assert.Equal(3, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void BasicsTutorialLiftsItsTargetOnACanvasAndIsStartedByItsLauncher()
    {
        PlayerPrefs.SetInt("TutorialConstructorBasics.Step", 1);
        var t = Tutorial<TutorialConstructorBasics>(4, out var s);
        Engine.Frame();
        // On its current step the basics tutorial adds a Canvas with overrideSorting to the first
        // target, while the second target's button stays interactable. Completing the step removes
        // that Canvas and saves step 2.
        var canvas = s.Targets[0].GetComponent<Canvas>();
        Assert.NotNull(canvas);
        Assert.True(canvas.overrideSorting);
        Assert.True(s.Targets[1].GetComponent<Button>().interactable);
        t.ActionComplited(1);
        Assert.Null(s.Targets[0].GetComponent<Canvas>());
        Assert.Equal(2, PlayerPrefs.GetInt("TutorialConstructorBasics.Step"));

        t.gameObject.SetActive(false);
        // The launcher's field is set while it is inactive; enabling it turns the tutorial object
        // back on.
        var launcher = Inactive("Launcher").AddComponent<TutorialLauncher1>();
        Set(launcher, "TutorialBasics", t.gameObject);
        launcher.gameObject.SetActive(true);
        Assert.True(t.gameObject.activeSelf);
    }

    [Fact]
    public void EquipTutorialStartsOnlyForItsMissionWithALanceAndOnlyOnce()
    {
        // For mission "Tasks.Name.16" without a lance in the inventory, the tutorial is inactive
        // after a frame. With a lance and saved step 1 it shows its first text.
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.16", Tasks.MissionsType.CraftItem) };
        var t = Tutorial<TutorialEquip>(4, out _);
        Engine.Frame();
        Assert.False(t.gameObject.activeSelf);

        Engine.Reset("Camp");
        PersonResources.AddItem(PersonResources.AvailibleResources.Lance);
        PlayerPrefs.SetInt("TutorialEquip.Step", 1);
        t = Tutorial<TutorialEquip>(4, out var s);
        Engine.Frame();
        Assert.True(t.gameObject.activeSelf);
        Assert.Equal(Localizator.GetTextValue("Common.Yes"), PanelText(s));

        // Once shown, it removes itself on awaking and shows nothing.
        Engine.Reset("Camp");
        PersonResources.AddItem(PersonResources.AvailibleResources.Lance);
        // With this flag set, the component is gone after the frame; Unity's == reports a
        // destroyed object as null, and no panel was created.
        PlayerPrefs.SetInt("FirstPointInstantiated.Equip", 1);
        t = Tutorial<TutorialEquip>(4, out s);
        Engine.Frame();
        Assert.True(t == null);
        Assert.Empty(s.PanelParent.GetComponentsInChildren<Text>());
    }

    [Fact]
    public void LaunchersOpenTheirTutorialsForTheMission()
    {
        var credits = Inactive("Credits"); var bush = Inactive("Bush"); var first = Inactive("First"); var tasks = Inactive("Tasks");
        // A flag of 1 makes the control show the first window, the credits and the tasks tutorial
        // on enable, and resets the flag to 0. Next then shows the bush tutorial and saves
        // FirstWindow.Deactivate as 1.
        PlayerPrefs.SetInt("Credits.Activate", 1);
        var control = Inactive("Control").AddComponent<TutorialControlFirstWindow>();
        Set(control, "Credits", credits); Set(control, "TutorialBush", bush); Set(control, "FirstAppearWindow", first); Set(control, "TasksTutorial", tasks);
        control.gameObject.SetActive(true);
        Assert.True(first.activeSelf && credits.activeSelf && tasks.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Credits.Activate"));
        control.Next();
        Assert.True(bush.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstWindow.Deactivate"));

        // The bonfire tutorial stays hidden while its resources are missing; once they are there, LaunchTutorial
        // reloads the scene once and the scene's tutorial shows its first step.
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.13", Tasks.MissionsType.CraftItem) };
        // For mission "Tasks.Name.13" the bonfire tutorial is hidden while the inventory lacks the
        // resources added below: 3 water, 2 branches, 1 fruit.
        var hidden = Tutorial<TutorialConstructorCraftBonfire>(4, out _);
        Engine.Frame();
        Assert.False(hidden.gameObject.activeSelf);
        PersonResources.AddResource(PersonResources.AvailibleResources.Water, 3);
        PersonResources.AddResource(PersonResources.AvailibleResources.Branches, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Fruits, 1);
        var launch = Inactive("Launch").AddComponent<LaunchTutorial>();
        Set(launch, "Bonfire", hidden.gameObject);
        // The rest of the launcher's fields are filled, and then every GameObject it references,
        // including the bonfire, is switched off. Only the launcher's own enable can turn anything
        // on.
        SceneLayout.Fill(launch);
        foreach (var f in typeof(LaunchTutorial).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            if (f.GetValue(launch) is GameObject g) g.SetActive(false);
        launch.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(1, PlayerPrefs.GetInt("Bonfire.AlredyLaunched"));
        // After one frame the launched flag is saved and the history holds a single load of
        // "Camp".
        Assert.Equal(new[] { "Camp" }, UnityEngine.SceneManagement.SceneManager.History);
        // The reloaded scene gets a buttons control object before its bonfire tutorial is built;
        // that tutorial then shows its first step.
        new GameObject("Buttons").AddComponent<InteractiveButtonsControl>();
        var shown = Tutorial<TutorialConstructorCraftBonfire>(4, out var layout);
        Engine.Frame();
        Assert.True(shown.gameObject.activeSelf);
        Assert.Equal(Localizator.GetTextValue("Common.Yes"), PanelText(layout));

        var locations = Inactive("NewLocations").AddComponent<TutorialNewLocations>();
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.4", Tasks.MissionsType.FindLocation) };
        // For a FindLocation mission, Apppear shows the window. After Ok, a second Apppear leaves
        // it hidden.
        locations.Apppear();
        Assert.True(locations.gameObject.activeSelf);
        locations.Ok();
        locations.Apppear();
        Assert.False(locations.gameObject.activeSelf);
    }

    [Fact]
    public void OlderBoardTutorialWaitsThenHandsTheBoardBack()
    {
        Engine.Reset("TutorialScene");
        // The older tutorial reads its progress from this key; 7 is the stage checked here.
        PlayerPrefs.SetInt("tutorialCounter", 7);
        var grid = Inactive("Grid");
        var board = grid.AddComponent<GridScriptTutorial>();
        // Six element prefabs, each with a collider and a TileScript. The last one, Yellow,
        // doubles as the trash object.
        board.elements = new[] { "Black", "Blue", "Green", "Orange", "Red", "Yellow" }.Select(n =>
        {
            var p = Engine.Prefab(n); p.AddComponent<BoxCollider2D>(); p.AddComponent<TileScript>(); return p;
        }).ToArray();
        board.trashObject = board.elements[5];
        board.cell = Engine.Prefab("Cell");
        board.availible = new GameObject("Availible");
        grid.AddComponent<SoundManager>();
        grid.SetActive(true);
        var canvas = new GameObject("Canvas");
        var panel = Child("tutorialPanel", canvas.transform);
        var finger = Child("tutorialFinger", canvas.transform);
        finger.AddComponent<Animator>();
        var text = Child("tutorialText", panel.transform);
        text.AddComponent<Text>();
        var manager = Inactive("TutorialManager").AddComponent<TutorialManager>();
        manager.tutorialPanel = panel; manager.tutorialText = text; manager.pointer = finger;
        manager.gameObject.SetActive(true);
        Engine.Frame();
        // After one frame at stage 7, the tile at [0,4] has its collider off and the finger
        // animator is in state "tutorialFinger2".
        Assert.False(board._elementsReferences[0, 4].GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("tutorialFinger2", finger.GetComponent<Animator>().State);

        // After 5.5 seconds the counter is 8 both in memory and in the saved key. Every tile's
        // collider is on again, and the panel and finger are hidden. Cast flattens the
        // two-dimensional tile array for the check.
        Engine.Run(5.5f, 0.5f);
        Assert.Equal(8, manager.tutorialCounter);
        Assert.Equal(8, PlayerPrefs.GetInt("tutorialCounter"));
        Assert.True(board._elementsReferences.Cast<GameObject>().All(t => t.GetComponent<BoxCollider2D>().enabled));
        Assert.False(panel.activeSelf);
        Assert.False(finger.activeSelf);
    }

    [Fact]
    public void RuleBookTurnsPagesAndGoesBack()
    {
        Engine.Reset("Rulebook");
        var book = Inactive("Rulebook").AddComponent<Rulebook>();
        book.counterText = new GameObject("Counter"); book.counterText.AddComponent<Text>();
        book.image = new GameObject("Page"); book.image.AddComponent<Image>();
        book.gameObject.SetActive(true);
        Engine.Frame();
        // The book opens on page 1 of 3 with sprite "image_1". Three presses leave the counter at
        // "1/3", and the fourth shows "image_2". Escape leads to "Startscreen".
        Assert.Equal("1/3", book.counterText.GetComponent<Text>().text);
        Assert.Equal("image_1", book.image.GetComponent<Image>().sprite.name);
        book.PointerDown(); book.PointerDown(); book.PointerDown();
        Assert.Equal("1/3", book.counterText.GetComponent<Text>().text);
        book.PointerDown();
        Assert.Equal("image_2", book.image.GetComponent<Image>().sprite.name);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("Startscreen", Scene);
    }

    [Fact]
    public void BoardSettingsScreenStoresSizesTheBoardReads()
    {
        var grid = Inactive("Grid").AddComponent<GridScript>();
        // Starting at width 8, height 7 and 6 figures, one step each gives 9, 6 and 7 saved under
        // "width", "height" and "figuresCount".
        grid.width = 8; grid.height = 7; grid.figuresCount = 6; grid.timeLimit = 30;
        var test = Inactive("Settings").AddComponent<testScript>();
        test.grid = grid.gameObject;
        test.parametrs = Enumerable.Range(0, 4).Select(i => { var g = new GameObject("P" + i); g.AddComponent<Text>(); return g; }).ToArray();
        test.gameObject.SetActive(true);
        test.increaseParametrW();
        test.decreaseParametrH();
        test.increaseParametrС();
        Engine.Frame();
        Assert.Equal(9, PlayerPrefs.GetInt("width"));
        Assert.Equal(6, PlayerPrefs.GetInt("height"));
        Assert.Equal(7, PlayerPrefs.GetInt("figuresCount"));
        // Label 0 shows the height (6) and label 1 shows the width (9).
        Assert.Equal("6", test.parametrs[0].GetComponent<Text>().text);
        Assert.Equal("9", test.parametrs[1].GetComponent<Text>().text);

        var link = Inactive("Link");
        var pic = link.AddComponent<TextPic>();
        link.AddComponent<testHref>();
        link.SetActive(true);
        // With testHref on an active object, a click logs a message containing the href. After the
        // object is deactivated, a new click logs nothing; clearing the log first keeps the
        // earlier message out of that check.
        pic.ClickHref("rules");
        Assert.Contains(Debug.Messages, m => m.Contains("rules"));
        link.SetActive(false);
        Debug.Messages.Clear();
        pic.ClickHref("again");
        Assert.DoesNotContain(Debug.Messages, m => m.Contains("again"));
    }

    [Fact]
    public void ViewHelpersScaleAnimateAndRemoveThemselves()
    {
        // With a screen height of 640 the scaler sets a scale factor of 0.5. The height is then
        // set to 1920 for the rest of the test.
        Screen.height = 640;
        var scaler = Inactive("Canvas"); scaler.AddComponent<CanvasScaler>(); scaler.AddComponent<Scaler>();
        scaler.SetActive(true);
        Engine.Frame();
        Assert.Equal(0.5f, scaler.GetComponent<CanvasScaler>().scaleFactor);
        Screen.height = 1920;

        // A one-shot smoke effect (1 s, particles living 0.5 s) is drawn on top and removes itself when it is over.
        var smoke = Inactive("Smoke");
        var main = smoke.AddComponent<ParticleSystem>().main;
        main.loop = false; main.duration = 1f; main.startLifetime = 0.5f;
        smoke.AddComponent<Renderer>();
        smoke.AddComponent<Particle>();
        smoke.AddComponent<DestroySelf>();
        smoke.SetActive(true);
        // A 1 s run plus 0.5 s particle lifetime ends at 1.5 s. At 1.4 s the object still exists
        // with sorting order 2; by 1.6 s it has destroyed itself.
        Engine.Run(1.4f);
        Assert.Equal(2, smoke.GetComponent<Renderer>().sortingOrder);
        Engine.Run(0.2f);
        Assert.True(smoke == null);

        // Each helper acts on its own object: StopAnim2 sets the animator to "idle", and
        // Deactivate and Inactive switch their objects off. lauchText plays "logos" on the
        // animator it was given.
        var anim = new GameObject("Anim"); anim.AddComponent<Animator>(); anim.AddComponent<StopAnim>().StopAnim2();
        Assert.Equal("idle", anim.GetComponent<Animator>().State);
        var part = new GameObject("Part"); part.AddComponent<partInactive>().Deactivate();
        Assert.False(part.activeSelf);
        var point = new GameObject("Point"); point.AddComponent<pointerInactive>().Inactive();
        Assert.False(point.activeSelf);
        var logo = new GameObject("Logo"); logo.AddComponent<Animator>();
        new GameObject("Launch").AddComponent<NewBehaviourScript>().text = logo;
        Object.FindObjectOfType<NewBehaviourScript>().lauchText();
        Assert.Equal("logos", logo.GetComponent<Animator>().State);

        // A button stays off until the sea tutorial reaches its step 6.
        PlayerPrefs.SetInt("TutorialConstructorSea.Step", 5);
        // The sea tutorial has eight steps and resumes at saved step 5, which keeps the button
        // off. Completing action 5 turns it on; each check comes after a frame.
        var sea = Tutorial<TutorialConstructorSea>(8, out _);
        var btn = new GameObject("Btn"); btn.AddComponent<Button>();
        new GameObject("Unavailable").AddComponent<UnavailinleInTutor>().btn = btn;
        Engine.Frame();
        Assert.False(btn.GetComponent<Button>().interactable);
        sea.ActionComplited(5);
        Engine.Frame();
        Assert.True(btn.GetComponent<Button>().interactable);

        // The shop button opens once the camp tutorial reaches step 18.
        var shop = new GameObject("Shop"); shop.AddComponent<Button>().interactable = false; shop.AddComponent<ShopInteractable>();
        // The shop reads "tutorialCamp" from saved data: 17 keeps the button off, and 18 turns it
        // on after the next frame.
        PlayerPrefs.SetInt("tutorialCamp", 17);
        Engine.Frame();
        Assert.False(shop.GetComponent<Button>().interactable);
        PlayerPrefs.SetInt("tutorialCamp", 18);
        Engine.Frame();
        Assert.True(shop.GetComponent<Button>().interactable);

        var info = Inactive("Info").AddComponent<InfoWindow>();
        // Window 3 appears on the first call. After it is hidden, a second Appear leaves it
        // hidden.
        info.WindowIndex = 3;
        info.Appear();
        Assert.True(info.gameObject.activeSelf);
        info.gameObject.SetActive(false);
        info.Appear();
        Assert.False(info.gameObject.activeSelf);
    }
}
