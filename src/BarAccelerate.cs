/*
 * Calling Accelerate sets LerpSpeed to 10 on the Date component of the assigned object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarAccelerate : MonoBehaviour
{
    [SerializeField]
    GameObject date;

    public void Accelerate()
    {
        Debug.Log("Accelerate!");
        date.GetComponent<Date>().LerpSpeed = 10;
    }    
}
