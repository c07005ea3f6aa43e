/*
 * Shows one rulebook page at a time with its sprite from Resources and a "page/total" label, and
 * returns to the start screen. PointerDown moves to the next page and wraps around; Back and
 * Escape leave through an AdsControl object's ADS component if one is found, else load the scene
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Rulebook : MonoBehaviour
{
    public GameObject counterText;
    public GameObject image;
    public int counter = 1;
    public int maxCounter = 3;
    // Start is called before the first frame update
    void Start()
    {
        // The sprite is looked up as "image_" plus the page number, so image_1 through
        // image_maxCounter must exist under Resources.
        image.GetComponent<Image>().sprite = Resources.Load<Sprite>("image_" + counter);
        counterText.GetComponent<Text>().text = "" + counter + "/" + maxCounter;


    }

    public void PointerDown()
    {
        counter += 1;
        // With maxCounter 3, a press on page 3 gives 4, which resets to 1.
        if (counter > maxCounter)
        {
            counter = 1;
        }
        image.GetComponent<Image>().sprite = Resources.Load<Sprite>("image_" + counter);
        counterText.GetComponent<Text>().text = "" + counter + "/" + maxCounter;
    }

    public void Back()
    {
        GameObject adscontrol = GameObject.Find("AdsControl");
        if (adscontrol != null)
        {
            adscontrol.GetComponent<ADS>().ShowBack("Startscreen");
        }
        else
        {
            SceneManager.LoadScene("Startscreen");
        }


    }

    private void LateUpdate()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape only acts while the active scene is named Rulebook.
            if (SceneManager.GetActiveScene().name.Equals("Rulebook"))
            {
                Back();
            }
        }

    }
}
