/*
 * Shows this object as a tutorial when Apppear is called during mission "Tasks.Name.4"; Ok hides
 * it and stores a PlayerPrefs flag so it is not shown again.
 */
using UnityEngine;

public class TutorialNewLocations : MonoBehaviour
{
    public void Apppear()
    {
        if(PlayerPrefs.GetInt("Tutorial.Airplane.NewLocations", 0) == 0 && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.4"))
        {
            gameObject.SetActive(true);
        }
    }

    public void Ok()
    {
        if(PlayerPrefs.GetInt("Tutorial.Airplane.NewLocations", 0) == 0)
        {
            gameObject.SetActive(false);
            PlayerPrefs.SetInt("Tutorial.Airplane.NewLocations", 1);
        }
    }
}
