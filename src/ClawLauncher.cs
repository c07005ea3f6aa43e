/*
 * Slows the game to half speed and, if a Collector object exists, shows its Date component's
 * damage panel.
 */
using UnityEngine;

public class ClawLauncher : MonoBehaviour {
    public GameObject date;

    public void LaunchClaws() {
        Time.timeScale = 0.5f;
        date = GameObject.Find("Collector");
        if (date != null) {
            date.GetComponent<Date>().damagePanel.SetActive(true);
        }
    }
}
