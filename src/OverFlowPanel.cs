/*
 * Shows and hides this panel; every close also increments ADS.countADS.
 */
using UnityEngine;

public class OverFlowPanel : MonoBehaviour
{
    public void windowAppear()
    {
        gameObject.SetActive(true);
    }
    public void windowClose()
    {
        ADS.countADS++;
        gameObject.SetActive(false);
    }
}
