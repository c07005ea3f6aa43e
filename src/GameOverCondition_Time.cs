/*
 * Ends the round when the time budget runs out; Update subtracts each frame's duration, so the
 * budget counts down in seconds.
 */
using UnityEngine;

public class GameOverCondition_Time : GameOverCondition
{
    public float _time;

    public override bool isOver()
    {
        return _time <= 0;
    }

    public override void message(string type)
    {
        
    }

    public override OverType overType()
    {
        return OverType.TIME;
    }

    void Update()
    {
        _time -= Time.deltaTime;
    }
}
