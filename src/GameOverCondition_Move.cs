/*
 * Ends the round once the move budget reaches zero; each "move" message spends one, and other
 * messages are ignored.
 */
using UnityEngine;

public class GameOverCondition_Move : GameOverCondition
{
    public int _move;

    public override bool isOver()
    {
        return _move <= 0;
    }

    public override void message(string type)
    {
        if (type.Equals("move"))
            _move--;
    }

    public override OverType overType()
    {
        return OverType.MOVE;
    }
}
