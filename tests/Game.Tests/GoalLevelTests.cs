// Area E4-E6: goal levels on the block board (GameSystem stand-in): clear and over conditions, the
// end panels and their rewards, special blocks and the boost tutorial. The kit's moves are played
// through the game's own callbacks, as the board would call them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;

public class GoalLevelTests : SceneTest
{
    public GoalLevelTests() : base("Bush")
    {
        Random.InitState(3);
        PersonState.SetHealth(100); PersonState.SetEnergy(100);
        PersonState.Bleeding = false; PersonState.Poison = false;
        GameSystem.CalledPre = false;
        MapData.OpenedLocations = 0; MapData.BushEnter = 0; MapData.FindStatus = 0;
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.1", Tasks.MissionsType.Build) };
        Tasks.CurrentMission = 0;
    }

    static GameObject Block<T>(string name, int type) where T : Blocks
    {
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<T>()._type = type;
        return prefab;
    }

    class Level { public GameSystem System; public GameObject Clear, Over; public UIBackPack Pack; public UIConditions Conditions; public GameObject Wood, Water; }

    Level BuildCollectLevel(int backpack, int moves)
    {
        var l = new Level { Wood = Block<Blocks>("Wood", 2), Water = Block<Blocks>("Water", 1) };
        l.System = Inactive("GameSystem").AddComponent<GameSystem>();
        l.System._blockPrefabs = new[] { l.Wood, l.Water };
        l.System._width = 5; l.System._height = 5;
        l.Clear = Inactive("Clear");
        var collect = l.Clear.AddComponent<GameClearCondition_Collect>();
        collect._types = new[] { l.Wood, l.Water };
        collect._backpack = backpack;
        collect._system = l.System;
        l.Clear.AddComponent<GameMessage>();
        l.Over = Inactive("Over");
        var move = l.Over.AddComponent<GameOverCondition_Move>();
        move._move = moves;
        move._system = l.System;
        l.Pack = Inactive("Backpack").AddComponent<UIBackPack>();
        SceneLayout.Fill(l.Pack, 9);
        Set(l.Pack, "ClearCondition", l.Clear);
        Set(l.Pack, "CellPrefab", SceneLayout.UiPrefab<UIReward>("Cell"));
        Set(l.Pack, "TurnsPrefab", SceneLayout.UiPrefab<UIReward>("Turns"));
        l.Conditions = Inactive("UIConditions").AddComponent<UIConditions>();
        SceneLayout.Fill(l.Conditions);
        l.Conditions.GameClearConditionObject = l.Clear;
        l.Conditions.GameOverConditionObject = l.Over;
        Set(l.Conditions, "TurnsPrefab", SceneLayout.UiPrefab<UIReward>("ConditionTurns"));
        Set(l.Conditions, "BarPrefab", SceneLayout.UiPrefab<UIReward>("Bar"));
        new GameObject("Pause").AddComponent<GameUpdatePause>();
        foreach (var go in new[] { l.System.gameObject, l.Clear, l.Over, l.Pack.gameObject, l.Conditions.gameObject }) go.SetActive(true);
        Engine.Frame();
        return l;
    }

    UIEndPanel EndPanel(Level l)
    {
        var end = Inactive("EndPanel").AddComponent<UIEndPanel>();
        SceneLayout.Fill(end);
        Set(end, "UiConditions", l.Conditions.gameObject);
        Set(end, "UiBackPack", l.Pack.gameObject);
        Set(end, "ClearCondition", l.Clear);
        Set(end, "OverCondition", l.Over);
        Set(end, "BlockPrefab", SceneLayout.UiPrefab<UIBlock>("Block"));
        Set(end, "ClickableBlockPrefab", SceneLayout.UiPrefab<UIClickableBlock>("Clickable"));
        Get<GameObject>(end, "Counter").AddComponent<Text>();
        return end;
    }

