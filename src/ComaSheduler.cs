/*
 * Each frame mirrors the static ComaState onto the UI. It shows Panel only during coma and tints
 * the Timer text green while SpeedUp is set, white otherwise. It also writes the seconds left
 * until ComaLimit as HH:MM:SS.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComaSheduler : MonoBehaviour {

    [SerializeField] private GameObject Panel;
    [SerializeField]
    private GameObject Timer;
    // Update is called once per frame
    void Update () {
		if(ComaState.IsComa)
            Panel.SetActive(true);
        else
            Panel.SetActive(false);
        if (ComaState.SpeedUp == true)
        {            
            if (Timer != null)
                Timer.GetComponent<Text>().color = new Color32(0, 255, 0, 255);
        }
        else
        {
            if (Timer != null)
                Timer.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        }
        // An inactive or missing Timer resets the text to zeros, and a negative remaining time
        // leaves the last shown text in place.
        if (Timer != null && Timer.activeSelf)
        {
            if (ComaState.ComaLimit - ComaState._Timer >= 0)
            {
                // Example: ComaLimit 4000 and _Timer 275 leave 3725 seconds, shown as 01:02:05.
                System.TimeSpan t = System.TimeSpan.FromSeconds(ComaState.ComaLimit - ComaState._Timer);
                string answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
                                t.Hours,
                                t.Minutes,
                                t.Seconds);
                if (Timer != null)
                    Timer.GetComponent<Text>().text = answer;
            }
            
        }
        else
        {
            if (Timer != null)
                Timer.GetComponent<Text>().text = "00:00:00";
        }
	}
}
