/*
 * On purchase, adds five moves to the linked move condition, sets GameSystem.CalledPre and sets
 * Time.timeScale back to 1 so game time runs at normal speed.
 */
using UnityEngine;

public class UIPreEndPanel : UIEnergyOrCrystalsPanel
{
    [SerializeField]
    GameOverCondition_Move OverCondition;

    [SerializeField]
    GameObject PostEndPanel;

    public override void PostAction()
    {
        OverCondition._move += 5;
        GameSystem.CalledPre = true;
        Debug.Log("PostAction CalledPre" + GameSystem.CalledPre);
        Time.timeScale = 1f;
    }
}
