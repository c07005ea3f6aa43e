/*
 * Abstract callbacks a MonoBehaviour implements to receive block moves, score changes and block
 * removals.
 */
using UnityEngine;

public abstract class GameSystemMessage : MonoBehaviour
{
    public abstract void MoveBlock();
    public abstract void UpdateScore(int score);
    public abstract void RemoveBlock(int type);
    public abstract void RemoveThreeOrMore(int type);
}
