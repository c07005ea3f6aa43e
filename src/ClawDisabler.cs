/*
 * Restores normal game speed and hides the claw panel when called.
 */
using UnityEngine;

public class ClawDisabler : MonoBehaviour {
    public GameObject clawPanel;

    public void DisClaws() {
        Time.timeScale = 1f;
        clawPanel.SetActive(false);
    }
}
