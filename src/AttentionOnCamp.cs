/*
 * Each frame, shows or hides attention markers on camp buttons based on the player's resources,
 * building states and task flags saved in PlayerPrefs. Update first switches off every building
 * marker and the daily-task marker, then turns back on only those whose rule holds now. Because
 * both steps run in the same frame, a marker stays visible only while its rule keeps holding. The
 * four building rules form a chain: each needs the previous task's flag to be "true" and its own
 * flag to be "false". Daily-task state is read from a dailyTasks component on an object found by
 * name.
 */
using UnityEngine;

public class AttentionOnCamp : MonoBehaviour
{
    //Данный скрипт отвечает за подсветку кнопок, относящихся к прохождению миссий и выполнению сторонних заданий.

    public GameObject AttentInTask;
    public GameObject AttentOnBuild;
    public GameObject AttentOnFire;
    public GameObject AttentOnCamp;
    public GameObject AttentOnWall;
    public GameObject AttentOnRaft;
    public GameObject daily;
    public GameObject World;
    public GameObject AttentionInTimes;
    public GameObject Apply;
    public GameObject Tasks;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The lookup by name runs again on every frame for as long as no object has been found.
        if(daily == null)
        {
            daily = GameObject.Find("DailyTasks");
        }
        // Clearing the markers first means the rules below only switch markers on and never have
        // to switch one off when its condition stops holding.
        if(AttentionInTimes.activeSelf == true)
        {
            AttentionInTimes.SetActive(false);
        }
        if (AttentOnBuild.activeSelf == true)
        {
            AttentOnBuild.SetActive(false);
        }
        if(AttentOnFire.activeSelf == true)
        {
            AttentOnFire.SetActive(false);
        }
        if(AttentOnCamp.activeSelf == true)
        {
            AttentOnCamp.SetActive(false);
        }
        if (AttentOnWall.activeSelf == true)
        {
            AttentOnWall.SetActive(false);
        }
        if (AttentOnRaft.activeSelf == true)
        {
            AttentOnRaft.SetActive(false);
        }
        // When the daily tasks report their conditions as met, the task button animation plays and
        // the daily marker is shown. The "Apply" animation plays only if the Apply object is
        // active at that moment.
        if (daily.GetComponent<dailyTasks>().Conditions() == true)
        {
            Tasks.GetComponent<Animator>().Play("newTask");
            if (AttentionInTimes.activeSelf == false) { AttentionInTimes.SetActive(true); }
            if (Apply.activeSelf == true)
            {
                Apply.GetComponent<Animator>().Play("Apply");
            }
        }
        // The first rule needs at least 1 wood, no fire built and task1completed still "false". A
        // missing PlayerPrefs key counts as "false". AttentOnBuild is shared by all four rules, so
        // it stays lit if any of them holds.
        if(PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 1 && BuildingsState.GetBuilidngState(BuildingsState.BuildingsTimeParameters.Fire) == false && PlayerPrefs.GetString("task1completed", "false").Equals("false"))
        {
            if (AttentOnBuild.activeSelf == false)
            {
                AttentOnBuild.SetActive(true);
            }
            if (AttentOnFire.activeSelf == false) 
            { 
                AttentOnFire.SetActive(true); 
            }
        }
        // For example, with 35 wood, no hut built, task1completed "true" and task2completed
        // "false", this rule turns on the build and camp markers.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 30 && BuildingsState.GetBuilidngState(BuildingsState.BuildingsTimeParameters.Hut) == false && PlayerPrefs.GetString("task2completed", "false").Equals("false") && PlayerPrefs.GetString("task1completed", "false").Equals("true"))
        {
            if (AttentOnBuild.activeSelf == false)
            {
                AttentOnBuild.SetActive(true);
            }
            if (AttentOnCamp.activeSelf == false)
            {
                AttentOnCamp.SetActive(true);
            }
        }
        // The palisade rule needs 40 wood, 30 food and 30 water, with task2 done and task3 not yet
        // done.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 40 && BuildingsState.GetBuilidngState(BuildingsState.BuildingsTimeParameters.Palisade) == false && PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 30 && PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 30 && PlayerPrefs.GetString("task3completed", "false").Equals("false") && PlayerPrefs.GetString("task2completed", "false").Equals("true"))
        {
            if (AttentOnBuild.activeSelf == false)
            {
                AttentOnBuild.SetActive(true);
            }
            if (AttentOnWall.activeSelf == false)
            {
                AttentOnWall.SetActive(true);
            }
        }
        // The raft rule needs 60 wood, 20 food and 20 water, with task3 done and task4 not yet
        // done.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Wood) >= 60 && BuildingsState.GetBuilidngState(BuildingsState.BuildingsTimeParameters.Raft) == false && PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 20 && PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 20 && PlayerPrefs.GetString("task4completed", "false").Equals("false") && PlayerPrefs.GetString("task3completed", "false").Equals("true"))
        {
            if (AttentOnBuild.activeSelf == false)
            {
                AttentOnBuild.SetActive(true);
            }
            if (AttentOnRaft.activeSelf == false)
            {
                AttentOnRaft.SetActive(true);
            }
        }
    }
}
