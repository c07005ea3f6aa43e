/*
 * Highlights one button of a group: every button gets its hold sprite, then the chosen one gets
 * its select sprite. The three arrays are matched by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class InteractiveButtonsControl : MonoBehaviour {
   
    [Header("Objects")]
    [SerializeField] private GameObject[] Buttons;

    [Header("Hold Sprites")]
    [SerializeField] private Sprite[] HoldSprites;
    [Header("Selected Sprites")]
    [SerializeField] private Sprite[] SelectSprites;

    public void SetSprite(int index)
    {
        // An index outside the button array leaves every sprite unchanged.
        if (index >= 0 && index < Buttons.Length)
        {
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<Image>().sprite = HoldSprites[i];
            }
            Buttons[index].GetComponent<Image>().sprite = SelectSprites[index];
        }
    }

    public void DisableAll()
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].GetComponent<Image>().sprite = HoldSprites[i];
        }
    }
}
