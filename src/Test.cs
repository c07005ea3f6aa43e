/*
 * Loads stored resource counts on start and saves them all when destroyed, so grants made here are
 * written out before the scene goes away. Its public methods are named as button handlers: they
 * grant a fixed set of resources, remove an axe from the equipment, load a scene, and run build
 * actions that only log a message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        PersonResources.LoadResourcesValues();
        PersonResources.LoadResourcesValues();
    }

    /// <summary>
    /// Runs when the object is destroyed, including on an ordinary scene load, so counts changed in
    /// this scene are written out.
    /// </summary>
    private void OnDestroy()
    {
        PersonResources.SaveAllResourcesValues();
        PersonResources.SaveAllResourcesValues();
    }


    /// <summary>
    /// Adds 2 of each basic material, 3 crystals, and 5 each of the food, skin, clay and trapping
    /// items, on top of whatever was loaded.
    /// </summary>
    public void AddRes()
    {
        PersonResources.AddResource(PersonResources.AvailibleResources.Branches, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Fruits, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.HealGrass, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.HealLeaf, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Nuts, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.PieceOfMetal, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Resin, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Rope, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.ScrapOfCloth, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Water, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Wood, 2);
        PersonResources.AddResource(PersonResources.AvailibleResources.Stone, 2);

        PersonResources.AddResource(PersonResources.AvailibleResources.Crystals, 3);
        PersonResources.AddResource(PersonResources.AvailibleResources.Fish, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.Meat, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.Clay, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.Skin, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.RawMeat, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.RawFish, 5);

        PersonResources.AddResource(PersonResources.AvailibleResources.Snares, 5);
        PersonResources.AddResource(PersonResources.AvailibleResources.Harpoon, 5);
    }

    /// <summary>
    /// Logs the counts of metal, rope and branches.
    /// </summary>
    void Print_()
    {
        print("Count:" + PersonResources.GetResource(PersonResources.AvailibleResources.PieceOfMetal));
        print("Count:" + PersonResources.GetResource(PersonResources.AvailibleResources.Rope));
        print("Count:" + PersonResources.GetResource(PersonResources.AvailibleResources.Branches));
    }

    public void ButtonDecItemFromBackPack()
    {
        // Removes one axe from the equipment storage rather than from the resource counts used
        // above.
        Storage_.Equipment.DecItem(PersonResources.AvailibleResources.Axe, 1);
    }

    public void ButtonLoadScene(string nameOfScene)
    {
        // Takes the scene name from the button and loads that scene by name.
        SceneManager.LoadScene(nameOfScene);
    }

    public void Button_BuildBonfire()
    {
        print("Костер построен");
    }

    public void Button_BuildCanopy()
    {
        print("Навес построен");
    }

    public void Button_BuildAbatis()
    {
        print("Плетень построен");
    }
}
