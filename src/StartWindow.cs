/*
 * Starts a new game from a window that is shown only when the "loadIsAvailible" flag is 1;
 * otherwise it starts at once. Starting resets the character's dry, hungry, health and energy
 * stats and saves them. It restores a few preference keys and then opens the "Comics" scene.
 */
using System.Collections;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartWindow : MonoBehaviour
{
    #region Variables
    [SerializeField]
    private GameObject Canvas;

    AsyncOperation async;
    #endregion

    public void Appear()
    {
        // With no flag set, nothing needs confirming, so the reset runs without showing the
        // window.
        if (PlayerPrefs.GetInt("loadIsAvailible", 0) == 1)
        {
            this.gameObject.SetActive(true);
        }
        else
            Yes();
    }

    public void Disappear()
    {
        this.gameObject.SetActive(false);
    }
    public void YesBtn()
    {
        Yes();
    }
    
	public  static void Yes()
	{
        PlayerPrefs.SetInt("loadIsAvailible", 1);
        int tempFirstStart = PlayerPrefs.GetInt("firstStart", 0);
        int tempSkipButton = PlayerPrefs.GetInt("skipButtonActive", 0);
        // This is read after the flag was set to 1 above, so it is always 1.
        int tempLoad = PlayerPrefs.GetInt("loadIsAvailible", 0);
        int tempSound = PlayerPrefs.GetInt("sounds", 1);
        int tempFirst = PlayerPrefs.GetInt("MenuControl.FirstLaunchAfterUpdate", 0);
        PersonState.SetDry(95);
        PersonState.SetHungry(95);
        PersonState.SetHealth(98);
        PersonState.SetEnergy(100);
        PersonState.SaveAllState();
        // Writing the saved values back after SaveAllState keeps these keys at the values they had
        // before the reset.
        PlayerPrefs.SetInt("skipButtonActive", tempSkipButton);
        PlayerPrefs.SetInt("loadIsAvailible", tempLoad);
        PlayerPrefs.SetInt("firstStart", tempFirstStart);
        PlayerPrefs.SetInt("sounds", tempSound);
        PlayerPrefs.SetInt("MenuControl.FirstLaunchAfterUpdate", tempFirst);

        SceneManager.LoadScene("Comics");
    }

    #region Battery
    IEnumerator LoadALevel(string levelName)
    {
        // Only the first call creates the loading mask and starts the load; later calls log the
        // event and then wait on the same operation.
        if (async == null)
        {
            GameObject LoadMask = Instantiate(Resources.Load("Load/LoadMask"), Canvas.transform) as GameObject;
            async = SceneManager.LoadSceneAsync(levelName);
        }
        FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
        yield return async;
    }
    #endregion
}
