/*
 * Holds the player's count of every resource and item in one static int array indexed by
 * AvailibleResources, and loads, saves and clears it in PlayerPrefs under "PersonResources.<name>"
 * keys. Add and decrease calls change a slot, fire the ChangeResource delegate only when the Home
 * scene is active, and then notify the optional IPersonResources listener. Decreases never take a
 * slot below zero, and a successful DecResource on an item is also reported to Tasks. Items are
 * the subset IsItem accepts: AddItem, DecItem and GetItem ignore every other type, while
 * AddResource accepts any type.
 */
using UnityEngine;

//Class for controll nature and other resources
public static class PersonResources
{
    //Enum of all available resources
    public enum AvailibleResources
    {
        /*NatureResources*/
        Branches, /*Nature*/ Wood, Water, Nuts, Fruits, HealLeaf, HealGrass, Resin, PieceOfMetal, ScrapOfCloth, Rope, Crystals,
        /*ItemResources*/
        Axe, Antidot, Bondage, Lance, Torch, FruitDrink, Stone, LeafHeal, LeafPoison, Lian, Food, RoastedFood, BoiledWater, Knife,Spear, Bucket, Hack, Hammer,Clay, Meat, Fish,Skin, Snares,
        /*AdditionalResources*/ Harpoon, RawFish, RawMeat, Radio
    };
    //delegate of all resources
    public delegate void ResourceWasChange();

    //Array of resources -n where n is all resources
    public static int[] Resource = new int[System.Enum.GetNames(typeof(AvailibleResources)).Length];

    //Delegate for resources change
    public static ResourceWasChange ChangeResource = Message;

    //this delegate was just for test
    public static void Message()
    {
        // Because ChangeResource starts out pointing here, the delegate has a target before any UI
        // assigns its own handler.
        Debug.Log("Delegate");
    }

    //Adding resource count
    public static void AddResource(AvailibleResources type, int count)
    {
        Debug.Log(type);
        // A negative count is added as it is, lowering the slot without the floor check
        // DecResource uses. For example, Wood 3 with count -5 gives -2.
        Resource[(int)type] += count;
        //Changes call for UI Like function
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Home"))
            ChangeResource();
        // The listener is called after the array and the Home-scene delegate have been updated, so
        // it sees the new count.
        if(changelistener != null)
        {
            changelistener.onAddResource(type, count);
        }
    }

    //Decreasements for resources
    public static void DecResource(AvailibleResources type, int count)
    {
        // A request larger than the stock changes nothing and only logs. For example, Wood 3 with
        // count 5 stays at 3. A request equal to the stock is allowed, so 5 - 5 leaves 0.
        if (Resource[(int)type] >= count)
        {
            //Just decrement
            Resource[(int)type] -= count;
            //Changes call for UI Like function
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Home"))
                ChangeResource();
             if(changelistener != null)
            {
                changelistener.onDecResource(type, count);
            }
            // Only item types reach Tasks.HandleCraftItem, which runs after the listener and
            // receives the LACK_OF_MATERIAL text. Plain resources skip it.
            if (IsItem(type))
                Tasks.HandleCraftItem(Tasks.CurrentMissionsList, count, type, Localizator.GetTextValue("LACK_OF_MATERIAL"));
        }
        else
            Debug.Log("Can't decrease");
    }

    //Getting for nature resource available state
    public static int GetResource(AvailibleResources type)
    {
        // Reads any slot, items included. GetItemCount returns the same value.
        return Resource[(int)type];
    }

    public static void SetResource(AvailibleResources type, int count) {
        // Negative counts are ignored. Unlike the add and decrease methods, this fires
        // ChangeResource in every scene and never notifies the listener.
        if(count >= 0)
        {
            Resource[(int)type] = count;
            ChangeResource();
        }
    }

    public static void SetResourceMaximum(AvailibleResources type, int count) {
        if (Resource[(int)type] > count)
            Resource[(int)type] = count;
    }

