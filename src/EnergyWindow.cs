/*
 * Manages the popup shown when the player runs out of energy, which offers an ad, a crystal
 * purchase or closing. OnEnable hides the window during the early tutorial, so windowAppear logs
 * its open event only when the activation actually stuck.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Firebase.Analytics;

/// <summary>
/// Всплывающее окно, когда у игрока закончилась энергия
/// </summary>
public class EnergyWindow : MonoBehaviour
{
    public GameObject world;
    public GameObject unity;
    public GameObject adsBtn;
    public GameObject Store;

    private void OnEnable()
    {
        // Runs on every activation: before tutorial step 20 the window deactivates itself at once.
        if (TutorialConstructor.Step < 20)
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // The WorldControl lookup repeats each frame only while the field is still null.
        if (world == null)
        {
            world = GameObject.Find("WorldControl");
        }
    }

    /// <summary>
    /// Вызов всплывающего окна
    /// </summary>
    public void windowAppear()
    {
        gameObject.SetActive(true);
        if (gameObject.activeSelf)
            FirebaseAnalytics.LogEvent("Окно энергии", "Открыто", "Игровые экраны");
    }

    /// <summary>
    /// Закрытие всплывающего окна
    /// </summary>
    public void windowClose()
    {
        FirebaseAnalytics.LogEvent("Окно энергии", "Закрыто", "Игровые экраны");
        // Closing through windowClose or Ok counts toward ADS.countADS; hiding through Ads or
        // Crystals does not.
        ADS.countADS++;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Кнопка выхода из меню
    /// </summary>
    public void Ok()
    {
        FirebaseAnalytics.LogEvent("Окно энергии", "Закрыто", "Игровые экраны");
        ADS.countADS++;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Кнопка просмотра рекламы
    /// </summary>
    public void Ads()
    {
        gameObject.SetActive(false);
        UnityAds.ShowAd(2);
    }

    /// <summary>
    /// Кнопка восстановления енергии кристаллами
    /// </summary>
    public void Crystals()
    {
        // Needs at least 10 crystals and energy below MaxEnergy, then charges 10 crystals and adds
        // a quarter of MaxEnergy. With enough crystals but full energy nothing happens; with too
        // few, the Store object opens if it is assigned.
        if (PersonResources.GetResource(PersonResources.AvailibleResources.Crystals) >= 10)
        {
            if (PersonState.GetEnergy() < PersonState.MaxEnergy)
            {
                gameObject.SetActive(false);
                PersonResources.DecResource(PersonResources.AvailibleResources.Crystals, 10);
                PersonState.AddEnergy(PersonState.MaxEnergy / 4);
                FirebaseAnalytics.LogEvent("Параметры игрока", "Чем игрок восстанавливает выносливость", "Энергетик ");
                FirebaseAnalytics.LogEvent("Кристаллы", "Покупки", "Увеличение энергии");
            }
        }
        else if (Store != null)
        {
            Store.SetActive(true);
        }
    }

    public bool CheckInternetConnection()
    {
        // Only NotReachable returns false; carrier data and local network both count as connected.
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            default:
                return false;
        }
    }
}
