// Area E1-E3: the tile board (GridScript over the tutorial board's logic) and Date, the collector
// that ends gathering levels, quests and the board tutorial.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using R = PersonResources.AvailibleResources;

public class GatheringTests : SceneTest
{
    /// <summary>
    /// Prefab names by colour value: index 0 is Black, 4 Red, 6 White. The collector counts cleared
    /// tiles under "&lt;name&gt;(Clone)".
    /// </summary>
    static readonly string[] Colours = { "Black", "Blue", "Green", "Orange", "Red", "Yellow", "White" };

    public GatheringTests() : base("PlayScene")
    {
        // The fixed random seed makes each generated board repeat between runs.
        // TileScript.stopDamage is static and is set by a level's end, so it is reset here.
        Random.InitState(7);
        PersonState.SetHealth(100); PersonState.SetEnergy(100);
        TileScript.stopDamage = false;
        TutorialConstructor.Step = 30;
        TutorialConstructorSea.Step = 1;
    }

    static GameObject TilePrefab(string name)
    {
        // The collider's enabled flag is what the tests read to tell whether a tile answers input.
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<BoxCollider2D>();
        prefab.AddComponent<TileScript>();
        return prefab;
    }

    // The "Grid" object as a level scene holds it: the board, its sound manager and the tile prefabs.
    static T BuildGrid<T>(bool timed = true) where T : GridScriptTutorial
    {
        // The grid stays inactive until every field is set; width and height are not set here, so
        // the tests give them through PlayerPrefs or take the 8 x 7 default.
        var grid = Inactive("Grid");
        var board = grid.AddComponent<T>();
        board.elements = Colours.Select(TilePrefab).ToArray();
        board.trashObject = TilePrefab("Trash");
        board.cell = Engine.Prefab("Cell");
        board.availible = new GameObject("Availible");
        board.timer = new GameObject("Timer");
        board.timer.AddComponent<Text>();
        board.xSeparationBetweenElements = 1; board.ySeparationBetweenElements = 1;
        board.scorePerTile = 10;
        board.tileMoveTimeDuration = 0.1f; board.cascadeTimeDuration = 0.1f;
        board.availibleDelayMS = 500;
        // With timed false, as in the rule tests, the board has no time limit to end it.
        board.isTimeEnabled = timed;
        board.arePowersEnabled = true;
        grid.AddComponent<AudioSource>();
        Set(grid.AddComponent<SoundManager>(), "clips", new[] { new AudioClip(), new AudioClip(), new AudioClip() });
        return board;
    }

