/*
 * Keeps a toggle in step with a string saved in PlayerPrefs. A missing or "0" value shows the box
 * ticked, and "1" shows it unticked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonolizedAdsCheck : MonoBehaviour 
{
    public const string NonPersonKey = "PersonolizedAdsCheck.NonPersonKey";

    [SerializeField] private Toggle CheckBox;

    private void OnEnable() 
    {
        if (PlayerPrefs.GetString(NonPersonKey, "0").Equals("0")) 
        {
            if(CheckBox != null)
                CheckBox.isOn = true;
        }
        else
        {
            if (CheckBox != null)
                CheckBox.isOn = false;
        }
    }

    /// <summary>
    /// Flips the saved value without reading the toggle, so it must run exactly once per user
    /// toggle or the two drift apart.
    /// </summary>
    public void Change()
    {
        if (PlayerPrefs.GetString(NonPersonKey, "0").Equals("0"))
        {
            PlayerPrefs.SetString(NonPersonKey, "1");
        }
        else
        {
            PlayerPrefs.SetString(NonPersonKey, "0");
        }
    }
}
