// Area E4-E6 with D2 and D4: goal levels on the block board (the kit's GameSystem stand-in), played by
// presses on the board's blocks: clear and over conditions, the more-moves offer, the end and lose panels
// and their rewards, the backpack and the map progress a won Bush level feeds, special blocks and the
// boost tutorial.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;

/// <summary>
/// Builds goal levels in the "Bush" scene and drives them by pressing board blocks, then checks
/// panels, move counts, resources and map state. The constructor resets person, map and mission
/// state so counts asserted later start from known values. BuildLevel wires a GameSystem to its
/// clear and over conditions, goal and backpack views and three panels while all are inactive, then
/// turns on the board side at once. Play finds a swap that lines up three and presses both blocks.
/// Tests must call LiftPause before moves count: while the "Pause" object exists, presses leave the
/// board and move count untouched.
/// </summary>
public class GoalLevelTests : SceneTest
{
    public GoalLevelTests() : base("Bush")
    {
        // Fixes UnityEngine.Random's seed so any draw a test makes from it repeats from run to
        // run.
        Random.InitState(3);
        PersonState.SetHealth(100); PersonState.SetEnergy(100);
        PersonState.Bleeding = false; PersonState.Poison = false;
        // These counters start at zero so the first win can be asserted as BushEnter 1 and
        // FindStatus 1.
        MapData.OpenedLocations = 0; MapData.BushEnter = 0; MapData.FindStatus = 0;
        // A single FindLocation mission at index 0 is what the first test later expects to be
        // marked as found.
        Tasks.CurrentMissionsList = new[] { SceneLayout.Mission("Tasks.Name.6", Tasks.MissionsType.FindLocation) };
        Tasks.CurrentMission = 0;
    }

    /// <summary>
    /// Block prefab whose component carries the type number that goals and rewards match on. In the
    /// first test, types 2, 1 and 3 come back as backpack keys "2", "1" and "3" for wood, water and
    /// fruits. The collider gives presses something to hit.
    /// </summary>
    static GameObject Block<T>(string name, int type) where T : Blocks
    {
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<T>()._type = type;
        return prefab;
    }

    class Level
    {
        /// <summary>
        /// Handles to one built level's parts, so tests can reach conditions and panels without
        /// searching the scene.
        /// </summary>
        public GameSystem System; public GameObject Clear, Over; public UIBackPack Pack; public UIConditions Conditions;
        public UIEndPanel End; public UIPreEndPanel PreEnd; public UISaveConditionPanel Lose;
        /// <summary>
        /// Looked up on each read, so it follows whatever move condition the Over object holds.
        /// </summary>
        public GameOverCondition_Move Move => Over.GetComponent<GameOverCondition_Move>();
    }

