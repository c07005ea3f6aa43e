/*
 * Drives one UI bar chosen by CurrentBar. Each frame CurrentBarEnterInfo reads the matching player
 * stat or resource, and UpdateState writes the number into the Count text and eases the bar's fill
 * toward value divided by maximum, so the bar animates instead of jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarSheduler : MonoBehaviour
{
    public GameObject Bar;
    public GameObject Count;
    public int CurrentBar;

    void Update()
    {

        CurrentBarEnterInfo(CurrentBar);
    }
    /// <summary>
    /// Moves fillAmount toward Value / MaxValue by at most 2 per second and stops at the target;
    /// for example fill 0.9, target 0.5 and deltaTime 0.1 give 0.7, then 0.5 on the next frame.
    /// With HaveMaximumValue false only the text changes and MaxValue is not used.
    /// </summary>
    void UpdateState(int Value, int MaxValue, bool HaveMaximumValue = true)
    {
        if (Count != null) { Count.GetComponent<Text>().text = Value.ToString(); }
        if (HaveMaximumValue)
        {
            if (Bar.GetComponent<Image>().fillAmount > ((float)Value / (float)MaxValue))
            {
                float value = Bar.GetComponent<Image>().fillAmount;
                value = Mathf.Max(value - (Time.deltaTime * 2), (float)Value / (float)MaxValue);
                Bar.GetComponent<Image>().fillAmount = value;
            }
            if (Bar.GetComponent<Image>().fillAmount < ((float)Value / (float)MaxValue))
            {
                float value = Bar.GetComponent<Image>().fillAmount;
                value = Mathf.Min(value + (Time.deltaTime * 2), (float)Value / (float)MaxValue);
                Bar.GetComponent<Image>().fillAmount = value;
            }
        }
    }



    public enum BarAvailible
    {
        Health, Energy, Food, Water, Crystals
    }


    public void CurrentBarEnterInfo(int index)
    {
        // Indexes at or past the five enum names do nothing. Health and Energy add their boosts,
        // so the shown value can be above the maximum.
        if (index < System.Enum.GetNames(typeof(BarAvailible)).Length)
        {
            switch ((BarAvailible)index)
            {
                case BarAvailible.Health:
                    UpdateState(PersonState.GetHealth() + PersonState.HealthBoost, PersonState.MaxHealth);
                    break;
                case BarAvailible.Energy:
                    UpdateState(PersonState.GetEnergy() + PersonState.EnergyBoost, PersonState.MaxEnergy);
                    break;
                case BarAvailible.Food:
                    UpdateState(PersonState.GetHungry(), PersonState.MaxHungry);
                    break;
                case BarAvailible.Water:
                    UpdateState(PersonState.GetDry(), PersonState.MaxDry);
                    break;
                case BarAvailible.Crystals:
                    // Crystals has no maximum, so false is passed and only the count is drawn.
                    UpdateState(PersonResources.GetResource(PersonResources.AvailibleResources.Crystals), default(int), false);
                    break;
            }
        }
    }
}