    [Fact]
    public void CollectLevelWinFillsTheBackpackPaysItAndCountsTowardsTheMap()
    {
        var l = BuildCollectLevel(4, 10);
        Assert.Equal(25, l.System._boards.Cast<Blocks>().Count(b => b != null));
        Assert.True(l.System._updatePause);
        var collect = l.Clear.GetComponent<GameClearCondition_Collect>();
        var move = l.Over.GetComponent<GameOverCondition_Move>();
        for (int i = 0; i < 4; i++)
        {
            move.message("move");
            l.Clear.GetComponent<GameMessage>().RemoveThreeOrMore(i % 2 == 0 ? 2 : 1);
            Assert.False(move.isOver());
        }
        Assert.True(collect.isClear());
        Assert.True(collect.isClear());
        Assert.Equal(6, move._move);
        Assert.Equal(10, PersonResources.GetResource(R.Branches));
        Assert.Equal(1, MapData.BushEnter);

        var end = EndPanel(l);
        end.gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal(2, PersonResources.GetResource(R.Wood));
        Assert.Equal(2, PersonResources.GetResource(R.Water));
        Assert.Equal(2, Get<GameObject>(end, "BlockPanel").GetComponentsInChildren<UIBlock>().Length);
    }

    [Fact]
    public void BoardHandsDestroysToBlocksNeighboursAndMessagesAndRefills()
    {
        var l = BuildCollectLevel(9, 10);
        Object.DestroyImmediate(GameObject.Find("Pause"));
        Assert.False(l.System._updatePause);
        var cream = Block<CreamBlock>("Cream", 50);
        var c = l.System.PlaceBlock(cream, 2, 2);
        Assert.False(c._canMove);
        var neighbour = l.System._boards[2, 1];
        int before = l.Clear.GetComponent<GameClearCondition_Collect>()._backpack;
        l.System.DestroyBlock(1, 2);
        Assert.True(neighbour._isDestroy);
        Assert.True(c._isDestroy);
        Assert.Equal(20, l.System.nowScore());
        Assert.Equal(before, l.Clear.GetComponent<GameClearCondition_Collect>()._backpack);
        Engine.Frame();
        Assert.All(l.System._boards.Cast<Blocks>(), b => Assert.True(b != null && !b._isDestroy));

        var score = l.Clear.AddComponent<GameClearCondition_Score>();
        score._system = l.System;
        score._targetScore = 20;
        Assert.False(score.isClear());
        l.System.DestroyBlock(0, 0);
        Assert.True(score.isClear());
    }

    [Fact]
    public void CrossBlockClickClearsItsRowAndColumnAndMissileHitsItsTarget()
    {
        var l = BuildCollectLevel(30, 10);
        Object.DestroyImmediate(GameObject.Find("Pause"));
        var cross = Block<MatchCrossBlocks>("Cross", 60);
        cross.GetComponent<MatchCrossBlocks>()._particle = Engine.Prefab("Particle");
        var block = l.System.PlaceBlock(cross, 2, 3);
        Assert.Equal(CREATETYPE.MATCHCROSS, block.CreateType());
        var row = Enumerable.Range(0, 5).Select(x => l.System._boards[3, x]).ToList();
        var column = Enumerable.Range(0, 5).Select(y => l.System._boards[y, 2]).ToList();
        Engine.MouseUp(block.gameObject);
        Assert.All(row.Concat(column), b => Assert.True(b._isDestroy));
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Particle(Clone)"));

        Engine.Frame();
        var target = l.System._boards[0, 0];
        var missile = new GameObject("Missile").AddComponent<BlockDestroyerMissile>();
        missile.transform.localPosition = new Vector3(10, 10);
        missile.Init(l.System, target);
        FramesUntil(() => missile == null, 200, 0.02f);
        Assert.True(target._isDestroy);
    }

