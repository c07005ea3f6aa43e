/*
 * Lets the player finish a building's timer early by paying crystals, with a guided first use.
 * TypeOfBuild indexes both Сost and BuildingsState.BuildTimes, and Update recomputes the shared
 * static CurrentCost every frame for ForceForCrystals to charge. PlayerPrefs flags mark the first
 * opening of the window and the first free speed-up.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class ForceBuildingWindow : MonoBehaviour {
    public static int[] Сost = new[] { 10, 20, 30, 40 };

    public GameObject unity;
    public int TypeOfBuild;
    public GameObject btnAd;
    public GameObject btnCrystals;
    public GameObject btnClose;
    public GameObject Store;
    public static int CurrentCost;

    /// <summary>
    /// On the first opening the ad and close buttons are disabled and the crystals button plays its
    /// scale animation, steering the player to it.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefs.GetInt("FirstTimeStartBuildingForce", 0) == 0)
        {
            btnAd.GetComponent<Button>().interactable = false;
            btnClose.GetComponent<Button>().interactable = false;
            btnCrystals.GetComponent<Animator>().Play("ScaleCrystals");
            PlayerPrefs.SetInt("FirstTimeStartBuildingForce", 1);
        }
        else
        {
            btnAd.GetComponent<Button>().interactable = true;
            btnClose.GetComponent<Button>().interactable = true;
        }
    }

    public void SetTypeOfBuild(int TypeOfBuild)
    {
        this.TypeOfBuild = TypeOfBuild;
    }

    void Update()
    {
        // For example, Сost 10, a BuildTimes entry of 100 and GetBuilidngCurrentTime 40 give
        // 10*60/100 + 1 = 7.
        CurrentCost = (int)Mathf.Floor(Сost[TypeOfBuild] * (BuildingsState.BuildTimes[TypeOfBuild] - BuildingsState.GetBuilidngCurrentTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild)) / BuildingsState.BuildTimes[TypeOfBuild] + 1);
    }
    public void ForceForCrystals()
    {
        // The first use is free, adds 300 time and sets the camp tutorial key to 2.
        if (PlayerPrefs.GetInt("FirstTimeForceBuild", 0) == 0)
        {
            btnCrystals.GetComponent<Animator>().Play("idle");
            PlayerPrefs.SetInt("AdditionalTutorCampUpdate1.5", 2);
            PlayerPrefs.SetInt("FirstTimeForceBuild", 1);
            BuildingsState.AddTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild, 300);
            return;
        }

        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) >= CurrentCost)
        {
            PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, CurrentCost);
            // A paid use adds the whole BuildTimes entry; without enough crystals the store opens
            // if one is assigned.
            BuildingsState.AddTime((BuildingsState.BuildingsTimeParameters)TypeOfBuild, BuildingsState.BuildTimes[TypeOfBuild]);
        }
        else if (Store != null)
        {
            Store.SetActive(true);
        }
    }
    public void ForceForUnityAds()
    {
        UnityAds.TypeOfBuild = TypeOfBuild;
        UnityAds.ShowAd(3);
    }
}
