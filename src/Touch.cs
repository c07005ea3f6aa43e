/*
 * Drives a tap-through comic: a coroutine waits one second, shows the first panel and only then
 * accepts input; each tap plays the next panel's appear animation, and tapping past the last panel
 * or skipping starts an async load of Home behind a loading mask. Back paths load Start
 * synchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using UnityEngine.SceneManagement;
using System.Collections;

public class Touch : MonoBehaviour {
    public int currentFrame;
    public bool interactible;
    public GameObject Canvas;
    public GameObject[] Shadows;
    private AsyncOperation async;
    private bool oneTimeTransit = false;

    private void Start() {
        StartCoroutine(Launch());
        // Scales the UI against a 1280-pixel reference height, so a 640-pixel-high screen gives
        // 0.5.
        Canvas.GetComponent<CanvasScaler>().scaleFactor = 1f * (Screen.height / 1280f);
    }

    public void Down() {
        if (interactible == true) {
            currentFrame++;
            // With 3 panels, the tap that raises currentFrame to 3 finishes the comic instead of
            // indexing past the array.
            if (currentFrame > Shadows.Length - 1) {
                Skip1();
            } else {
                Shadows[currentFrame].GetComponent<Animator>().Play("appear");
            }
        }
    }

    public IEnumerator Launch() {
        yield return new WaitForSeconds(1f);
        Shadows[currentFrame].GetComponent<Animator>().Play("appear");
        interactible = true;
    }

    public void SkipComics() {
        FirebaseAnalytics.LogEvent("Комикс", "Клик", "Кнопка пропустить");
        if (interactible == true) {
            StartCoroutine(LoadALevel("Home"));
        }
    }

    public void Skip1() {
        FirebaseAnalytics.LogEvent("Комикс", "Клик", "Закночить просмотр");
        if (interactible == true) {
        	StartCoroutine(LoadALevel("Home"));
        }
    }

    public void Back() {
        SceneManager.LoadScene("Start");
        FirebaseAnalytics.LogEvent("Кнопка назад", "Клик", "Комикс");
    }

    void LateUpdate() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (SceneManager.GetActiveScene().name.Equals("Comics")) {
                FirebaseAnalytics.LogEvent("Кнопка назад (Аппаратная)", "Клик", "Комикс");
                SceneManager.LoadScene("Start");
            }
        }
    }

    IEnumerator LoadALevel(string levelName) {
        // The null check keeps repeated skips from spawning a second mask or load; later calls
        // only log and wait on the same operation.
        if (async == null) {
        	Instantiate(Resources.Load("Load/LoadMask"), Canvas.transform);
        	async = SceneManager.LoadSceneAsync(levelName);
        }
        FirebaseAnalytics.LogEvent("Переход между экранами", "Переход", SceneManager.GetActiveScene().name + "_" + ADS.currentScene);
    	yield return async;
    }
}
