/*
 * Turns stored supplies into stat changes for the character and forwards cook requests to the
 * bonfire. Each ApplyUsableItem case checks a PersonResources count, spends the item and calls
 * PersonState; when the count is too low the call does nothing. The amounts are public static
 * fields shared by every instance, and the instance methods wrap the static calls so UI buttons
 * can reach them.
 */
using UnityEngine;

public class FoodAndWaterLaw : MonoBehaviour
{
    /// <summary>
    /// Raw items add healthIncrease plus 1 to their own stat, while cooked ones add 10 to hunger or
    /// dry and no health.
    /// </summary>
    public static int healthDecrease = 5;
    public static int healthIncrease = 1;
    public static int hungryInrease = 1;
    public static int dryIncrease = 1;
    public static int hungryInreaseCooked = 10;
    public static int dryIncreaseCooked = 10;

    public enum UseableItems
    {
        Water,
        Food,
        CookedWater,
        CookedFood,
        HealLeafs,
        PoisonLeafs
    }
    /// <summary>
    /// Both go through LaunchCook, so they are ignored while a cook is already running.
    /// </summary>
    public void CookFood()
    {
        FireParametrs.LaunchCook(FireParametrs.AvailibleCook.Food);
    }

    public void CookWater()
    {
        FireParametrs.LaunchCook(FireParametrs.AvailibleCook.Water);
    }

    public void ApplyHeal()
    {
        ApplyUsableItem(UseableItems.HealLeafs);
    }

    public void ApplyPoisonHeal()
    {
        ApplyUsableItem(UseableItems.PoisonLeafs);
    }

    public static void ApplyUsableItem(UseableItems item)
    {
        switch (item)
        {
            case UseableItems.Water:
                {
                    if(PersonResources.GetResource(PersonResources.AvailibleResources.Water) >= 1)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.Water, 1);
                        PersonState.AddHealth(healthIncrease);
                        PersonState.AddDry(dryIncrease);
                    }
                    break;
                }
            case UseableItems.Food:
                {
                    if (PersonResources.GetResource(PersonResources.AvailibleResources.Food) >= 1)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.Food, 1);
                        PersonState.AddHealth(healthIncrease);
                        PersonState.AddHungry(hungryInrease);
                    }
                    break;
                }
            // Cooked food reads RoastedFood and cooked water reads BoiledWater, which are stocks
            // separate from raw Food and Water.
            case UseableItems.CookedFood:
                {
                    
                    if (PersonResources.GetResource(PersonResources.AvailibleResources.RoastedFood) >= 1)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.RoastedFood, 1);
                        PersonState.AddHungry(hungryInreaseCooked); 
                    }
                    break;
                }
            case UseableItems.CookedWater:
                {
                    
                    if (PersonResources.GetResource(PersonResources.AvailibleResources.BoiledWater) >= 1)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.BoiledWater, 1);
                        PersonState.AddDry(dryIncreaseCooked);
                    }
                    break;
                }
            // Leaves are used in batches of 5: with 4 nothing happens, and with 12 one use leaves
            // 7.
            case UseableItems.HealLeafs:
                {
                    if(PersonResources.GetResource(PersonResources.AvailibleResources.LeafHeal) >= 5)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.LeafHeal, 5);
                        PersonState.DecBleeding();
                    }
                    break;
                }
            case UseableItems.PoisonLeafs:
                {
                    if(PersonResources.GetResource(PersonResources.AvailibleResources.LeafPoison) >= 5)
                    {
                        PersonResources.DecResource(PersonResources.AvailibleResources.LeafPoison, 5);
                        PersonState.DecPoison();
                    }
                    break;
                }
        }
    }
}
