// Area B: stats, inventory, decay, time away, coma, eating and cooking, warnings, the beach gift,
// equipment boosts, camp hazards, leaf locations and resource caps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;

/// <summary>
/// PersonState and PersonResources are static and outlive a scene, so each test starts from full
/// stats and no bleeding, poison or god mode.
/// </summary>
public class SurvivalTests : SceneTest
{
    public SurvivalTests() : base("Home")
    {
        PersonState.SetHealth(100); PersonState.SetEnergy(100); PersonState.SetDry(100); PersonState.SetHungry(100);
        PersonState.Bleeding = false; PersonState.Poison = false; PersonState.GodMode = false;
        PersonState.DecZeroDryOrHungryState();
    }

    [Fact]
    public void StatsKeepBoostsAndSaveAndLoad()
    {
        PersonState.SetHealth(90);
        // 90 + 30 is capped at 100, and the 20 over the cap is kept as HealthBoost.
        PersonState.AddHealthWithBoost(30);
        Assert.Equal(100, PersonState.GetHealth());
        Assert.Equal(20, PersonState.HealthBoost);
        PersonState.DecHealth(25);
        // The 25 damage takes the 20 boost first and then 5 from health: 100 − 5 = 95, with the
        // boost used up.
        Assert.Equal(95, PersonState.GetHealth());
        Assert.False(PersonState.IsHealthBoost);
        PersonState.SetHealth(150);
        // A value over 100 leaves health unchanged at 95.
        Assert.Equal(95, PersonState.GetHealth());

        // A session quits with a boosted energy, hunger 40 and bleeding; the next session's StateControl loads them.
        var session = new GameObject("StateControl").AddComponent<StateControl>();
        PersonState.SetEnergy(100);
        PersonState.AddEnergyWithBoost(10);
        PersonState.SetHungry(40);
        PersonState.Bleeding = true;
        // Engine.Quit makes the first StateControl save its state; the statics are then scrambled,
        // so the second StateControl can only get the asserted values from what was saved.
        Engine.Quit();
        UnityEngine.Object.DestroyImmediate(session.gameObject);
        PersonState.IsEnergyBoost = false; PersonState.EnergyBoost = 0;
        PersonState.SetHungry(1); PersonState.Bleeding = false;
        new GameObject("StateControl").AddComponent<StateControl>();

        Assert.Equal(100, PersonState.GetEnergy());
        Assert.Equal(40, PersonState.GetHungry());
        Assert.True(PersonState.Bleeding);
        // Energy at 100 plus 10 comes back as 100 with a boost of 10.
        Assert.Equal(10, PersonState.EnergyBoost);
    }

    /// <summary>
    /// Records each notification as, for example, "+Wood5", so the order and count of calls can be
    /// compared.
    /// </summary>
    class Listener : PersonResources.IPersonResources
    {
        public readonly List<string> Calls = new List<string>();
        public void onAddResource(R type, int count) => Calls.Add("+" + type + count);
        public void onDecResource(R type, int count) => Calls.Add("-" + type + count);
    }

    [Fact]
    public void InventoryChangesNotifyAndPersist()
    {
        int changes = 0;
        PersonResources.ChangeResource = () => changes++;
        var listener = new Listener();
        PersonResources.ChangeListener = listener;

        PersonResources.AddResource(R.Wood, 5);
        // Taking 7 when only 5 are held is refused and not reported; taking 2 leaves 3.
        PersonResources.DecResource(R.Wood, 7);
        PersonResources.DecResource(R.Wood, 2);
        // Wood is not treated as an item here: GetItem stays false and the listener gets no call.
        PersonResources.AddItem(R.Wood, 1);
        PersonResources.AddItem(R.Axe, 2);
        Assert.Equal(3, PersonResources.GetResource(R.Wood));
        Assert.True(PersonResources.GetItem(R.Axe));
        Assert.False(PersonResources.GetItem(R.Wood));
        Assert.Equal(new[] { "+Wood5", "-Wood2", "+Axe2" }, listener.Calls);
        // The three counted changes are the add of 5, the take of 2 and the Axe item.
        Assert.Equal(3, changes);

        PersonResources.SaveAllResourcesValues();
        PersonResources.ClearAllResourcesAndItems();
        // Clearing also zeroes the saved PlayerPrefs value, not just the memory array.
        Assert.Equal(0, PlayerPrefs.GetInt("PersonResources.Wood"));
        PersonResources.AddResource(R.Wood, 3);
        PersonResources.SaveResourceValue(R.Wood);
        PersonResources.Resource[(int)R.Wood] = 0;
        // Only Wood was saved after the clear; zeroing the array entry proves the 3 is loaded back
        // from PlayerPrefs.
        PersonResources.LoadResourcesValues();
        Assert.Equal(3, PersonResources.GetResource(R.Wood));
    }

