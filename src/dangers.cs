/*
 * Holds two GameObject references, nofood and nowater, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class dangers : MonoBehaviour
{
    public GameObject nofood;
    public GameObject nowater;
}
