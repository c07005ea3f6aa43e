/*
 * A camp window script (Building, Crafting, Modification, Storage) that CampManager collects and
 * broadcasts to: which window it is, close it, open it on its default view, a building's level raised,
 * and the resources changed.
 */
public interface ICampManager
{
    CampManager_.TypeForCampManager GetTypeForManager();
    void CloseWindows();
    void OpenWindowDefault();
    void Modificated(int level);
    void ResourcesWasChanged();
}
