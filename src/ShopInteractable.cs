/*
 * Checks every frame whether the camp tutorial has reached step 18; from then on the shop button on
 * this object is interactable.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopInteractable : MonoBehaviour
{
    void Update()
    {
        if (PlayerPrefs.GetInt("tutorialCamp", 0) < 18)
            return;
        GetComponent<Button>().interactable = true;
    }
}
