/*
 * The camp windows CampManager opens and closes; CampManager walks them by casting 0..n-1.
 */
namespace CampManager_
{
    public enum TypeForCampManager
    {
        Bonfire,
        Stone,
        Abatis,
        Storage,
        Build
    }
}