    [Fact]
    public void MoveTimeHealthAndDamageEndTheRoundByTheirRules()
    {
        var move = Inactive("Over").AddComponent<GameOverCondition_Move>();
        move._move = 1;
        move.message("swap");
        Assert.False(move.isOver());
        move.message("move");
        Assert.True(move.isOver());

        var time = Inactive("Timer").AddComponent<GameOverCondition_Time>();
        time._time = 2;
        time.gameObject.SetActive(true);
        Engine.Run(1f);
        Assert.False(time.isOver());
        Engine.Run(1.1f);
        Assert.True(time.isOver());

        Engine.Reset("Airplane");
        PersonState.SetHealth(100);
        var wolf = Block<Blocks>("Wolf", 0);
        var info = Inactive("Info");
        info.AddComponent<BleedOrPoisonPanel>();
        var health = Inactive("Health").AddComponent<GameOverCondition_Health>();
        health.enemies = wolf;
        Set(health, "BleedOrPoisonInfo", info);
        // One attacker bleeds every third attack, two every second, three every time; each costs 3 per attacker.
        for (int i = 0; i < 2; i++) { health.countAttack = 1; health.message("0"); }
        Assert.False(PersonState.GetBleeding());
        health.countAttack = 1; health.message("0");
        Assert.True(PersonState.GetBleeding());
        Assert.Equal(91, PersonState.GetHealth());
        PersonState.DecBleeding();
        health.countAttack = 2; health.message("0");
        Assert.False(PersonState.GetBleeding());
        health.countAttack = 2; health.message("0");
        Assert.True(PersonState.GetBleeding());
        PersonState.DecBleeding();
        health.countAttack = 3; health.message("0");
        Assert.True(PersonState.GetBleeding());
        Assert.Equal(70, PersonState.GetHealth());
        health.countAttack = 3; health.message("1");
        Assert.Equal(70, PersonState.GetHealth());
        Assert.False(health.isOver());
        PersonState.SetHealth(0);
        Assert.True(health.isOver());

        PersonState.SetHealth(100);
        var spider = Block<Blocks>("Spider", 100);
        var damage = Inactive("Damage").AddComponent<GameOverCondition_Damage>();
        damage.enemies = spider;
        Assert.False(damage.isOver());
        damage.countAttack = 3; damage.message("100");
        Assert.True(damage.isOver());
        Assert.True(PersonState.GetPoison());
        Assert.Equal(91, PersonState.GetHealth());
    }

    [Fact]
    public void MoreMovesAreOfferedOnceForCrystalsOrAnAd()
    {
        var l = BuildCollectLevel(9, 1);
        var move = l.Over.GetComponent<GameOverCondition_Move>();
        move.message("move");
        Assert.True(move.isOver());
        var pre = Inactive("PreEnd").AddComponent<UIPreEndPanel>();
        var crystals = new GameObject("Crystals").AddComponent<Button>();
        Set(pre, "CrystalsButton", crystals.gameObject);
        Set(pre, "OverCondition", move);
        pre.gameObject.SetActive(true);
        Engine.Frame();
        Assert.False(crystals.interactable);
        PersonResources.AddResource(R.Crystals, 10);
        pre.Crystals();
        Assert.Equal(5, move._move);
        Assert.True(GameSystem.CalledPre);
        Assert.Equal(0, PersonResources.GetResource(R.Crystals));

        GameSystem.CalledPre = false;
        var ads = Inactive("UnityAds");
        ads.AddComponent<UnityAds>();
        ads.SetActive(true);
        UnityAds.ShowAd(8);
        Engine.Frame();
        Assert.Equal(10, move._move);
        Assert.True(GameSystem.CalledPre);
    }

    [Fact]
    public void LostLevelKeepsTheBackpackForEnergyOrAnAd()
    {
        var l = BuildCollectLevel(9, 5);
        for (int i = 0; i < 3; i++) l.Clear.GetComponent<GameMessage>().RemoveThreeOrMore(2);
        var save = Inactive("Save").AddComponent<UISaveConditionPanel>();
        var btn = new GameObject("Energy").AddComponent<Button>();
        var energyPanel = Inactive("EnergyPanel");
        Set(save, "UIBackpack", l.Pack.gameObject);
        Set(save, "BtnEnergy", btn);
        Set(save, "EnergyPanel", energyPanel);
        save.gameObject.SetActive(true);
        PersonState.SetEnergy(20);
        Engine.Frame();
        Assert.False(btn.interactable);
        save.EnergyPointer();
        Assert.True(energyPanel.activeSelf);
        save.Energy();
        Assert.Equal(0, PersonResources.GetResource(R.Wood));

        PersonState.SetEnergy(40);
        Engine.Frame();
        Assert.True(btn.interactable);
        save.Energy();
        Engine.Frame();
        Assert.Equal(3, PersonResources.GetResource(R.Wood));
        Assert.Equal(15, PersonState.GetEnergy());
        Assert.Equal("Home", Scene);
    }