    // "Collector" with Date and every object its handlers touch.
    static Date BuildCollector(GameObject grid)
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<CanvasScaler>();
        var collector = Inactive("Collector");
        var date = collector.AddComponent<Date>();
        SceneLayout.Fill(date, 2, canvas.transform);
        // Every public GameObject field that Fill assigned gets a Text, Image and Animator.
        // Objects that already carry a Text are left alone, so no component is added twice.
        foreach (var f in typeof(Date).GetFields().Where(f => f.FieldType == typeof(GameObject)))
        {
            var go = (GameObject)f.GetValue(date);
            if (go == null || go.GetComponent<Text>() != null) continue;
            go.AddComponent<Text>(); go.AddComponent<Image>(); go.AddComponent<Animator>();
        }
        foreach (var m in date.multipliers) m.AddComponent<Image>();
        date.grid = grid;
        date.canvas = canvas;
        // The end and result panels start hidden, so the tests detect the level's end by one of
        // them turning active.
        foreach (var panel in new[] { date.end, date.WinPanel, date.BadPanel, date.btnsForWin, date.btnsForLose, date.ExitPanel }) panel.SetActive(false);
        date.end.AddComponent<endPanel>().enabled = false;
        foreach (var bar in new[] { date.progressBar, date.progressBarWood, date.progressBarFood, date.progressBarWater, date.progressBarLeafHeal, date.progressBarLeafPoison })
        {
            // Each progress bar gets the "BarUp" image and "Counter" text children it is given
            // here.
            Child("BarUp", bar.transform).AddComponent<Image>();
            Child("Counter", bar.transform).AddComponent<Text>();
        }
        return date;
    }

    // A gathering level as its scene holds it (the board, the collector and the canvas texts asked), started.
    static Date StartLevel(params string[] canvasTexts)
    {
        var board = BuildGrid<GridScript>();
        var date = BuildCollector(board.gameObject);
        // Quest scenes pass the names of extra canvas texts such as "Timer" or "WaterCount"; each
        // is placed under the canvas.
        foreach (var n in canvasTexts)
        {
            var go = new GameObject(n);
            go.AddComponent<Text>(); go.AddComponent<Animator>();
            go.transform.SetParent(date.canvas.transform, false);
        }
        board.gameObject.SetActive(true);
        date.gameObject.SetActive(true);
        Engine.Frame();
        return date;
    }

    static int[,] Map(GridScriptTutorial b) => b._elementsMap;

    // Whether the map holds a triple (of the given colour, or of any).
    static bool HasTriple(int[,] m, int colour = -1)
    {
        int w = m.GetLength(0), h = m.GetLength(1);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
                if ((colour < 0 || m[x, y] == colour) && (x > 0 && x < w - 1 && m[x - 1, y] == m[x, y] && m[x, y] == m[x + 1, y] || y > 0 && y < h - 1 && m[x, y - 1] == m[x, y] && m[x, y] == m[x, y + 1]))
                    return true;
        return false;
    }

    // A swap that makes a triple (found as a player would, by looking at the board), or one that doesn't.
    static (Vector2 cell, TileScript.Direction dir)? FindSwap(int[,] m, bool matching, int colour = -1)
    {
        // Returns the first swap, in Swaps order, whose resulting map has (or lacks) a triple;
        // null if there is none.
        foreach (var s in Swaps(m))
            if (HasTriple(s.after, colour) == matching) return (new Vector2(s.x, s.y), s.dir);
        return null;
    }

    // Every swap of a tile with its right or upper neighbour, with the map it leaves.
    static IEnumerable<(int x, int y, int dx, int dy, TileScript.Direction dir, int[,] after)> Swaps(int[,] m)
    {
        // Only right and upper neighbours are tried, so each pair is swapped once: (w − 1)·h +
        // w·(h − 1) swaps in all. Each swap works on a clone, leaving the board's map untouched.
        int w = m.GetLength(0), h = m.GetLength(1);
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
                foreach (var (dx, dy, dir) in new[] { (1, 0, TileScript.Direction.Right), (0, 1, TileScript.Direction.Up) })
                {
                    if (x + dx >= w || y + dy >= h) continue;
                    var c = (int[,])m.Clone();
                    (c[x, y], c[x + dx, y + dy]) = (c[x + dx, y + dy], c[x, y]);
                    yield return (x, y, dx, dy, dir, c);
                }
    }

    static void Swipe(GridScriptTutorial board, Vector2 cell, TileScript.Direction dir)
    {
        var tile = board._elementsReferences[(int)cell.x, (int)cell.y];
        // Presses at (200, 200) and releases 60 units away on the same tile; the swipe's direction
        // comes from that offset.
        var delta = dir == TileScript.Direction.Right ? new Vector3(60, 0) : dir == TileScript.Direction.Left ? new Vector3(-60, 0)
            : dir == TileScript.Direction.Up ? new Vector3(0, 60) : new Vector3(0, -60);
        Input.SetMouse(new Vector3(200, 200));
        Engine.MouseDown(tile);
        Input.SetMouse(new Vector3(200, 200) + delta);
        Engine.MouseUp(tile);
    }

    /// <summary>The player's move: a swipe that lines up three (of the colour, when one is given), played until the board settles.</summary>
    static void Play(GridScriptTutorial board, int colour = -1)
    {
        // Falls back to a match of any colour when none of the asked colour exists; .Value throws
        // if the board has no match at all.
        var swap = FindSwap(Map(board), true, colour) ?? FindSwap(Map(board), true).Value;
        Swipe(board, swap.cell, swap.dir);
        Settle(board);
    }

    /// <summary>
    /// Runs 0.05-second frames, at most 200, until nothing moves and every cell holds a still tile.
    /// </summary>
    static void Settle(GridScriptTutorial board) => FramesUntil(() => !board._tilesAreMoving && board._elementsMovingReferences.Count == 0 && board._elementsReferences.Cast<GameObject>().All(t => t != null && !t.GetComponent<TileScript>().IsMoving), 200, 0.05f);

    [Fact]
    public void GatheringLevelPaysClearedTilesTimesTheDifficultyWhenTimeRunsOut()
    {
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
        PlayerPrefs.SetString("difficult", "Medium");
        PlayerPrefs.SetInt("timeLimit", 10);
        var date = StartLevel();
        var board = date.grid.GetComponent<GridScript>();
        // With no width or height saved, the level board is 8 x 7, starts with no triple, and
        // every tile answers.
        Assert.Equal(8, board.width);
        Assert.Equal(7, board.height);
        Assert.False(HasTriple(Map(board)));
        Assert.True(board._elementsReferences.Cast<GameObject>().All(t => t.GetComponent<BoxCollider2D>().enabled));

        var swap = FindSwap(Map(board), true).Value;
        Swipe(board, swap.cell, swap.dir);
        // A swipe counts one turn right away, before the cascade settles.
        Assert.Equal(1, board._Turns);
        Settle(board);
        Assert.NotEqual(0, board.scoreTest);
        // With scorePerTile 10, score is ten times the cleared-tile count, and the collector's
        // per-colour counts add up to that same count.
        Assert.Equal(10 * board.scoreTest, board.score);
        Assert.Equal(board.scoreTest, date.colors.Values.Sum());

        FramesUntil(() => date.end.activeSelf, 300, 0.1f);
        Assert.True(board.timeOut);
        Assert.True(date.overflow);
        // At Medium difficulty each cleared Blue pays 2 wood and each Orange 2 food; the wood is
        // also saved under the resource key and the task counter.
        int wood = 2 * date.colors["Blue(Clone)"], food = 2 * date.colors["Orange(Clone)"];
        Assert.Equal(wood, PersonResources.GetResource(R.Wood));
        Assert.Equal(food, PersonResources.GetResource(R.Food));
        Assert.Equal(wood, PlayerPrefs.GetInt("PersonResources.Wood"));
        Assert.Equal(wood, PlayerPrefs.GetInt("woodTaskCollected"));
        Assert.Equal(Localizator.GetTextValue("win"), date.status.GetComponent<Text>().text);
        Assert.True(date.btnsForWin.activeSelf);
        // At the end the tiles stop answering.
        Assert.False(board._elementsReferences[0, 0].GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void LevelIsLostAtZeroHealthAndItsButtonsLeaveOrRetry()
    {
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc2"));
        PlayerPrefs.SetInt("dec", 5);
        PlayerPrefs.SetInt("damage", 100);
        PlayerPrefs.SetInt("figuresCount", 7);
        var date = StartLevel();
        var board = date.grid.GetComponent<GridScript>();
        // A cleared white tile (a wolf) deals the level's damage, 100 here.
        for (int i = 0; i < 20 && PersonState.GetHealth() > 0; i++) Play(board, 6);
        Engine.Frame();
        Assert.Equal(0, PersonState.GetHealth());
        Assert.True(date.end.activeSelf);
        Assert.True(date.btnsForLose.activeSelf);
        Assert.Equal(Localizator.GetTextValue("lose"), date.status.GetComponent<Text>().text);

        date.Reload();
        Engine.Frame();
        // Reload costs energy, 100 → 95 with "dec" at 5, and loads PlayScene again.
        Assert.Equal(95, PersonState.GetEnergy());
        Assert.Equal(new[] { "PlayScene" }, UnityEngine.SceneManagement.SceneManager.History);

        // Escaping with the gathered tiles: crystals when there are ten, else the ad's reward pays them.
        Engine.Reset("PlayScene");
        PersonState.SetHealth(100);
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc2"));
        new GameObject("UnityAds").AddComponent<UnityAds>();
        date = StartLevel();
        board = date.grid.GetComponent<GridScript>();
        for (int i = 0; i < 5 && date.colors["Black(Clone)"] < 3; i++) Play(board, 0);
        // At the fruit grove the fourth prefab is the location's own tile (trashObject), and pays food.
        int food = date.colors["Trash(Clone)"], water = date.colors["Black(Clone)"];
        Assert.True(water >= 3);
        // With 9 crystals the crystal escape pays nothing and stays in the scene; the ad escape
        // then pays food and water without touching the crystals and goes to the start screen.
        PersonResources.AddResource(R.Crystals, 9);
        date.SaveForCrystals();
        Engine.Frame();
        Assert.Equal(0, PersonResources.GetResource(R.Water));
        Assert.Equal("PlayScene", Scene);
        date.SaveForAds();
        Engine.Frame(); Engine.Frame();
        Assert.Equal(food, PersonResources.GetResource(R.Food));
        Assert.Equal(water, PersonResources.GetResource(R.Water));
        Assert.Equal(9, PersonResources.GetResource(R.Crystals));
        Assert.Equal("Startscreen", Scene);
    }

    // A 5 x 5 tutorial board from a fixed sequence (column by column, bottom to top):
    // row 4: 1 2 1 2 1 / row 3: 2 1 2 1 2 / row 2: 3 4 3 4 3 / row 1: 4 3 0 3 4 / row 0: 0 0 1 0 2.
    GridScriptTutorial FixedBoard()
    {
        PlayerPrefs.SetInt("width", 5); PlayerPrefs.SetInt("height", 5);
        var board = BuildGrid<GridScriptTutorial>(false);
        // Read column by column, bottom to top: the first five values fill column 0 from row 0 up.
        board.OverridedMassive2 = new[] { 0, 4, 3, 2, 1, 0, 3, 4, 1, 2, 1, 0, 3, 2, 1, 0, 3, 4, 1, 2, 2, 4, 3, 2, 1 };
        board.gameObject.SetActive(true);
        // Every tile answers, as the board tutorial leaves it once its steps are done (a rule harness).
        board.EnableColliders(true);
        return board;
    }

    [Fact]
    public void SwapThatMatchesClearsAndRefillsAndFourInALineMakesAPowerTile()
    {
        var board = FixedBoard();
        Assert.Equal(new[] { 0, 0, 1, 0, 2 }, Enumerable.Range(0, 5).Select(x => Map(board)[x, 0]));
        var keep = board._elementsReferences[4, 0];
        // Swapping (2,1), which is 0, down with (2,0), which is 1, makes row 0 read 0 0 0 0 2:
        // four zeros at x = 0..3. The power tile stays at (2,0), and the untouched 2 at (4,0)
        // keeps its object.
        Swipe(board, new Vector2(2, 1), TileScript.Direction.Down);
        Settle(board);

        var power = board._elementsReferences.Cast<GameObject>().Where(t => t.GetComponent<TileScript>().HasPower).ToList();
        Assert.Single(power);
        Assert.Equal(new Vector2(2, 0), power[0].GetComponent<TileScript>().Coordinates);
        Assert.Same(keep, board._elementsReferences[4, 0]);
        Assert.Equal(10 * board.scoreTest, board.score);
        Assert.All(board._elementsReferences.Cast<GameObject>(), t => Assert.NotNull(t));
    }

    [Fact]
    public void PowerTileInAMatchSweepsItsWholeLine()
    {
        // Four in a line leaves a power tile; a swap that lines it up sweeps its whole row (or column).
        var board = BuildGrid<GridScript>(false);
        board.gameObject.SetActive(true);
        Engine.Frame();
        // Each move first looks for a swap that puts an existing power tile in a triple; otherwise
        // it tries to create one. After 40 moves it fails.
        for (int move = 0; move < 40; move++)
        {
            var m = Map(board);
            int w = m.GetLength(0), h = m.GetLength(1);
            foreach (var (x, y, dx, dy, dir, c2) in Swaps(m))
            {
                // The object references are swapped alongside the map, so HasPower is read from
                // each tile's new cell.
                var refs = (GameObject[,])board._elementsReferences.Clone();
                (refs[x, y], refs[x + dx, y + dy]) = (refs[x + dx, y + dy], refs[x, y]);
                for (int px = 0; px < w; px++)
                    for (int py = 0; py < h; py++)
                    {
                        if (!refs[px, py].GetComponent<TileScript>().HasPower) continue;
                        // Only triples whose three cells include the power tile's column (or row)
                        // count.
                        bool inRow = Enumerable.Range(px - 2, 3).Any(i => i >= 0 && i + 2 < w && c2[i, py] == c2[i + 1, py] && c2[i, py] == c2[i + 2, py]);
                        bool inColumn = Enumerable.Range(py - 2, 3).Any(j => j >= 0 && j + 2 < h && c2[px, j] == c2[px, j + 1] && c2[px, j] == c2[px, j + 2]);
                        if (!inRow && !inColumn) continue;
                        var line = inRow ? Enumerable.Range(0, w).Select(i => refs[i, py]).ToList() : Enumerable.Range(0, h).Select(j => refs[px, j]).ToList();
                        Swipe(board, new Vector2(x, y), dir);
                        Engine.Frame(0.05f); Engine.Frame(0.1f); Engine.Frame(0.1f);
                        // Three short frames are allowed for the sweep, after which every object
                        // in that row or column is destroyed.
                        Assert.All(line, t => Assert.True(t == null));
                        return;
                    }
            }
            // No power tile to line up yet: a swap whose moved tile makes four in a line, else any match.
            var four = Swaps(m).FirstOrDefault(t =>
                Enumerable.Range(0, w - 3).Any(i => Enumerable.Range(i, 4).All(k => t.after[k, t.y] == t.after[t.x, t.y]) && t.x >= i && t.x < i + 4)
                || Enumerable.Range(0, h - 3).Any(j => Enumerable.Range(j, 4).All(k => t.after[t.x, k] == t.after[t.x, t.y]) && t.y >= j && t.y < j + 4));
            if (four.after != null) { Swipe(board, new Vector2(four.x, four.y), four.dir); Settle(board); }
            else Play(board);
        }
        Assert.Fail("no swap lined up a power tile");
    }

    [Fact]
    public void StartingTripleOfTheReplacementTypeIsBroken()
    {
        // Column 0 starts with three of prefab 1, the type the tutorial board puts in a triple's place.
        PlayerPrefs.SetInt("width", 5); PlayerPrefs.SetInt("height", 5);
        var board = BuildGrid<GridScriptTutorial>(false);
        // Column 0 reads 1 1 1 2 1 from the bottom, and after start the board must hold no triple.
        board.OverridedMassive2 = new[] { 1, 1, 1, 2, 1, 0, 3, 4, 1, 2, 1, 0, 3, 2, 1, 0, 3, 4, 1, 2, 2, 4, 3, 2, 1 };
        board.gameObject.SetActive(true);
        Assert.False(HasTriple(Map(board)));
    }

    [Fact]
    public void BoardWithNoMoveLeftShufflesInTheCentreAndAnswersOnceTheTilesLand()
    {
        // After the first swap's cascade this 3 x 5 board has no move left.
        PlayerPrefs.SetInt("width", 3); PlayerPrefs.SetInt("height", 5);
        var board = BuildGrid<GridScriptTutorial>(false);
        // The sequence is longer than the 15 cells, so later values remain for the refills after
        // the cascade.
        board.OverridedMassive2 = new[] { 0, 4, 1, 0, 2, 5, 1, 4, 1, 4, 2, 0, 5, 5, 3, 1, 0, 3, 3, 5, 5, 5, 1, 3, 1, 1, 2, 2, 2, 4 };
        board.whenNoMovesAvailable = GridScriptTutorial.RefillType.Shuffle;
        board.shuffleBehavior = GridScriptTutorial.ShuffleRefill.GoToCenterThenShuffle;
        board.gameObject.SetActive(true);
        board.EnableColliders(true);
        var corner = board._elementsReferences[0, 0];
        Swipe(board, new Vector2(0, 2), TileScript.Direction.Right);
        // The corner tile answers again only once the shuffle has landed, within 200 frames of
        // 0.02 s.
        Assert.True(FramesUntil(() => corner.GetComponent<BoxCollider2D>().enabled, 200, 0.02f));
        Assert.All(board._elementsReferences.Cast<GameObject>(), t => Assert.False(t.GetComponent<TileScript>().IsMoving));
        Assert.NotNull(FindSwap(Map(board), true));
    }

    [Fact]
    public void SwapThatMakesNoMatchIsUndoneAndOffTheEdgeDoesNothing()
    {
        var board = FixedBoard();
        var before = (int[,])Map(board).Clone();
        var a = board._elementsReferences[4, 4];
        // Swapping (4,4) left with (3,4) turns row 4 into 1 2 1 1 2 and makes no line in columns 3
        // or 4, so the swap is reversed and the tile stays inactive while it moves.
        Swipe(board, new Vector2(4, 4), TileScript.Direction.Left);
        Assert.False(a.GetComponent<BoxCollider2D>().enabled);
        Settle(board);
        FramesUntil(() => a.GetComponent<BoxCollider2D>().enabled, 50, 0.05f);

        Assert.Equal(before, Map(board));
        Assert.Same(a, board._elementsReferences[4, 4]);
        Assert.Equal(0, board.score);
        Assert.True(a.GetComponent<BoxCollider2D>().enabled);

        // A right swipe from the last column has no neighbour, so nothing moves and the tile stays
        // active.
        Swipe(board, new Vector2(4, 4), TileScript.Direction.Right);
        Assert.False(board._tilesAreMoving);
        Assert.True(a.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void TutorialBoardRepeatsItsSequenceAndOpensOnlyTheFirstStep()
    {
        var board = BuildGrid<GridScriptTutorial>(false);
        board.gameObject.SetActive(true);
        var first = (int[,])Map(board).Clone();
        var clickable = board._elementsReferences.Cast<GameObject>().Where(t => t.GetComponent<BoxCollider2D>().enabled)
            .Select(t => t.GetComponent<TileScript>().Coordinates).OrderBy(c => c.x).ToList();
        // Only the first step's two tiles, (0,4) and (1,4), answer.
        Assert.Equal(new[] { new Vector2(0, 4), new Vector2(1, 4) }, clickable);
        Assert.False(HasTriple(first));
        Assert.Equal(board.OverridedMassive2[0], first[0, 0]);

        // Resetting the sequence counter and re-enabling the board rebuilds the same board from
        // the sequence's start.
        board.counterMassive = 0;
        board.gameObject.SetActive(false);
        board.gameObject.SetActive(true);
        Assert.Equal(first, Map(board));

        // Only the first step's tiles answer a swipe.
        Swipe(board, new Vector2(3, 3), TileScript.Direction.Up);
        Assert.False(board._tilesAreMoving);
    }

    [Fact]
    public void WhiteTileClearedHurtsUntilTheLevelEnds()
    {
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
        PlayerPrefs.SetInt("damage", 10);
        PlayerPrefs.SetInt("figuresCount", 7);
        PlayerPrefs.SetInt("timeLimit", 10);
        var collector = StartLevel();
        var board = collector.grid.GetComponent<GridScript>();
        // With damage 10, health is 100 minus 10 for each cleared white tile.
        for (int i = 0; i < 20 && collector.colors["White(Clone)"] == 0; i++) Play(board, 6);
        Assert.Equal(100 - 10 * collector.colors["White(Clone)"], PersonState.GetHealth());
        Assert.NotEqual(100, PersonState.GetHealth());
        Assert.False(TileScript.stopDamage);
        FramesUntil(() => collector.end.activeSelf, 300, 0.1f);
        // The level's end stops further damage.
        Assert.True(TileScript.stopDamage);

        collector.damagePanel = Inactive("Claws");
        new GameObject("Launcher").AddComponent<ClawLauncher>().LaunchClaws();
        Assert.True(collector.damagePanel.activeSelf);
        // The claw launcher shows the collector's damage panel and halves time, and the disabler
        // hides it and restores the normal scale.
        Assert.Equal(0.5f, Time.timeScale);
        var disabler = new GameObject("Disabler").AddComponent<ClawDisabler>();
        disabler.clawPanel = collector.damagePanel;
        disabler.DisClaws();
        Assert.False(collector.damagePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    Date Quest(string scene, params string[] canvasTexts)
    {
        // Reloading the scene starts the quest's collector with that scene's name.
        Engine.Reset(scene);
        return StartLevel(canvasTexts);
    }

    [Fact]
    public void QuestsEndOnTheirOwnGoals()
    {
        // The airplane quest: ten black tiles (water) before its 25 seconds run out.
        var date = Quest("AirplaneQuest", "Timer", "WaterCount");
        var board = date.grid.GetComponent<GridScript>();
        // The airplane quest takes its 25-second limit from its scene; the second run makes no
        // move, so only the lose panel appears.
        Assert.Equal(25, board.timeLimit);
        for (int i = 0; i < 15 && !date.WinPanel.activeSelf; i++) { Play(board, 0); Engine.Frame(); }
        Assert.True(date.colors["Black(Clone)"] >= 10);
        Assert.True(date.WinPanel.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("task5completed"));

        date = Quest("AirplaneQuest", "Timer", "WaterCount");
        FramesUntil(() => date.BadPanel.activeSelf, 300, 0.1f);
        Assert.True(date.BadPanel.activeSelf);
        Assert.False(date.WinPanel.activeSelf);

        // The mountain quest: five moves without clearing a white tile (a wolf).
        date = Quest("MountainQuest", "Turns");
        board = date.grid.GetComponent<GridScript>();
        for (int i = 0; i < 5; i++) { Assert.False(date.BadPanel.activeSelf); Play(board); }
        Engine.Frame();
        Assert.True(date.WinPanel.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString("task6completed"));

        // The leaf quest: five red tiles (leaves) heal the bleeding.
        date = Quest("LeafCollectionTask", "LeafsCount");
        board = date.grid.GetComponent<GridScript>();
        // Starting with bleeding shows that winning the leaf quest clears it.
        PersonState.AddBleeding();
        for (int i = 0; i < 15 && !date.WinPanel.activeSelf; i++) { Play(board, 4); Engine.Frame(); }
        Assert.True(date.WinPanel.activeSelf);
        Assert.False(PersonState.GetBleeding());
    }

    [Fact]
    public void BoardTutorialWinsWhenItsTimeIsUp()
    {
        Engine.Reset("TutorialScene");
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
        var board = BuildGrid<GridScriptTutorial>();
        board.timeLimit = 10;
        var date = BuildCollector(board.gameObject);
        date.InfoWindow.AddComponent<InfoWindow>();
        board.gameObject.SetActive(true);
        date.gameObject.SetActive(true);
        Engine.Frame();
        // The board tutorial opens its info window at the start.
        Assert.True(date.InfoWindow.activeSelf);
        // The tutorial's first step: only its two tiles answer, and swiping them lines up three.
        Swipe(board, new Vector2(0, 4), TileScript.Direction.Right);
        Settle(board);
        int wood = date.colors["Blue(Clone)"], food = date.colors["Orange(Clone)"];
        Assert.NotEqual(0, wood + food);

        // When time runs out the tutorial moves on, paying each cleared Blue and Orange once (no
        // doubling).
        FramesUntil(() => date.transit, 300, 0.1f);
        Assert.True(date.overflow);
        Assert.Equal(wood, PersonResources.GetResource(R.Wood));
        Assert.Equal(food, PersonResources.GetResource(R.Food));
    }

    [Fact]
    public void LostBoardTutorialGoesBackToCampWithNothingPaid()
    {
        Engine.Reset("TutorialScene");
        PlayerPrefs.SetString("location", Localizator.GetTextValue("loc1"));
        PlayerPrefs.SetInt("damage", 40);
        PersonState.SetHealth(60);
        var board = BuildGrid<GridScriptTutorial>();
        board.timeLimit = 100;
        // The wolves: the tutorial's sequence draws six kinds, the sixth is the white tile.
        (board.elements[5], board.elements[6]) = (board.elements[6], board.elements[5]);
        var date = BuildCollector(board.gameObject);
        date.InfoWindow.AddComponent<InfoWindow>();
        board.gameObject.SetActive(true);
        date.gameObject.SetActive(true);
        Engine.Frame();
        Swipe(board, new Vector2(0, 4), TileScript.Direction.Right);
        Settle(board);
        // One cleared white tile takes 40 of the 60 health: a triple loses the tutorial.
        for (int i = 0; i < 20 && date.colors["White(Clone)"] == 0; i++) Play(board, 5);
        Assert.Equal(0, PersonState.GetHealth());

        FramesUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Camp", 100, 0.1f);
        // The lost tutorial returns to Camp with every resource still at 0.
        Assert.All(PersonResources.Resource, amount => Assert.Equal(0, amount));
    }
}
