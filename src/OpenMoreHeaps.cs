/*
 * Each frame, from sea tutorial step 6 on, shows a fixed cost of 10 with its image; before that it
 * hides them and shows the localized free-in-tutorial label.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenMoreHeaps : MonoBehaviour
{
    public GameObject BtnText;
    public GameObject BtnText2;
    public GameObject BtnImage;

    // Update is called once per frame
    void Update()
    {
        if (TutorialConstructorSea.Step >= 6)
        {
            BtnText.GetComponent<Text>().text = "10";
            BtnImage.SetActive(true);
            BtnText.SetActive(true);
            BtnText2.SetActive(false);
        }
        else
        {
            BtnText2.GetComponent<Text>().text = Localizator.GetTextValue("freeInTutorial");
            BtnImage.SetActive(false);
            BtnText.SetActive(false);
            BtnText2.SetActive(true);
        }
    }
}
