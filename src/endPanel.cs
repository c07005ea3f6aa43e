/*
 * Counts down after the player's health reaches zero outside a transit, then loads the Camp scene
 * asynchronously. LoadTimer arms the countdown, and Update starts it only while energy is at least
 * 20. LoadALevel starts at most one load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class endPanel : MonoBehaviour
{
    public float timer = 6;
    public GameObject TimerText;
    public GameObject TimerPic;
    public GameObject Date;
    public GameObject Panel;
    public bool timerCount = false;
    /// <summary>
    /// LoadTimer sets this flag, and Update starts the countdown on the first frame with enough
    /// energy.
    /// </summary>
    private bool oneTime = false;
    private object async = null;

    public void endAnimation()
    {
        gameObject.transform.SetSiblingIndex(gameObject.transform.GetSiblingIndex() + 10);
    }

    public void StartAnim()
    {
    }

    public void StartCounting()
    {
        Date.GetComponent<Date>().indicateStart = true;
    }

    public void LoadTimer()
    {
        if (PersonState.GetHealth() <= 0 && Date.GetComponent<Date>().transit == false)
        {
            TimerText.SetActive(true);
            TimerPic.SetActive(true);
            oneTime = true;
        }
        else
        {
            TimerText.SetActive(false);
            TimerPic.SetActive(false);
        }
    }

    void Update()
    {
        if (PersonState.GetEnergy() < 20)
        {
            timerCount = false;
            // Energy below 20 cancels the countdown and resets it to the full 6 seconds.
            timer = 6;
            TimerText.SetActive(false);
            TimerPic.SetActive(false);
        }
        else if (oneTime)
        {
            timerCount = true;
            TimerText.SetActive(true);
            TimerPic.SetActive(true);
            oneTime = false;
        }

        if (timerCount)
        {
            // The cast truncates, so 5.7 seconds left shows as 5.
            TimerText.GetComponent<Text>().text = ((int)timer).ToString();
            if (timer > 0)
            {
                timer -= Time.deltaTime;
            }
            else
            {
                StartCoroutine(LoadALevel("Camp"));
                timerCount = false;
                timer = 6;
            }
        }
    }

    IEnumerator LoadALevel(string levelName)
    {
        if (async == null)
        {
            // Once a load has started, async stays non-null, so later calls only yield on that
            // load and add no second mask.
            Instantiate(Resources.Load("Load/LoadMask"), GameObject.Find("Canvas").transform);

            async = SceneManager.LoadSceneAsync(levelName);
        }
        yield return async;
    }
}