    [Fact]
    public void WorldControlDecaysEachPeriodAndEntersComaAtZeroHealth()
    {
        Engine.Reset("WorldScreen");
        // WorldControl takes its starting stats from these PlayerPrefs keys, with bleeding on.
        PlayerPrefs.SetInt("water", 50); PlayerPrefs.SetInt("food", 50); PlayerPrefs.SetInt("health", 30); PlayerPrefs.SetInt("energy", 40);
        PlayerPrefs.SetInt("PersonState.Bleeding", 1);
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<CanvasScaler>();
        new GameObject("ResourcesPanel");
        var world = Inactive("WorldControl").AddComponent<WorldControl>();
        world.limitTime = 10;
        world.gameObject.SetActive(true);
        // limitTime is 10 s, so 10.5 s in 0.5 s frames covers exactly one period.
        Engine.Run(10.5f, 0.5f);

        Assert.Equal(48, PersonState.GetDry());
        Assert.Equal(48, PersonState.GetHungry());
        Assert.Equal(28, PersonState.GetHealth());
        // In one period water and food fall by 2, bleeding takes 2 health (30 → 28), and energy
        // rises by 1 (40 → 41).
        Assert.Equal(41, PersonState.GetEnergy());

        PersonState.SetHealth(0);
        Engine.Frame();
        // Health 0 puts the world into coma on the next frame; the coma is saved as "true" and
        // bleeding is cleared.
        Assert.True(world.ComaState);
        Assert.Equal("true", PlayerPrefs.GetString("coma"));
        Assert.False(PersonState.Bleeding);
        Engine.Run(10.5f, 0.5f);
        // During coma a further period decays nothing: water stays at 48.
        Assert.Equal(48, PersonState.GetDry());
    }

    [Fact]
    public void StateControlDecaysEveryMinuteAndHurtsWhenStarving()
    {
        PlayerPrefs.SetInt("water", 50); PlayerPrefs.SetInt("food", 0); PlayerPrefs.SetInt("health", 30);
        var state = Inactive("StateControl").AddComponent<StateControl>();
        state.resourceDecreaser = 2;
        state.gameObject.SetActive(true);
        // With resourceDecreaser 2, 60.5 s covers one minute's tick: water 50 → 48; food is
        // already 0, so the starving flag is set and 2 health is lost.
        Engine.Run(60.5f, 0.5f);

        Assert.Equal(48, PersonState.GetDry());
        Assert.True(PersonState.ZeroDryOrHungryState);
        Assert.Equal(28, PersonState.GetHealth());
        Assert.Equal(PersonState.GetEnergy(), PlayerPrefs.GetInt("energy"));
    }

    [Fact]
    public void TimeAwayGivesEnergyOncePerMinute()
    {
        // A session ends with energy 20 and its exit date saved; the player comes back 30 minutes later.
        PlayerPrefs.SetInt("energy", 20);
        var first = new GameObject("StateControl").AddComponent<StateControl>();
        Engine.Quit();
        Assert.Equal(20, PlayerPrefs.GetInt("energy"));
        UnityEngine.Object.DestroyImmediate(first.gameObject);
        // The saved exit date is set 30 minutes in the past before the second StateControl starts.
        PlayerPrefs.SetString("ParametrsForSave.Energy", NISTTime.GetNISTDate().AddMinutes(-30).ToString());
        new GameObject("StateControl").AddComponent<StateControl>();
        Engine.Frame();
        // One energy per minute away: 20 + 30 = 50.
        Assert.Equal(50, PersonState.GetEnergy());

        // A pause whose saved date lies ahead of the clock gives nothing.
        Engine.Pause(true);
        // An exit date an hour ahead of the clock gives no energy on resume.
        PlayerPrefs.SetString("ParametrsForSave.Energy", NISTTime.GetNISTDate().AddHours(1).ToString());
        Engine.Pause(false);
        Assert.Equal(50, PersonState.GetEnergy());
        DataKeeper.SaveQuestData(DataKeeper.SaveQuestsData.BuildFire, true);
        Assert.Equal("true", PlayerPrefs.GetString("SaveQuestsData.BuildFire"));
    }

