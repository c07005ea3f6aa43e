/*
 * What can be crafted, in the order of the craft screen's buttons (an item's index is its button), and
 * how long a craft takes: each CraftTime value is its number of seconds.
 */
namespace Crafting_
{
    public enum CraftType
    {
        Antidot,
        Axe,
        Bondage,
        FruitDrink,
        Lance,
        Torch,
        Bonfire,
        Abatis,
        Canopy,
        Snares,
        Harpoon,
        RawMeat,
        RawFish
    }

    public enum CraftTime
    {
        _5min = 300,
        _10min = 600,
        _15min = 900,
        _30min = 1800
    }
}
