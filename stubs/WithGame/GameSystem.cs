// Stand-in for the match-3 kit's board (GameSystem) and block base (Blocks), which the goal levels (Bush,
// Airplane) run on; compiled with the game, since the game's blocks derive from Blocks. It plays the board
// as the kit does, kept to what the game's classes call or wait for: a press on a block and then on a
// neighbouring one swaps them (Blocks.OnMouseDown); a swap that lines up three or more of a type is a move,
// else it is swapped back. A move sends MoveBlock() to every GameSystemMessage and "move" to every over
// condition and clear condition that has a message(string); each run's blocks are destroyed (destroyEvent,
// neighbours' nearBlockDestroyed, RemoveBlock and UpdateScore) with RemoveThreeOrMore(type) once per run, a
// run of four or more leaves the board's MATCHCROSS block, and the board refills and clears what the refill
// lines up. After a move the enemies on the board attack (countAttack and message(type) to the health and
// damage conditions). Each frame the game mode's end is checked: a met clear condition shows the end panel,
// a move limit first offers more moves once (CalledPre), any other over condition shows the lose panel.
// A CLICK block keeps its tap: Click(). The kit's animations are not rebuilt: a move resolves at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum CREATETYPE { NONE, MATCHCROSS }

public class Blocks : MonoBehaviour
{
    public enum USETYPE { NONE, CLICK }

    /// <summary>The block's kind as the prefab sets it (0 wolf, 100 spider, 101 other enemy, else a resource).</summary>
    public int _type;
    public GameSystem _system;
    public Vector2 _posInBoard;
    public bool _canMove = true;
    public bool _isDestroy;
    public USETYPE _useType = USETYPE.NONE;

    public int type() { return _type; }
    public virtual CREATETYPE CreateType() { return CREATETYPE.NONE; }
    public virtual void init(GameSystem sys) { _system = sys; }
    public virtual void destroyEvent() { _isDestroy = true; }
    public virtual void Click() { }
    public virtual void nearBlockDestroyed() { }

    // A press on the block: the board takes it as one end of a swap.
    void OnMouseDown()
    {
        if (_useType != USETYPE.CLICK && _system != null)
            _system.Press(this);
    }

    // A tap on the block: the board hands it to Click when the block is clickable and play is not paused.
    void OnMouseUp()
    {
        if (_useType == USETYPE.CLICK && _system != null && !_system._updatePause && !_isDestroy)
            Click();
    }
}

public class GameSystem : MonoBehaviour
{
    /// <summary>Set once the level's "more moves" offer was taken, so it is made only once.</summary>
    public static bool CalledPre;

    public bool _updatePause;
    /// <summary>The board, indexed [y, x]; row 0 is the bottom.</summary>
    public Blocks[,] _boards;
    public GameObject[] _blockPrefabs = new GameObject[0];
    public int _width = 7;
    public int _height = 7;
    public float _blockSize = 1f;
    public int _scorePerBlock = 10;
    /// <summary>The game mode's panels: the won level's, the more-moves offer's and the lost level's.</summary>
    public GameObject _endPanel;
    public GameObject _preEndPanel;
    public GameObject _losePanel;

    int score;
    bool ended, offered;
    Blocks pressed;
    GameObject[] plainPrefabs;
    GameObject crossPrefab;

    public int nowScore() { return score; }
    public int maxX() { return _width; }
    public int maxY() { return _height; }

    void Start()
    {
        CalledPre = false;
        plainPrefabs = _blockPrefabs.Where(p => p.GetComponent<Blocks>().CreateType() == CREATETYPE.NONE).ToArray();
        crossPrefab = _blockPrefabs.FirstOrDefault(p => p.GetComponent<Blocks>().CreateType() == CREATETYPE.MATCHCROSS);
        _boards = new Blocks[_height, _width];
        Refill(true);
        foreach (GameUpdatePause pause in FindObjectsOfType<GameUpdatePause>())
            pause.SendMessage("SetGameSystem", this);
    }

    void Update()
    {
        if (!_updatePause)
            Refill(false);
        CheckEnd();
    }

