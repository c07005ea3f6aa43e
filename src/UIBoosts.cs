/*
 * Shows one boost slot in battle; its index picks the boost type through
 * BoostsKeeper.FieldIndexToBoost. A coroutine polls the static BoostsStore every 0.1 seconds. When
 * that type is held, the slot shows the stored count, the Active or Inactive background and a
 * full-opacity icon. Otherwise it shows 0, the Inactive background and an icon at alpha 50.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIBoosts : MonoBehaviour
{

    [SerializeField] private GameObject BoostBackground;
    [SerializeField] private GameObject BoostAmount;
    [SerializeField] private GameObject BoostImage;
    [SerializeField] private Sprite Active;
    [SerializeField] private Sprite Inactive;
    /// <summary>
    /// 0 is Lance, 1 is Torch and 2 is Axe, as mapped by FieldIndexToBoost.
    /// </summary>
    public int index = 0;

    private bool ElementFound;

    // Use this for initialization
    private void Start()
    {
        Debug.Log("UI boosts started");
        StartCoroutine(BoostState());
    }

    public void SetBackground(Sprite sprt)
    {
        gameObject.GetComponent<Image>().sprite = sprt;
    }

    public void SetBoostImage(Sprite sprt)
    {
        BoostImage.GetComponent<Image>().sprite = sprt;
    }

    public void SetText(string str)
    {
        BoostAmount.GetComponent<Text>().text = str;
    }

    private IEnumerator BoostState()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            // Reset on each pass, so a boost removed since the last pass dims the slot.
            ElementFound = false;
            if (BoostsKeeper.BoostsStore != null)
            {
                if (BoostsKeeper.BoostsStore.Count > 0)
                {
                    foreach (BoostsKeeper.Boosts boost in BoostsKeeper.BoostsStore)
                    {
                        if (boost.Type == BoostsKeeper.FieldIndexToBoost(index))
                        {
                            SetText(boost.Count.ToString());
                            if (boost.Active)
                            {
                                SetBackground(Active);
                            }
                            else
                            {
                                SetBackground(Inactive);
                            }
                            ElementFound = true;
                        }
                    }
                }
                else
                {
                    BoostImage.GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                    SetBackground(Inactive);
                    SetText("0");
                }
                // Also covers an empty store, since no element can be found there. The empty-store
                // branch above only applies the same dim state earlier.
                if (ElementFound == false)
                {
                    BoostImage.GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                    SetBackground(Inactive);
                    SetText("0");
                }
                else
                {
                    BoostImage.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else
            {
                BoostImage.GetComponent<Image>().color = new Color32(255, 255, 255, 50);
                SetBackground(Inactive);
                SetText("0");
            }

        }
    }
}
