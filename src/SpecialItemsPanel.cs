/*
 * Shows a single special item by filling an image and two text fields, using the item chosen
 * through SetItem, each time the panel becomes active.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialItemsPanel : MonoBehaviour
{
    public enum Items
    {
        Radio,
        GPS
    }
    public static SpecialItemsPanel instance;
    [SerializeField] private Image Item;
    [SerializeField] private Text ItemName;
    [SerializeField] private Text ItemDescription;
    [SerializeField] private Sprite[] Sprites;

    /// <summary>
    /// Defaults to Radio and is read only in OnEnable, so SetItem must run before activation to
    /// take effect.
    /// </summary>
    private Items CurrentItem;

    private void Awake()
    {
        // Only the first panel to wake becomes the shared instance; later ones leave it unchanged.
        if(instance == null)
        {
            instance = this;
        }
    }

    private void OnEnable()
    {
        // Sprites is indexed by enum value (Radio 0, GPS 1), so its order must match the enum.
        Item.sprite = Sprites[(int)CurrentItem];
        switch (CurrentItem)
        {
            case Items.Radio:
                ItemName.text = Localizator.GetTextValue("Camp.Storage.Radio.Name");
                ItemDescription.text = Localizator.GetTextValue("Camp.Storage.Radio");
                break;
            case Items.GPS:
                ItemName.text = Localizator.GetTextValue("Camp.Storage.GPS.Name");
                ItemDescription.text = Localizator.GetTextValue("Camp.Storage.GPS");
                break;
        }
    }

    public void SetItem(Items item)
    {
        CurrentItem = item;
    }
}
