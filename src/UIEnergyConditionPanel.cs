/*
 * Panel whose paid action grants EnergyValue energy, 25 by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyConditionPanel : UIEnergyOrCrystalsPanel
{
    public int EnergyValue = 25;

    public override void PostAction()
    {
        PersonState.AddEnergy(EnergyValue);
    }
}
