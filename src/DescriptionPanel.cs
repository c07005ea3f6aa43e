/*
 * Drives the level-screen popup that starts a play session. Its buttons either close the panel and
 * reverse the location list zoom, or spend energy, store the location name and load a scene. The
 * scene is chosen by the tutorial step, the saved difficulty or the LoadByMark flag. Each load
 * goes through LoadALevel, which covers the Canvas with a loading mask before waiting on an
 * asynchronous load. Other methods open or hide the panel, log analytics and play tutorial icon
 * animations keyed to a saved tutorial stage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase.Analytics;

/// <summary>
/// Всплывающее окно на экране уровней
/// </summary>
public class DescriptionPanel : MonoBehaviour
{
    /// <summary>
    /// When true, PlayPanel skips the tutorial and difficulty paths and acts only if Scene is
    /// LeafEvent; any other Scene value makes the button do nothing.
    /// </summary>
    public bool LoadByMark;
    public string Scene = string.Empty;
    /// <summary>
    /// Energy taken by PersonState.DecEnergy on every scene-loading branch of PlayPanel.
    /// </summary>
    public int decreaser = 5;
    public GameObject locationsList;
    public GameObject viewPort;
    public GameObject waterIcon;
    public GameObject foodIcon;
    public GameObject energP;
    public GameObject energyIcon;
    public GameObject energyText;
    public GameObject tutorHand;
    AsyncOperation async;

    /// <summary>
    /// Кнопка закрытия окна
    /// </summary>
    public void ClosePanel()
    {
        ADS.countADS++;

        GetComponent<Animator>().Play("panelDisappear");

        if (locationsList != null)
        {
            // The reverse clip name ends with animationIndex, so index 2 plays
            // ViewPortTransitionReverse2. The index has to be read here, before the next line
            // resets it to 0. viewPort must be assigned whenever locationsList is.
            viewPort.GetComponent<Animator>().Play("ViewPortTransitionReverse" + locationsList.GetComponent<LocationsList>().animationIndex);
            locationsList.GetComponent<LocationsList>().animationIndex = 0;
            locationsList.GetComponent<LocationsList>().zoom = false;
            locationsList.GetComponent<LocationsList>().stopper = false;
        }

        FirebaseAnalytics.LogEvent("Окно описания", "Закрытие", "Игровые экраны");   
    }

    /// <summary>
    /// Кнопка игры
    /// </summary>
    public void PlayPanel()
    {
        if (!LoadByMark)
        {
            // At tutorial step 4 the Tutorial-tagged object, if present, is told the step is done,
            // and the tutorial scene loads instead of a normal level.
            if (TutorialConstructor.Step == 4)
            {
                GameObject ww = GameObject.Find("WorldControl");
                if (GameObject.FindGameObjectWithTag("Tutorial") != null)
                    GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialConstructor>().ActionComplited(4);
                PersonState.DecEnergy(decreaser);
                PlayerPrefs.SetString("location_name", Localizator.GetTextValue("forest"));
                StartCoroutine(LoadALevel("TutorialScene"));
            }
            else
            {
                GameObject ww = GameObject.Find("WorldControl");
                PersonState.DecEnergy(decreaser);
                PlayerPrefs.SetString("location_name", Localizator.GetTextValue("forest"));

                // An unset difficulty counts as Easy, and Medium and Hard load their own scenes.
                // Any other stored value loads nothing, although the energy is already taken and
                // the entry event is still logged.
                if (PlayerPrefs.GetString("difficult", "Easy").Equals("Easy"))
                {
                    StartCoroutine(LoadALevel("PlayScene"));
                }
                if (PlayerPrefs.GetString("difficult", "Easy").Equals("Medium"))
                {
                    StartCoroutine(LoadALevel("TestSceneOrange"));
                }
                if (PlayerPrefs.GetString("difficult", "Easy").Equals("Hard"))
                {
                    StartCoroutine(LoadALevel("TestSceneRed"));
                }
                FirebaseAnalytics.LogEvent("Окно описания", "Вход в локацию " + PlayerPrefs.GetString("location_name", "none"), "Игровые экраны");
            }
        }
        else if (Scene.Equals("LeafEvent"))
        {
            PersonState.DecEnergy(decreaser);
            PlayerPrefs.SetString("location_name", Localizator.GetTextValue("forest"));
            StartCoroutine(LoadALevel("LeafEvent"));
        }
    }

    public void Location()
    {
        FirebaseAnalytics.LogEvent("Окно описания", "Открыто", "Игровые экраны");

        gameObject.SetActive(true);
    }
    public void Inactive()
    {
        FirebaseAnalytics.LogEvent("Окно описания", "Закрытие", "Игровые экраны");

        gameObject.SetActive(false);
    }

    public void Playicons()
    {

        // Stage 6 is advanced to 7 after the food and water icons animate, so that pair plays
        // once; stage 2 is not advanced, so the energy animation replays on every call.
        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 6)
        {
            foodIcon.GetComponent<Animator>().Play("panelIcon");
            waterIcon.GetComponent<Animator>().Play("panelIcon");
            PlayerPrefs.SetInt("tutorialWorld", 7);

        }

        if (PlayerPrefs.GetInt("tutorialWorld", 0) == 2)
        {
            energP.GetComponent<Animator>().Play("energ");
        }
    }

    public void AppearIcon()
    {
        tutorHand.SetActive(true);
    }



    IEnumerator LoadALevel(string levelName)
    {
        GameObject loadScreen = Instantiate(Resources.Load("Load/LoadMask"), Vector3.zero, Quaternion.identity) as GameObject;
        loadScreen.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // Requesting an index at least as large as the Canvas child count moves the mask to the
        // end of the sibling list, where it draws above the other UI.
        loadScreen.transform.SetSiblingIndex(loadScreen.transform.GetSiblingIndex() + GameObject.Find("Canvas").transform.childCount);
        async = SceneManager.LoadSceneAsync(levelName);

        // Logged right after the load starts, so the active scene name is still that of the scene
        // being left.
        FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);

        yield return async;
    }
}
