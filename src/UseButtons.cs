/*
 * Every frame, sets whether the water, food and two leaf buttons can be pressed, using the coma
 * state, the player's state and leaf counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UseButtons : MonoBehaviour
{
    public GameObject Water;
    public GameObject Food;
    public GameObject PoisonLeafs;
    public GameObject HealLeafs;
    
    // Update is called once per frame
    void Update()
    {
        // While in a coma, the water and food buttons are disabled. They are re-enabled as soon as
        // the coma ends.
        if (ComaState.IsComa == true)
        {
            Water.GetComponent<Button>().interactable = false;
            Food.GetComponent<Button>().interactable = false;
        }
        else
        {
            Water.GetComponent<Button>().interactable = true;
            Food.GetComponent<Button>().interactable = true;
        }
        // Poison leaves are usable only with at least 5 leaves and while poisoned. For example, 4
        // leaves while poisoned keeps the button disabled.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.LeafPoison) < 5 || PersonState.GetPoison() == false)
        {
            PoisonLeafs.GetComponent<Button>().interactable = false;
        }
        else
        {
            PoisonLeafs.GetComponent<Button>().interactable = true;
        }
        // Heal leaves follow the same rule, with at least 5 needed and bleeding required.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.LeafHeal) < 5 || PersonState.GetBleeding() == false)
        {
            HealLeafs.GetComponent<Button>().interactable = false;
        }
        else
        {
            HealLeafs.GetComponent<Button>().interactable = true;
        }
    }
}
