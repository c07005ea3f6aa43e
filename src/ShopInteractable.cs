/*
 * Checks every frame whether the camp tutorial has reached step 18.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopInteractable : MonoBehaviour
{
    void Update()
    {
        if (PlayerPrefs.GetInt("tutorialCamp", 0) < 18)
            return;
    }
}
