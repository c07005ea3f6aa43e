/*
 * Panel with two actions: show ad 4, or spend EnergyCost energy to extract every backpack resource
 * and load the Home scene. Update polls energy each frame to toggle the energy button.
 * EnergyPointer opens the energy panel only when energy is below the cost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISaveConditionPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject UIConditions;

    [SerializeField]
    private GameObject UIBackpack;

    [SerializeField]
    private GameObject EnergyPanel;

    [SerializeField]
    private Button BtnEnergy;

    public int EnergyCost = 25;

    public void OnEnable()
    {

    }
    public void OnDisable()
    {

    }

    public void Ads()
    {
        UnityAds.ShowAd(4);
    }
    private void Update()
    {
        if (PersonState.GetEnergy() >= EnergyCost)
        {
            // Interactable is written only when it differs from the wanted state, and a missing
            // button is skipped.
            if (BtnEnergy != null)
                if (!BtnEnergy.interactable)
                    BtnEnergy.interactable = true;
        }
        else if (BtnEnergy != null)
                if (BtnEnergy.interactable)
                    BtnEnergy.interactable = false;
    }

    public void Energy()
    {
        // Energy is checked again because the button state can lag a frame behind.
        if (PersonState.GetEnergy() >= EnergyCost)
        {
            // Energy is deducted before the backpack is emptied and the scene changes.
            PersonState.DecEnergy(EnergyCost);
            UIBackpack.GetComponent<UIBackPack>().ExtractAllResources();
            SceneManager.LoadScene("Home");
        }
    }

    public void EnergyPointer()
    {
        if (PersonState.GetEnergy() < EnergyCost)
        {
            EnergyPanel.SetActive(true);
        }
    }
}
