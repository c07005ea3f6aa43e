/*
 * Shows a blinking warning panel listing the player's current bad states. In Update, the panel is
 * first shown or hidden by whether any state is listed. Then CheckForAllStates polls PersonState
 * and adds or removes entries: bleeding, poison, and GetDry or GetHungry at or below 10. States
 * holds each condition's Loses value as an int, and StatesStrings holds the matching localized
 * text in step. A coroutine fades the panel and text in and out and moves to the next message each
 * time the alpha reaches zero.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class WarningPrefabShedule : MonoBehaviour
{
    public enum Loses
    {
        Bleeding, Poison, Dry, Hungry, Overflow
    }
    public GameObject Canvas;
    public GameObject DescriptionPrefab;
    private GameObject Description;
    private GameObject DescriptionText;

    public GameObject WarningText;

    public GameObject WarningPanel;

    /// <summary>
    /// Index into StatesStrings of the shown message; it wraps to 0 when it passes the end.
    /// </summary>
    public int CurrentText;
    /// <summary>
    /// Seconds between message changes in ChangeTextForTime.
    /// </summary>
    public float Timer = 1;
    private float _Timer;
    private Color alphed;
    private Image image;
    private Text text;

    /// <summary>
    /// Holds 0–3, matching Loses order, and is used for membership tests so each condition is added
    /// only once.
    /// </summary>
    List<int> States = new List<int>();
    List<string> StatesStrings = new List<string>();

    /// <summary>
    /// Alpha units per second for the fade.
    /// </summary>
    private int speed = 150;

    void Start()
    {
        // Image and text are cached only if the panel has an Image; otherwise the coroutine never
        // fades anything.
        if (WarningPanel.GetComponent<Image>() != null)
        {
            image = WarningPanel.GetComponent<Image>();
            text = WarningText.GetComponent<Text>();
            alphed = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
        }
        StartAnimate();
        SetCurrentText();
    }

    void Update()
    {
        EnableDisableWarning();
        CheckForAllStates();
    }

    void SetCurrentText()
    {
        if (StatesStrings.Count > 0 && WarningText != null)
        {
            // The wrap is needed because the list shrinks when a state clears.
            if (CurrentText >= StatesStrings.Count)
            {
                CurrentText = 0;
            }
            WarningText.GetComponent<Text>().text = StatesStrings[CurrentText];
        }
    }
    #region Animate
    void StartAnimate()
    {
        StartCoroutine(AlphaDown());
    }

    /// <summary>
    /// Runs every 0.01 seconds while the object exists.
    /// </summary>
    IEnumerator AlphaDown()
    {
        while (this.gameObject != null)
        {
            yield return new WaitForSeconds(0.01f);
            if (image != null)
            {
                // PingPong(150 × Time.time, 255) rises from 0 to 255 in 1.7 s and falls back, a
                // 3.4 s cycle. For example, t = 1 gives 150, and t = 2 gives 300, which folds to
                // 210. The byte cast truncates.
                float calc = speed * Time.time; // current time in seconds * desired changes over second
                float max = 255; // maximum value 
                image.color = new Color32(255, 255, 255, (byte)Mathf.PingPong(calc, max));
                text.color = new Color32(255, 255, 255, (byte)Mathf.PingPong(calc, max));
                // Colors are forced to white, so the panel's original RGB is replaced. At the
                // fully faded point, the next message is swapped in while it is invisible.
                if (image.color.a <= 0)
                {
                    CurrentText++;
                    if (CurrentText >= StatesStrings.Count)
                    {
                        CurrentText = 0;
                    }
                    SetCurrentText();
                }
            }
        }
    }
    #endregion

    void CheckForState(Loses type)
    {
        switch (type)
        {
            case (Loses.Bleeding):
                {
                    if (PersonState.GetBleeding())
                    {
                        if (!States.Contains(0))
                        {
                            // Add and remove keep both lists paired. Removal matches the localized
                            // text, so it must equal the text added earlier.
                            States.Add(0);
                            StatesStrings.Add(Localizator.GetTextValue("WarningPrefab.Bleeding"));
                            Debug.Log(StatesStrings.Count);
                            if (StatesStrings.Count>0)
                            {
                                Debug.Log(StatesStrings[0]);
                            }
                        }

                    }
                    else
                    {
                        if (States.Contains(0))
                        {
                            States.Remove(0);
                            StatesStrings.Remove(Localizator.GetTextValue("WarningPrefab.Bleeding"));
                        }
                    }
                    break;
                }
            case (Loses.Poison):
                {
                    if (PersonState.GetPoison())
                    {
                        if (!States.Contains(1))
                        {
                            States.Add(1);
                            StatesStrings.Add(Localizator.GetTextValue("WarningPrefab.Poison"));
                        }
                    }
                    else
                    {
                        if (States.Contains(1))
                        {
                            States.Remove(1);
                            StatesStrings.Remove(Localizator.GetTextValue("WarningPrefab.Poison"));
                        }
                    }
                    break;
                }
            case (Loses.Dry):
                {
                    // The threshold is inclusive: 10 shows the warning, 11 clears it. The hunger
                    // check below works the same way.
                    if (PersonState.GetDry()<=10)
                    {                        if (!States.Contains(2))
                        {
                                InstantiateDescript(Loses.Dry);
                            States.Add(2);
                            StatesStrings.Add(Localizator.GetTextValue("WarningPrefab.Dry"));
                        }
                    }
                    else
                    {
                        if (States.Contains(2))
                        {
                            States.Remove(2);
                            StatesStrings.Remove(Localizator.GetTextValue("WarningPrefab.Dry"));
                        }
                    }
                    break;
                }
            case (Loses.Hungry):
                {
                    if (PersonState.GetHungry() <= 10)
                    {
                        if (!States.Contains(3))
                        {
                                InstantiateDescript(Loses.Hungry);
                            States.Add(3);
                            StatesStrings.Add(Localizator.GetTextValue("WarningPrefab.Hungry"));
                        }                    }
                    else
                    {
                        if (States.Contains(3))
                        {
                            States.Remove(3);
                            StatesStrings.Remove(Localizator.GetTextValue("WarningPrefab.Hungry"));
                        }
                    }
                    break;
                }
            // Overflow has no check here, and CheckForAllStates does not pass it.
            case (Loses.Overflow):
                {
                    break;
                }

        }
    }
    void InstantiateDescript(Loses state)
    {
        if (PlayerPrefs.GetInt(state.ToString()+".FirstTimeActivated",0)==0)
        {
        }
    }
    /// <summary>
    /// Resets the keys that InstantiateDescript reads, each made from a Loses name plus
    /// ".FirstTimeActivated". The loop runs once per name in PersonResources.AvailibleResources and
    /// casts each index to Loses.
    /// </summary>
    static public void ClearAllDesript()
    {
        for (int i = 0; i < Enum.GetNames(typeof(PersonResources.AvailibleResources)).Length; i++)
        {
            PlayerPrefs.SetInt(((Loses)i).ToString() + ".FirstTimeActivated", 0);
        }
    }
    void EnableDisableWarning()
    {
        // Update calls this before CheckForAllStates, so the panel reflects the previous frame's
        // list.
        if (States.Count>0)
        {
            WarningText.SetActive(true);
            WarningPanel.SetActive(true);
            SetCurrentText();
        }
        else
        {
            WarningText.SetActive(false);
            WarningPanel.SetActive(false);
        }
    }
    /// <summary>
    /// Adds frame time and advances the message each time Timer seconds pass; with Timer = 1, that
    /// is once per second.
    /// </summary>
    void ChangeTextForTime()
    {
        _Timer += Time.deltaTime;
        if (_Timer>=Timer)
        {
            _Timer = 0;
            CurrentText++;
            if (CurrentText>= StatesStrings.Count)
            {
                CurrentText = 0;
            }
        }
        SetCurrentText();
    }

    /// <summary>
    /// The order of these calls sets the order in which conditions first found together are listed.
    /// </summary>
    void CheckForAllStates()
    {
        CheckForState(Loses.Bleeding);
        CheckForState(Loses.Poison);
        CheckForState(Loses.Dry);
        CheckForState(Loses.Hungry);
    }
}