    /// <summary>
    /// Builds the coma counter inactive and activates it only after the component is added, as a
    /// scene object starts.
    /// </summary>
    ComaState Coma()
    {
        var go = Inactive("ComaCounter");
        var coma = go.AddComponent<ComaState>();
        go.SetActive(true);
        return coma;
    }

    [Fact]
    public void ComaCountsDownWakesAtHalfHealthAndAdSpeedsItUp()
    {
        ComaState._Timer = 0;
        // _Timer counts coma seconds upward from 0, and ComaLimit is one hour.
        ComaState.ComaLimit = 3600;
        PersonState.SetHealth(0);
        var panel = Inactive("ComaPanel");
        var timer = new GameObject("Timer"); timer.AddComponent<Text>();
        var sheduler = Inactive("Sheduler").AddComponent<ComaSheduler>();
        Set(sheduler, "Panel", panel); Set(sheduler, "Timer", timer);
        var speedBtn = new GameObject("SpeedUp").AddComponent<Button>();
        var disabler = Inactive("Disabler").AddComponent<ComaSpeedUpDisabler>();
        Set(disabler, "BtnComa", speedBtn);
        var use = Inactive("UseButtons").AddComponent<UseButtons>();
        foreach (var n in new[] { "Water", "Food", "PoisonLeafs", "HealLeafs" })
        {
            var b = new GameObject(n); b.AddComponent<Button>();
            typeof(UseButtons).GetField(n).SetValue(use, b);
        }
        Coma();
        sheduler.gameObject.SetActive(true); disabler.gameObject.SetActive(true); use.gameObject.SetActive(true);
        Engine.Run(10f, 1f);

        Assert.True(ComaState.IsComa);
        Assert.True(panel.activeSelf);
        // 3600 − 9 = 3591 s left reads 00:59:51, so nine of the ten one-second frames were
        // counted.
        Assert.Equal("00:59:51", timer.GetComponent<Text>().text);
        // The use buttons are disabled while in coma.
        Assert.False(use.Water.GetComponent<Button>().interactable);

        // The coma panel's ad button: the watched ad speeds the countdown up by half an hour.
        new GameObject("UnityAds").AddComponent<UnityAds>();
        var adPanel = Inactive("ComaAdPanel").AddComponent<UIEnergyConditionPanel>();
        SceneLayout.Fill(adPanel);
        adPanel.gameObject.SetActive(true);
        // Ads(1) is the watched ad; it sets SpeedUp on the next frame, and the timer jumps ahead
        // over the next few frames.
        adPanel.Ads(1);
        Engine.Frame(1f);
        Assert.True(ComaState.SpeedUp);
        Engine.Frame(1f);
        Assert.False(speedBtn.interactable);
        Assert.Equal(1011f, ComaState._Timer, 1);
        Engine.Run(3f, 1f);
        Assert.False(ComaState.SpeedUp);
        Assert.True(ComaState.IsComa);
        // SpeedUp has ended but the coma goes on, with the timer short of ComaLimit.
        Assert.Equal(3012f, ComaState._Timer, 1);
        Engine.Run(600f, 10f);

        // 600 s more passes the 3600 s limit: the player wakes at 50 health and the coma is saved
        // as "false".
        Assert.False(ComaState.IsComa);
        Assert.Equal(50, PersonState.GetHealth());
        Assert.Equal("false", PlayerPrefs.GetString("coma"));
        Engine.Frame();
        Assert.False(panel.activeSelf);
        Assert.True(use.Water.GetComponent<Button>().interactable);
    }