    /// <summary>A goal level as its scene holds it: the board, its clear and over conditions, the goal and
    /// backpack views and the board's three panels, with the tutorial's pause on until the test lifts it.</summary>
    Level BuildLevel<TClear>(int moves, System.Action<TClear> goal, params GameObject[] blocks) where TClear : GameClearCondition
    {
        var l = new Level();
        var wood = Block<Blocks>("Wood", 2); var water = Block<Blocks>("Water", 1); var fruits = Block<Blocks>("Fruits", 3);
        l.System = Inactive("GameSystem").AddComponent<GameSystem>();
        // Extra blocks a test passes, such as wolves or cross and cream blocks, come after the
        // three base types.
        l.System._blockPrefabs = new[] { wood, water, fruits }.Concat(blocks).ToArray();
        l.Clear = Inactive("Clear");
        var clear = l.Clear.AddComponent<TClear>();
        clear._system = l.System;
        // A collect goal counts all three base types. A remove-blocks goal counts only wood then
        // water, so its _count entries pair up in that order: { 2, 1 } means two wood and one
        // water.
        if (clear is GameClearCondition_Collect c) c._types = new[] { wood, water, fruits };
        if (clear is GameClearCondition_Blocks b) b._types = new[] { wood, water };
        // Runs after _types is set, so the goal callback sees the types already in place.
        goal(clear);
        l.Clear.AddComponent<GameMessage>();
        l.Over = Inactive("Over");
        l.Over.AddComponent<GameOverCondition_Move>()._move = moves;
        l.Move._system = l.System;
        l.Pack = Inactive("Backpack").AddComponent<UIBackPack>();
        // Nine backpack cells, which the first test expects to be full when the level is won.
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
        l.End = Inactive("EndPanel").AddComponent<UIEndPanel>();
        SceneLayout.Fill(l.End);
        Set(l.End, "UiConditions", l.Conditions.gameObject);
        Set(l.End, "UiBackPack", l.Pack.gameObject);
        Set(l.End, "ClearCondition", l.Clear);
        Set(l.End, "OverCondition", l.Over);
        Set(l.End, "BlockPrefab", SceneLayout.UiPrefab<UIBlock>("Block"));
        Set(l.End, "ClickableBlockPrefab", SceneLayout.UiPrefab<UIClickableBlock>("Clickable"));
        // The end panel writes the moves left into this Text; the remove-blocks test reads it
        // back.
        Get<GameObject>(l.End, "Counter").AddComponent<Text>();
        l.PreEnd = Inactive("PreEndPanel").AddComponent<UIPreEndPanel>();
        SceneLayout.Fill(l.PreEnd);
        // The pre-end panel tops up this move condition when more moves are bought.
        Set(l.PreEnd, "OverCondition", l.Move);
        l.Lose = Inactive("LosePanel").AddComponent<UISaveConditionPanel>();
        SceneLayout.Fill(l.Lose);
        Set(l.Lose, "UIBackpack", l.Pack.gameObject);
        l.System._endPanel = l.End.gameObject; l.System._preEndPanel = l.PreEnd.gameObject; l.System._losePanel = l.Lose.gameObject;
        // LiftPause finds this object by the name "Pause", so the two names must match.
        new GameObject("Pause").AddComponent<GameUpdatePause>();
        // Activating these only after every field is set means their Awake and Start run with the
        // wiring in place. The panels stay inactive until the game shows them.
        foreach (var go in new[] { l.System.gameObject, l.Clear, l.Over, l.Conditions.gameObject }) go.SetActive(true);
        // The backpack view is active only on collect levels.
        l.Pack.gameObject.SetActive(clear is GameClearCondition_Collect);
        // One frame lets Start run on the activated objects before the test looks at the board.
        Engine.Frame();
        return l;
    }

    /// <summary>
    /// On a collect level the backpack value is the goal: how many items are still to gather.
    /// </summary>
    Level BuildCollectLevel(int backpack, int moves, params GameObject[] blocks) =>
        BuildLevel<GameClearCondition_Collect>(moves, c => c._backpack = backpack, blocks);

    /// <summary>The tutorial's panel closes: its pause goes and the board plays.</summary>
    static void LiftPause() { Object.Destroy(GameObject.Find("Pause")); Engine.Frame(); }

