using UnityEngine;
using UnityEngine.UI;

public class HealthDisabler : MonoBehaviour
{

    void Start()
    {
        if (PersonState.GetHealth() <= 0)
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
