/*
 * Base for round-ending rules: the game polls isOver, forwards events through message and reads
 * overType for the reason.
 */
using UnityEngine;

public abstract class GameOverCondition : MonoBehaviour
{
    public enum OverType
    {
        MOVE,
        TIME,
        HEALTH,
        DAMAGE
    }

    public GameSystem _system;

    public abstract bool isOver();
    public abstract void message(string type);
    public abstract OverType overType();
}
