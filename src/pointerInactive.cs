/*
 * Logs "point" to the console, then deactivates its own GameObject.
 */
using UnityEngine;

public class pointerInactive : MonoBehaviour
{
    public void Inactive()
    {
        print("point");
        this.gameObject.SetActive(false);
    }
}
