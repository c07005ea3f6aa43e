/*
 * Put on a resource icon: CallWindow opens the scene's resource tooltip (ContextWindowInstantiate) for
 * the icon's resource, under the parent given to SetParent.
 */
using UnityEngine;

public class ContextWindowCaller : MonoBehaviour
{
    private Transform parent;
    private PersonResources.AvailibleResources resource;

    public void SetParent(Transform parent)
    {
        this.parent = parent;
    }

    public void SetResourceItem(PersonResources.AvailibleResources resource)
    {
        this.resource = resource;
    }

    public void CallWindow()
    {
        if (ContextWindowInstantiate.instance != null)
            ContextWindowInstantiate.instance.ShowWindow(resource, parent != null ? parent : transform);
    }
}
