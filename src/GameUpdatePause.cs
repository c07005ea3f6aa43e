/*
 * Counts live instances in one shared static, so while any exist the assigned game system is kept
 * paused, and destroying the last one lifts the pause.
 */
using UnityEngine;

public class GameUpdatePause : MonoBehaviour
{
    GameSystem _gameSystem;
    static int LiveCount = 0;

    void SetGameSystem(GameSystem sys)
    {
        _gameSystem = sys;

        if (LiveCount > 0)
            _gameSystem._updatePause = true;
    }

    void Awake()
    {
        LiveCount++;
    }

    void OnDestroy()
    {
        LiveCount--;

        if(LiveCount <= 0)
        {
            if (_gameSystem != null)
                _gameSystem._updatePause = false;

            // Puts the count back at zero so it can never stay negative.
            LiveCount = 0;
        }
    }
}