    [Fact]
    public void ComaAddsTimeAwayWhenTheGameResumes()
    {
        ComaState._Timer = 0;
        ComaState.ComaLimit = 3600;
        PersonState.SetHealth(0);
        var coma = Coma();
        // One 100 s frame, then a pause, which saves the coma flag and the timer.
        Engine.Frame(100f);
        Engine.Pause(true);
        Assert.Equal("true", PlayerPrefs.GetString("coma"));
        Assert.Equal(100f, PlayerPrefs.GetFloat("ComaCounter._Timer"), 1);

        PlayerPrefs.SetString("ComaCounter.OutTime", NISTTime.GetNISTDate().AddMinutes(-30).ToString());
        Engine.Pause(false);
        Assert.True(ComaState.IsComa);
        // Resuming after 30 minutes away adds 1800 s: 100 + 1800 ≈ 1900.
        Assert.InRange(ComaState._Timer, 1899f, 1902f);

        PlayerPrefs.SetString("ComaCounter.OutTime", NISTTime.GetNISTDate().AddHours(-1).ToString());
        Engine.Pause(false);
        // A further hour away pushes the timer past 3600, so the player wakes at 50 health.
        Assert.False(ComaState.IsComa);
        Assert.Equal(50, PersonState.GetHealth());

        var dead = Inactive("Button"); dead.AddComponent<Button>(); dead.AddComponent<HealthDisabler>();
        PersonState.SetHealth(0);
        dead.SetActive(true);
        Engine.Frame();
        // With health at 0, HealthDisabler makes the button non-interactable.
        Assert.False(dead.GetComponent<Button>().interactable);
    }

    [Fact]
    public void CookingAndHealing()
    {
        // Raw supplies are eaten from the storehouse (CampTests); here the bonfire cooks them and the heal buttons use leaves and bandages.
        PersonState.SetHealth(50);
        PersonResources.AddResource(R.Water, 9);
        PersonResources.AddResource(R.Food, 6);

        var fireObject = Inactive("Bonfire");
        var fire = fireObject.AddComponent<FireParametrs>();
        fire.maxLevel = 2;
        fire.burnUpTime = new List<float> { 100, 200 };
        fire.cookTime = new List<float> { 5, 3 };
        fire.chanceFearAnimal = new List<float> { 0.5f, 0.2f };
        fire.buildTime = new List<float> { 10, 20, 30 };
        // Each list is indexed by bonfire level; the first entries set a 5 s cook time.
        fire.woodCosts = new List<int> { 1, 2 }; fire.stoneCosts = new List<int> { 0, 1 }; fire.lianCosts = new List<int> { 0, 1 };
        fire.burnTimeDecreaser = 5;
        fireObject.SetActive(true);
        var laws = new GameObject("Laws").AddComponent<FoodAndWaterLaw>();
        laws.CookWater();
        laws.CookFood();
        // Only the water is cooked in these 6 s, three raw to one boiled (9 → 3), and food stays
        // at 6.
        Engine.Run(6f, 1f);
        Assert.Equal(0, PersonResources.GetResource(R.Water));
        Assert.Equal(3, PersonResources.GetResource(R.BoiledWater));
        Assert.Equal(6, PersonResources.GetResource(R.Food));

        laws.CookFood();
        Engine.Run(6f, 1f);
        Assert.Equal(0, PersonResources.GetResource(R.Food));
        // Cooking the food on its own turns 6 into 2, the same 3 to 1 ratio.
        Assert.Equal(2, PersonResources.GetResource(R.RoastedFood));

        PersonState.AddBleeding();
        PersonResources.AddResource(R.LeafHeal, 5);
        // The leaf heal stops the bleeding.
        laws.ApplyHeal();
        Assert.False(PersonState.GetBleeding());
        new GameObject("Items").AddComponent<ItemsUsageLaw>().UseItem((int)R.Bondage);
        // Health ends at 51 from 50 after the leaf heal and the bandage.
        Assert.Equal(51, PersonState.GetHealth());
    }

    [Fact]
    public void BonfireBurnsDownTakesFuelAndLevelsUp()
    {
        var fireObject = Inactive("Bonfire");
        var fire = fireObject.AddComponent<FireParametrs>();
        fire.maxLevel = 3;
        fire.burnUpTime = new List<float> { 10, 20, 30 };
        fire.cookTime = new List<float> { 5, 4, 3 };
        fire.chanceFearAnimal = new List<float> { 0.5f, 0.3f, 0.1f };
        fire.buildTime = new List<float> { 0, 8, 12 };
        fire.woodCosts = new List<int> { 0, 4, 6 }; fire.stoneCosts = new List<int> { 0, 2, 3 }; fire.lianCosts = new List<int> { 0, 1, 1 };
        fire.burnTimeDecreaser = 5;
        FireParametrs.SetIsFire(true);
        fireObject.SetActive(true);
        // The first burnUpTime is 10 s, so after 11 s the fire is out.
        Engine.Run(11f, 1f);
        Assert.False(FireParametrs.GetIsFire());

        PersonResources.AddResource(R.Wood, 5);
        // Fuel relights the fire for 1 wood.
        fire.Fuel();
        Assert.True(FireParametrs.GetIsFire());
        Assert.Equal(4, PersonResources.GetResource(R.Wood));

        // With 4 wood but no stone or lian nothing is taken; once 2 stone and 1 lian are added the
        // build takes all 4 wood.
        fire.BuildFireButton();
        Assert.Equal(4, PersonResources.GetResource(R.Wood));
        PersonResources.AddResource(R.Stone, 2);
        PersonResources.AddResource(R.Lian, 1);
        fire.BuildFireButton();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        Engine.Run(13f, 1f);
        Assert.Equal(2, fire.bonfireLevel);
        // After the build time, bonfireLevel reads 2, and GetChance returns chanceFearAnimal[1] =
        // 0.3.
        Assert.Equal(0.3f, fire.GetChance());
    }

