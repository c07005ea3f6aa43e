/*
 * Moves this canvas back one place among its siblings at start, and from the tutorial scene loads
 * Camp behind a loading mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class animateResource : MonoBehaviour {
    object async;

    void Start() {
        gameObject.transform.SetSiblingIndex(gameObject.transform.GetSiblingIndex() - 1);
        // overrideSorting lets this nested Canvas use its own sort order instead of inheriting its
        // parent's.
        gameObject.GetComponent<Canvas>().overrideSorting = true;
    }

    public void shiftTilePosition() {
    }

    public void TransitLevel() {
        // Only TutorialScene triggers a transition; in any other scene this does nothing.
        if (SceneManager.GetActiveScene().name.Equals("TutorialScene")) {
            StartCoroutine(LoadALevel("Camp"));
        }
    }

    IEnumerator LoadALevel(string levelName) {
        GameObject loadScreen = Instantiate(Resources.Load("Load/LoadMask"), Vector3.zero, Quaternion.identity) as GameObject;
        loadScreen.transform.SetParent(GameObject.Find("Canvas").transform, false);
        // Pushing the index past the child count places the mask last, so it draws over the rest
        // of the Canvas.
        loadScreen.transform.SetSiblingIndex(loadScreen.transform.GetSiblingIndex() + GameObject.Find("Canvas").transform.childCount);
        async = SceneManager.LoadSceneAsync(levelName);
        yield return async;
    }
}
