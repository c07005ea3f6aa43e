/*
 * Holds a reward index that SetIndex stores and Ok later switches on, with cases for the values 0,
 * 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseResourcePanel : MonoBehaviour {
    public int RewardIndex;

    public void SetIndex(int index)
    {
        RewardIndex = index;
    }
    public void Ok()
    {
        switch (RewardIndex)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
        }
    }
}