    [Fact]
    public void WarningsShowForLowStatsAndBleeding()
    {
        var warnText = new GameObject("WarningText"); warnText.AddComponent<Text>();
        var warnPanel = new GameObject("WarningPanel"); warnPanel.AddComponent<Image>();
        var warn = Inactive("Warnings").AddComponent<WarningPrefabShedule>();
        warn.WarningText = warnText; warn.WarningPanel = warnPanel;
        var bar = Inactive("HealthBar"); bar.AddComponent<Animator>(); bar.AddComponent<HealthWarn>();
        warn.gameObject.SetActive(true); bar.SetActive(true);
        Engine.Frame();
        Assert.False(warnPanel.activeSelf);
        // At full stats nothing is warned of.
        Assert.Equal("idle", bar.GetComponent<Animator>().State);

        PersonState.SetDry(5);
        PersonState.AddBleeding();
        Engine.Frame();
        // Two frames are run before the bleeding warning and the red bar animation are checked.
        Engine.Frame();
        Assert.True(warnPanel.activeSelf);
        Assert.Equal(Localizator.GetTextValue("WarningPrefab.Bleeding"), warnText.GetComponent<Text>().text);
        Assert.Equal("BarRedLineAnim", bar.GetComponent<Animator>().State);

        var panel = Inactive("BleedPanel").AddComponent<BleedOrPoisonPanel>();
        panel.Appear();
        // Appear pauses the game by setting timeScale to 0.
        Assert.Equal(0f, Time.timeScale);
        panel.Close();
        panel.Appear();
        // The panel is shown only once: after Close, a second Appear leaves it hidden and time
        // running.
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void BeachGiftRollsCasesCollectsAndWaitsTwelveHours()
    {
        Engine.Reset("Event");
        // These keys mark the tutorial message as seen and the gift as available, so the cases are
        // dealt at once.
        PlayerPrefs.SetInt("FirstTimeMessageEvent", 1);
        PlayerPrefs.SetInt("EventLocationSheduler.EventAvailible", 1);
        var sheduler = new GameObject("Sheduler").AddComponent<EventLocationSheduler>();
        var controllerObject = Inactive("Event Controller");
        var ev = controllerObject.AddComponent<EventScript>();
        var canvas = new GameObject("Canvas"); canvas.AddComponent<CanvasScaler>();
        ev.Canvas = canvas;
        ev.Beach = new GameObject("Beach"); ev.Beach.AddComponent<Animator>();
        ev.ExplainText = new GameObject("Explain"); ev.ExplainText.AddComponent<Text>();
        ev.RewardText = new GameObject("RewardText"); ev.RewardText.AddComponent<Text>();
        ev.CollectButtonObject = new GameObject("Collect");
        ev.MoreWindow = Inactive("More");
        ev.TutorialPanel = Inactive("Tutorial");
        ev.RewardSprites = Enumerable.Range(0, 9).Select(i => new Sprite { name = "r" + i }).ToList();
        ev.Cases = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            var c = Inactive("Case" + i);
            // The "Cases" tag and the collider are what the event's touch handling works with.
            c.tag = "Cases";
            c.AddComponent<SpriteRenderer>(); c.AddComponent<BoxCollider2D>();
            var t = c.AddComponent<TouchCase>();
            t.IndexCase = i; t.EventController = controllerObject;
            t.Reward = new GameObject("Reward" + i); t.Reward.AddComponent<SpriteRenderer>(); t.Reward.AddComponent<Animator>();
            t.Shine = new GameObject("Shine" + i); t.Shine.AddComponent<Animator>();
            ev.Cases[i] = c;
        }
        controllerObject.SetActive(true);
        Engine.Frame();
        Assert.All(ev.Cases, c => Assert.True(c.activeSelf));
        Assert.All(ev.Cases, c => Assert.NotNull(c.GetComponent<TouchCase>().Reward.GetComponent<SpriteRenderer>().sprite));

        Engine.MouseUp(ev.Cases[0]);
        // The first case opened gives crystals, and while it is open the other cases' colliders
        // are off.
        Assert.Equal(EventScript.AvailibleRewards.Crystals, ev.Cases[0].GetComponent<TouchCase>().type);
        Assert.False(EventLocationSheduler.EventAvailible);
        Assert.False(ev.Cases[1].GetComponent<BoxCollider2D>().enabled);
        ev.CollectButton();
        // Collecting pays 15 crystals and turns the other cases' colliders back on.
        Assert.Equal(15, PersonResources.GetResource(R.Crystals));
        Assert.True(ev.Cases[1].GetComponent<BoxCollider2D>().enabled);

        Engine.MouseUp(ev.Cases[1]);
        Assert.True(ev.MoreWindow.activeSelf);
        ev.CollectOneMoreCaseForCrystals();
        // A second case opens only through the More window, which costs 10 of the 15 crystals,
        // leaving 5.
        Assert.Equal(5, PersonResources.GetResource(R.Crystals));
        Assert.True(ev.Cases[1].GetComponent<TouchCase>().IsOpenThis);
        Assert.Equal(2, TouchCase.Collected);

        Engine.Run(60f, 10f);
        // A minute of play does not make the gift available again.
        Assert.False(EventLocationSheduler.EventAvailible);
        EventLocationSheduler.SaveOutDate();
        // An exit 12 hours ago makes the gift available again when the game resumes.
        PlayerPrefs.SetString("EventLocationSheduler.OutTime", NISTTime.GetNISTDate().AddHours(-12).ToString());
        Engine.Pause(false);
        Assert.True(EventLocationSheduler.EventAvailible);
        var pointPicture = new GameObject("PointPicture").AddComponent<Image>();
        var point = Inactive("EventPoint").AddComponent<EventPoint>();
        Set(point, "EventPointPicture", pointPicture);
        Set(point, "EventSprites", new[] { new Sprite { name = "open" }, new Sprite { name = "closed" } });
        point.gameObject.SetActive(true);
        // With the gift available, the map point shows the first sprite.
        Assert.Equal("open", pointPicture.sprite.name);
        sheduler.OnEventLocationEnter();
        Engine.Frame();
        Assert.Equal("Event", Scene);
    }

