/*
 * Handles one tappable reward case of the beach event. The static IsSomeOpen and Collected are
 * shared by every case. They are saved to PlayerPrefs along with each case's own open flag, so
 * opened cases stay open across visits until an available event resets them in Start. A tap opens
 * this case when none is open, fills in EventScript's reward text and collect button, and disables
 * all case colliders until EventScript re-enables them. A tap on a second, unopened case shows the
 * offer window instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TouchCase : MonoBehaviour
{
    /// <summary>
    /// Becomes true once any case is opened; EventScript clears it before an extra open.
    /// </summary>
    public static bool IsSomeOpen;

    /// <summary>
    /// Counts opens; OnMouseUp ignores every tap once it reaches 3.
    /// </summary>
    public static int Collected;
    
    public bool IsOpenThis;

    public GameObject EventController;
    public GameObject Shine;
    public GameObject Reward;
    public int IndexCase;
    public Sprite Opened;
    public Sprite Locked;

    public GameObject FictiveObject;
    public EventScript.AvailibleRewards type;
    public int count;

    /// <summary>
    /// When an event is available, this resets and saves all state. The reload below then reads the
    /// same values back, and LoadBool sets the Locked or Opened sprite.
    /// </summary>
    private void Start()
    {
        if (EventLocationSheduler.EventAvailible)
        {
            IsSomeOpen = false;
            Collected = 0;
            IsOpenThis = false;
            SaveBool("TouchCase.IsSomeOpen", IsSomeOpen);
            PlayerPrefs.SetInt("TouchCase.Collected", Collected);
            SaveBool("TouchCase.isOpen" + IndexCase, IsOpenThis);
            gameObject.GetComponent<SpriteRenderer>().sprite = Locked;
        }
        IsSomeOpen = LoadBool("TouchCase.IsSomeOpen");
        Collected = PlayerPrefs.GetInt("TouchCase.Collected", 0);
        IsOpenThis = LoadBool("TouchCase.isOpen" + IndexCase);
    }

    public void OnMouseUp()
    {
        if (Collected < 3)
        {
            if (!IsSomeOpen)
            {
                if (!IsOpenThis)
                {
                    // The first reward ever is forced to crystals with count 25, and SetSprite
                    // redraws the sprite because Roulette had drawn another type.
                    if (PlayerPrefs.GetInt("EventScript.FirstTimeReward", 0) == 0)
                    {
                        type = EventScript.AvailibleRewards.Crystals;
                        count = 25;
                        EventController.GetComponent<EventScript>().SetSprite(IndexCase);
                        PlayerPrefs.SetInt("EventScript.FirstTimeReward", 1);
                    }
                    if (EventLocationSheduler.EventAvailible)
                    {
                        EventLocationSheduler.RelaunchTimer();
                    }
                    Collected++;
                    EventScript.OpenedIndex = IndexCase;
                    // Reads the saved count, last written by Start or OnDestroy, not the static
                    // that was just incremented.
                    if (PlayerPrefs.GetInt("TouchCase.Collected", 0) < 3)
                    {
                        EventController.GetComponent<EventScript>().ExplainText.SetActive(true);
                    }
                    EventController.GetComponent<EventScript>().CollectButtonObject.SetActive(true);
                    EventController.GetComponent<EventScript>().SetRewardText();
                    EventController.GetComponent<EventScript>().RewardText.SetActive(true);
                    EventController.GetComponent<EventScript>().ExplainText.GetComponent<Text>().text = Localizator.GetTextValue("Event.YourReward");
                    gameObject.GetComponent<SpriteRenderer>().sprite = Opened;
                    Shine.GetComponent<Animator>().Play("StartShine");
                    Reward.GetComponent<Animator>().Play("Reward");
                    // Colliders stay disabled until CollectButton, PostAds or
                    // CollectOneMoreCaseForCrystals re-enables them.
                    GameObject[] CasesObjects = GameObject.FindGameObjectsWithTag("Cases");
                    foreach (GameObject item in CasesObjects)
                    {
                        item.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
                // These are set even when this case was already open, so tapping an open case also
                // marks IsSomeOpen.
                IsOpenThis = true;
                IsSomeOpen = true;
            }
            else
            {
                if (!IsOpenThis) //если другой кейс уже открыли и этот ещё не открывали, то предложить купить
                {
                    EventController.GetComponent<EventScript>().MoreWindow.SetActive(true);
                    // Recorded so that PostAds or CollectOneMoreCaseForCrystals later opens this
                    // case.
                    EventScript.OpenedIndex = IndexCase;
                }
            }
        }
    }

    /// <summary>
    /// Saves state when the scene unloads; these are the keys Start reads on the next visit.
    /// </summary>
    private void OnDestroy()
    {
        SaveBool("TouchCase.IsSomeOpen", IsSomeOpen);
        PlayerPrefs.SetInt("TouchCase.Collected", Collected);
        SaveBool("TouchCase.isOpen" + IndexCase, IsOpenThis);
    }

    private void SaveBool(string name, bool val)
    {
        if (val)
        {
            PlayerPrefs.SetInt(name, 1);
        }
        else
        {
            PlayerPrefs.SetInt(name, 0);
        }
        Debug.Log("SaveBool " + name + " " + val);
    }

    /// <summary>
    /// For this case's own open key, it also sets the sprite: Locked by default, Opened when the
    /// saved value is 1. A missing key reads as 0, which gives false.
    /// </summary>
    private bool LoadBool(string name)
    {
        bool res = false;
        if (name.Equals("TouchCase.isOpen" + IndexCase))
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = Locked;
        }
        if (PlayerPrefs.GetInt(name, 0) == 1)
        {
            if (name.Equals("TouchCase.isOpen" + IndexCase))
            {
                gameObject.GetComponent<SpriteRenderer>().sprite = Opened;
            }
            res = true;
        }
        Debug.Log("LoadBool " + name + " " + res);
        return res;
    }
}
