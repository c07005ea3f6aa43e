/*
 * Drives two map-screen prompts from saved PlayerPrefs integers. On start it opens the rate panel
 * when showWhenLeave is 1. On every frame it plays the newTask animation on tasks while either the
 * new-task flag or the new-daily flag is 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ObjectWithAllMap : MonoBehaviour
{
    public GameObject[] mapObjects;
    public GameObject[] islandPictures;
    public GameObject tutorialText;
    public GameObject[] particles;
    public GameObject nofood;
    public GameObject nowater;
    public GameObject mapCamp;
    public GameObject tutorialPanel;
    public GameObject tutorialPanelTasks;
    public GameObject tutorialPanelTasksText;

    public GameObject RatePanel;

    public GameObject taskPanel;
    public GameObject energyText;

    public GameObject tasks;
    public GameObject close;
    public GameObject foodIcon;
    public GameObject waterIcon;
    public GameObject tutorialFinger, tutorialText1, tutorialText2, tutorialText3, tutorialText4;

    // Start is called before the first frame update
    public void Start()
    {
        if(PlayerPrefs.GetInt("showWhenLeave", 0) == 1)
        {
            RatePanel.GetComponent<RatePanel>().AppearPanel();
        }
    
    }

    // Update is called once per frame
    void Update()
    {
        // Both flags trigger the same animation, and nothing here resets them, so Play is called
        // again on every frame while either flag stays 1.
        if (PlayerPrefs.GetInt("newTaskAvailible", 0) == 1)
        {
            tasks.GetComponent<Animator>().Play("newTask");
        }

        if (PlayerPrefs.GetInt("newDailyAvailible", 0) == 1)
        {
            tasks.GetComponent<Animator>().Play("newTask");
        }
    }
}