    [Fact]
    public void EquipmentBoostsActivateOneAtATimeAndShowOnBars()
    {
        BoostsKeeper.ClearAll();
        var keeper = Inactive("Boosts").AddComponent<BoostsKeeper>();
        keeper.gameObject.SetActive(true);
        int activated = -1;
        BoostsKeeper.Activate = i => activated = i;
        // Boosts are stored in order of adding, so Torch, the second one, is index 1 when
        // activated.
        BoostsKeeper.AddBoost(new BoostsKeeper.Boosts { Type = R.Lance, Count = 1, Defence = 3 });
        BoostsKeeper.AddBoost(new BoostsKeeper.Boosts { Type = R.Torch, Count = 1, Defence = 3 });
        BoostsKeeper.ActivateBoost(R.Torch);
        Assert.Equal(1, activated);
        Assert.True(BoostsKeeper.BoostsStore.Single(b => b.Type == R.Torch).Active);
        Assert.Equal(1, BoostsKeeper.ReturnEquipedType(R.Lance));

        var barObject = Inactive("LanceBar");
        var boostBar = barObject.AddComponent<BoostBar>();
        var fill = new GameObject("Fill"); fill.AddComponent<Image>();
        var picture = new GameObject("Pic").AddComponent<Image>();
        var active = new Sprite();
        Set(boostBar, "bar", fill); Set(boostBar, "type", R.Lance); Set(boostBar, "picture", picture);
        Set(boostBar, "Active", active); Set(boostBar, "Deactive", new Sprite());
        barObject.SetActive(true);
        Engine.Run(0.2f);
        Assert.Same(active, picture.sprite);
        // With the Lance boost still held, the bar shows the Active sprite and a full fill after
        // 0.2 s.
        Assert.Equal(1f, fill.GetComponent<Image>().fillAmount);

        BoostsKeeper.RemoveBoost(R.Lance);
        // After removal, ReturnEquipedType gives −1.
        Assert.Equal(-1, BoostsKeeper.ReturnEquipedType(R.Lance));
    }