    //A little more complicated connected with "Inventory"
    public static bool IsItem(AvailibleResources type)
    {
        // Ten types count as items: Axe, Antidot, Bondage, Lance, Torch, FruitDrink, RawMeat,
        // RawFish, Harpoon and Snares. Every other type, including Knife, Spear and Food, stays
        // false.
        bool state = false;
        //if our type is ItemResources
        switch (type)
        {
            //we marks state as true, in other case state will be as false
            case AvailibleResources.Axe:
                state = true;
                break;
            case AvailibleResources.Antidot:
                state = true;
                break;
            case AvailibleResources.Bondage:
                state = true;
                break;
            case AvailibleResources.Lance:
                state = true;
                break;
            case AvailibleResources.Torch:
                state = true;
                break;
            case AvailibleResources.FruitDrink:
                state = true;
                break;
            case AvailibleResources.RawMeat:
                state = true;
                break;
            case AvailibleResources.RawFish:
                state = true;
                break;
            case AvailibleResources.Harpoon:
                state = true;
                break;
            case AvailibleResources.Snares:
                state = true;
                break;

        }
        return state;
    }
    //Adding item
    public static void AddItem(AvailibleResources type, int count = 1)
    {
        // Non-item types are ignored: AddItem(Wood) changes nothing, whereas AddResource(Wood)
        // adds to Wood.
        if(IsItem(type))
        {
            Resource[(int)type] += count;
            //Changes call for UI Like function
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Home"))
                ChangeResource();
            if(changelistener != null)
            {
                changelistener.onAddResource(type, count);
            }
        }
    }

