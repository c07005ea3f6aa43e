/*
 * Sets interactible on the Touch component of the assigned panel.
 */
using UnityEngine;

public class Interectable : MonoBehaviour
{
    public GameObject panel;
    
    public void SetInteractable()
    {
        panel.GetComponent<Touch>().interactible = true;
    }

}