    // The game mode: a met goal ends the level, a move limit offers more moves once, any other limit loses it.
    void CheckEnd()
    {
        if (ended || offered && _preEndPanel != null && _preEndPanel.activeSelf)
            return;
        GameClearCondition clear = FindObjectOfType<GameClearCondition>();
        if (clear != null && clear.isClear())
        {
            End(_endPanel);
            return;
        }
        GameOverCondition over = FindObjectsOfType<GameOverCondition>().FirstOrDefault(o => o.isOver());
        if (over == null)
        {
            if (offered && _updatePause && FindObjectOfType<GameUpdatePause>() == null)
                _updatePause = false;
            return;
        }
        if (over.overType() != GameOverCondition.OverType.MOVE || CalledPre || _preEndPanel == null)
            End(_losePanel);
        else if (!offered)
        {
            offered = true;
            _updatePause = true;
            _preEndPanel.SetActive(true);
        }
    }

    void End(GameObject panel)
    {
        ended = true;
        _updatePause = true;
        if (panel != null)
            panel.SetActive(true);
    }

    /// <summary>One end of a swap: the first press picks the block, a press on a neighbour swaps the two.</summary>
    public void Press(Blocks block)
    {
        if (_updatePause || ended || block._isDestroy || !block._canMove)
        {
            pressed = null;
            return;
        }
        Blocks first = pressed;
        pressed = block;
        if (first == null || first == block || first._isDestroy || !first._canMove
            || Mathf.Abs(first._posInBoard.x - block._posInBoard.x) + Mathf.Abs(first._posInBoard.y - block._posInBoard.y) != 1)
            return;
        pressed = null;
        Swap(first, block);
        List<List<Blocks>> runs = Runs();
        if (runs.Count == 0)
        {
            Swap(first, block);
            return;
        }
        foreach (GameSystemMessage message in FindObjectsOfType<GameSystemMessage>())
            message.MoveBlock();
        foreach (GameOverCondition over in FindObjectsOfType<GameOverCondition>())
            over.message("move");
        foreach (GameClearCondition clear in FindObjectsOfType<GameClearCondition>())
            clear.GetType().GetMethod("message", new[] { typeof(string) })?.Invoke(clear, new object[] { "move" });
        for (int i = 0; runs.Count > 0 && i < 100; i++, runs = Runs())
        {
            foreach (List<Blocks> run in runs)
                ClearRun(run, run.Contains(block) ? block : run.Contains(first) ? first : run[0]);
            Refill(false);
        }
        // The enemies on the board attack: each condition learns how many of its enemy there are.
        foreach (GameOverCondition_Health health in FindObjectsOfType<GameOverCondition_Health>())
            if ((health.countAttack = OnBoard(health.enemies)) > 0)
                health.message(health.enemies.GetComponent<Blocks>().type().ToString());
        foreach (GameOverCondition_Damage damage in FindObjectsOfType<GameOverCondition_Damage>())
            if ((damage.countAttack = OnBoard(damage.enemies)) > 0)
                damage.message(damage.enemies.GetComponent<Blocks>().type().ToString());
    }

    // How many blocks of the prefab's type stand on the board.
    int OnBoard(GameObject prefab)
    {
        int type = prefab.GetComponent<Blocks>().type();
        return _boards.Cast<Blocks>().Count(b => b != null && !b._isDestroy && b.type() == type);
    }

    void ClearRun(List<Blocks> run, Blocks at)
    {
        int x = (int)at._posInBoard.x, y = (int)at._posInBoard.y;
        foreach (Blocks b in run)
            DestroyBlock(b);
        foreach (GameSystemMessage message in FindObjectsOfType<GameSystemMessage>())
            message.RemoveThreeOrMore(run[0].type());
        if (run.Count >= 4 && crossPrefab != null && _boards[y, x] == null)
            PlaceBlock(crossPrefab, x, y);
    }

    void Swap(Blocks a, Blocks b)
    {
        Vector2 pa = a._posInBoard;
        Put(a, b._posInBoard);
        Put(b, pa);
    }