    /// <summary>The player's move: presses a block and then the neighbour whose swap lines up three of a
    /// type, as a player who sees the board would. False when the board holds no such swap.</summary>
    static bool Play(GameSystem system)
    {
        // The board is indexed [y, x], with maxX as the width and maxY as the height.
        int w = system.maxX(), h = system.maxY();
        // Row by row, each cell is tried with only its right and lower neighbour, so every
        // adjacent pair is tried once.
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
                foreach (var (dx, dy) in new[] { (1, 0), (0, 1) })
                {
                    if (x + dx >= w || y + dy >= h) continue;
                    Blocks a = system._boards[y, x], b = system._boards[y + dy, x + dx];
                    // Skips empty cells, blocks that can't move, and blocks used by clicking
                    // rather than swapping.
                    if (a == null || b == null || !a._canMove || !b._canMove || a._useType == Blocks.USETYPE.CLICK || b._useType == Blocks.USETYPE.CLICK) continue;
                    // Empty cells and special blocks get a distinct negative id, -1 - xx - yy * w,
                    // so they never match any other cell or any block type. For example, on a
                    // 7-wide board, cell (2, 1) gets -10.
                    int[,] types = new int[h, w];
                    for (int yy = 0; yy < h; yy++)
                        for (int xx = 0; xx < w; xx++)
                            types[yy, xx] = system._boards[yy, xx] == null || system._boards[yy, xx].CreateType() != CREATETYPE.NONE ? -1 - xx - yy * w : system._boards[yy, xx].type();
                    (types[y, x], types[y + dy, x + dx]) = (types[y + dy, x + dx], types[y, x]);
                    // LinesUp scans the whole copied grid after the trial swap, not just the two
                    // swapped cells.
                    if (!LinesUp(types)) continue;
                    Engine.MouseDown(a.gameObject);
                    Engine.MouseDown(b.gameObject);
                    // Both presses make the swap; one frame lets the board resolve it.
                    Engine.Frame();
                    return true;
                }
        return false;
    }

    /// <summary>
    /// Returns true as soon as any cell equals the two cells to its left or the two above it.
    /// Because &amp;&amp; binds tighter than ||, each direction is checked on its own.
    /// </summary>
    static bool LinesUp(int[,] t)
    {
        for (int y = 0; y < t.GetLength(0); y++)
            for (int x = 0; x < t.GetLength(1); x++)
                if (x >= 2 && t[y, x] == t[y, x - 1] && t[y, x] == t[y, x - 2] || y >= 2 && t[y, x] == t[y - 1, x] && t[y, x] == t[y - 2, x])
                    return true;
        return false;
    }

