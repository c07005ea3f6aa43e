/*
 * Each frame switches a button between the current forced-build cost with its image and the
 * localized free-in-tutorial label, depending on how far the tutorial has progressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateBuild : MonoBehaviour
{
    public GameObject BtnText;
    public GameObject BtnText2;
    public GameObject BtnImage;

    // Update is called once per frame
    void Update()
    {
        // From tutorial step 20 on, the cost comes from ForceBuildingWindow.CurrentCost; earlier
        // steps hide it and show the free label instead.
        if (TutorialConstructor.Step >= 20)
        {
            BtnText.GetComponent<Text>().text = ForceBuildingWindow.CurrentCost.ToString();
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