    void Put(Blocks block, Vector2 pos)
    {
        block._posInBoard = pos;
        block.transform.localPosition = new Vector3(pos.x * _blockSize, pos.y * _blockSize);
        _boards[(int)pos.y, (int)pos.x] = block;
    }

    // Every row and column run of three or more plain blocks of one type.
    List<List<Blocks>> Runs()
    {
        var runs = new List<List<Blocks>>();
        for (int y = 0; y < _height; y++)
            Scan(runs, Enumerable.Range(0, _width).Select(x => _boards[y, x]).ToList());
        for (int x = 0; x < _width; x++)
            Scan(runs, Enumerable.Range(0, _height).Select(y => _boards[y, x]).ToList());
        return runs;
    }

    static void Scan(List<List<Blocks>> runs, List<Blocks> line)
    {
        var run = new List<Blocks>();
        foreach (Blocks b in line.Append(null))
        {
            bool plain = b != null && !b._isDestroy && b.CreateType() == CREATETYPE.NONE;
            if (run.Count > 0 && (!plain || b.type() != run[0].type()))
            {
                if (run.Count >= 3)
                    runs.Add(run);
                run = new List<Blocks>();
            }
            if (plain)
                run.Add(b);
        }
    }

    Blocks PlaceBlock(GameObject prefab, int x, int y)
    {
        Blocks block = Instantiate(prefab, transform).GetComponent<Blocks>();
        block.transform.localPosition = new Vector3(x * _blockSize, y * _blockSize);
        block._posInBoard = new Vector2(x, y);
        block.init(this);
        _boards[y, x] = block;
        return block;
    }

    public void DestroyBlock(int x, int y)
    {
        if (_boards == null || x < 0 || y < 0 || x >= _width || y >= _height)
            return;
        DestroyBlock(_boards[y, x]);
    }

    public void DestroyBlock(Blocks block)
    {
        if (block == null || block._isDestroy)
            return;
        int x = (int)block._posInBoard.x, y = (int)block._posInBoard.y;
        block.destroyEvent();
        if (_boards[y, x] == block)
            _boards[y, x] = null;
        score += _scorePerBlock;
        foreach (GameSystemMessage message in FindObjectsOfType<GameSystemMessage>())
        {
            message.RemoveBlock(block.type());
            message.UpdateScore(score);
        }
        foreach (Vector2Int n in new[] { new Vector2Int(x - 1, y), new Vector2Int(x + 1, y), new Vector2Int(x, y - 1), new Vector2Int(x, y + 1) })
            if (n.x >= 0 && n.y >= 0 && n.x < _width && n.y < _height && _boards[n.y, n.x] != null && !_boards[n.y, n.x]._isDestroy)
                _boards[n.y, n.x].nearBlockDestroyed();
        Destroy(block.gameObject);
    }

    // Drops the blocks above each empty cell and fills the top from the plain block prefabs; the first
    // fill lines up no run, as the kit's new board does.
    void Refill(bool first)
    {
        if (plainPrefabs.Length == 0)
            return;
        for (int x = 0; x < _width; x++)
        {
            var column = new List<Blocks>();
            for (int y = 0; y < _height; y++)
                if (_boards[y, x] != null && !_boards[y, x]._isDestroy)
                    column.Add(_boards[y, x]);
            if (column.Count == _height)
                continue;
            for (int y = 0; y < _height; y++)
            {
                if (y < column.Count)
                    Put(column[y], new Vector2(x, y));
                else
                {
                    GameObject[] choice = first ? plainPrefabs.Where(p => !Lines(p.GetComponent<Blocks>().type(), x, y)).ToArray() : plainPrefabs;
                    if (choice.Length == 0)
                        choice = plainPrefabs;
                    PlaceBlock(choice[Random.Range(0, choice.Length)], x, y);
                }
            }
        }
    }

    // Whether a block of this type at (x, y) would finish a run with the two to its left or the two below.
    bool Lines(int type, int x, int y)
    {
        bool Same(int cx, int cy) => cx >= 0 && cy >= 0 && _boards[cy, cx] != null && _boards[cy, cx].type() == type;
        return Same(x - 1, y) && Same(x - 2, y) || Same(x, y - 1) && Same(x, y - 2);
    }
}
