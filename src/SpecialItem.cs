/*
 * Fills the assigned SpecialItemsPanel with this Item, then shows the panel; does nothing when no
 * panel is assigned.
 */
using UnityEngine;
public class SpecialItem : MonoBehaviour
{
    [SerializeField]
    private SpecialItemsPanel Panel;
    public SpecialItemsPanel.Items Item;
    public void OpenDescription()
    {
        if(Panel!=null)
        {
            Panel.SetItem(Item);
            Panel.gameObject.SetActive(true);
        }
    }
}