    /// <summary>
    /// Runs setup before the object is activated, so the level lists are in place when the
    /// component starts.
    /// </summary>
    static T WithLevels<T>(string name, Action<T> setup) where T : MonoBehaviour
    {
        var go = Inactive(name);
        var c = go.AddComponent<T>();
        setup(c);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void CampHazardsStrikeEachPeriod()
    {
        SleepPlace.isBroken = false; PalisadeState.isBroken = false;
        var sleep = WithLevels<SleepPlace>("Tent", s =>
        {
            s.SleepPlaceLevel = 1; s.MaxLevel = 2;
            s.BuildTime = new List<float> { 5, 5 }; s.LifeIncrease = new List<int> { 4, 6 }; s.RestoreTime = new List<float> { 10, 10 };
            s.Defense = new List<int> { 60, 80 }; s.LeafCost = new List<int> { 0, 0 }; s.WoodCost = new List<int> { 0, 4 };
            s.StoneCost = new List<int> { 0, 0 }; s.LianCost = new List<int> { 0, 0 };
            s.itCanBeBrokenBySmall = new List<bool> { true, true }; s.itCanBeBrokenByHuge = new List<bool> { true, true };
        });
        var palisade = WithLevels<PalisadeState>("Palisade", p =>
        {
            p.PalisadeLevel = 1; p.MaxLevel = 2;
            p.Defense = new List<int> { 30, 50 }; p.BuildTime = new List<float> { 5, 5 }; p.FearHugeAnimalsChance = new List<float> { 0.5f, 0.8f };
            p.LeafCost = new List<int> { 0, 0 }; p.WoodCost = new List<int> { 0, 3 }; p.StoneCost = new List<int> { 0, 0 }; p.LianCost = new List<int> { 0, 0 };
            p.RequiredKnife = new List<bool> { false, false }; p.RequiredAxe = new List<bool> { false, true };
            p.itCanBeBrokenBySmall = new List<bool> { true, true }; p.itCanBeBrokenByHuge = new List<bool> { true, true };
        });
        Engine.Frame();

        var events = Inactive("Events").AddComponent<SurvivalEvents>();
        events.EventPeriod = 10; events.EventLaunch = true;
        events.gameObject.SetActive(true);
        events.smallEvent = SurvivalEvents.EnterEventSmall.Rats;
        events.hugeEvent = SurvivalEvents.EnterEventHuge.Beavers;
        events.CreateConditionsOfEvent();
        // Rats are set as the small event; the second call breaks the sleep place.
        events.CreateConditionsOfEvent();
        Assert.True(SleepPlace.GetisBroken());
        events.CreateConditionsOfEvent();
        // The third call breaks the palisade too, and Repair mends it.
        Assert.True(PalisadeState.GetisBroken());
        palisade.Repair();
        Assert.False(PalisadeState.GetisBroken());

        // With EventLaunch on, half a second draws a new event for the current period.
        Engine.Frame(0.5f);
        // Each period draws one kind of event: a small one clears the huge one and the other way round.
        if (events.currentEvent == SurvivalEvents.TypeEvent.Huge) Assert.Equal(SurvivalEvents.EnterEventSmall.None, events.smallEvent);
        else Assert.Equal(SurvivalEvents.EnterEventHuge.None, events.hugeEvent);
        events.EventLaunch = false;

        PersonState.SetHealth(50);
        sleep.SleepAndAwake();
        Engine.Run(10.5f, 0.5f);
        // At level 1 sleeping restores LifeIncrease[0] = 4 after the 10 s RestoreTime: 50 → 54.
        Assert.Equal(54, PersonState.GetHealth());

        PersonResources.AddResource(R.Wood, 3);
        palisade.BuildSleepPlaceButton();
        // Level 2 of the palisade costs WoodCost[1] = 3 and needs an axe, so without one nothing
        // is taken.
        Assert.Equal(3, PersonResources.GetResource(R.Wood));
        PersonResources.AddItem(R.Axe);
        palisade.BuildSleepPlaceButton();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        Engine.Run(6f, 1f);
        // BuildTime[1] is 5 s, so 6 s later the palisade is at level 2.
        Assert.Equal(2, palisade.PalisadeLevel);

        // The sleep place is raised by its button the same way.
        PersonResources.AddResource(R.Wood, 3);
        sleep.BuildSleepPlaceButton();
        // The sleep place's level 2 costs WoodCost[1] = 4, so 3 wood is not enough and nothing is
        // taken.
        Assert.Equal(3, PersonResources.GetResource(R.Wood));
        PersonResources.AddResource(R.Wood, 1);
        sleep.BuildSleepPlaceButton();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));
        Engine.Run(6f, 1f);
        Assert.Equal(2, sleep.SleepPlaceLevel);

