/*
 * Shows or hides its own GameObject through windowAppear and windowClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class notReady : MonoBehaviour
{
    public void windowAppear()
    {
        this.gameObject.SetActive(true);
    }

    public void windowClose()
    {
        this.gameObject.SetActive(false);
    }

    
}
