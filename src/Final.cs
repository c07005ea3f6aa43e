/*
 * Re-enables the MusicObject component on the scene object of that name and destroys the object
 * named Credits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Финальный скрипт
/// </summary>
public class Final : MonoBehaviour {

    public Final() {}

    public void StartscreenTransition() {
        GameObject g = GameObject.Find("MusicObject");
        g.GetComponent<MusicObject>().enabled = true;
        Destroy(GameObject.Find("Credits"));
    }




}
