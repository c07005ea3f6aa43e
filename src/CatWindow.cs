/*
 * Toggles its own game object's active state to show or hide the panel; Transit first opens a
 * store page, then hides it.
 */
using UnityEngine;

public class CatWindow : MonoBehaviour
{


    public void Appear()
    {
        this.gameObject.SetActive(true);
    }
    public void Dissapear()
    {
        this.gameObject.SetActive(false);
    }
    public void Transit()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.norrelia.catthieflightrunner");
        this.gameObject.SetActive(false);
    }
}
