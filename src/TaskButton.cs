/*
 * The task button's badge: dailyTasks and newTaskPanel raise NotifyEnabled when a task is ready, and
 * the button shows its notify mark while the flag is up.
 */
using UnityEngine;

public class TaskButton : MonoBehaviour
{
    public static bool NotifyEnabled;

    [SerializeField]
    private GameObject notify;

    void Update()
    {
        if (notify != null)
            notify.SetActive(NotifyEnabled);
    }
}
