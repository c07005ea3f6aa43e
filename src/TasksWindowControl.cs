/*
 * Opens the task window once when the current mission becomes complete; the static Appear flag,
 * cleared by Tasks.CompleteMission and on destroy, lets it open again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TasksWindowControl : MonoBehaviour {

    [SerializeField]
    private GameObject WindowTask;
    public static bool Appear = false;


	void Update () {
		if (!Appear)
        {
            if (Tasks.CurrentMissionsList[Tasks.CurrentMission].MissionComplete)
            {
                WindowTask.SetActive(true);
                Appear = true;
            }
        }
	}


    void OnDestroy()
    {
        Appear = false;
    }
}
