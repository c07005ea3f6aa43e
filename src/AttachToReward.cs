/*
 * Finds the object named tasksPanel and refreshes its tasks. If the showWhenLeave preference is 1,
 * it hides that panel and opens the rate panel. Once tutorialCamp is above 17, it closes the
 * current task (only in the WorldScreen or Camp scenes) and plays the newTask animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AttachToReward : MonoBehaviour
{
    public GameObject taskPanel;
    public GameObject ratePanel;
    public void ReloadPanel()
    {
        taskPanel = GameObject.Find("tasksPanel");
        if (taskPanel != null)
        {
            taskPanel.GetComponent<tasksWindow>().Task();
        }
        if (PlayerPrefs.GetInt("showWhenLeave", 0) == 1)
        {
            if (ratePanel != null)
            {
                if (taskPanel != null) taskPanel.SetActive(false);
                ratePanel.GetComponent<RatePanel>().AppearPanel();
                Firebase.Analytics.FirebaseAnalytics.LogEvent("Окно оценки", "Появление", "Игровые экраны");
            }
            // The flag is cleared even when ratePanel is unassigned, so the rate offer is used up
            // either way.
            PlayerPrefs.SetInt("showWhenLeave", 0);
        }
        if (SceneManager.GetActiveScene().name.Equals("WorldScreen") || SceneManager.GetActiveScene().name.Equals("Camp"))
        {
            if (PlayerPrefs.GetInt("tutorialCamp", 0) > 17)
            {
                if (taskPanel != null) taskPanel.GetComponent<tasksWindow>().CloseTask();
            }
        }
        // This check is not limited by scene, so any scene that calls this needs an active object
        // named Tasks with an Animator.
        if (PlayerPrefs.GetInt("tutorialCamp", 0) > 17)
        {
            GameObject.Find("Tasks").GetComponent<Animator>().Play("newTask");
        }
    }
}
