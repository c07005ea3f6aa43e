/*
 * On wake, shows the first-appear window until Next records its dismissal in PlayerPrefs, shows
 * Credits once when a PlayerPrefs flag requests it and then clears that flag, and shows the tasks
 * tutorial while the current mission is named "Tasks.Name.1".
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialControlFirstWindow : MonoBehaviour
{
    [SerializeField]
    GameObject Credits;
    [SerializeField]
    GameObject TutorialBush;
    [SerializeField]
    GameObject FirstAppearWindow;
    [SerializeField]
    GameObject TasksTutorial;

    private void Awake()
    {
        // GetInt returns 0 for a missing key, so the window appears on a fresh install.
        if(PlayerPrefs.GetInt("FirstWindow.Deactivate") == 0)
        {
            if(FirstAppearWindow != null)
            {
                FirstAppearWindow.SetActive(true);
            }
        }
        if(PlayerPrefs.GetInt("Credits.Activate") == 1)
        {
            if(Credits != null)
            {
                Credits.SetActive(true);
                PlayerPrefs.SetInt("Credits.Activate", 0);
            }
        }
        AppearPoint();
    }

    public void Next()
    {
        PlayerPrefs.SetInt("FirstWindow.Deactivate", 1);
        Debug.Log("Activate Bush");
        TutorialBush.SetActive(true);
    }

    public void AppearPoint()
    {
        if(Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.1"))
        TasksTutorial.SetActive(true);
    }
}
