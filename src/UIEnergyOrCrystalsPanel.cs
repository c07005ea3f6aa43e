/*
 * Base for panels that offer an effect either for crystals or through an ad. Start enables the
 * crystals button only when the player holds at least CrystalsCost crystals. Crystals charges that
 * cost, runs the subclass's PostAction and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIEnergyOrCrystalsPanel : MonoBehaviour{
    [SerializeField]
    private GameObject CrystalsButton;

    public bool CalledOnce = false;
    public int CrystalsCost = 10;

    void Start()
    {
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) < CrystalsCost)
        {
            CrystalsButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            CrystalsButton.GetComponent<Button>().interactable = true;
        }
    }

    public void Ads(int i)
    {
        // The panel is hidden before the ad is requested.
        gameObject.SetActive(false);
        UnityAds.ShowAd(i);
    }

    public void Crystals()
    {
        // The balance is checked again here because it may have changed since Start set the button
        // state.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) >= CrystalsCost)
        {
            PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, CrystalsCost);
            PostAction();
        }

        // Runs even when the check fails, so pressing the button hides the panel.
        gameObject.SetActive(false);
    }

    public abstract void PostAction();
}
