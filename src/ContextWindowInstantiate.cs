/*
 * The scene's resource tooltip. ShowWindow replaces the open tooltip with a copy of windowPrefab under
 * the caller's parent, its "Name" and "Description" texts filled from the resource's
 * "Camp.Storage.<resource>.Name" and "Camp.Storage.<resource>" keys. ReturnAvailableResourceSprite gives
 * a resource's coloured sprite, or its grey one when the player lacks it, from the camp's CampManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContextWindowInstantiate : MonoBehaviour
{
    public static ContextWindowInstantiate instance;

    [SerializeField]
    private GameObject windowPrefab;

    private GameObject window;

    void Awake()
    {
        instance = this;
    }

    public void ShowWindow(PersonResources.AvailibleResources resource, Transform parent)
    {
        if (window != null)
            Destroy(window);
        window = Instantiate(windowPrefab, parent);
        Transform name = window.transform.Find("Name");
        if (name != null)
            name.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage." + resource + ".Name");
        Transform description = window.transform.Find("Description");
        if (description != null)
            description.GetComponent<Text>().text = Localizator.GetTextValue("Camp.Storage." + resource);
    }

    public static Sprite ReturnAvailableResourceSprite(PersonResources.AvailibleResources resource, bool available)
    {
        if (CampManager.instance == null)
            return null;
        return available ? CampManager.instance.GetResourcesSprites(resource) : CampManager.instance.GetResourcesSprites_Grey(resource);
    }
}
