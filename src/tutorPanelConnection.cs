/*
 * Advances the world tutorial from step 10 to 11 or from 14 to 15 when Action runs. It hides this
 * panel and its text and reruns ObjectWithAllMap.Start. One call moves at most one step.
 */
using UnityEngine;

public class tutorPanelConnection : MonoBehaviour
{
    public GameObject text;

    public void Action()
    {
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 14)
        {
            this.gameObject.SetActive(false);
            this.text.SetActive(false);
            PlayerPrefs.SetInt("tutorialWorld", 15);
            GameObject.Find("ObjectWithMap").GetComponent<ObjectWithAllMap>().Start();
        }
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 10)
        {
            this.gameObject.SetActive(false);
            this.text.SetActive(false);
            PlayerPrefs.SetInt("tutorialWorld", 11);
            GameObject.Find("ObjectWithMap").GetComponent<ObjectWithAllMap>().Start();
        }
    }
}
