/*
 * Keeps one persistent tutorial overlay. Its text panel, text and finger are looked up by path
 * after each scene load and hidden when first found. TutorialStep then shows them and plays the
 * first or second pair of animations, depending on the counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorialV2 : MonoBehaviour
{
    private static tutorialV2 instanceRef;
    public GameObject panelWithText;
    public GameObject tutorialText;
    public GameObject tutorialFinger;
    public int tutorialCounter = 1;
    private void Awake()
    {
        // The first instance becomes the static reference and survives scene loads; any later copy
        // is destroyed at once in Awake.
        if (instanceRef == null)
        {
            instanceRef = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }
    private void Update()
    {
        // Each reference is searched only while null, so a found object is hidden once. After a
        // scene load destroys it, the next frame finds and hides the new one.
        if (tutorialText == null)
        {
            tutorialText = GameObject.Find("Canvas/panelWithText/tutorialText");
            if (tutorialText != null) tutorialText.SetActive(false);
        }
        if (panelWithText == null)
        {
            panelWithText = GameObject.Find("Canvas/panelWithText");
            if (panelWithText != null) panelWithText.SetActive(false);
        }
        if (tutorialFinger == null)
        {
            tutorialFinger = GameObject.Find("Canvas/tutorialFinger");
            if (tutorialFinger != null) tutorialFinger.SetActive(false);
        }
    }
    public void TutorialStep()
    {
        // Step 1 shows both objects and advances to 2. Step 2 replays its animations on every call
        // without advancing, and any other value does nothing.
        switch (tutorialCounter)
        {
            case 1:
                {
                    tutorialFinger.SetActive(true);
                    tutorialFinger.GetComponent<Animator>().Play("tutorAnim1");
                    panelWithText.SetActive(true);
                    panelWithText.GetComponent<Animator>().Play("tutorPanel1");
                    tutorialCounter++;
                    break;
                }
            case 2:
                {
                    tutorialFinger.GetComponent<Animator>().Play("tutorAnim2");
                    panelWithText.GetComponent<Animator>().Play("tutorPanel2");
                    break;
                }
            default:
                break;
        }
    }
}
