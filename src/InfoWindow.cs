/*
 * Activates this object only on the first Appear call for each WindowIndex, remembered across
 * sessions in PlayerPrefs.
 */
using UnityEngine;

public class InfoWindow : MonoBehaviour
{
    public int WindowIndex;

    public void Appear()
    {
        // An unset key reads as 0, so the first call shows the window.
        if(PlayerPrefs.GetInt("InfoWindow.Appear." + WindowIndex, 0) == 0)
        {
            gameObject.SetActive(true);
            PlayerPrefs.SetInt("InfoWindow.Appear." + WindowIndex, 1);
        }
    }
}
