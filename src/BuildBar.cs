/*
 * Shows what resources the building currently selected in Building needs. On enable it turns
 * currentBuildingIndex into a craft type and pulls that recipe's resources and amounts from
 * CampManager.instance. It then lays out one UIReward block per resource, centred on PrefabPanel.
 * Each block shows the required amount and an icon that tells whether PersonResources holds
 * enough, and it opens that resource's context window when clicked. Disabling the bar destroys the
 * blocks, so each enable rebuilds them from the current stock.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuildBar : MonoBehaviour
{




    
    /// <summary>
    /// Overwritten in OnEnable, so any value set in the Inspector is replaced when the bar is
    /// shown.
    /// </summary>
    [SerializeField] private Crafting_.CraftType CraftItem;

    [SerializeField] private GameObject ResourceDeficitPrefab;

    [SerializeField] private Transform PrefabPanel;

    private void OnEnable()
    {
        // Index 0 gives Bonfire and 1 gives Canopy; 2 and any other index give Abatis.
        switch (FindObjectOfType<Building>().currentBuildingIndex)
        {
            case 0:
                CraftItem = Crafting_.CraftType.Bonfire;
                break;
            case 1:
                CraftItem = Crafting_.CraftType.Canopy;
                break;
            case 2:
                CraftItem = Crafting_.CraftType.Abatis;
                break;
            default:
                CraftItem = Crafting_.CraftType.Abatis;
                break;
        }
        // The three lookups scan the same recipe list and each keeps the last matching recipe, so
        // the count and both arrays have the same length. A craft type with no recipe gives 0 and
        // empty arrays, and no blocks are made.
        InstantiateBlocks(GetCount(CraftItem), GetAvailableResources(CraftItem), GetAmountResources(CraftItem));
    }

    private void OnDisable()
    {
        ClearUI();
    }

    private void ClearUI()
    {
        // Passing true includes inactive children, so hidden blocks are removed too.
        UIReward[] childs = PrefabPanel.GetComponentsInChildren<UIReward>(true);
        foreach (UIReward child in childs)
        {
            DestroyImmediate(child.gameObject);
        }
    }
    

    private int GetCount(Crafting_.CraftType res)
    {
        int count = 0;
        for (int i = 0; i < CampManager.instance._CraftingRequiredResources.Length; i++)
        {
            if (CampManager.instance._CraftingRequiredResources[i].GetCraftType() == res)
            {
                count = CampManager.instance._CraftingRequiredResources[i].GetRequiredResources().Length;
            }
        }
        return count;
    }

    private PersonResources.AvailibleResources[] GetAvailableResources(Crafting_.CraftType res)
    {
        PersonResources.AvailibleResources[] AV_Resources = new PersonResources.AvailibleResources[0]; ;

        for (int i = 0; i < CampManager.instance._CraftingRequiredResources.Length; i++)
        {
            if(CampManager.instance._CraftingRequiredResources[i].GetCraftType() == res)
            {
                Crafting_.RequiredResources.Resource[] cachRes = CampManager.instance._CraftingRequiredResources[i].GetRequiredResources();
                AV_Resources = new PersonResources.AvailibleResources[cachRes.Length];
                for (int j = 0; j < cachRes.Length; j++)
                {
                    AV_Resources[j] = cachRes[j].resource;
                }
            }
        }

        return AV_Resources;
    }

    private int[] GetAmountResources(Crafting_.CraftType res)
    {
        int[] amount = new int[0];

        for (int i = 0; i < CampManager.instance._CraftingRequiredResources.Length; i++)
        {
            if (CampManager.instance._CraftingRequiredResources[i].GetCraftType() == res)
            {
                Crafting_.RequiredResources.Resource[] cachRes = CampManager.instance._CraftingRequiredResources[i].GetRequiredResources();
                amount = new int[cachRes.Length];
                for (int j = 0; j < cachRes.Length; j++)
                {
                    amount[j] = cachRes[j].GetCount();
                }
            }
        }

        return amount;
    }

    /// <summary>
    /// Places blocks symmetrically around x = 0 with a 125-unit pitch. For an even count,
    /// BlockWidth 62.5 shifts the first pair by half a pitch; 4 blocks land at -62.5, 62.5, -187.5
    /// and 187.5.
    /// </summary>
    private void InstantiateBlocks(int count, PersonResources.AvailibleResources[] types, int[] amount)
    {
        float BlockWidth = 0;
        float start = 0;
        int counter = 0;

        if (count % 2 == 0)
        {
            BlockWidth = 62.5f;
            for (int i = 0; i < count; i++)
            {
                if (start == 0)
                {
                    start -= BlockWidth;
                    InstantiateSimpleBlock(start, i, types, amount);
                    start *= -1;
                    counter++;
                }
                else
                {
                    InstantiateSimpleBlock(start, i, types, amount);
                    // Flipping the sign alternates sides. After every second block the offset
                    // moves one more pitch away from the centre.
                    start *= -1;
                    counter++;
                    if (counter == 2)
                    {
                        if (start < 0)
                        {
                            start -= BlockWidth * 2;
                        }
                        else
                        {
                            start += BlockWidth * 2;
                        }
                        counter = 0;
                    }
                }
            }
        }
        // For an odd count the first block sits at 0 and the rest alternate outward; 5 blocks land
        // at 0, -125, 125, -250 and 250.
        if (count % 2 == 1)
        {
            BlockWidth = 125f;
            for (int i = 0; i < count; i++)
            {
                if (start == 0)
                {
                    InstantiateSimpleBlock(start, i, types, amount);
                    start -= BlockWidth;
                }
                else
                {
                    InstantiateSimpleBlock(start, i, types, amount);
                    start *= -1;
                    counter++;
                    if (counter == 2)
                    {
                        if (start < 0)
                        {
                            start -= BlockWidth;
                        }
                        else
                        {
                            start += BlockWidth;
                        }
                        counter = 0;
                    }
                }
            }
        }
    }

    private void InstantiateSimpleBlock(float x, int i, PersonResources.AvailibleResources[] types, int[] amount)
    {
        GameObject item = Instantiate(ResourceDeficitPrefab, PrefabPanel);
        // Centre anchors make anchoredPosition an offset from the panel's centre. The y value is
        // copied from the prefab.
        item.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        item.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

        item.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
        Vector2 point = new Vector2(x, ResourceDeficitPrefab.transform.localPosition.y);
        item.GetComponent<RectTransform>().anchoredPosition = point;


        // The sprite variant is picked by comparing the player's stock with the required amount:
        // false when the stock is below it, true otherwise.
        if (PersonResources.GetResource(types[i]) < amount[i])
        {
            item.GetComponent<UIReward>().SetImage(ContextWindowInstantiate.ReturnAvailableResourceSprite(types[i], false));
        }
        else {
            item.GetComponent<UIReward>().SetImage(ContextWindowInstantiate.ReturnAvailableResourceSprite(types[i], true));
        }
        item.GetComponent<UIReward>().SetText(amount[i].ToString());

        // Each block gets its own caller and a Button. The click lambda captures this block's
        // caller, so it opens the window for this block's resource.
        ContextWindowCaller caller = item.AddComponent<ContextWindowCaller>();
        caller.SetParent(caller.gameObject.transform);
        caller.SetResourceItem(types[i]);
        item.AddComponent<Button>().onClick.AddListener(() => { caller.CallWindow(); });
    }
}
