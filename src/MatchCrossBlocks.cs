/*
 * A clickable block that, when destroyed, spawns two crossed particle effects and asks the game
 * system to destroy every other block in its row and column.
 */
using UnityEngine;

public class MatchCrossBlocks : Blocks
{
    public GameObject _particle;
    
    public override CREATETYPE CreateType()
    {
        return CREATETYPE.MATCHCROSS;
    }

    public override void destroyEvent()
    {
        // Returns early once already destroyed, so the clear runs only once for this block.
        if (_isDestroy)
            return;

        base.destroyEvent();

        GameObject target = null;

        target = Instantiate(_particle);
        target.transform.localPosition = this.transform.localPosition;
        target.transform.Rotate(0, 0, 0);

        // The second copy is turned 90 degrees about z, so one effect lies along the column and
        // one along the row.
        target = Instantiate(_particle);
        target.transform.localPosition = this.transform.localPosition;
        target.transform.Rotate(0, 0, 90);

        // Skips its own cell; e.g. at (2,5) on an 8 by 8 board this loop clears 7 column cells and
        // the next loop clears 7 row cells.
        for (int y = 0; y < _system.maxY(); y++)
        {
            if (y != (int)_posInBoard.y)
            {
                _system.DestroyBlock((int)_posInBoard.x, y);
            }
        }

        for (int x = 0; x < _system.maxX(); x++)
        {
            if (x != (int)_posInBoard.x)
            {
                _system.DestroyBlock(x, (int)_posInBoard.y);
            }
        }
    }

    public override void init(GameSystem sys)
    {
        base.init(sys);

        _useType = USETYPE.CLICK;
    }

    /// <summary>
    /// A click goes through the game system's destroy for this block's own cell.
    /// </summary>
    public override void Click()
    {
        _system.DestroyBlock((int)(_posInBoard.x), (int)(_posInBoard.y));
    }
}