    //Decreasements for resources
    public static void DecItem(AvailibleResources type, int count = 1)
    {
        // Needs both an item type and enough stock. Unlike DecResource, it never reports to Tasks
        // and logs nothing when it refuses.
        if (IsItem(type) && Resource[(int)type] >= count)
        {
            //Just decrement
            Resource[(int)type] -= count;
            //Changes call for UI Like function
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("Home"))
                ChangeResource();
            if(changelistener != null)
            {
                changelistener.onDecResource(type, count);
            }
        }
    }

    //Getting for item availible state
    public static bool GetItem(AvailibleResources type)
    {
        // True only for an item type with a positive count. For example, Knife at 3 returns false,
        // because Knife is not an item type here.
        bool state = true;
        if (Resource[(int)type] <= 0)
            state = false;
        if (!IsItem(type))
            state = false;
        return state;
    }
    
    //Getting for item available count
    public static int GetItemCount(AvailibleResources type)
    {
        return Resource[(int)type];
    }

    
    //Loading all resource values
    public static void LoadResourcesValues()
    {
        // Missing keys load as 0. Every slot is overwritten, so changes made since the last save
        // are lost, and neither the delegate nor the listener is called.
        for(var i =  0; i < System.Enum.GetNames(typeof(AvailibleResources)).Length; i++)
        {
            Resource[i] = PlayerPrefs.GetInt("PersonResources." + ((AvailibleResources)i).ToString(),0);
        }
    }

    //Saving all resource values
    public static void SaveAllResourcesValues()
    {
        for (var i = 0; i < System.Enum.GetNames(typeof(AvailibleResources)).Length; i++)
        {
            // Keys use the enum member's name, so reordering members keeps the stored counts, but
            // renaming a member leaves its old count under a key nothing reads.
            PlayerPrefs.SetInt("PersonResources." + ((AvailibleResources)i).ToString(), Resource[i]);
        }
    }


    //Saving one value for nature resource count and items
    public static void SaveResourceValue(AvailibleResources type)
    {
        // Writes a single slot using the same key format as SaveAllResourcesValues.
        PlayerPrefs.SetInt("PersonResources." + type.ToString(), GetResource(type));
    }

    //Clearing all resources for new game
    public static void ClearAllResourcesAndItems()
    {
        for (var i = 0; i < System.Enum.GetNames(typeof(AvailibleResources)).Length; i++)
        {
            // Memory and storage are reset together, so no load is needed afterwards, and no
            // change notification is sent.
            Resource[i] = 0;
            PlayerPrefs.SetInt("PersonResources." + ((AvailibleResources)i).ToString(), 0);
        }
    }

    /// <summary>
    /// Only one listener is held. Assigning a new one replaces the previous one, and assigning null
    /// stops the callbacks.
    /// </summary>
    public static IPersonResources ChangeListener { get => changelistener; set => changelistener = value; }

    private static IPersonResources changelistener;
    /// <summary>
    /// Callbacks receive the requested count, not the new total. For example, DecResource(Wood, 2)
    /// with Wood at 5 calls onDecResource(Wood, 2).
    /// </summary>
    public interface IPersonResources
    {
        void onAddResource(AvailibleResources type, int count);
        void onDecResource(AvailibleResources type, int count);
    }

    private static ResourceWasChange kx; 
    //Debug part for make resources infinity
    public static void resourcehack()
    {
        // Each line goes through AddResource, so each adds 100 without any IsItem check and fires
        // the Home-scene delegate and the listener once per line.
        AddResource(AvailibleResources.Wood, 100);
        AddResource(AvailibleResources.Water, 100);
        AddResource(AvailibleResources.Nuts, 100);
        AddResource(AvailibleResources.Branches, 100);
        AddResource(AvailibleResources.Fruits, 100);
        AddResource(AvailibleResources.HealLeaf, 100);
        AddResource(AvailibleResources.HealGrass, 100);
        AddResource(AvailibleResources.PieceOfMetal, 100);
        AddResource(AvailibleResources.BoiledWater, 100);
        AddResource(AvailibleResources.Clay, 100);
        AddResource(AvailibleResources.Crystals, 100);
        AddResource(AvailibleResources.Food, 100);
        AddResource(AvailibleResources.Meat, 100);
        AddResource(AvailibleResources.Fish, 100);
        AddResource(AvailibleResources.FruitDrink, 100);
        AddResource(AvailibleResources.Lian, 100);
        AddResource(AvailibleResources.RawFish, 100);
        AddResource(AvailibleResources.RawMeat, 100);
        AddResource(AvailibleResources.Resin, 100);
        AddResource(AvailibleResources.RoastedFood, 100);
        AddResource(AvailibleResources.Skin, 100);
        AddResource(AvailibleResources.ScrapOfCloth, 100);
        AddResource(AvailibleResources.Antidot, 100);
        AddResource(AvailibleResources.Axe, 100);
        AddResource(AvailibleResources.Bondage, 100);
        AddResource(AvailibleResources.Bucket, 100);
        AddResource(AvailibleResources.Hammer, 100);
        AddResource(AvailibleResources.Harpoon, 100);
        AddResource(AvailibleResources.Knife, 100);
        AddResource(AvailibleResources.Lance, 100);
        AddResource(AvailibleResources.Radio, 100);
        AddResource(AvailibleResources.Rope, 100);
        AddResource(AvailibleResources.Snares, 100);
        AddResource(AvailibleResources.Spear, 100);
        AddResource(AvailibleResources.Torch, 100);
        AddResource(AvailibleResources.Hack, 100);

    }
    //Debug part for make items infinity
    public static void itemhack()
    {

        // Because these go through AddItem, only the ten item types change, each by 1, except
        // Snares, which is listed twice and rises by 2. Every non-item type in the list is
        // ignored.
        AddItem(AvailibleResources.Antidot, 1);
        AddItem(AvailibleResources.Axe, 1);
        AddItem(AvailibleResources.Bondage, 1);
        AddItem(AvailibleResources.Bucket, 1);
        AddItem(AvailibleResources.Hammer, 1);
        AddItem(AvailibleResources.Harpoon, 1);
        AddItem(AvailibleResources.Knife, 1);
        AddItem(AvailibleResources.Lance, 1);
        AddItem(AvailibleResources.Radio, 1);
        AddItem(AvailibleResources.Rope, 1);
        AddItem(AvailibleResources.Snares, 1);
        AddItem(AvailibleResources.Spear, 1);
        AddItem(AvailibleResources.Torch, 1);
        AddItem(AvailibleResources.Wood, 1);
        AddItem(AvailibleResources.Water, 1);
        AddItem(AvailibleResources.Nuts, 1);
        AddItem(AvailibleResources.Branches, 1);
        AddItem(AvailibleResources.Fruits, 1);
        AddItem(AvailibleResources.HealLeaf, 1);
        AddItem(AvailibleResources.HealGrass, 1);
        AddItem(AvailibleResources.PieceOfMetal, 1);
        AddItem(AvailibleResources.BoiledWater, 1);
        AddItem(AvailibleResources.Clay, 1);
        AddItem(AvailibleResources.Crystals, 1);
        AddItem(AvailibleResources.Food, 1);
        AddItem(AvailibleResources.Meat, 1);
        AddItem(AvailibleResources.Fish, 1);
        AddItem(AvailibleResources.FruitDrink, 1);
        AddItem(AvailibleResources.Lian, 1);
        AddItem(AvailibleResources.RawFish, 1);
        AddItem(AvailibleResources.RawMeat, 1);
        AddItem(AvailibleResources.Resin, 1);
        AddItem(AvailibleResources.RoastedFood, 1);
        AddItem(AvailibleResources.Skin, 1);
        AddItem(AvailibleResources.ScrapOfCloth, 1);
        AddItem(AvailibleResources.Hack, 1);
        AddItem(AvailibleResources.Snares, 1);

    }
}
