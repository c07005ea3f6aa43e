/*
 * The storehouse entries that are items, by id. Ids stay under 100: Storage marks other resources
 * with 1000 plus the resource index and unset slots with 100 or 1000.
 */
namespace Storage_
{
    public enum EquipType
    {
        Antidot,
        Axe,
        Bondage,
        FruitDrink,
        Lance,
        Torch,
        Harpoon,
        Snares,
        RawFish,
        RawMeat,
        Meat,
        Fish,
        Clay,
        Skin,
        Radio
    }
}
