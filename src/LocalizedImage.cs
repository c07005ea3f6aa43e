/*
 * Holds the localization key for an image, set per object in the Inspector.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocalizedImage : MonoBehaviour {
    //Key for localization
    public string key;
}
