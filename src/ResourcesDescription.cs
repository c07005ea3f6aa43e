/*
 * Pauses game time while this object is enabled and sets normal speed again when it is disabled or
 * destroyed.
 */
using UnityEngine;

public class ResourcesDescription : MonoBehaviour {
    private void OnEnable() {
        Time.timeScale = 0;
    }

    private void OnDisable() {
        Time.timeScale = 1;
    }

    private void OnDestroy() {
        Time.timeScale = 1;
    }
}
