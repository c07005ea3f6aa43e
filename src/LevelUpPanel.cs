/*
 * Shows or hides its own GameObject; windowClose and Finish both simply deactivate it.
 */
using UnityEngine;

public class LevelUpPanel : MonoBehaviour
{
    public void windowAppear()
    {
            gameObject.SetActive(true);
    }
    public void windowClose()
    {

            gameObject.SetActive(false);
    }
    public void Finish()
    {
        gameObject.SetActive(false);
    }
}
