/*
 * Shows, hides or submits this panel by toggling its own GameObject, logging each action to
 * Firebase Analytics and saving submitted text to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class CommitPanel : MonoBehaviour {
    public GameObject inputField;

    public void Appear() {
        FirebaseAnalytics.LogEvent("Окно отправки", "Появление", "Появление");
        gameObject.SetActive(true);
    }

    public void Disappear() {
        FirebaseAnalytics.LogEvent("Окно отправки", "Закрыто", "Закрыто");
        gameObject.SetActive(false);
    }

    public void Commit() {
        FirebaseAnalytics.LogEvent("Окно отправки", "Отправка", "Отправка");
        // This overwrites any earlier "rate" value, and inputField must carry a Text component or
        // this line throws.
        PlayerPrefs.SetString("rate", inputField.GetComponent<Text>().text);
        gameObject.SetActive(false);
    }
}
