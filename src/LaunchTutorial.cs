/*
 * Watches every frame for three tutorial moments and, when one is ready, sets its flag in
 * PlayerPrefs and reloads the active scene. Each check needs its object to be assigned and
 * inactive, the current mission name to match, the player's resources to reach set amounts, and
 * its flag to still be 0. The flag is set before the reload, so the same moment does not trigger a
 * second reload.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchTutorial : MonoBehaviour {
    #region Переменные

    [SerializeField]
    private CampManager CampManager;
    [SerializeField]
    private GameObject Stone;
    [SerializeField]
    private GameObject Bonfire;
    [SerializeField]
    private GameObject Equip;

    #endregion

    public void Update() {
        // For example, the stone case needs at least 5 each of PieceOfMetal, Branches and Rope;
        // with only 4 Rope it does nothing this frame and is checked again next frame.
        if (Stone != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.7") && PersonResources.GetResource(PersonResources.AvailibleResources.PieceOfMetal) >= 5 && PersonResources.GetResource(PersonResources.AvailibleResources.Branches) >= 5 && PersonResources.GetResource(PersonResources.AvailibleResources.Rope) >= 5 && !Stone.activeSelf && PlayerPrefs.GetInt("Stone.AlredyLaunched", 0) == 0) {
            PlayerPrefs.SetInt("Stone.AlredyLaunched", 1);
            // Loading the active scene by its own name restarts that same scene.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Bonfire != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.13") && PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 3 && PersonResources.GetResource(PersonResources.AvailibleResources.Branches) >= 2 && PersonResources.GetResource(PersonResources.AvailibleResources.Fruits) >= 1 && !Bonfire.activeSelf && PlayerPrefs.GetInt("Bonfire.AlredyLaunched", 0) == 0) {
            PlayerPrefs.SetInt("Bonfire.AlredyLaunched", 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Equip != null && Tasks.CurrentMissionsList[Tasks.CurrentMission].Name.Equals("Tasks.Name.16") && PersonResources.GetResource(PersonResources.AvailibleResources.Lance) >= 1 && !Equip.activeSelf && PlayerPrefs.GetInt("Equip.AlredyLaunched", 0) == 0) {
            PlayerPrefs.SetInt("Equip.AlredyLaunched", 1);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
