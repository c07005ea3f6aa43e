/*
 * On Start, empties the EnterPanelActivator string. If loadIsAvailible is 1, it then deletes all
 * PlayerPrefs, adds 50 crystals and shows the Reward object.
 */
using UnityEngine;

public class ClearReward : MonoBehaviour {
    [SerializeField]
    private GameObject Reward;

    private void Start()
    {
        PlayerPrefs.SetString("EnterPanelActivator", string.Empty);
        if (PlayerPrefs.GetInt("loadIsAvailible", 0) == 1)
        {
            PlayerPrefs.DeleteAll();
            PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 50);
            Reward.SetActive(true);
        }
    }

    private void Update()
    {
        
    }
}