        // At the top level both buttons build nothing more.
        PersonResources.AddResource(R.Wood, 4);
        palisade.BuildSleepPlaceButton();
        sleep.BuildSleepPlaceButton();
        // Both have reached MaxLevel 2, so neither button takes any wood.
        Assert.Equal(4, PersonResources.GetResource(R.Wood));
    }

    [Fact]
    public void LeafLocationsOpenWithProgressAndPoisonOnce()
    {
        var leafs = Inactive("Leafs"); var water = new GameObject("WaterLocation"); var warning = Inactive("Warning");
        var poison = Inactive("Poison").AddComponent<PoisonEvent>();
        poison.LeafsLocation = leafs; poison.WaterLocation = water; poison.Warning = warning;
        poison.gameObject.SetActive(true);
        poison.CallWindow();
        // Before the hard food and water locations are opened, calling the window does not poison.
        Assert.False(PersonState.GetPoison());

        PlayerPrefs.SetString("FoodHardOpen", "true");
        PlayerPrefs.SetString("WaterHardOpen", "true");
        poison.CallWindow();
        Assert.True(PersonState.GetPoison());
        Engine.Frame();
        Assert.True(leafs.activeSelf);
        // While poisoned, the leaf location is shown and the water location is hidden.
        Assert.False(water.activeSelf);
        PersonState.DecPoison();
        poison.CallWindow();
        // Poison comes only once: after it is cured, the same call does not poison again.
        Assert.False(PersonState.GetPoison());
        poison.EnterLocation();
        Engine.Frame();
        Assert.Equal("LeafCollectionPoisonTask", Scene);
        // The poison leaf task is entered with dec 0.
        Assert.Equal(0, PlayerPrefs.GetInt("dec"));

        var leafLocation = Inactive("LeafLocation");
        var leaf = Inactive("Leaf").AddComponent<LeafEvent>();
        leaf.LeafsLocation = leafLocation;
        leaf.gameObject.SetActive(true);
        PlayerPrefs.SetString("FoodMediumOpen", "true");
        Engine.Frame();
        // The ordinary leaf location opens once the medium food location is open, and it is
        // entered with dec 10.
        Assert.True(leafLocation.activeSelf);
        leaf.EnterLocation();
        Engine.Frame();
        Assert.Equal("LeafCollectionTask", Scene);
        Assert.Equal(10, PlayerPrefs.GetInt("dec"));
    }

    [Fact]
    public void CapsFollowTaskProgressAndOverflowShows()
    {
        var caps = Inactive("Maximums").AddComponent<MaximumsControllers>();
        caps.gameObject.SetActive(true);
        PersonResources.AddResource(R.Wood, 30);
        PersonResources.AddResource(R.LeafHeal, 4);
        var panel = Inactive("Overflow");
        var overflow = Inactive("OverflowCamp").AddComponent<overflowCamp>();
        overflow.panel = panel;
        overflow.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(10, PersonResources.GetResource(R.Wood));
        Assert.Equal(0, PersonResources.GetResource(R.LeafHeal));
        // With no tasks done, wood is capped at 10 and healing leaves at 0, and the overflow panel
        // shows.
        Assert.True(panel.activeSelf);

        PlayerPrefs.SetString("task1completed", "true");
        PersonResources.AddResource(R.Wood, 30);
        Engine.Frame();
        // After task 1 the wood cap is 40: 10 + 30 = 40, and the panel hides.
        Assert.Equal(40, PersonResources.GetResource(R.Wood));
        Assert.False(panel.activeSelf);
        PlayerPrefs.SetString("task2completed", "true");
        PersonResources.AddResource(R.LeafHeal, 60);
        Engine.Frame();
        // After task 2 healing leaves are capped at 50.
        Assert.Equal(50, PersonResources.GetResource(R.LeafHeal));

        var flow = Inactive("Panel").AddComponent<OverFlowPanel>();
        flow.windowAppear();
        flow.windowClose();
        // Opening and closing the overflow panel counts one ad.
        Assert.Equal(1, ADS.countADS);
    }
}