    [Fact]
    public void RemoveBlocksLevelPaysTheChosenResourceForTheMovesLeft()
    {
        var wood = Block<Blocks>("Wood", 2); var water = Block<Blocks>("Water", 1);
        var clear = Inactive("Clear");
        var blocks = clear.AddComponent<GameClearCondition_Blocks>();
        blocks._types = new[] { wood, water };
        blocks._count = new[] { 2, 1 };
        clear.AddComponent<GameMessage>();
        var over = Inactive("Over");
        over.AddComponent<GameOverCondition_Move>()._move = 4;
        var conditions = Inactive("UIConditions").AddComponent<UIConditions>();
        SceneLayout.Fill(conditions);
        conditions.GameClearConditionObject = clear; conditions.GameOverConditionObject = over;
        Set(conditions, "TurnsPrefab", SceneLayout.UiPrefab<UIReward>("ConditionTurns"));
        Set(conditions, "BarPrefab", SceneLayout.UiPrefab<UIReward>("Bar"));
        foreach (var go in new[] { clear, over, conditions.gameObject }) go.SetActive(true);
        Engine.Frame();
        clear.GetComponent<GameMessage>().RemoveThreeOrMore(2);
        clear.GetComponent<GameMessage>().RemoveThreeOrMore(2);
        Assert.False(blocks.isClear());
        clear.GetComponent<GameMessage>().RemoveThreeOrMore(1);
        Assert.True(blocks.isClear());
        Engine.Frame();
        Assert.Equal("2/2", Get<GameObject[]>(conditions, "RemoveBlocksCount")[0].GetComponent<UIReward>().Text.GetComponent<Text>().text);

        var pack = Inactive("Backpack").AddComponent<UIBackPack>();
        var l = new Level { Clear = clear, Over = over, Conditions = conditions, Pack = pack };
        var end = EndPanel(l);
        end.gameObject.SetActive(true);
        Engine.Frame();
        var choices = Get<GameObject>(end, "BlockPanel").GetComponentsInChildren<UIClickableBlock>();
        Assert.Equal(2, choices.Length);
        Assert.Equal("4", Get<GameObject>(end, "Counter").GetComponent<Text>().text);
        Assert.Equal(2, PersonResources.GetResource(R.Wood));
        end.Accept();
        Assert.Equal(1, PersonResources.GetResource(R.Water));
        choices.Single(c => c.Type == 1).Down();
        Assert.Equal(1, end.type);
        Engine.Run(0.2f);
        Assert.True(Get<GameObject>(end, "AcceptButton").GetComponent<Button>().interactable);
        end.Accept();
        Assert.Equal(5, PersonResources.GetResource(R.Water));
    }

    [Fact]
    public void BoostTutorialPointsAtTheBoostThenAtTheWolf()
    {
        BoostsKeeper.BoostsStore.Clear();
        var tutorial = Inactive("BoostTutorial").AddComponent<TutorialBoostUsage>();
        SceneLayout.Fill(tutorial);
        Get<GameObject>(tutorial, "Text").AddComponent<Text>();
        tutorial.gameObject.SetActive(true);
        Engine.Frame();
        Assert.False(tutorial.gameObject.activeSelf);

        BoostsKeeper.BoostsStore.Add(new BoostsKeeper.Boosts { Type = R.Lance, Count = 1 });
        var wolf = Object.Instantiate(Block<Blocks>("Wolf", 0));
        tutorial = Inactive("BoostTutorial").AddComponent<TutorialBoostUsage>();
        SceneLayout.Fill(tutorial);
        Get<GameObject>(tutorial, "Text").AddComponent<Text>();
        tutorial.gameObject.SetActive(true);
        Engine.Frame();
        var boost = Get<GameObject>(tutorial, "BoostButton");
        Assert.NotNull(boost.GetComponent<Canvas>());
        Assert.Equal(Localizator.GetTextValue("Tutorial.UseBoosts.Step.1"), Get<GameObject>(tutorial, "Text").GetComponent<Text>().text);
        tutorial.StepShift();
        Assert.Null(boost.GetComponent<Canvas>());
        Assert.Equal(2, wolf.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(Localizator.GetTextValue("Tutorial.UseBoosts.Step.2"), Get<GameObject>(tutorial, "Text").GetComponent<Text>().text);

        var tutorBlock = Object.Instantiate(Block<Blocks>("Tutor", 2));
        tutorBlock.AddComponent<Animator>();
        var tb = tutorBlock.AddComponent<TutorialBlocks>();
        tb.AnimatorEnable();
        Assert.False(wolf.GetComponent<Blocks>()._canMove);
        tb.AnimatorDisable();
        Assert.True(tutorBlock.GetComponent<Blocks>()._canMove);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial.Play"));
    }
}
