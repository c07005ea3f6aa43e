/*
 * Shows or hides an attention marker from a static flag that is saved in PlayerPrefs, and opens
 * the tasks panel once when the current mission is complete. Both flags are static, so every
 * instance and the static methods share them. Activate, ClearActivatedFlag and Pressed only change
 * the flag. A coroutine started in Awake polls it every 0.05 seconds and syncs the marker. The
 * shown flag is never saved, so only ClearApearFlag or an app restart lets the panel open again.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Attention : MonoBehaviour
{
    [SerializeField]
    private GameObject Tutorial;

    [SerializeField]
    private GameObject AttentionObject;

    [SerializeField]
    private GameObject UITasks;

    private static bool WasActivated;
    private static bool WasShown;

    void Awake()
    {
        // Any stored value other than 0 counts as activated, and a missing key reads as 0.
        if(PlayerPrefs.GetInt("Attention.WasActivated", 0) == 0)
        {
            WasActivated = false;
        }
        else
        {
            WasActivated = true;
        }
        StartCoroutine(HandleTask());
    }

    public static void Activate()
    {
        WasActivated = true;
    }

    public static void ClearApearFlag()
    {
        WasShown = false;
    }

    public static void ClearActivatedFlag()
    {
        WasActivated = false;
    }

    public void Pressed()
    {
        WasActivated = false;
    }

    IEnumerator HandleTask()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);

            // The flag is polled rather than pushed, so the marker reacts within about 0.05
            // seconds of a static call.
            if (WasActivated)
            {
                if (AttentionObject.activeSelf == false)
                {
                    AttentionObject.SetActive(true);
                }
            }
            else
            {
                if (AttentionObject.activeSelf == true)
                {
                    AttentionObject.SetActive(false);
                }
            }

            // The rest of the loop runs only while the current mission is flagged complete.
            if (Tasks.CurrentMissionsList[Tasks.CurrentMission].MissionComplete)
            {
                if (Tutorial != null)
                {
                    // With a tutorial object assigned, the panel waits until both the tutorial and
                    // the panel are hidden, so the two never open together.
                    if(Tutorial.activeSelf == false && UITasks.activeSelf == false && WasShown == false)
                    {
                        // Setting the flag before opening the panel makes each completion open it
                        // only once.
                        WasShown = true;
                        UITasks.SetActive(true);
                        if (FindObjectOfType<TutorialConstructorTasks>() != null)
                        {
                            FindObjectOfType<TutorialConstructorTasks>().ActionComplited(5);
                        }
                    }
                }
                else
                {
                    if (WasShown == false)
                    {
                        WasShown = true;
                        UITasks.SetActive(true);
                        if (FindObjectOfType<TutorialConstructorTasks>() != null)
                        {
                            FindObjectOfType<TutorialConstructorTasks>().ActionComplited(5);
                        }
                    }
                }
            }
        }
    }

    private void OnDestroy()
    {
        // The flag is saved both here and on quit, so the next Awake restores the last state
        // either way.
        if(WasActivated == true)
        {
            PlayerPrefs.SetInt("Attention.WasActivated", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Attention.WasActivated", 0);
        }
    }
    void OnApplicationQuit()
    {
        if (WasActivated == true)
        {
            PlayerPrefs.SetInt("Attention.WasActivated", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Attention.WasActivated", 0);
        }

    }
}
