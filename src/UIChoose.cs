/*
 * Lets the player pick one of two missions and hands the pick to Tasks. SetIndex records the
 * choice and highlights it, a polling coroutine enables Apply once something is chosen, and Apply
 * passes the index to Tasks.ChooseTask, shows the task panel and stores a pref so that Appear
 * never opens this panel again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class UIChoose : MonoBehaviour {
    [SerializeField]
    private GameObject UITasks;

    [SerializeField]
    private GameObject ApplyBtn;

    [SerializeField]
    private GameObject Task16_1Background;

    [SerializeField]
    private GameObject Task16_2Background;

    /// <summary>
    /// -1 means nothing has been chosen yet.
    /// </summary>
    int index = -1;

	void Start () {
        StartCoroutine(ChangeButtonState());
    }

    public void Appear()
    {
        if (PlayerPrefs.GetInt("UIChoose.Appear.Episode1", 0) == 0)
        {
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds and stops once the button is interactable; if the button starts
    /// interactable, the loop never runs.
    /// </summary>
    IEnumerator ChangeButtonState()
    {
        while (!ApplyBtn.GetComponent<Button>().interactable)
        {
            yield return new WaitForSeconds(0.2f);
            if (index != -1)
            {
                ApplyBtn.GetComponent<Button>().interactable = true;
            }
        }
    }

    public void SetIndex (int index)
    {
        this.index = index;
        // Only 14 and 16 change the highlight: the chosen background turns grey (195) and the
        // other turns white.
        if (index == 14)
        {
            Task16_1Background.GetComponent<Image>().color = new Color32(195, 195, 195, 255);
            Task16_2Background.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        if (index == 16)
        {
            Task16_2Background.GetComponent<Image>().color = new Color32(195, 195, 195, 255);
            Task16_1Background.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }


    }

    public void Apply()
    {
        Tasks taskController = FindObjectOfType<Tasks>();
        if (taskController != null)
        {
            taskController.ChooseTask(index);
            gameObject.SetActive(false);
            this.UITasks.SetActive(true);
            PlayerPrefs.SetInt("UIChoose.Appear.Episode1", 1);
        }
        
    }
}
