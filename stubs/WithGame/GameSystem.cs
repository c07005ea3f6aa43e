// Stand-in for the match-3 kit's board (GameSystem) and block base (Blocks), which the goal levels (Bush,
// Airplane) run on. The kit's whole board (swaps, matching, enemies) is not rebuilt; this keeps a grid of
// blocks and does what the game's classes wait for from it: init(this) to each block it places, a
// destroyed block's destroyEvent(), its neighbours' nearBlockDestroyed(), RemoveBlock(type) and
// UpdateScore to every GameSystemMessage, SetGameSystem to every GameUpdatePause, Click() on a CLICK
// block that is tapped, and a refill from the top while not paused. Compiled with the game, since the
// game's blocks derive from Blocks.
using System.Collections.Generic;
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

    // A tap on the block: the board hands it to Click when the block is clickable and play is not paused.
    void OnMouseUp()
    {
        if (_useType == USETYPE.CLICK && _system != null && !_system._updatePause && !_isDestroy)
            Click();
    }
}

public class GameSystem : MonoBehaviour
{
    /// <summary>Set once the level's "more moves" offer was made, so it is made only once.</summary>
    public static bool CalledPre;

    public bool _updatePause;
    /// <summary>The board, indexed [y, x]; row 0 is the bottom.</summary>
    public Blocks[,] _boards;
    public GameObject[] _blockPrefabs = new GameObject[0];
    public int _width = 7;
    public int _height = 7;
    public float _blockSize = 1f;
    public int _scorePerBlock = 10;

    int score;

    public int nowScore() { return score; }
    public int maxX() { return _width; }
    public int maxY() { return _height; }

    void Start()
    {
        _boards = new Blocks[_height, _width];
        Refill();
        foreach (GameUpdatePause pause in FindObjectsOfType<GameUpdatePause>())
            pause.SendMessage("SetGameSystem", this);
    }

    void Update()
    {
        if (!_updatePause)
            Refill();
    }

    /// <summary>Places a copy of prefab at (x, y), replacing what was there.</summary>
    public Blocks PlaceBlock(GameObject prefab, int x, int y)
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

    // Drops the blocks above each empty cell and fills the top from the block prefabs.
    void Refill()
    {
        if (_blockPrefabs.Length == 0)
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
                {
                    _boards[y, x] = column[y];
                    column[y]._posInBoard = new Vector2(x, y);
                    column[y].transform.localPosition = new Vector3(x * _blockSize, y * _blockSize);
                }
                else
                    PlaceBlock(_blockPrefabs[Random.Range(0, _blockPrefabs.Length)], x, y);
            }
        }
    }
}