    [Fact]
    public void BushLevelIsWonByMovesFillsTheBackpackPaysAndCountsTowardsTheMap()
    {
        var l = BuildCollectLevel(9, 40);
        var collect = l.Clear.GetComponent<GameClearCondition_Collect>();
        var back = Get<Button>(l.Pack, "BackButton");
        // The back button stays off until the backpack goal is met.
        Assert.False(back.interactable);
        var first = l.System._boards[0, 0];
        // Played before LiftPause: the move is not counted and cell (0, 0) keeps the same block.
        Assert.True(Play(l.System));
        Assert.Equal(40, l.Move._move);
        Assert.Same(first, l.System._boards[0, 0]);

        LiftPause();
        Assert.True(Play(l.System));
        // One counted move must gather at least one item from the 9.
        Assert.InRange(collect._backpack, 0, 8);
        Assert.Equal(9 - collect._backpack, l.Pack.GetBackPackResources().Values.Sum(c => c.count));
        // Starts at 1 for the move just played; the paused press before it is not counted.
        int moves = 1;
        while (!l.End.gameObject.activeSelf && Play(l.System)) moves++;
        Assert.True(l.End.gameObject.activeSelf);
        Assert.Equal(0, collect._backpack);
        Assert.Equal(40 - moves, l.Move._move);
        Assert.All(Get<GameObject[]>(l.Pack, "BackpackCells"), cell => Assert.NotNull(cell.GetComponentInChildren<UIReward>()));
        Assert.True(back.interactable);
        // After the win, a swap no longer spends a move.
        Assert.True(Play(l.System));
        Assert.Equal(40 - moves, l.Move._move);
        Engine.Frame();
        var held = l.Pack.GetBackPackResources();
        Assert.Equal(9, held.Values.Sum(c => c.count));
        // Each held amount, keyed by its block type string, lands in the matching person resource.
        Assert.Equal(held.TryGetValue("2", out var wood) ? wood.count : 0, PersonResources.GetResource(R.Wood));
        Assert.Equal(held.TryGetValue("1", out var water) ? water.count : 0, PersonResources.GetResource(R.Water));
        Assert.Equal(held.TryGetValue("3", out var fruits) ? fruits.count : 0, PersonResources.GetResource(R.Fruits));
        // Ten branches come as a bonus on the first win only; the loop below checks it stays at
        // 10.
        Assert.Equal(10, PersonResources.GetResource(R.Branches));
        Assert.Equal(1, MapData.BushEnter);
        Assert.Equal(1, MapData.FindStatus);

        // Seven more won Bush levels find the Forest for the mission and open the next spot; the first-win bonus stays single.
        for (int i = 0; i < 7; i++)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("Bush");
            Engine.Frame();
            // A goal of one item means a single move wins each of these levels.
            l = BuildCollectLevel(1, 10);
            LiftPause();
            Assert.True(Play(l.System));
            Engine.Frame();
            Assert.True(l.End.gameObject.activeSelf);
        }
        Assert.Equal(10, PersonResources.GetResource(R.Branches));
        Assert.Equal(1, PlayerPrefs.GetInt("MapData.OpenedLocations.Forest"));
        Assert.True(Tasks.CurrentMissionsList[0].isLocationFind);
        Assert.Equal(1, PlayerPrefs.GetInt("MapData.OpenedLocations"));
    }

    [Fact]
    public void MoveLimitOffersMoreMovesOnceThenTheLosePanelKeepsTheBackpackForEnergy()
    {
        // A goal of 99 with only 2 moves makes the move limit end the level first.
        var l = BuildCollectLevel(99, 2);
        LiftPause();
        // Three crystals are too few for the crystal offer, so its button stays off.
        PersonResources.AddResource(R.Crystals, 3);
        Assert.True(Play(l.System) && Play(l.System));
        Engine.Frame();
        Assert.True(l.PreEnd.gameObject.activeSelf);
        // While the offer is shown, the board is paused.
        Assert.True(l.System._updatePause);
        Assert.False(Get<GameObject>(l.PreEnd, "CrystalsButton").GetComponent<Button>().interactable);
        // Presses still find a swap but spend nothing; the move count stays at 0.
        Assert.True(Play(l.System));
        Assert.Equal(0, l.Move._move);

        // Ads is called here with a UnityAds object already active in the scene.
        var ads = Inactive("UnityAds");
        ads.AddComponent<UnityAds>();
        ads.SetActive(true);
        l.PreEnd.Ads(8);
        Engine.Frame();
        // The offer adds five moves, after which the pause clears on the next frame.
        Assert.Equal(5, l.Move._move);
        Assert.True(GameSystem.CalledPre);
        Engine.Frame();
        Assert.False(l.System._updatePause);
        // Spending the five extra moves ends the level again, this time on the lose panel with no
        // second offer.
        for (int i = 0; i < 5; i++) Assert.True(Play(l.System));
        Assert.False(l.PreEnd.gameObject.activeSelf);
        Assert.True(l.Lose.gameObject.activeSelf);
        Assert.False(l.End.gameObject.activeSelf);

        var held = l.Pack.GetBackPackResources().Values.Sum(c => c.count);
        var energy = Get<Button>(l.Lose, "BtnEnergy");
        // With 20 energy the keep-backpack button is off, and Energy pays nothing.
        PersonState.SetEnergy(20);
        Engine.Frame();
        Assert.False(energy.interactable);
        l.Lose.EnergyPointer();
        Assert.True(Get<GameObject>(l.Lose, "EnergyPanel").activeSelf);
        l.Lose.Energy();
        Assert.Equal(0, PersonResources.GetResource(R.Wood) + PersonResources.GetResource(R.Water) + PersonResources.GetResource(R.Fruits));
        // At 40 energy the button turns on; paying leaves 15, so keeping the backpack costs 25
        // energy and moves every held item into resources.
        PersonState.SetEnergy(40);
        Engine.Frame();
        Assert.True(energy.interactable);
        l.Lose.Energy();
        Engine.Frame();
        Assert.Equal(held, PersonResources.GetResource(R.Wood) + PersonResources.GetResource(R.Water) + PersonResources.GetResource(R.Fruits));
        Assert.Equal(15, PersonState.GetEnergy());
        Assert.Equal("Home", Scene);

        // The offer bought with ten crystals: five more moves, and play goes on.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Bush");
        Engine.Frame();
        l = BuildCollectLevel(99, 1);
        LiftPause();
        // The 3 crystals from before plus these 10 make 13; the purchase takes 10, leaving the 3
        // asserted below.
        PersonResources.AddResource(R.Crystals, 10);
        Assert.True(Play(l.System));
        Engine.Frame();
        Assert.True(Get<GameObject>(l.PreEnd, "CrystalsButton").GetComponent<Button>().interactable);
        l.PreEnd.Crystals();
        Engine.Frame();
        Assert.Equal(5, l.Move._move);
        Assert.Equal(3, PersonResources.GetResource(R.Crystals));
        Assert.False(l.System._updatePause);
        Assert.True(Play(l.System));
        // The bought moves are spent one per move: 5 becomes 4.
        Assert.Equal(4, l.Move._move);
    }

    [Fact]
    public void EnemiesOnTheBoardAttackAfterEachMoveAndALostFightShowsTheLosePanel()
    {
        Engine.Reset("Airplane");
        PersonState.SetHealth(100);
        var wolf = Block<Blocks>("Wolf", 0);
        // Goal counts of 99 can't be reached here, so the level stays open for the wolves to
        // attack.
        var l = BuildLevel<GameClearCondition_Blocks>(30, b => b._count = new[] { 99, 99 }, wolf);
        // Added after the build, so it runs beside the move limit on the same Over object.
        var health = l.Over.AddComponent<GameOverCondition_Health>();
        health.enemies = wolf;
        var info = Inactive("Info");
        info.AddComponent<BleedOrPoisonPanel>();
        Set(health, "BleedOrPoisonInfo", info);
        LiftPause();
        Assert.True(Play(l.System));
        int wolves = l.System._boards.Cast<Blocks>().Count(b => b.type() == 0);
        Assert.InRange(wolves, 3, 49);
        // Each wolf on the board takes 3 health per move; for example, 5 wolves take 100 down to
        // 85.
        Assert.Equal(100 - 3 * wolves, PersonState.GetHealth());
        // A wolf attack also sets bleeding and shows the info panel.
        Assert.True(PersonState.GetBleeding());
        Assert.True(info.activeSelf);
        Assert.False(l.Lose.gameObject.activeSelf);

        // With 3 health, one more attack ends the level on the lose panel, without the more-moves
        // offer.
        PersonState.SetHealth(3);
        Assert.True(Play(l.System));
        Assert.True(l.Lose.gameObject.activeSelf);
        Assert.False(l.PreEnd.gameObject.activeSelf);
    }

    [Fact]
    public void FourInALineLeavesACrossBlockWhoseTapClearsItsRowAndColumnAndTheCreamBesideIt()
    {
        var cross = Block<MatchCrossBlocks>("Cross", 60);
        cross.GetComponent<MatchCrossBlocks>()._particle = Engine.Prefab("Particle");
        var cream = Block<CreamBlock>("Cream", 50);
        var l = BuildCollectLevel(99, 99, cross, cream);
        LiftPause();
        var creams = l.System._boards.Cast<Blocks>().Where(b => b.type() == 50).ToList();
        Assert.NotEmpty(creams);
        var c0 = creams[0];
        // Any block one step away, by row or column, from the first cream block.
        var n = l.System._boards.Cast<Blocks>().First(b => Mathf.Abs(b._posInBoard.x - c0._posInBoard.x) + Mathf.Abs(b._posInBoard.y - c0._posInBoard.y) == 1);
        Engine.MouseDown(n.gameObject); Engine.MouseDown(c0.gameObject);
        // Swapping with a cream block does not spend a move.
        Assert.Equal(99, l.Move._move);

        Blocks made = null;
        // Plays up to 40 moves until a match leaves a cross block.
        for (int i = 0; i < 40 && made == null; i++)
        {
            Assert.True(Play(l.System), "move " + i);
            made = l.System._boards.Cast<Blocks>().FirstOrDefault(b => b.CreateType() == CREATETYPE.MATCHCROSS);
        }
        Assert.NotNull(made);
        Engine.Frame();
        int x = (int)made._posInBoard.x, y = (int)made._posInBoard.y;
        // The row and column each take 7 cells, matching a 7 by 7 board.
        var row = Enumerable.Range(0, 7).Select(i => l.System._boards[y, i]).ToList();
        var column = Enumerable.Range(0, 7).Select(i => l.System._boards[i, x]).ToList();
        // Cream blocks that sit next to a non-cream cell of the cross's row or column; these
        // should be cleared by the tap too.
        var besideCream = l.System._boards.Cast<Blocks>().Where(b => b.type() == 50 && row.Concat(column).Any(r => r != b && r.type() != 50
            && Mathf.Abs(r._posInBoard.x - b._posInBoard.x) + Mathf.Abs(r._posInBoard.y - b._posInBoard.y) == 1)).ToList();
        Assert.NotEmpty(besideCream);
        Engine.MouseDown(made.gameObject);
        // A press and a release together make the tap that sets the cross off.
        Engine.MouseUp(made.gameObject);
        Assert.All(row.Concat(column).Concat(besideCream), b => Assert.True(b._isDestroy));
        // The tap leaves two particle copies in the scene.
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Particle(Clone)"));

        Engine.Frame();
        var target = l.System._boards[0, 0];
        var missile = new GameObject("Missile").AddComponent<BlockDestroyerMissile>();
        missile.transform.localPosition = new Vector3(10, 10);
        // The missile starts at (10, 10) and flies to cell (0, 0); the wait allows up to 200
        // frames of 0.02 s for it to arrive and remove itself.
        missile.Init(l.System, target);
        FramesUntil(() => missile == null, 200, 0.02f);
        Assert.True(target._isDestroy);
    }

    [Fact]
    public void RemoveBlocksLevelPaysItsGoalAndTheChosenResourceForTheMovesLeft()
    {
        var l = BuildLevel<GameClearCondition_Blocks>(20, b => b._count = new[] { 2, 1 });
        var blocks = l.Clear.GetComponent<GameClearCondition_Blocks>();
        LiftPause();
        int moves = 0;
        while (!l.End.gameObject.activeSelf && Play(l.System)) moves++;
        Assert.True(l.End.gameObject.activeSelf);
        Assert.Equal(new[] { 0, 0 }, blocks._count);
        // The first goal, two wood, shows as "2/2" once met.
        Assert.Equal("2/2", Get<GameObject[]>(l.Conditions, "RemoveBlocksCount")[0].GetComponent<UIReward>().Text.GetComponent<Text>().text);
        Engine.Frame();
        var choices = Get<GameObject>(l.End, "BlockPanel").GetComponentsInChildren<UIClickableBlock>();
        Assert.Equal(2, choices.Length);
        // The counter shows the moves left: 20 minus the moves played.
        Assert.Equal((20 - moves).ToString(), Get<GameObject>(l.End, "Counter").GetComponent<Text>().text);
        // The goal's two wood are paid when the end panel appears; the first Accept pays the one
        // water.
        Assert.Equal(2, PersonResources.GetResource(R.Wood));
        l.End.Accept();
        Assert.Equal(1, PersonResources.GetResource(R.Water));
        // Choosing water and waiting 0.2 s turns Accept on; that Accept pays one water per move
        // left. For example, after 6 moves, water goes from 1 to 15.
        choices.Single(c => c.Type == 1).Down();
        Engine.Run(0.2f);
        Assert.True(Get<GameObject>(l.End, "AcceptButton").GetComponent<Button>().interactable);
        l.End.Accept();
        Assert.Equal(1 + 20 - moves, PersonResources.GetResource(R.Water));
    }

    [Fact]
    public void ScoreLevelShowsItsGoalStarsAndMovesLeftOnTheBoardPanels()
    {
        // A target of 30 is passed by the first move's score.
        var l = BuildLevel<GameClearCondition_Score>(20, s => s._targetScore = 30);
        new GameObject("Label").AddComponent<TextMesh>();
        var goalView = Inactive("ClearConditionUI").AddComponent<ClearConditionUI>();
        goalView.star = Enumerable.Range(0, 3).Select(i => Child("Star" + i, goalView.transform)).ToArray();
        goalView.window = Child("Window", goalView.transform);
        var movesView = Inactive("OverConditionUI").AddComponent<OverConditionUI>();
        goalView.gameObject.SetActive(true); movesView.gameObject.SetActive(true);
        LiftPause();
        Assert.True(Play(l.System));
        Engine.Frame();
        Assert.True(l.End.gameObject.activeSelf);
        Assert.True(l.System.nowScore() > 40, "a score above 4/3 of the target asks for more stars than there are");
        // With the score above 40, every star ends at scale 0.82 and the window at 1.2.
        Assert.All(goalView.star, s => Assert.Equal(0.82f, s.transform.localScale.x));
        Assert.Equal(1.2f, goalView.window.transform.localScale.x);
        var texts = goalView.GetComponentsInChildren<TextMesh>().Select(t => t.text).ToList();
        Assert.Equal(new[] { "Score", l.System.nowScore() + "/30" }, texts);
        // The moves view counts down from 20 to 19 after the single move.
        Assert.Equal(new[] { "Move", "19" }, movesView.GetComponentsInChildren<TextMesh>().Select(t => t.text));
    }

    [Fact]
    public void TimeLimitEndsTheLevelOnTheLosePanelWithoutAnOffer()
    {
        var l = BuildCollectLevel(99, 30);
        l.Over.AddComponent<GameOverCondition_Time>()._time = 2;
        LiftPause();
        // At 1.5 s of the 2 s limit the level is still open; by 2.5 s it has ended on the lose
        // panel, with no offer.
        Engine.Run(1.5f);
        Assert.False(l.Lose.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.True(l.Lose.gameObject.activeSelf);
        Assert.False(l.PreEnd.gameObject.activeSelf);
    }

    [Fact]
    public void BoostTutorialPointsAtTheBoostThenAtTheWolf()
    {
        // With no boosts stored, the tutorial hides itself on its first frame.
        BoostsKeeper.BoostsStore.Clear();
        var tutorial = Inactive("BoostTutorial").AddComponent<TutorialBoostUsage>();
        SceneLayout.Fill(tutorial);
        Get<GameObject>(tutorial, "Text").AddComponent<Text>();
        tutorial.gameObject.SetActive(true);
        Engine.Frame();
        Assert.False(tutorial.gameObject.activeSelf);

        // With one Lance boost stored, the tutorial shows and raises the boost button by giving it
        // a Canvas.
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
        // StepShift drops that Canvas, draws the wolf at sorting order 2 and moves to the second
        // step's text.
        tutorial.StepShift();
        Assert.Null(boost.GetComponent<Canvas>());
        Assert.Equal(2, wolf.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(Localizator.GetTextValue("Tutorial.UseBoosts.Step.2"), Get<GameObject>(tutorial, "Text").GetComponent<Text>().text);

        var tutorBlock = Object.Instantiate(Block<Blocks>("Tutor", 2));
        tutorBlock.AddComponent<Animator>();
        var tb = tutorBlock.AddComponent<TutorialBlocks>();
        // While the tutorial block's animator runs, the wolf can't move; disabling it frees the
        // tutorial block and stores 1 under "Tutorial.Play".
        tb.AnimatorEnable();
        Assert.False(wolf.GetComponent<Blocks>()._canMove);
        tb.AnimatorDisable();
        Assert.True(tutorBlock.GetComponent<Blocks>()._canMove);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial.Play"));
    }
}
